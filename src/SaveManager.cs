/*
 * Persists player progress as a BinaryFormatter file, playerInfo.dat, under
 * Application.persistentDataPath, together with combo data that ComboMultiplayer keeps in
 * PlayerPrefs. setData copies values into curData, and Safe writes curData out. Load reads the
 * file back through a binder that accepts only the save's own types. If no file exists, Load
 * builds first-run data from GameController and every button's Items and writes a new file. Start
 * must run before that first-run branch because it fills gameController. Quitting the app saves
 * both this data and DataMaster.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;
using System;

public class SaveManager : MonoBehaviour
{
    public PlayerData curData;
    private GameController gameController;

    public DataMaster dm;
    public GameObject[] buttons;

    public ComboMultiplayer cm;

    private void Awake()
    {
        // Set in Awake so it is in place before any BinaryFormatter use; it tells Mono to use its
        // reflection-based serializer.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    void Start()
    {      
        gameController = GetComponent<GameController>();     
    }
    /// <summary>
    /// curData is a public serializable field that Unity creates; this replaces all of its fields
    /// except opened.
    /// </summary>
    public void setData(double _clicks, double _clicksPerSecond,double _maxClicks, double _tapKef, int _curLevel, double _levelClicks, 
                            double[][] _buttons,int _shag, int _combo, int _passedTutorial, string _name, int _createdRecord , int _dataID)
    {      
        curData.clicks = _clicks;
        curData.clicksPerSecond = _clicksPerSecond;
        curData.maxClicks = _maxClicks;
        curData.tapKef = _tapKef;
        curData.buttons = _buttons;
        curData.curLevel = _curLevel;
        curData.levelClicks = _levelClicks;
        curData.shag = _shag;
        curData.combo = _combo;
        curData.passedTutorial = _passedTutorial;
        curData.name = _name;
        curData.createdRecord = _createdRecord;
        curData.dataID = _dataID;
    }

    public void Safe()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing save; the combo data is written to PlayerPrefs before
        // the file is closed.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        bf.Serialize(file, curData);
        cm.SaveToPlayerPrefs();
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            Debug.Log("File exist");
            BinaryFormatter bf = new BinaryFormatter();
            // Any type in the file that the binder does not allow makes Deserialize throw a
            // SerializationException.
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
      
            curData = (PlayerData)bf.Deserialize(file);
            // Combo data is restored only when a save file exists.
            cm.LoadFromPlayerPrefs();
            file.Close();
        }
        else
        {
            Debug.Log("File doesn't exist");
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
            // Reserves 100 rows and fills row i with {Bcost, Bcount, opened} for each button; for
            // example, 12 buttons fill rows 0–11 and leave rows 12–99 null.
            double[ ][] _buttons = new double[100][];  
            for(int i = 0; i < buttons.Length; i++)
            {
                Items go = buttons[i].GetComponent<Items>();
                _buttons[i] = new double[3] {go.Bcost, go.Bcount, go.opened };
            }

            // shag and dataID keep whatever curData already held; name is fixed to "Default".
            curData.clicks = gameController.clicks;
            curData.clicksPerSecond = gameController.clicksPerSecond;
            curData.maxClicks = gameController.maxClicks;
            curData.tapKef = gameController.tapKef;
            curData.curLevel = gameController.curLevel;
            curData.levelClicks = gameController.levelClicks;
            curData.combo = gameController.combo;
            curData.passedTutorial = gameController.passedTutorial;
            curData.buttons = _buttons;
            curData.name = "Default";
            curData.createdRecord= gameController.createdRecord;

            bf.Serialize(file, curData);
            file.Close();
        }


    }
    
    void OnApplicationQuit()
    {
        Safe();
        dm.Save();
    }

    // Only the save file's own types may be read back
    private sealed class PlayerDataBinder : SerializationBinder
    {
        /// <summary>
        /// Matches by full type name and ignores assemblyName; only PlayerData, double[] and
        /// double[][] are allowed, and anything else throws.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PlayerData).FullName)
            {
                return typeof(PlayerData);
            }
            if (typeName == typeof(double[]).FullName)
            {
                return typeof(double[]);
            }
            if (typeName == typeof(double[][]).FullName)
            {
                return typeof(double[][]);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

}

/// <summary>
/// In the first-run layout, each row of buttons holds one item's cost, count and opened flag in
/// that order.
/// </summary>
[Serializable]
public class PlayerData
{
    public double clicks;
    public double tapKef;
    public double clicksPerSecond;
    public double maxClicks;
    public double opened;
    public int curLevel = 0;
    public double levelClicks;
    public int shag;
    public int combo = 0;
    public int passedTutorial = 0;
    public int createdRecord = 0;
    public int dataID = 0;

    public string name;
    public double[][] buttons;
}
