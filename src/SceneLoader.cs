/*
 * Switches to one of three scenes by name; each name must match a scene included in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void TerminateDemo()
    {
        SceneManager.LoadScene("Carrier");
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void LoadSelect()
    {
        SceneManager.LoadScene("Game Select");
    }
}
