namespace Fenrovo.Taltedex.Business.Model {
    /// <summary>
    /// Stored as a byte. None is 0, the value of a new, unset result.
    /// </summary>
    public enum PictureResult : byte {
        None,
        ImageSent,
        ResponseReceived,
        ResponseProcessed
    }
}
