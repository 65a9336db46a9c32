/*
 * Turns mouse presses into animator triggers each frame: the left button sets "Punch" and the
 * right button sets "Smash".
 */
using UnityEngine;

public class ArmController : MonoBehaviour {

    Animator animController;

	// Use this for initialization
	void Start () {

        animController = GetComponent<Animator>(); 
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
            animController.SetTrigger("Punch"); 
        }
        if(Input.GetMouseButtonDown(1))
        {
            animController.SetTrigger("Smash"); 
        }
	}

    public void SetPunchFinished()
    {
        animController.SetBool("Punch", false); 
    }

}
