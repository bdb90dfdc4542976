/*
 * Static persistence helpers: BinaryFormatter save and load of one object per file under
 * Application.persistentDataPath, the same for a list of Feed in feed.dat, and a PlayerPrefs list
 * of game names stored as a count plus indexed keys.
 */
using UnityEngine;
using PELSARA;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using System.Collections.Generic;

public class Serializer
{
    #region GameController data Save

    public static T Load<T>(string gameName) where T : class
    {
        string filePath = Application.persistentDataPath + "/" + gameName;
        // Returns null when the file is missing, when deserialization throws (the message is
        // logged), or when the stored object is not a T.
        if (File.Exists(filePath))
        {
            try
            {
                using (Stream stream = File.OpenRead(filePath))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    return bin.Deserialize(stream) as T;
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        return null;
    }

    public static void Save<T>(string gameName, T data) where T : class
    {
        string filePath = Application.persistentDataPath + "/" + gameName;
        // File.Create truncates any existing file, so each save fully replaces the previous one.
        using (Stream stream = File.Create(filePath))
        {
            BinaryFormatter bin = new BinaryFormatter();
            bin.Serialize(stream, data);
        }
    }
    #endregion

    #region FeedPanel Save
    public static List<Feed> LoadAllFeeds()
    {
        // Stays null when feed.dat does not exist, so callers must handle a missing list.
        List<Feed> feeds = null;
        if (File.Exists(Application.persistentDataPath + "/feed.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/feed.dat", FileMode.Open);
            feeds = (List<Feed>)bf.Deserialize(file);
            file.Close();
        }
        return feeds;
    }

    public static void SaveFeed(List<Feed> array)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/feed.dat");
        bf.Serialize(file, array);
        file.Close();

    }
    #endregion

    #region GamesPrefenrence
    public static void SavePrefs(string[] str)
    {
        // The count tells LoadPrefs how many indexed entries to read back; three names are written
        // as GameName0, GameName1 and GameName2.
        PlayerPrefs.SetInt("GamesLength", str.Length);
        for (int i = 0; i < str.Length; i++)
        {
            PlayerPrefs.SetString("GameName" + i, str[i]);
        }
        PlayerPrefs.Save();
    }

    public static string[] LoadPrefs()
    {
        // GetInt returns 0 when nothing was saved, which gives an empty array.
        int length = PlayerPrefs.GetInt("GamesLength");
        string[] strs = new string[length];
        for (int i = 0; i < strs.Length; i++)
        {
            strs[i] = PlayerPrefs.GetString("GameName" + i);
        }
        return strs;
    }

    public static bool IsExistGame(string gameName)
    {
        string filePath = Application.persistentDataPath + "/" + gameName;
        if (File.Exists(filePath))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion
}
