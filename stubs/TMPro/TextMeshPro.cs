// Stand-in for TextMesh Pro's world-space text: nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
    }
}
