// Stand-in for the sheet service's JSON helper: a reply's rows as T[], fields matched by name.
using Newtonsoft.Json;

public static class GSFUJsonHelper
{
    public static T[] JsonArray<T>(string json)
    {
        return JsonConvert.DeserializeObject<T[]>(json);
    }
}
