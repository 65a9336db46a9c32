/*
 * Silences this object's alarm. If its sound has played, marks it stopped, decrements the alarm
 * count on the object named AwakenessManager and stops the audio. Clearing hasPlayed makes repeat
 * calls do nothing, so the count drops only once.
 */
using UnityEngine;

public class CommonReactions : MonoBehaviour {

    public void StopEmittingAlarmSound()
    {
        AudioSource source = GetComponent<AudioSource>();

        if(source == null)
        {
            Debug.LogError("Trying to stop the emitting sound of an object which has no AudioSource.");
            return;
        }

        PlaySoundAtTime soundTime = GetComponent<PlaySoundAtTime>();
        if (soundTime.hasPlayed)
        {
            soundTime.hasPlayed = false;
            soundTime.stopped = true;

            GameObject.Find("AwakenessManager").GetComponent<AwakenessManager>().alarmsActive--;

            source.Stop();
        }
    }
}
