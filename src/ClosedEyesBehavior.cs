/*
 * When the animator leaves the state this behaviour is attached to, turns the main camera's blur
 * off if the Awakeness parameter is above 0.7, and on otherwise.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ClosedEyesBehavior : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        float awake = animator.GetFloat("Awakeness"); 

        if( awake > 0.7f)
        {
            Camera.main.GetComponent<BlurOptimized>().enabled = false;
        }
        else
        {
            Camera.main.GetComponent<BlurOptimized>().enabled = true; 
        }

	}

}
