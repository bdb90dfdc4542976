/*
 * Coroutines that recolor a UI Image: Lerp blends between two colors over a duration, and
 * IndicatorChange shows one color for a fixed wait before restoring another. Callers start them
 * with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ColorLerp : MonoBehaviour {


	public IEnumerator Lerp(Image img, Color from,Color to, float time, bool IsPingPong = false)
	{
		float elapsedTime = 0f;
		// Ping-pong splits the time across both legs, so 0.5 s gives 0.25 s forward and 0.25 s
		// back; the reverse call runs without ping-pong, so the color stops at from.
		if (IsPingPong)
			time = time/2;
		
		
		while (elapsedTime < time)
		{
			img.color = Color.Lerp(from, to, (elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		
		
		if (IsPingPong)
		{
			yield return StartCoroutine(Lerp(img, to, from, time));
		}
	}
	
	
	public IEnumerator IndicatorChange(Image img, Color oldColor, Color newColor, float time)
	{
		
		img.color = newColor;
		yield return new  WaitForSeconds(time);
		img.color = oldColor;
	}
	
	void Start () {
	
	}
}
