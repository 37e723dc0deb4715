/// <summary>
/// The saved part of GameStatus, written and read as JSON by SaveSystem.
/// </summary>
[System.Serializable]
public class GameData
{
    public int jumps;
    public int falls;
    public int progress;
    public bool[] cInts;
    public float[] playerPos;
    public float playerRot;

    public GameData(GameStatus gameStatus)
    {
        jumps = gameStatus.jumps;
        falls = gameStatus.falls;
        progress = gameStatus.progress;
        cInts = gameStatus.cInts;
        playerPos = gameStatus.playerPos;
        playerRot = gameStatus.playerRot;
    }
}
