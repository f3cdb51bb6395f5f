using UnityEngine;

namespace YCLib.Sdb
{
    public static class SdbManager
    {
        /// <summary>
        /// The data asset named after T, loaded once by SdbInstance; null when there is none.
        /// </summary>
        public static T GetSdbOrNull<T>() where T : ScriptableObject
        {
            return SdbInstance<T>.Get();
        }
    }
}
