/*
 * Keeps game progress as JSON in GameData.txt under Application.persistentDataPath. SaveData
 * builds a GameData from a GameStatus and writes it, and LoadData parses it back, returning null
 * when the file is missing or rejected. DeleteData removes the file and fileExists reports whether
 * it is present.
 */
using UnityEngine;
using System.IO;


public static class SaveSystem
{
    public static void SaveData(GameStatus gameStatus)
    {
        string path = Application.persistentDataPath + "/GameData.txt";
        // FileMode.Create truncates an existing file, so each save fully replaces the previous
        // one.
        FileStream stream = new FileStream(path, FileMode.Create);
        GameData gameData = new GameData(gameStatus);

        StreamWriter writer = new StreamWriter(stream);
        writer.Write(JsonUtility.ToJson(gameData));
        // Closing the writer flushes the JSON and closes the underlying stream.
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
            FileStream stream = new FileStream(path, FileMode.Open);
            if(!stream.CanRead)
            {
                Debug.Log("No File Stream");
            }

            Debug.Log("Loading 4/6");
            StreamReader reader = new StreamReader(stream);
            GameData gameData = null;
            try
            {
                gameData = JsonUtility.FromJson<GameData>(reader.ReadToEnd());
            }
            catch (System.ArgumentException)
            {
                Debug.LogError("Save file in " + path + " could not be read. Resetting Save Data");
            }
            Debug.Log("Loading 5/6");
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
        // File.Delete raises no error when the file is absent, so a new game without a save still
        // proceeds.
        File.Delete(Application.persistentDataPath + "/GameData.txt");
        Debug.Log("File Deleted");
    }

    public static bool fileExists()
    {
        if(File.Exists(Application.persistentDataPath + "/GameData.txt"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
