namespace Fenrovo.CompactFramework.Runtime {
    /// <summary>
    /// Activity lifecycle stages, valued 0 to 6 in the order declared.
    /// </summary>
    public enum ActivityEvent {
        Created,
        Resumed,
        Paused,
        Destroyed,
        SaveInstanceState,
        Started,
        Stopped
    }
}
