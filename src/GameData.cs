/// <summary>
/// What SaveSystem writes: the counts and the player's last resting place.
/// </summary>
[System.Serializable]
public class GameData
{
    public int jumps;
    public int falls;
    public float[] position;
    public float rotation;

    public GameData(GameStatus gameStatus)
    {
        jumps = gameStatus.jumps;
        falls = gameStatus.falls;
        position = gameStatus.position;
        rotation = gameStatus.rotation;
    }
}
