/*
 * Shows one row per CylerexIndicator in a sortable, searchable list with a fixed title and
 * subtitle. Before the list loads, customer counters are prepared on a background task from three
 * fixed attribute IDs. ProvideListItems then builds the rows ordered by Name and gives each row
 * four captions taken from the items of custom attribute 57. The search bar filters rows by Gruppo
 * or Insegna, and asking for a connector throws.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  /// <summary>
  /// Lists one row per CylerexIndicator, ordered and searchable by group and banner name.
  /// </summary>
  public class CylerexPresenter : ListPresenter<CylerexIndicator, CylerexIndicatorRowItem, ICylerexView>
  {
    private readonly ICustomerManager _customerManager;
        
    public CylerexPresenter(ICustomerManager customerManager)
    {
      _customerManager = customerManager;
    }

    public override void ConfigureView()
    {
      View.Title = "In store promotion";
      View.Subtitle = "Periodo: 01.10.2018 - 31.10.2018";
      View.SetSearchMode(SearchMode.Simple);
            
      View.AllowSort = true;
      // Rows can be sorted by Name or Insegna, and start sorted by Name ascending.
      View.SetSortingProperties(new System.Collections.Generic.List<PropertyNameInfo>
      {
        new PropertyNameInfo(nameof(NamedBusinessObject<CylerexIndicator>.Name), "Gruppo"),
        new PropertyNameInfo(nameof(CylerexIndicatorRowItem.Insegna), "Insegna")
      }, new PropertySortDescriptor(nameof(NamedBusinessObject<CylerexIndicator>.Name), SortDirection.Ascending));
    }
        
    protected override async Task OnBeginLoadListDataAsync()
    {
      await base.OnBeginLoadListDataAsync();
      // Task.Run moves the counter preparation off the calling thread, and awaiting it holds the
      // load until preparation has finished.
      await Task.Run(() => _customerManager.PrepareCylerexCustomersCounters(57, 54, 49));
    }

    protected override BusinessObjectCollection<CylerexIndicatorRowItem> ProvideListItems()
    {
      // Attribute 57 must match the first argument passed to PrepareCylerexCustomersCounters so
      // captions and counters describe the same customer attributes.
      var attributes = CustomAttributeListItem.GetItems(57, CustomAttributeEntity.Customer, false).ToList();
      var items = new BindingList<CylerexIndicatorRowItem>();
      // The rows are ordered by Name here, before they reach the collection.
      foreach (var i in CylerexIndicator.GetAll().OrderBy(i => i.Name))
      {
        // Every row gets the same four captions, each the Name of the attribute item whose ID
        // matches the fixed value.
        items.Add(new CylerexIndicatorRowItem(i)
        {
          PotenzialeCaption = attributes.Where(v => v.ID == 258).FirstOrDefault().Name,
          ConcordatoCaption = attributes.Where(v => v.ID == 259).FirstOrDefault().Name,
          AllestitoCaption = attributes.Where(v => v.ID == 260).FirstOrDefault().Name,
          ExecutionOKCaption = attributes.Where(v => v.ID == 261).FirstOrDefault().Name
      });
      }
      return new BusinessObjectCollection<CylerexIndicatorRowItem>(items);
    }

    protected override BusinessObjectConnector<CylerexIndicator> CreateConnector()
    {
      // Asking for a connector always throws NotSupportedException.
      throw new NotSupportedException();
    }

    protected override void ApplyFilterCore()
    {
      // A null or empty search text removes the filter so that every row shows again. Otherwise a
      // row is kept when either Gruppo or Insegna matches the text, because the two filters are
      // joined with Or.
      if (!String.IsNullOrEmpty(View.SearchBarText))
      {
        var searchFilter = BusinessObjectBase<CylerexIndicatorRowItem>
          .PropertyFilteredBy(nameof(CylerexIndicatorRowItem.Gruppo), View.SearchBarText, false, true)
          .Or(BusinessObjectBase<CylerexIndicatorRowItem>.PropertyFilteredBy(nameof(CylerexIndicatorRowItem.Insegna),
            View.SearchBarText, false, true));
        Items.ApplyFilter(searchFilter);
      }
      else
      {
        Items.RemoveFilter();
      }
    }
  }
}
