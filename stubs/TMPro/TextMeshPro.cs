// Stand-in for TextMesh Pro's world-space text: its text as data, nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
    }
}
