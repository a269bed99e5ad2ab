namespace Fenrovo.Taltedex.Business.Common {

    /// <summary>
    /// Names looked up through GetCustomSetting; the values must match the stored setting names
    /// exactly, including case.
    /// </summary>
    public static class CustomSettingNames {

        /// <summary>
        /// The member name and its string value differ here, so callers must use the constant
        /// rather than the literal "TaltedexClient".
        /// </summary>
        public const string TaltedexClient = "Customer";
        public const string GDPRAttributeID = "GDPRAttributeID";
        public const string EditBonusPercentWithDiscountedPrice = "EditBonusPercentWithDiscountedPrice";
        /// <summary>
        /// The values for the pdf entries start with a lowercase letter, unlike the other entries.
        /// </summary>
        public const string PdfExtraFile = "pdfExtraFileName";
        public const string PdfExtraFileAttachName = "pdfExtraFileAttachName";
        public const string PdfContactName = "pdfContactName";
        public const string PdfSignature = "pdfSignature";
        public const string PrivacyFileName = "PrivacyFileName";
        public const string PrivacyLinkText = "PrivacyLinkText";
        public const string IRCamera = "IRCamera";
        public const string IRTrainedModel = "IRTrainedModel";
    }

}
