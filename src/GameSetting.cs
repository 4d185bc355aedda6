/*
 * Keeps one settings object alive across scenes and mirrors it to a JSON file in the persistent
 * data folder. Awake makes the first instance the shared one and loads the file, and later copies
 * are destroyed. Loading starts from a default object, so fields absent from the file keep their
 * defaults. Callers change properties and then call saveSetting to write them back.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour
{
    //defend accidental instantiaiton
    public static GameSetting Instance = null;
    private string filePath;

    public SettingProperties properties;

    void Awake ()
    {
        filePath = Application.persistentDataPath + "/setting.properties";
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            loadSetting();
        }//if
        else if(Instance != this)
        {
            DestroyImmediate(gameObject);
        }//else if
    }

    public void loadSetting()
    {
        if(System.IO.File.Exists(filePath))
        {
            // JsonUtility.FromJsonOverwrite replaces only the fields present in the JSON. The
            // arguments set noteAdjust to 0, turn the gameplay background off, and turn preview
            // looping, tap sound and background animation on.
            SettingProperties loadedProperties = new SettingProperties(0.0f, false, true, true, true);
            try
            {
                JsonUtility.FromJsonOverwrite(System.IO.File.ReadAllText(filePath), loadedProperties);
            }
            catch (System.ArgumentException)
            {
                // unreadable setting file, keep default setting.
                loadedProperties = new SettingProperties(0.0f, false, true, true, true);
            }
            properties = loadedProperties;
        }//if
        else
        {
            // create default setting.
            SettingProperties defaultProperties = new SettingProperties(0.0f, false, true, true, true);
            properties = defaultProperties;
            // Only the missing-file branch writes a file here. An unreadable file stays on disk
            // until a later saveSetting replaces it.
            System.IO.File.WriteAllText(filePath, JsonUtility.ToJson(defaultProperties));
        }//else if
    }

    public void saveSetting()
    {
        System.IO.File.WriteAllText(filePath, JsonUtility.ToJson(properties));
    }
}

[System.Serializable]
public class SettingProperties
{
    public float noteAdjust;
    public bool enableGameplayBackground;
    public bool enablePreviewPartLooping;
    public bool enableTapPointSound;
    public bool enableBackgroundAnimation;

    public SettingProperties(float nA, bool gB, bool pP, bool tS, bool bA)
    {
        noteAdjust = nA;
        enableGameplayBackground = gB;
        enablePreviewPartLooping = pP;
        enableTapPointSound = tS;
        enableBackgroundAnimation = bA;
    }
}
