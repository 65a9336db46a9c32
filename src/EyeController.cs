/*
 * Stores a four-value eye state set through one public method per value; the class itself never
 * reads or acts on it.
 */
using UnityEngine;

public class EyeController : MonoBehaviour {

    public enum EyeState { ES_OPEN, ES_OPENING, ES_CLOSED, ES_CLOSING}

    public EyeState eyeState;

	public void Open()
    { 
        eyeState = EyeState.ES_OPEN; 
    }

    public void Opening()
    {
        eyeState = EyeState.ES_OPENING;
    }

    public void Closing()
    {
        eyeState = EyeState.ES_CLOSING; 
    }

    public void Close()
    {
        eyeState = EyeState.ES_CLOSED; 
    }

}
