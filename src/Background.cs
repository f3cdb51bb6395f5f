using UnityEngine;

/// <summary>
/// Shows the sprite of the current background index.
/// </summary>
public class Background : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    public void Init()
    {
        spriteRenderer.sprite = sprites[CameMove.currentBackgroundIndex];
    }
}
