/// <summary>
/// A popup under PopupManager: PreInit once at start, Init on each opening, Release on closing.
/// </summary>
public interface IPopup
{
    void PreInit();
    void Init();
    void Release();
}
