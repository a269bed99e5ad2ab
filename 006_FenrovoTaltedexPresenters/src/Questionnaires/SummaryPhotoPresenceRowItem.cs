/*
 * Presents one SummaryPhotoPresenceInfo as a row of display strings: its group name, questionnaire
 * ID, the question joined with its response, and presence as the localized yes or no text.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class SummaryPhotoPresenceRowItem : RowItem<SummaryPhotoPresenceRowItem, SummaryPhotoPresenceInfo>
    {
        public const string GroupNameProperty = "GroupName";
        public const string PresenceProperty = "Presence";
        public const string PicturesProperty = "Pictures";
        public const string QuestionAndResponseProperty = "QuestionAndResponse";
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        public SummaryPhotoPresenceRowItem()
        {}

        public SummaryPhotoPresenceRowItem(SummaryPhotoPresenceInfo bussinesObject) : base(bussinesObject) {}

        public int QuestionnaireID { get { return this.BusinessObject.QuestionnaireID; } }
        public string GroupName { get { return this.BusinessObject.Name; } }
        /// <summary>
        /// Joined as label, colon, space and response, e.g. "Size: Large"; a null response leaves
        /// "Size: ", because a null string concatenates as empty.
        /// </summary>
        public string QuestionAndResponse { get {
            return this.BusinessObject.QuestionLabel + ": " + this.BusinessObject.Response; }
        }

        public string Presence
        {
            get
            {
                // False gives the localized no text and true the yes text.
                if (!this.BusinessObject.Presence)
                    return Resources.CommonTexts_No;
                return Resources.CommonTexts_Yes;
            }
        }
    }
}
