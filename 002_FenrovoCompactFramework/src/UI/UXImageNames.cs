/*
 * String constants for image names, grouped by use: toolbar actions, an edit button, an
 * empty-chart placeholder, chevrons and detail item kinds.
 */
namespace Fenrovo.CompactFramework.UI {
    /// <summary>
    /// Because these are const, their values are compiled into every caller, so changing a value
    /// requires rebuilding the code that uses it.
    /// </summary>
    public static class UXImageNames {

        /// <summary>
        /// Each constant is a plain string that can be passed wherever the views take an image or
        /// icon name string, such as SetItemImage, SetIcon or the imageName of
        /// AddNavigationActions.
        /// </summary>
        public const string ActionAccept = "ActionAccept";
        public const string ActionAdd = "Add";
        public const string ActionBack = "ActionBack";
        public const string ActionClose = "ActionClose";
        public const string ActionDelete = "ActionDelete";
        public const string ActionFilter = "ActionFilter";
        public const string ActionFilterFilled = "ActionFilterFilled";
        public const string ActionForward = "ActionForward";
        public const string ActionMenu = "ActionMenu";
        public const string ActionSave = "ActionSave";
        public const string ActionSearch = "ActionSearch";
        public const string ActionSort = "ActionSort";

        public const string ButtonEdit = "ButtonEdit";

        public const string ChartEmptyContent = "ChartEmptyContent";

        public const string ChevronDown = "ChevronDown";
        public const string ChevronUp = "ChevronUp";
        public const string ChevronRight = "ChevronRight";

        public const string DetailGroupCheckItem = "DetailGroupCheckItem";
        public const string DetailGroupRadioItem = "DetailGroupRadioItem";
        public const string DetailCheckBoxItem = "DetailCheckBoxItem";
        public const string DetailComboBoxItem = "DetailComboBoxItem";
        public const string DetailDateItem = "DetailDateItem";
        public const string DetailDateTimeItem = "DetailDateTimeItem";
        public const string DetailLabelItem = "DetailLabelItem";
        public const string DetailLinkItem = "DetailLinkItem";
        public const string DetailNumericItem = "DetailNumericItem";
        public const string DetailPeriodDateItem = "DetailPeriodDateItem";
        public const string DetailPeriodItem = "DetailPeriodItem";
        public const string DetailPeriodTimeItem = "DetailPeriodTimeItem";
        public const string DetailTimeItem = "DetailTimeItem";
        public const string DetailTextItem = "DetailTextItem";
        public const string DetailMandatoryLayerItem = "DetailMandatoryLayerItem";
    }
}
