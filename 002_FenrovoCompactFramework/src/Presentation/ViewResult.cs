namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// None is 0, so a view that has not been closed yet reports None.
    /// </summary>
    public enum ViewResult {
        None,

        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,

        Yes,
        No
    }
}
