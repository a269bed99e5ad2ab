/*
 * Lists product-info results grouped into one row per customer and calendar day. ProvideListItems
 * loads results sorted by customer and date, then cuts them into groups wherever either value
 * changes, and shows the rows newest first. ApplyFilterCore combines a Today or History date
 * filter with a search on question names, plus customer names when no customer is selected.
 * Opening a row shows all results of its group in a read-only collect view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
	public class ProductsInfoResultsPresenter : DocumentsPresenter<ProductInfoResult, ProductInfoResultRowItem, IProductsInfoResultView>
	{
		public override void ConfigureView()
		{
			// The default title is used only when the caller has not already set one.
			if (String.IsNullOrEmpty(View.Title))
			{
				View.Title = Resources.ProductInfo_ResultsTitle;
			}

			AddDocumentsCategories();
		}
		
		protected override System.Threading.Tasks.Task OnEndLoadViewDataAsync()
		{
			// Once the data is loaded, the Today tab is selected.
			View.SelectTab(DocumentsCategory.Today.ToString());
			return System.Threading.Tasks.Task.CompletedTask;
		}

		protected override void ApplyFilterCore()
		{
			// The base filter runs first; this method then replaces the list filter with its own.
			base.ApplyFilterCore();

			IFilterSpecification<ProductInfoResultRowItem> filterDates = null;
			IFilterSpecification<ProductInfoResultRowItem> filterText = null;

			//First use records of today or archived
			if (View.SelectedCategory == DocumentsCategory.Today)
			{
				// Today matches results whose date part equals today, while History takes only
				// earlier days. Results dated after today fall into neither, and other categories
				// get no date filter.
				filterDates = ProductInfoResultRowItem.PropertyEquals(ProductInfoResultRowItem.ResultDateWithoutTimeProperty, DateTime.Today);
			}
			else if (View.SelectedCategory == DocumentsCategory.History)
			{
				filterDates = ProductInfoResultRowItem.PropertyLessThan(ProductInfoResultRowItem.ResultDateWithoutTimeProperty, DateTime.Today);
			}

			//Second use search bar
			if (!String.IsNullOrEmpty(View.SearchBarText))
			{
				filterText = ProductInfoResultRowItem.PropertyContains(ProductInfoResultRowItem.QuestionsNamesProperty, View.SearchBarText);

				// Customer names are searched only when no customer is selected; otherwise every
				// row belongs to that one customer.
				if (View.SelectedCustomer == null)
				{
					filterText = filterText.Or(ProductInfoResultRowItem.PropertyFilteredBy(ProductInfoResultRowItem.CustomerNameProperty, View.SearchBarText));
				}
			}

			//Reunion both filters
			if (filterText != null && filterDates != null)
			{
				// When both filters exist, a row must meet the date filter and the text filter.
				Items.ApplyFilter(filterDates.And(filterText));
			}
			else if (filterDates != null)
			{
				Items.ApplyFilter(filterDates);
			}
			else if (filterText != null)
			{
				Items.ApplyFilter(filterText);
			}
			else
			{
				// With no date or text filter left, all rows are shown.
				Items.RemoveFilter();
			}
		}

		protected override System.Threading.Tasks.Task OnBeginLoadViewDataAsync()
		{
			// The search hint matches the fields that ApplyFilterCore will search for the current
			// customer selection.
			View.SetSearchMode(SearchMode.Simple, (View.SelectedCustomer == null) ? Resources.ProductInfo_SearchByCustomerAndInfo : Resources.ProductInfo_SearchByInfo);
			return base.OnBeginLoadViewDataAsync();
		}

		private int CompareInfoResult(ProductInfoResult x, ProductInfoResult y)
		{
			//First sort by customer
			if (x.CustomerID < y.CustomerID)
			{
				return -1;
			}
			else if (x.CustomerID > y.CustomerID)
			{
				return +1;
			}

			//Second sort by create date
			if (x.ResultDate.Date < y.ResultDate.Date)
			{
				return -1;
			}
			else if (x.ResultDate.Date > y.ResultDate.Date)
			{
				return +1;
			}

			//Third sort by position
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

		protected override BusinessObjectCollection<ProductInfoResultRowItem> ProvideListItems()
		{
			List<ProductInfoResultRowItem> productRows = new List<ProductInfoResultRowItem>();

			List<ProductInfoResult> infoResults;

			if (View.SelectedCustomer != null)
			{
				// The grouping loop depends on this customer-and-date sort; unsorted input would
				// split one day's results into several rows.
				infoResults = ProductInfoResult.GetList(ProductInfoResult.PropertyEquals("CustomerID", View.SelectedCustomer.ID), ProductInfoResult.SortByCustomerIDAndResultDate());
			}
			else
			{
				infoResults = ProductInfoResult.GetList(filterSpecification: null, sortDescriptors: ProductInfoResult.SortByCustomerIDAndResultDate());
			}

			ProductInfoResult infoResultLast = null;
			List<ProductInfoResult> infoResultsForCustomer = null;

			foreach (ProductInfoResult infoResult in infoResults)
			{
				// A new group starts at the first result and whenever the customer or the calendar
				// day changes. The finished group is added as a row first.
				if (infoResultLast == null || infoResultLast.CustomerID != infoResult.CustomerID || infoResultLast.ResultDate.Date != infoResult.ResultDate.Date)
				{
					if (infoResultLast != null)
					{
						productRows.Add(new ProductInfoResultRowItem(infoResultLast, infoResultsForCustomer));
					}

					infoResultsForCustomer = new List<ProductInfoResult>();
					infoResultLast = infoResult;
				}

				infoResultsForCustomer.Add(infoResult);

				// The row's BusinessObject is the group's latest result. For results at 09:00 and
				// 14:30 on the same day for the same customer, one row is built, and it shows the
				// 14:30 result.
				if (infoResultLast.ResultDate < infoResult.ResultDate)
				{
					infoResultLast = infoResult;
				}
			}

			// The last group is added after the loop; when there are no results, no rows are
			// built.
			if (infoResultLast != null)
			{
				productRows.Add(new ProductInfoResultRowItem(infoResultLast, infoResultsForCustomer));
			}

			BusinessObjectCollection<ProductInfoResultRowItem> listItems = new BusinessObjectCollection<ProductInfoResultRowItem>(productRows);
			// Rows are shown with the newest ResultDate first.
			listItems.ApplySort(ProductInfoResultRowItem.Properties[ProductInfoResultRowItem.ResultDateProperty], ListSortDirection.Descending);
			return listItems;
		}

		protected override BusinessObjectConnector<ProductInfoResult> CreateConnector()
		{
			return null;
		}

		protected async override System.Threading.Tasks.Task OnShowDocumentAsync(ProductInfoResultRowItem documentItem)
		{
			// The using block disposes the view once the awaited display has finished.
			using (IProductsCollectQRView productsView = base.GetView<IProductsCollectQRView>())
			{
				// The view gets the IDs of every result in the group, not only the row's
				// representative result.
				productsView.ProductInfoResultIDs = documentItem.GetInfoResultIDs();
				productsView.SelectedCustomer = View.SelectedCustomer;
				productsView.IsReadOnly = true;
				// History is judged against the current employee's working day, not the system
				// date.
				productsView.IsHistory = documentItem.BusinessObject.ResultDate.Date < ApplicationContext.Current.CurrentEmployeeDay.Date.Date;

				await View.DisplayPresentationViewAsync(productsView, PredefinedButtons.Back);
			}
		}
	}
}
