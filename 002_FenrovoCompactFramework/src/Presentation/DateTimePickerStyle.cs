namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// DateTime is 0, so it is the default for a new field.
    /// </summary>
    public enum DateTimePickerStyle {
        DateTime,
        Date,
        Time
    }

}
