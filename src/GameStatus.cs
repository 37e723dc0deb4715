using UnityEngine;

/// <summary>
/// The run's state in the Game scene: jumps, falls, progress, the carriers talked to and where the
/// player last launched from. Saved through SaveSystem and taken back from the save at start.
/// </summary>
public class GameStatus : MonoBehaviour
{
    public int jumps;
    public int falls;
    public int progress;
    // One flag a carrier, indexed by Carrier.cInt.
    public bool[] cInts = new bool[2];
    public float[] playerPos = new float[3];
    public float playerRot;

    /// <summary>
    /// No save is a new game; either way every carrier then hides itself if already talked to.
    /// </summary>
    void Start()
    {
        GameData data = SaveSystem.LoadData(this);
        if (data != null)
        {
            jumps = data.jumps;
            falls = data.falls;
            progress = data.progress;
            cInts = data.cInts;
            playerPos = data.playerPos;
            playerRot = data.playerRot;
            FindObjectOfType<Launcher>().SetPlayerPos(playerPos, playerRot);
        }
        foreach (Carrier carrier in FindObjectsOfType<Carrier>())
        {
            carrier.SetInted();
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

    public void SetProgress(int p)
    {
        progress = p;
    }

    public void cInted(int i)
    {
        cInts[i] = true;
    }

    public bool GetCInted(int i)
    {
        return cInts[i];
    }

    /// <summary>
    /// Records where a launch starts and saves, so a game left mid-way can be continued from there.
    /// </summary>
    public void SetPlayerPos(Transform player)
    {
        playerPos = new float[] { player.position.x, player.position.y, player.position.z };
        playerRot = player.eulerAngles.z;
        Save();
    }

    public void Save()
    {
        SaveSystem.SaveData(this);
    }
}
