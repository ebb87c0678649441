/*
 * Closes the application through Application.Quit, which has no effect in the editor.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
