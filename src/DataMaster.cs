/*
 * Measures how long the game was closed: Start subtracts a DateTime stored as a ToBinary string by
 * Save from the current time. difference stays a zero TimeSpan when no stored value parses.
 */
using System;
using UnityEngine;

public class DataMaster : MonoBehaviour {
	DateTime currentDate;
	DateTime oldDate;
	public TimeSpan difference;

	// Use this for initialization
	void Start () {
		
			

		currentDate = System.DateTime.Now;
		
		long temp;
		if (!long.TryParse(PlayerPrefs.GetString("sysString"), out temp))
			return;
		
		
		DateTime oldDateTime = DateTime.FromBinary(temp);

		
		
		difference = currentDate.Subtract(oldDateTime);
		
	}
	public void Save(){
		PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary ().ToString());
		print ("Saving this date to prefs: " + System.DateTime.Now);
		
		
		
	}
}
