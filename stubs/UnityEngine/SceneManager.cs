// A stand-in for the Unity engine, written from the scripts' calls: not the engine.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The scene loads at the end of the frame. A name that no scene has loads nothing.
    public static void LoadScene(string sceneName)
    {
        if (Player.HasScene(sceneName))
            Player.pendingScene = sceneName;
        else
            Debug.LogError("No scene is named " + sceneName);
    }
}
