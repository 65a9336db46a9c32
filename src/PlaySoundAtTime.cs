using UnityEngine;

public class PlaySoundAtTime : MonoBehaviour {

    // Seconds from the scene's start at which the alarm rings.
    public float time;
    public bool hasPlayed;
    public bool stopped;

    public void SetTime(float time)
    {
        this.time = time;
    }

	// Update is called once per frame
	void Update () {

        // The alarm rings once; a stopped alarm never rings again.
        if (!hasPlayed && !stopped && Time.timeSinceLevelLoad >= time)
        {
            hasPlayed = true;
            GetComponent<AudioSource>().Play();
            GameObject.Find("AwakenessManager").GetComponent<AwakenessManager>().alarmsActive++;
        }
	}
}
