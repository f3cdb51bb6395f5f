using Newtonsoft.Json;

/// <summary>
/// JSON for saved data. Lists and arrays are replaced, not appended to the constructor's defaults.
/// </summary>
public static class FastJson
{
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

    public static string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data, settings);
    }

    public static T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, settings);
    }
}
