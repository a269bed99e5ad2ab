/*
 * Presents one ReportTotalPresenceInfo as a row that shows its attribute name, its questionnaire
 * and how many photos were taken against the number of customers, both as a count pair and as a
 * percent.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class ReportTotalPresenceRowItem : RowItem<ReportTotalPresenceRowItem, ReportTotalPresenceInfo>
    {
        public const string ElementNameProperty = "ElementName";
        public const string PercentValueProperty = "PercentValue";
        public const string CountCustomersPhotosInfoProperty = "CountCustomersPhotosInfo";
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        public ReportTotalPresenceRowItem()
        {}

        public ReportTotalPresenceRowItem(ReportTotalPresenceInfo info) : base(info) {}

        public int QuestionnaireID { get { return this.BusinessObject.QuestionnaireID; } }
        public string ElementName { get { return this.BusinessObject.AttributeName; } }
        public string PercentValue
        {
            get
            {
                // Photos divided by customers, e.g. 3 photos for 4 customers gives 0.75, formatted
                // as a percent with 2 decimals; zero customers gives an empty string instead of
                // dividing by zero.
                if (this.BusinessObject.CountCustomers != 0)
                    return Utilities.FormatPercentValue((decimal)this.BusinessObject.CountPhotos / (decimal)this.BusinessObject.CountCustomers,  2, true);
                return string.Empty;
            }
        }
        /// <summary>
        /// Raw counts such as 3/4, shown even when the customer count is zero.
        /// </summary>
        public string CountPhotosTakenFormat
        {
            get { return string.Format("{0}/{1}", this.BusinessObject.CountPhotos, this.BusinessObject.CountCustomers);}
        }
    }
}
