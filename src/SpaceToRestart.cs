using UnityEngine;
using UnityEngine.SceneManagement;

public class SpaceToRestart : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Space leaves for the "Credits" scene, which must be in the build settings.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene("Credits");
        }

	}
}
