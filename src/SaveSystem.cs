/*
 * Saves and loads a GameData snapshot of GameStatus as JSON in GameData.txt under Unity's
 * persistent data path. SaveData builds the snapshot and writes the file. LoadData reads it back
 * and returns null when the file is missing or its JSON throws ArgumentException, so callers must
 * handle null. DeleteData removes the file, and fileExists checks the same path.
 */
using System;
using System.IO;
using UnityEngine;

public static class SaveSystem
{
    public static void SaveData(GameStatus gameStatus)
    {
        string path = Application.persistentDataPath + "/GameData.txt";

        // FileMode.Create replaces any existing file, so the file holds only the latest snapshot.
        FileStream fileStream = new FileStream(path, FileMode.Create);

        GameData data = new GameData(gameStatus);
        StreamWriter writer = new StreamWriter(fileStream);
        writer.Write(JsonUtility.ToJson(data));
        writer.Close();
    }

    public static GameData LoadData(GameStatus gameStatus)
    {
        Debug.Log("Starting Data Load");
        string path = Application.persistentDataPath + "/GameData.txt";
        Debug.Log("Loading 1/6");
        if (File.Exists(path))
        {
            Debug.Log("Loading 2/6");
            Debug.Log("Loading 3/6");
            FileStream fileStream = new FileStream(path, FileMode.Open);
            if (!fileStream.CanRead)
            {
                Debug.Log("No File Stream");
            }
            Debug.Log("Loading 4/6");
            StreamReader reader = new StreamReader(fileStream);
            GameData gameData;
            try
            {
                gameData = JsonUtility.FromJson<GameData>(reader.ReadToEnd());
            }
            catch (ArgumentException)
            {
                gameData = null;
            }
            Debug.Log("Loading 5/6");
            // Closing the reader also closes the file stream it wraps.
            reader.Close();
            
            Debug.Log("Saving (6/6)");
            Debug.Log("Game Loaded");
            return gameData;
        }
        else
        {
            Debug.LogError("Save file not found in " + path + ". Resetting Save Data");
            return null;
        }
    }

    public static void DeleteData()
    {
        string path = Application.persistentDataPath + "/GameData.txt";

        // File.Delete throws no exception when the file is already absent.
        File.Delete(path);
        Debug.Log("File Deleted");
    } 

    public static bool fileExists()
    {
        if (File.Exists(Application.persistentDataPath + "/GameData.txt"))
            return true;
        else return false;
    }
}
