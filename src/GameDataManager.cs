/*
 * Persists save data as JSON strings in PlayerPrefs, keyed by each object's saveDataType name, and
 * holds the single UserInfo that the rest of the game reads and changes. PreInit must run before
 * any of that: it can wipe all PlayerPrefs when the common setting asks for it, then loads
 * UserInfo or a copy of the configured default and writes it back at once.
 */
using UnityEngine;

public class GameDataManager
{
    static GameDataManager _instance;
    public static UserInfo userInfoCache;

    public static GameDataManager Instance
    {
        get
        {
            return _instance ?? (_instance = new GameDataManager());
        }
    }

    public void PreInit()
    {
        CommonSetting setting = YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>();
        // A wipe clears every PlayerPrefs key, not only the user info, so the load below always
        // falls back to the default.
        if (setting.isAllDataRemove)
        {
            PlayerPrefs.DeleteAll();
        }
        userInfoCache = LoadDataFromJson<UserInfo>(SaveDataType.UserInfo, new UserInfo(setting.defualtUserInfo));
        SaveDataToJson<UserInfo>(userInfoCache);
    }

    public T LoadDataFromJson<T>(SaveDataType saveDataType, T defaultT) where T : DataBase
    {
        string key = saveDataType.ToString();
        // With no stored key, defaultT is returned as given; a stored value is rebuilt by
        // FastJson.
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultT;
        }
        string json = PlayerPrefs.GetString(key, "NULL");
        return FastJson.Deserialize<T>(json);
    }

    public void SaveDataToJson<T>(T data) where T : DataBase
    {
        string json = FastJson.Serialize(data);
        PlayerPrefs.SetString(data.saveDataType.ToString(), json);
    }

    public void SaveUserCache()
    {
        SaveDataToJson<UserInfo>(userInfoCache);
    }
}
