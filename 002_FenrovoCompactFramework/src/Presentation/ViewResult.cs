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
        No,

        /// <summary>
        /// Confirmed, and another one is to be added.
        /// </summary>
        OK_Add,
        /// <summary>
        /// Confirmed, and the result is to be printed.
        /// </summary>
        OK_Print,
        /// <summary>
        /// The view was put back to its start.
        /// </summary>
        Reset,
        /// <summary>
        /// Closed from a view that offers OK and Cancel.
        /// </summary>
        OkCancel,

        Completed = OK,
        DialogCancel = Cancel
    }
}
