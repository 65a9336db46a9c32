/*
 * Fires the serialized reaction when the object named "Hand" enters this trigger, and plays the
 * audio source found above the hand while this object's sound has played and is not yet stopped.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CommonReactions))]
public class ActionOnCollisionEnter : MonoBehaviour {

	[SerializeField]
	private UnityEvent reaction;
    private GameObject arm;
	[SerializeField]
	private bool checkIfArmHitting = true;

    void Start()
    {
        arm = GameObject.Find("Hand");
    }

	void OnTriggerEnter (Collider other){

        if (other.gameObject != arm)
            return;

        if (checkIfArmHitting)
        {
            // Climbs three parents from the hand, then searches upward for an Animator; a touch
            // while its base layer is in the Idle state is ignored.
            if (arm.transform.parent.parent.parent.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                return;
        }


	    if (GetComponent<PlaySoundAtTime>().hasPlayed && !GetComponent<PlaySoundAtTime>().stopped)
        {
            arm.transform.parent.parent.parent.GetComponentInParent<AudioSource>().Play();
        }
            
		if(reaction != null)
			reaction.Invoke ();
	}
}
