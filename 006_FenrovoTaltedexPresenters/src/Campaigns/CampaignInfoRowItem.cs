/*
 * Wraps a CampaignInfo business object as a list row and exposes its fields as read-only
 * properties. List filters and bindings can address these properties by name through the string
 * constants. CodeAndType and Period are built from the wrapped object each time they are read.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Campaigns;

namespace Fenrovo.Taltedex.Presenters.Campaigns
{
    public class CampaignInfoRowItem : RowItem<CampaignInfoRowItem, CampaignInfo>
    {
        /// <summary>
        /// Each constant holds the name of a property below and must match it exactly;
        /// CampaignsPresenter passes StartDateProperty and EndDateProperty to property filters.
        /// </summary>
        public const string CodeProperty = "Code";
        public const string CodeAndTypeProperty = "CodeAndType";
        public const string CampaignTypeProperty = "CampaignType";
        public const string PeriodProperty = "Period";
        public const string StartDateProperty = "StartDate";
        public const string EndDateProperty = "EndDate";

        #region Constructors

        public CampaignInfoRowItem()
        {
        }

        public CampaignInfoRowItem(CampaignInfo campaign)
        : base(campaign)
        {
        }
        #endregion

        public string CodeAndType
        {
            // Puts the code in square brackets before the type; for example, code "K1" with type
            // "Promo" gives "[K1] Promo".
            get { return "[" + BusinessObject.Code + "] " + BusinessObject.CampaignType; }
        }
        public string Code
        {
            get { return BusinessObject.Code; }
        }
        public DateTime StartDate
        {
            get { return BusinessObject.StartDate; }
        }
        public DateTime EndDate
        {
            get { return BusinessObject.EndDate; }
        }
        public string CampaignType
        {
            get { return BusinessObject.CampaignType; }
        }
        public string Period
        {
            // Joins the start and end dates with a hyphen, each formatted by
            // Utilities.FormatShortDate, so the text depends on that utility's format.
            get { return Utilities.FormatShortDate(BusinessObject.StartDate) + "-" + Utilities.FormatShortDate(BusinessObject.EndDate); }
        }
    }
}
