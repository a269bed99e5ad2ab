/*
 * Drives the surveys list screen. It loads survey visits for the view's selected customer, wraps
 * each in a row item, filters them by day category and opens a fill-survey view for the chosen
 * row. The Today tab is selected once data loading ends, and the selected category then decides
 * which date filter ApplyFilterCore puts on the items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using DayDocumentsCategory = Fenrovo.Taltedex.Presenters.Documents.DocumentsCategory;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
  public class SurveysPresenter : DocumentsPresenter<SurveyVisitInfo, SurveyVisitInfoRowItem, ISurveysView>
  {
    private readonly IOperationService _operationService;

    public SurveysPresenter(IOperationService operationService)
    {
      _operationService = operationService;
    }



    public override void ConfigureView()
    {
      View.Title = Resources.CommonTexts_SurveyPlural;

      AddDocumentsCategories();
    }

    protected override Task OnEndLoadViewDataAsync()
    {
      View.SelectTab(DayDocumentsCategory.Today.ToString());

      return Task.CompletedTask;
    }
    protected override void ApplyFilterCore()
    {
      base.ApplyFilterCore();

      // Today keeps visits whose date part equals today and History keeps those before today; any
      // other category removes the filter, so visits dated after today appear only there.
      if (View.SelectedCategory == DayDocumentsCategory.Today)
      {
        Items.ApplyFilter(SurveyVisitInfoRowItem.PropertyEquals(SurveyVisitInfoRowItem.DateWithoutTimeProperty,
          DateTime.Today));
      }
      else if (View.SelectedCategory == DayDocumentsCategory.History)
      {
        Items.ApplyFilter(SurveyVisitInfoRowItem.PropertyLessThan(SurveyVisitInfoRowItem.DateWithoutTimeProperty,
          DateTime.Today));
      }
      else
      {
        Items.RemoveFilter();
      }
    }

    protected override string FormatFooter(long count)
    {
      return Utilities.FormatCount(count, Resources.CommonTexts_Survey, Resources.CommonTexts_SurveyPlural);
    }
    protected override async Task OnShowDocumentAsync(SurveyVisitInfoRowItem documentItem)
    {
      // The fill-survey view is disposed when the using block ends, after the awaited display call
      // returns.
      using (IFillSurveysView fillSurvey = GetView<IFillSurveysView>())
      {
        fillSurvey.SelectedCustomer = View.SelectedCustomer;
        fillSurvey.SurveyVisitInfo = documentItem.BusinessObject;

        await View.DisplayPresentationViewAsync(fillSurvey);
      }
    }

    protected override BusinessObjectCollection<SurveyVisitInfoRowItem> ProvideListItems()
    {
      // With no selected customer, a null ID is passed to the manager.
      List<SurveyVisitInfo> items = _operationService.SurveyManager.GetSurveysVisitInfo(View.SelectedCustomer?.ID);
      // Each visit is wrapped in its own row item before the collection is built around the
      // binding list.
      BindingList<SurveyVisitInfoRowItem> bindingItems = new BindingList<SurveyVisitInfoRowItem>();
      foreach (SurveyVisitInfo item in items)
      {
        bindingItems.Add(new SurveyVisitInfoRowItem(item));
      }
      return new BusinessObjectCollection<SurveyVisitInfoRowItem>(bindingItems);
    }
  }
}
