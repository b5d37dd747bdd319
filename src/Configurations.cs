using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Holds the settings, whether the tutorial is still to be played, and saves and loads the session.
/// </summary>
public class Configurations : MonoBehaviour
{
    public static Configurations instance;
    public static ConfigurationData data = new ConfigurationData();
    public static Session lastLoadedSession;

    public bool tutorial;

    private static string SessionPath
    {
        get { return Path.Combine(Application.persistentDataPath, "session.dat"); }
    }

    void Awake()
    {
        instance = this;
        // The tutorial runs until it is completed once.
        tutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1;
    }

    // Writes the filled coloured tiles, score, continue chance and slot shapes, and marks a session as saved
    public static void SaveSession()
    {
        Session session = new Session();
        foreach (HexTile tile in HexMap.instance.hexTileStorage)
        {
            if (tile != null && tile.GetFilled() && tile.GetGroup() != 0)
            {
                session.hexesOnBoard.Add(GroupedHex.ConvertHexToGroupedHex(tile.GetHex(), tile.GetGroup()));
            }
        }
        session.lastScore = ScoreManager.instance.scoreModel;
        session.continueChance = HexMap.instance.GetContinueChance();
        session.avaliableShapes.AddRange(HexShapeSlotManager.instance.currentShapes);

        using (FileStream stream = File.Create(SessionPath))
        {
            new BinaryFormatter().Serialize(stream, session);
        }
        PlayerPrefs.SetInt("Session", 1);
    }

    // Reads the saved session into lastLoadedSession when there is one
    public static void LoadSession()
    {
        if (!File.Exists(SessionPath))
            return;

        using (FileStream stream = File.OpenRead(SessionPath))
        {
            lastLoadedSession = (Session)new BinaryFormatter().Deserialize(stream);
        }
    }
}
