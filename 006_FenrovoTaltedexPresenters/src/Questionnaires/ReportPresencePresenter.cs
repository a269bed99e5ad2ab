/*
 * Defines a list presenter for ReportPresenceInfo items and a row type that exposes each item's
 * fields as bindable properties, with name constants for the view's bindings. The presenter turns
 * off delayed loading and returns null from both its connector and list-item overrides. Each row
 * reads straight from its business object on every access, turning nullable values into false or
 * an empty string.
 */
using System;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class ReportPresencePresenter : ListPresenter<ReportPresenceInfo, ReportPresenceRowItem, IReportPresenceView>
    {
        public ReportPresencePresenter()
        {
        }

        /// <summary>
        /// Loading is not delayed, so the view fills when it is configured.
        /// </summary>
        public override void ConfigureView()
        {
            View.DelayLoad = false;
        }

        #region Overrides

        protected override BusinessObjectConnector<ReportPresenceInfo> CreateConnector()
        {
            return null;
        }

        protected override BusinessObjectCollection<ReportPresenceRowItem> ProvideListItems()
        {
            return null;
        }
        #endregion
    }

    public class ReportPresenceRowItem : RowItem<ReportPresenceRowItem, ReportPresenceInfo>
    {
        public const string ElementNameProperty = "ElementName";
        public const string CustomerNameProperty = "CustomerName";
        public const string PresenceProperty = "Presence";
        public const string HasContractProperty = "HasContract";
        public const string PicturesProperty = "Pictures";
        public const string QuestionAndResponseProperty = "QuestionAndResponse";
        public const string QuestionnaireIDProperty = "QuestionnaireID";
        public const string ImageIndexProperty = "ImageIndex";
        public const string ResponseDateFormatProperty = "ResponseDateFormat";

        public ReportPresenceRowItem()
        { }
        
        public ReportPresenceRowItem(ReportPresenceInfo info)
            : base(info)
        { }

        #region Properties
        public int QuestionnaireID
        {
            get { return BusinessObject.QuestionnaireID; }
        }

        public string ElementName
        {
            get { return BusinessObject.AttributeName; }
        }

        public string CustomerName
        {
            get { return BusinessObject.CustomerName; }
        }

        /// <summary>
        /// A null Present value is shown as not present.
        /// </summary>
        public bool IsPresent
        {
            get
            {
                if (BusinessObject.Present.HasValue)
                {
                    return BusinessObject.Present.Value;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool HasContract
        {
            get { return BusinessObject.Contracted; }
        }

        /// <summary>
        /// True only when a picture count is recorded and is above zero.
        /// </summary>
        public bool HasPhotos
        {
            get {
                if (BusinessObject.Pictures.HasValue)
                {
                    return BusinessObject.Pictures.Value > 0;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Formatted as a short date, or an empty string when there is no result date.
        /// </summary>
        public string ResponseDateFormat
        {
            get
            {
                if (BusinessObject.ResultDate.HasValue)
                {
                    return BusinessObject.ResultDate.Value.FormatShortDate(false, false);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Joins question and answer with a colon and no space, for example "Stock:Yes"; returns
        /// empty when there is no question name, whatever the answer text holds.
        /// </summary>
        public string QuestionAndResponse
        {
            get
            {
                if (!String.IsNullOrEmpty(BusinessObject.QuestionName))
                {
                    return BusinessObject.QuestionName + ":" + BusinessObject.AnswerText;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public int OtherWarning { get; set; }

        #endregion
    }
}
