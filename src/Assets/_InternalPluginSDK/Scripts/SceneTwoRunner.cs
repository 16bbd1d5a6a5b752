/*
 * Loads the scene named Sample when its public handler is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTwoRunner : MonoBehaviour
{
    public void OnLoadMainSceneBtn()
    {
        SceneManager.LoadScene("Sample");
    }
}
