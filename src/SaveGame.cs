/*
 * Keeps one save object alive across scene loads and holds the game data statically, stored as
 * JSON in save.bin under the persistent data path. The first instance loads the data in Awake, and
 * later copies destroy themselves, so SaveGame.data is ready once the first instance has woken.
 */
using System;
using UnityEngine;
using System.IO;

public class SaveGame : MonoBehaviour
{
    public static SaveGame instance;
    public static GameData data;
    public static string saveFileName = "save.bin";


    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
        LoadData();
    }


	public static void SaveData()
	{
        string json = JsonUtility.ToJson(data);

        File.WriteAllText(Application.persistentDataPath 
                                       + "/" + saveFileName, json);
        Debug.Log("SAVED:" + data.completedLaps.Count);
    }

    public static void LoadData()
    {
        // A missing file, an unreadable file and a file that parses to null all fall back to fresh
        // GameData, so data is never null after loading.
        if (File.Exists(Application.persistentDataPath 
                        + "/" + saveFileName))
        {
            try
            {
                data = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.persistentDataPath 
						+ "/" + saveFileName));
            }
            catch (Exception)
            {
                data = null;
            }
            if (data == null)
            {
                data = new GameData();
            }

        }
        else
        {
            data = new GameData();
        }
        Debug.Log("LOADED:" + data.completedLaps.Count);
    }

}
