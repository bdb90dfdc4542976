/*
 * Sets the animator's "play" flag and plays one audio clip.
 */
using UnityEngine;

public class EventsManager : MonoBehaviour {
	public Animator anim;
	public AudioClip clip;

	public void playBlackSmith(){
			anim.SetBool("play",true);
			GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
