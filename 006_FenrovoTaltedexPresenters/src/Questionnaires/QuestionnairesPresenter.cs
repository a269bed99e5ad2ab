/*
 * Lists questionnaire results, either for the view's selected customer or for all customers, with
 * the newest first. The list is split into Today and History tabs and filtered by a search text.
 * OnBeginLoadViewDataAsync sets the search hint before the base load, and ProvideListItems builds
 * and sorts the rows. OnEndLoadViewDataAsync then opens the Today tab. ApplyFilterCore combines a
 * date filter chosen by the current tab with a text filter. Opening a row shows the result in a
 * read-only questionnaire view, marked as history when it predates the current employee day.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionnairesPresenter : DocumentsPresenter<
        QuestionnaireResult, QuestionnaireResultRowItem, IQuestionnairesView>
    {
        public override void ConfigureView()
        {
            // A title the caller has already set is kept; the plural questionnaire text is only a
            // fallback.
            if (String.IsNullOrEmpty(View.Title))
            {
                View.Title = Resources.CommonTexts_QuestionnairePlural;
            }
            AddDocumentsCategories();
        }

        #region Overrides

		protected override Task OnEndLoadViewDataAsync()
		{
			// The tab is chosen by the enum member's name, so the tab key must match that name.
			View.SelectTab(DocumentsCategory.Today.ToString());
			return Task.CompletedTask;
		}

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();
            // Static, so it affects every result row at once. On the Today tab all dates share the
            // same day, so only the time is shown.
            QuestionnaireResultRowItem.ShowOnlyTime = View.SelectedCategory == DocumentsCategory.Today;

            IFilterSpecification<QuestionnaireResultRowItem> finalFilter = null;
            IFilterSpecification<QuestionnaireResultRowItem> searchTextFilter = null;
            // Any other category leaves the date filter null, so no date rule applies.
            if (View.SelectedCategory == DocumentsCategory.Today)
            {
                finalFilter = BusinessObjectBase<QuestionnaireResultRowItem>.PropertyEquals(
                    "ResultDateWithoutTime", DateTime.Today);
            }
            else if (View.SelectedCategory == DocumentsCategory.History)
            {
                finalFilter = BusinessObjectBase<QuestionnaireResultRowItem>.PropertyLessThan(
                    "ResultDateWithoutTime", DateTime.Today);
            }

            if (!String.IsNullOrEmpty(View.SearchBarText))
            {
                searchTextFilter = BusinessObjectBase<QuestionnaireResultRowItem>.PropertyFilteredBy(
                    "Name", View.SearchBarText, false, true);
                // The customer name is searched only when all customers are listed, because with a
                // selected customer every row belongs to that customer.
                if (View.SelectedCustomer == null)
                {
                    searchTextFilter = searchTextFilter.Or(BusinessObjectBase<QuestionnaireResultRowItem>.PropertyFilteredBy(
                        "CustomerName", View.SearchBarText, false, true));
                }
            }

            // Date and text filters are joined with And, so on Today with text "abc" and no
            // customer, a row passes only if it is dated today and its Name or CustomerName
            // matches "abc".
            if (searchTextFilter != null && finalFilter != null)
            {
                Items.ApplyFilter(finalFilter.And(searchTextFilter));
            }
            else if (finalFilter != null)
            {
                Items.ApplyFilter(finalFilter);
            }
            else if (searchTextFilter != null)
            {
                Items.ApplyFilter(searchTextFilter);
            }
            else
            {
                // With neither filter set, any earlier filter is cleared and all rows show again.
                Items.RemoveFilter();
            }
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            // The search hint tells the user whether customer names are searched too, which
            // matches the rule in ApplyFilterCore.
            View.SetSearchMode(SearchMode.Simple, View.SelectedCustomer == null
                ? Resources.Questionnaires_SearchByQuestionnaireAndCustomer
                : Resources.Questionnaires_SearchByQuestionnaire);
            await base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<QuestionnaireResultRowItem> ProvideListItems()
        {
            var rowItems = new BindingList<QuestionnaireResultRowItem>();
            BindingList<QuestionnaireResult> result = null;
            // With a customer selected, only results whose CustomerID equals that customer's ID
            // are loaded.
            if (View.SelectedCustomer != null)
            {
                result = QuestionnaireResult.GetByFilter(
                    BusinessObjectBase<QuestionnaireResult>.PropertyEquals("CustomerID", View.SelectedCustomer.ID));
            }
            else
            {
                result = QuestionnaireResult.GetAll();
            }

            foreach (QuestionnaireResult procedureExecution in result)
            {
                var resultRowItem = new QuestionnaireResultRowItem(procedureExecution);
                rowItems.Add(resultRowItem);
            }

            var resultCollection = new BusinessObjectCollection<QuestionnaireResultRowItem>(rowItems);
            // Sorting by ResultDate in descending order puts the newest results first.
            resultCollection.ApplySort(
                BusinessObjectBase<QuestionnaireResultRowItem>.Properties["ResultDate"],
                System.ComponentModel.ListSortDirection.Descending);
            return resultCollection;
        }

        protected override BusinessObjectConnector<QuestionnaireResult> CreateConnector()
        {
            return null;
        }

        protected override async Task OnShowDocumentAsync(QuestionnaireResultRowItem documentItem)
        {
            // The using block disposes the questionnaire view only after the awaited display has
            // finished.
            using (IQuestionnaireView questionnaireView = GetView<IQuestionnaireView>())
            {
                questionnaireView.CurrentQuestionnaireResult = documentItem.BusinessObject;
                questionnaireView.SelectedCustomer = View.SelectedCustomer;
                questionnaireView.ReadOnly = true;
                // Compares dates only. A result from the day before the employee day sets History
                // to true, while one from the same day sets it to false.
                questionnaireView.History = documentItem.BusinessObject.ResultDate.Date <
                    ApplicationContext.Current.CurrentEmployeeDay.Date.Date;
                await View.DisplayPresentationViewAsync(questionnaireView);
            }
        }

        #endregion
    }
}
