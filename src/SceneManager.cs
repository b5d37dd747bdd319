/*
 * Loads a scene by name or reloads the active one.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void RestartScene()
    {
        // Session 0 makes HexShapeSlotManager spawn new shapes after the reload.
        PlayerPrefs.SetInt("Session", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
