/*
 * Sets only a transform's local x, keeping local y and z, by writing back a copied position.
 */
using UnityEngine;

namespace YCLib.Extensions.Unity
{
    public static class TransformExtensions
    {
        public static void SetLocalX(this Transform transform, float x)
        {
            Vector3 position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }
    }
}
