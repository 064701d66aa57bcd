/*
 * Handlers for UI events: each one loads a scene by name, replacing the current one, or quits the
 * application, which the editor ignores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnClickSceneChange : MonoBehaviour
{
    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnSceneLoadTitle()
    {
        SceneManager.LoadScene("Title");
    }
    public void OnSceneLoadGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void OnSceneLoadGameOver()
    {
        SceneManager.LoadScene("GameOver");
    }

    public void OnSceneLoadBoss()
    {
        SceneManager.LoadScene("Boss");
    }
}
