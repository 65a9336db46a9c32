using UnityEngine;

public class SetClockAlarm : MonoBehaviour {
    
    AwakenessManager awakeMan; 

    // Use this for initialization
	void Start () {

        awakeMan = GameObject.Find("AwakenessManager").GetComponent<AwakenessManager>(); 

	}

    // Update is called once per frame
	void Update () {
        
        // Passes the ringing count to the Animator every frame so clock animations follow it.
        GetComponent<Animator>().SetInteger("AlarmsClock", awakeMan.alarmsActive);

	}
}
