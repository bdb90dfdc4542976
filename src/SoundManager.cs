/*
 * Plays combo sounds from a list: NextClipLevel moves curIndex up one step, PlayClip plays the
 * clip at that index, and a miss resets the index to 0 before missClip plays.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{
    private AudioSource source;
    public AudioClip[] comboClips;
    public AudioClip missClip;
    public int curIndex = 0;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayClip()
    {
        // curIndex must stay below comboClips.Length, because NextClipLevel does not cap it.
        source.PlayOneShot(comboClips[curIndex]);
    }

    public void NextClipLevel()
    {
        curIndex++;
    }

    public void PlayMissClip()
    {
        curIndex = 0;
        source.PlayOneShot(missClip);
    }

    public void SetIndex(int index)
    {
        curIndex = index;
    }
}
