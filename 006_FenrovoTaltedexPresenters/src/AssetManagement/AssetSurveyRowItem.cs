/*
 * Wraps an AssetSurvey as a list row and computes its display and sort values from the survey each
 * time they are read. The constants name these properties for binding and sorting.
 * GetCustomSortValue makes the formatted date column sort by the underlying timestamp.
 */
using System;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	public class AssetSurveyRowItem : Fenrovo.CompactFramework.Presentation.RowItem<AssetSurveyRowItem, AssetSurvey>
	{
		/// <summary>
		/// Each constant equals the name of a property below, so a renamed property must keep its
		/// constant in step.
		/// </summary>
		public const string IsSynchronizedProperty = "IsSynchronized";
		public const string CustomerNameProperty = "CustomerName";
		public const string SurveyDateProperty = "SurveyDate";
		public const string FormattedSurveyDateProperty = "FormattedSurveyDate";
		public const string CommentProperty = "Comment";
		public const string DetailsCountProperty = "DetailsCount";
		public const string FormattedDetailsCountProperty = "FormattedDetailsCount";

		public AssetSurveyRowItem()
		{
		}

		public AssetSurveyRowItem(AssetSurvey document)
			: base(document)
		{
		}

		public bool IsSynchronized
		{
			get { return BusinessObject.IsSynchronized; }
		}

		public int DetailsCount
		{
			get { return BusinessObject.Details.Count; }
		}

		public string FormattedDetailsCount
		{
			get
			{
				int count = DetailsCount;
				// For example, 0 gives the without-details text, 1 gives "1 " plus the singular
				// word, and 3 gives "3 " plus the plural.
				if (count == 0) return Resources.CommonTexts_WithoutDetails;
				return string.Format("{0} {1}", count, count == 1 ? Resources.CommonTexts_Detail : Resources.CommonTexts_DetailPlural);
			}
		}

		public string CustomerName
		{
			// Looks up the customer by ID on every read rather than caching the name.
			get { return CustomerInfo.GetByID(BusinessObject.CustomerID,false).Name; }
		}

		public string FormattedSurveyDate
		{
			get
			{
				// A survey from today shows only its time. Any other day shows both date and time.
				if (BusinessObject.SurveyDate.Date == DateTime.Today.Date)
					return Utilities.FormatShortTime(BusinessObject.SurveyDate);
				return Utilities.FormatShortDateAndTime(BusinessObject.SurveyDate,false);
			}
		}

		public string Comment
		{
			get { return BusinessObject.Comment; }
		}

		public DateTime SurveyDate
		{
			// Returns only the date part, so day comparisons ignore the time of day.
			get { return BusinessObject.SurveyDate.Date; }
		}

		public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
		{
			// The shown date sorts by the survey's date and time rather than by its text.
			if (descriptor.Name == FormattedSurveyDateProperty)
				return BusinessObject.SurveyDate;
			return base.GetCustomSortValue(descriptor);
		}
	}
}
