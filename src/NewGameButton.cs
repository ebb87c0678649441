/*
 * Starts a new game by deleting the save file through SaveSystem.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
    public void NewGame()
    {
        SaveSystem.DeleteData();
    }
}
