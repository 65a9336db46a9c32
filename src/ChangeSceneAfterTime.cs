/*
 * Loads the scene named levelToLoad once, time seconds after start; the delayed Invoke finds
 * ChangeScene by its method name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneAfterTime : MonoBehaviour {

    public float time = 3f;
    public string levelToLoad = "Room";

    void Start()
    {
        Invoke("ChangeScene", time);
    }

    void ChangeScene()
    {
        SceneManager.LoadScene(levelToLoad);
    }

}
