/// <summary>
/// A scene under SceneManager: PreInit once at start, Init on each showing, Release on leaving.
/// </summary>
public interface ISCene
{
    void PreInit();
    void Init();
    void Release();
}
