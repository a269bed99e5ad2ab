namespace Fenrovo.CompactFramework.Localization
{
    /// <summary>
    /// Names of the categories under which editors group their properties; each is also the name
    /// of the string resource with its text (see LocalizedCategoryAttribute).
    /// </summary>
    public static class CommonCategory
    {
        public const string Appearance = "Appearance";
        public const string Data = "Data";
        public const string Edit = "Edit";
    }

    /// <summary>
    /// Names of the property descriptions of the editors; each is also the name of the string
    /// resource with its text (see LocalizedDescriptionAttribute).
    /// </summary>
    public static class CommonDescription
    {
        public const string AllowEmptyDate = "AllowEmptyDate";
        public const string AllowEmptySelection = "AllowEmptySelection";
        public const string ComboBoxEditorStyle = "ComboBoxEditorStyle";
        public const string CustomEditorCommand = "CustomEditorCommand";
        public const string DataSource = "DataSource";
        public const string DateTime = "DateTime";
        public const string DescriptionMember = "DescriptionMember";
        public const string DisplayMember = "DisplayMember";
        public const string EmptyDateText = "EmptyDateText";
        public const string EmptyItemText = "EmptyItemText";
        public const string EmptySelectionText = "EmptySelectionText";
        public const string HideInactiveEntries = "HideInactiveEntries";
        public const string ImageMember = "ImageMember";
        public const string PickerStyle = "PickerStyle";
        public const string ValueMember = "ValueMember";
    }
}
