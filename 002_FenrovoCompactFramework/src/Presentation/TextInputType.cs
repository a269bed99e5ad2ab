namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// Sets the kind of keyboard used for text input; Default is 0.
    /// </summary>
    public enum TextInputType {
        Default,
        Number,
        Decimal,
        Phone,
        Email,
        Url,
        /// <summary>
        /// Text that is not shown as typed.
        /// </summary>
        Password,
        Text = Default,
        Integer = Number,
        NumberRounded = Number,
        RealNumber = Decimal,
        WebAddress = Url
    }

}
