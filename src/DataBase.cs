using System;

/// <summary>
/// Saved data. The save key is the SaveDataType named like the class.
/// </summary>
[Serializable]
public abstract class DataBase
{
    public SaveDataType saveDataType
    {
        get { return (SaveDataType)Enum.Parse(typeof(SaveDataType), GetType().Name); }
    }
}
