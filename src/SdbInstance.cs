/*
 * Loads one asset per ScriptableObject type from Resources at "Sdb/" plus the type name, once per
 * type in the static constructor, and returns that same instance from every Get.
 */
using UnityEngine;
using YCLib.Patterns;
using YCLib.Sdb;

public static class SdbInstance<TSDB> where TSDB : ScriptableObject
{
    static TSDB sdbData;
    static SdbInstance()
    {
        sdbData = Resources.Load<TSDB>("Sdb/" + typeof(TSDB).Name);
    }

    public static TSDB Get()
    {
        return sdbData;
    }
}
