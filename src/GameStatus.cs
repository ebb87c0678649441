using UnityEngine;

/// <summary>
/// Counts jumps and falls and keeps the player's last resting place; each rest is saved.
/// </summary>
public class GameStatus : MonoBehaviour
{
    public int jumps;
    public int falls;
    public float[] position = new float[3];
    public float rotation;

    void Start()
    {
        // No save, or an unreadable one, starts a fresh game.
        GameData gameData = SaveSystem.LoadData(this);
        if (gameData != null)
        {
            jumps = gameData.jumps;
            falls = gameData.falls;
            position = gameData.position;
            rotation = gameData.rotation;
            FindObjectOfType<Launcher>().SetPlayerPos(position, rotation);
        }
    }

    public void AddJump()
    {
        jumps++;
    }

    public void AddFall()
    {
        falls++;
    }

    public void SetPlayerPos(Transform player)
    {
        position = new float[] { player.position.x, player.position.y, player.position.z };
        rotation = player.eulerAngles.z;
        SaveSystem.SaveData(this);
    }
}
