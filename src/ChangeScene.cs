/*
 * Loads the scene named in sceneName when DoChangeScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public string sceneName;
    public void DoChangeScene()
    {
        SceneManager.LoadScene(sceneName);
    }

}
