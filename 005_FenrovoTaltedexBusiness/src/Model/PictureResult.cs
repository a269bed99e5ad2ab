namespace Fenrovo.Taltedex.Business.Model {
    /// <summary>
    /// Stored as a byte. None is 0, the value of a new, unset result. Some states have a second
    /// name: Sent and AckSent are ImageSent, Ok and Succeeded are ResponseProcessed, Normal is
    /// Pending.
    /// </summary>
    public enum PictureResult : byte {
        None,
        ImageSent,
        ResponseReceived,
        ResponseProcessed,
        Pending,
        Failed,
        Accepted,
        Submitted,
        ReadyToSend,
        Additional,
        NoAnswer,
        AckSent = ImageSent,
        Sent = ImageSent,
        Ok = ResponseProcessed,
        Succeeded = ResponseProcessed,
        Normal = Pending
    }
}
