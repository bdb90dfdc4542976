/*
 * Initializes the analytics SDK in Awake with the Android key and secret set in the Inspector.
 */
using UnityEngine;

public class DevtoDevAnalytic : MonoBehaviour {
	[Header ("IOS")]
	public string iosAppKey;
	public string iosAppSecret;
	
	[Header ("Android")]
	public string androidAppKey;
	public string androidAppSecret;
	
	void Awake(){
		DevToDev.Analytics.Initialize(
			androidAppKey,
			androidAppSecret
		);
	}
}
