/*
 * Shows a group of product-info results as one list row. The group's latest result is the row's
 * BusinessObject and supplies the date, customer, employee and ID. The whole group is kept as a
 * list, sorted by question position in place, and joined into a comma-separated question-name
 * string when the row is built. The static ShowOnlyTime flag switches every row's date display
 * between time only and date with time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
	public class ProductInfoResultRowItem : RowItem<ProductInfoResultRowItem, ProductInfoResult>
	{
		private List<ProductInfoResult> _infoResults;
		private string _questionsNames;
		private bool _isSortedByPosition;

		public const string ResultDateWithoutTimeProperty = "ResultDateWithoutTime";
		public const string ResultDateProperty = "ResultDate";
		public const string QProductInfoNameProduct = "QProductInfoName";
		public const string CustomerNameProperty = "CustomerName";
		public const string QuestionsNamesProperty = "QuestionsNames";

		/// <summary>
		/// The flag is static, so changing it affects every row's ResultDateFormat at once.
		/// </summary>
		public static bool ShowOnlyTime = false;

		public ProductInfoResultRowItem()
		{ }

		public ProductInfoResultRowItem(ProductInfoResult infoResult, List<ProductInfoResult> infoResults)
			: base(infoResult)
		{
			// The list is kept by reference, so the position sort below also reorders the caller's
			// list.
			_infoResults = infoResults;
			// The names are computed once here; later changes to the list are not reflected in
			// QuestionsNames.
			_questionsNames = GetQuestionNames();
		}

		public DateTime ResultDateWithoutTime
		{
			get { return BusinessObject.ResultDate.Date; }
		}

		public DateTime ResultDate
		{
			get { return BusinessObject.ResultDate; }
		}

		public string QProductInfoName
		{
			get { return BusinessObject.QuestionProductInfo?.Name; }
		}

		public string QuestionsNames
		{
			get { return _questionsNames; }
		}

		public string CustomerName
		{
			get { return CustomerInfo.GetByID(BusinessObject.CustomerID, true)?.Name; }
		}

		public int CountQuestions
		{
			get { return _infoResults.Count; }
		}

		public string GetQuestionNames()
		{
			// The list is sorted by question position once, the first time the names are built.
			if (!_isSortedByPosition)
			{
				_infoResults.Sort(SortInfoResultByPostion);
				_isSortedByPosition = true;
			}

			// Two results with positions 2 ("B") and 1 ("A") give "A, B"; a result without
			// question info gives an empty entry.
			return string.Join(", ", _infoResults.Select(p => p.QuestionProductInfo?.Name));
		}

		public int[] GetInfoResultIDs()
		{
			return _infoResults.Select(p => p.ID).ToArray();
		}

		public bool IsSynchronized
		{
			// A result with ID 0 or a negative ID counts as not synchronized.
			get { return BusinessObject.ID > 0; }
		}

		public string ResultDateFormat
		{
			get { return (ShowOnlyTime) ? Utilities.FormatShortTime(BusinessObject.ResultDate) : Utilities.FormatShortDateAndTime(BusinessObject.ResultDate, true); }
		}

		public string EmployeeName
		{
			get
			{
				Employee employee = null;

				if (BusinessObject.EmployeeID != null)
				{
					// The name is left null for the current employee, so only other employees'
					// names are shown.
					if (BusinessObject.EmployeeID.Value != ApplicationContext.Current.CurrentEmployeeInfo.ID)
					{
						employee = Employee.GetByID(BusinessObject.EmployeeID.Value);
					}
				}

				return employee?.Name;
			}
		}

		/// <summary>
		/// Orders by ascending question position and returns 0 on ties; each result must have
		/// QuestionProductInfo set.
		/// </summary>
		private int SortInfoResultByPostion(ProductInfoResult x, ProductInfoResult y)
		{
			if (x.QuestionProductInfo.Position < y.QuestionProductInfo.Position)
			{
				return -1;
			}
			else if (x.QuestionProductInfo.Position > y.QuestionProductInfo.Position)
			{
				return +1;
			}

			return 0;
		}
	}
}
