/*
 * Wraps a KPIVisitSummaryInfo as a list row and turns its name and price fields into display text.
 * Name prefers the short name. PriceInfo joins a labelled price response with a bracketed min–max
 * range from the three price strings. Each of those strings is empty when its value is missing, so
 * a partly filled range keeps an empty side.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.Taltedex.Presenters.Properties;
using System;
using System.Text;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    /// <summary>
    /// UI Entity: Represents the ui markup of <see cref="KPIVisitSummaryInfo"/> Instances
    /// </summary>
    public class VisitSummaryRowItem : RowItem<VisitSummaryRowItem, KPIVisitSummaryInfo>
    {
        #region Properties

        /// <summary>
        /// Holds the Name property's name as a string constant; PriceInfoProperty does the same for
        /// PriceInfo.
        /// </summary>
        public const string NameProperty = "Name";
        /// <summary>
        /// Gets the name
        /// </summary>
        public String Name
        {
            get
            {
                // ShortName is used whenever it is non-empty; a null or empty ShortName falls back
                // to the full Name.
                if(String.IsNullOrEmpty(this.BusinessObject.ShortName)) return this.BusinessObject.Name;
                else return this.BusinessObject.ShortName;
            }
        }


        public const string PriceInfoProperty = "PriceInfo";
        /// <summary>
        /// Returns an empty string when the price response, MinPrice and MaxPrice are all missing.
        /// </summary>
        public String PriceInfo
        {
            get
            {
                StringBuilder priceStrBuilder = new StringBuilder();

                // The label and price appear only when a price response exists. Without one, the
                // text can start directly with " (".
                if(this.BusinessObject.PriceResponse.HasValue )
                {
                    priceStrBuilder.Append(Utilities.FormatLabelText(Resources.CommonTexts_Price));
                    priceStrBuilder.Append(PriceString);
                }

                // The range is added when either bound exists. For example, with only MinPrice
                // set, the range text is " (" + MinPriceString + " - )", with nothing after the
                // dash.
                if (this.BusinessObject.MinPrice.HasValue ||
                    this.BusinessObject.MaxPrice.HasValue)
                {
                    priceStrBuilder.Append(" (");
                    priceStrBuilder.Append(MinPriceString);
                    priceStrBuilder.Append(" - ");
                    priceStrBuilder.Append(MaxPriceString);
                    priceStrBuilder.Append(")");
                }

                return priceStrBuilder.ToString();
            }
        }


        public string PriceString
        {
            get
            {
                // Each price string formats its value with two decimals through FormatDecimalValue
                // and returns empty text when the value is missing, which PriceInfo relies on for
                // one-sided ranges.
                if (!this.BusinessObject.PriceResponse.HasValue) return string.Empty;

                return Utilities.FormatDecimalValue(this.BusinessObject.PriceResponse.Value, 2);
            }
        }

        public string MinPriceString
        {
            get
            {
                if (!this.BusinessObject.MinPrice.HasValue) return string.Empty;

                return Utilities.FormatDecimalValue(this.BusinessObject.MinPrice.Value, 2);
            }
        }

        public string MaxPriceString
        {
            get
            {
                if (!this.BusinessObject.MaxPrice.HasValue) return string.Empty;
                return Utilities.FormatDecimalValue(this.BusinessObject.MaxPrice.Value , 2);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates new empty Instance
        /// </summary>
        public VisitSummaryRowItem()
            : base()
        { }

        /// <summary>
        /// Creates new Instance associated with the given <paramref name="kpiVisitSummaryInfo"/>
        /// </summary>
        /// <param name="kpiVisitSummaryInfo">KPI visit summary object</param>
        public VisitSummaryRowItem(KPIVisitSummaryInfo kpiVisitSummaryInfo)
            : base(kpiVisitSummaryInfo)
        { }

        #endregion
    }
}
