namespace YCLib.Patterns
{
    /// <summary>
    /// A pooled object: PreInit once when the pool makes it, Init on each Pop, Release on each Push.
    /// </summary>
    public interface IManagedObject
    {
        void PreInit();
        void Init();
        void Release();
    }
}
