/*
 * Shows the questionnaires handed in through SetQuestionnaires as sortable rows that can be
 * searched by name, and tracks which of them the user picks. Each load starts an empty selection
 * collection. ManageSelection marks row objects in that collection as added or deleted, and
 * SelectedQuestionnaires reads back the ones not deleted. The footer, IsDataChanged and
 * RejectDataChanges all work from that same collection. SetQuestionnaires has to be called before
 * the list items are provided.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
  /// <summary>
  /// Presenter responsible for displaying a list of questionnaires.
  /// </summary>
  public class ChooseQuestionnairesPresenter : ListPresenter<Business.Model.Questionnaires.Questionnaire, QuestionnaireRowItem, IChooseQuestionnairesView>
  {
    /// <summary>
    /// Selection record. Entries are never removed, only flagged Added or Deleted, so a deselected
    /// questionnaire stays here in the Deleted state.
    /// </summary>
    private BusinessObjectCollection<Business.Model.Questionnaires.Questionnaire> _questionnaireCollection;
    /// <summary>
    /// Source rows. If this is still null when ProvideListItems runs, the LINQ Select throws
    /// ArgumentNullException.
    /// </summary>
    private IList<Business.Model.Questionnaires.Questionnaire> _irQuestionnaires;

    public ChooseQuestionnairesPresenter()
    {
    }

    public override void ConfigureView()
    {
      View.Title = Resources.CommonTexts_QuestionnairePlural;
      View.DelayLoad = false;
      View.SetSearchMode(SearchMode.Simple, Resources.Customers_SearchByName);
    }

    protected override Task OnBeginLoadViewDataAsync()
    {
      // A fresh, empty collection on every load drops any selection made before it.
      _questionnaireCollection = new BusinessObjectCollection<Business.Model.Questionnaires.Questionnaire>(new List<Business.Model.Questionnaires.Questionnaire>());

      return base.OnBeginLoadViewDataAsync();
    }

    protected override BusinessObjectCollection<QuestionnaireRowItem> ProvideListItems()
    {
      var result = new BusinessObjectCollection<QuestionnaireRowItem>(_irQuestionnaires.Select(questionnaire => new QuestionnaireRowItem(questionnaire)).ToList());

      result.ApplySort(new PropertySortDescriptor("SortCode", SortDirection.Ascending));

      return result;
    }

    protected override void ApplyFilterCore()
    {
      IFilterSpecification<QuestionnaireRowItem> filter = null;

      // Empty or null search text leaves filter null, which removes any filter and shows all rows.
      if (!string.IsNullOrEmpty(View.SearchBarText))
      {
        filter = QuestionnaireRowItem.PropertyFilteredBy("Name", View.SearchBarText, false, true);
      }

      if (filter == null)
      {
        Items.RemoveFilter();
      }
      else
      {
        Items.ApplyFilter(filter);
      }

      UpdateFooter();
    }

    protected override string FormatFooter(long count)
    {
      // Built from the selected count and Items.Count. For example, two picked out of ten rows
      // gives "<selected text>: 2 / 10".
      return string.Format("{0}: {1} / {2}",
        Resources.CommonTexts_SelectedPlural,
        this.SelectedQuestionnaires.Count(),
        Items.Count);
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();
    }

    public override void RebindData()
    {
      base.RebindData();
    }

    public override bool IsDataChanged()
    {
      return _questionnaireCollection.HasChanges();
    }

    public override void RejectDataChanges()
    {
      base.RejectDataChanges();
      this._questionnaireCollection.RejectChanges();
    }

    public void SetQuestionnaires(IList<Business.Model.Questionnaires.Questionnaire> irQuestionnaires)
    {
      _irQuestionnaires = irQuestionnaires;
    }

    public IEnumerable<Business.Model.Questionnaires.Questionnaire> SelectedQuestionnaires
    {
      get
      {
        // Deselected entries stay in the collection in the Deleted state, so they are filtered out
        // here.
        return from q in _questionnaireCollection
               where !q.State.Equals(ObjectState.Deleted)
               select q;
      }
    }

    public bool ManageSelection(QuestionnaireRowItem questionnaireItem, bool proposedValue)
    {
      // Acts on the item's own Selected flag, not on proposedValue, which is returned unchanged.
      if (questionnaireItem.Selected)
      {
        if (_questionnaireCollection.GetByID(questionnaireItem.ID) == null)
        {
          questionnaireItem.BusinessObject.SetAdded();
          _questionnaireCollection.Add(questionnaireItem.BusinessObject);
        }
        else
        {
          // Re-selecting a row that was deselected earlier turns its Deleted entry back to Added,
          // so no duplicate is added.
          _questionnaireCollection.GetByID(questionnaireItem.ID).SetAdded();
        }
      }
      else
      {
        // Deselecting a row that was never added does nothing.
        if (_questionnaireCollection.GetByID(questionnaireItem.ID) != null)
        {
          _questionnaireCollection.GetByID(questionnaireItem.ID).SetDeleted();
        }
      }

      UpdateFooter();
      return proposedValue;
    }
  }
}
