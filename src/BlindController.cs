/*
 * Turns every direct child named "BlindPiece" about Z toward an open or closed angle at
 * rotationSpeed degrees per second. OpenBlind and CloseBlind only change the target; Update moves
 * the one shared angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlindController : MonoBehaviour {

    [SerializeField]
    private float openRotation; 
    private float actualRotation;
    private float destRotation;
    [SerializeField]
    private float closedRotation = 90;
    [SerializeField]
    private float rotationSpeed = 1.0f; 

    private bool open;
    private List<Transform> blindPieces = new List<Transform>();

	// Use this for initialization
	void Start () {

	    for( int i = 0; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).name == "BlindPiece")
            {
                blindPieces.Add(transform.GetChild(i));
            }
        }

        CloseBlind();
        // Snaps to the closed angle at startup, so the blind starts shut instead of turning there
        // during the first frames.
        actualRotation = destRotation;
    }	
	// Update is called once per frame
	void Update () {
	    
        // The step is a fixed amount per frame, so the angle settles within one step of the target
        // rather than exactly on it.
        if(actualRotation < destRotation)
        {
            actualRotation += rotationSpeed * Time.deltaTime; 
        }
        else if(actualRotation > destRotation)
        { 
            actualRotation -= rotationSpeed * Time.deltaTime;
        } 

        for( int i = 0; i < blindPieces.Count; i++)
        {
            // eulerAngles is in world space, so every piece gets the same absolute Z angle
            // whatever its parent's rotation, and X and Y are forced to zero.
            blindPieces[i].eulerAngles = new Vector3(0, 0, actualRotation); 
        }

	}

    public void OpenBlind()
    {
        destRotation = openRotation;
        open = true; 
    }

    public void CloseBlind()
    {
        destRotation = closedRotation;
        open = false; 
    }

}
