using UnityEngine;

/// <summary>
/// A Shooter's bullet; the Shooter's force carries it toward the other side.
/// </summary>
public class Bullet : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    public void Init(bool isLeft, int kind)
    {
        spriteRenderer.sprite = sprites[kind];
        transform.eulerAngles = new Vector3(0, 0, isLeft ? 0 : 180);
    }
}
