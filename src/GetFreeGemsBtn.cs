using UnityEngine;

/// <summary>
/// The store's free-gems button; its press is wired to StorePopup.AdButton.
/// </summary>
public class GetFreeGemsBtn : MonoBehaviour
{
}
