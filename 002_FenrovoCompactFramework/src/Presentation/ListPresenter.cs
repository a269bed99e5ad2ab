/*
 * Serves as the base for presenters of list views that either load all rows at once into a bound
 * collection or, when the view's DelayLoad is set, let the view pull rows one at a time from a
 * connector. LoadListDataAsync is the single reload path. Filter, sort and rebind requests either
 * update the bound collection in place or, for delayed lists, trigger a full reload. For delayed
 * lists the presenter itself is the enumerator the view reads: its IEnumerator and GetNextItem
 * members forward to the current connector, which is replaced on every reload.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.Presentation
{
  public abstract class ListPresenter<R, V> :
    ViewPresenter<V>,
    IListPresenter,
    IDelayedEnumerator<R>
    where R: RowItem<R>, new()
    where V: class, IListView
  {
    private BusinessObjectCollection<R> _items;
    private IDelayedEnumerator _connector; // csak delayLoad;
    /// <summary>
    /// -1 never equals the default filter key of 0, so the first delayed load always calls
    /// PrepareConnectorData.
    /// </summary>
    private int _filtersKey = -1;

    /// <summary>
    /// The items of a list that loads at once; a list that loads delayed leaves this out.
    /// </summary>
    protected virtual BusinessObjectCollection<R> ProvideListItems()
    {
      return null;
    }

    protected abstract IDelayedEnumerator CreateDataConnector(); // csak delayLoad

    protected abstract R CreateRowItem(object source); // csak delayLoad

    protected override void OnDispose(bool disposing)
    {
      if (disposing)
      {
        DisposeConnector();
        if (_items != null)
        {
          _items.Dispose();
          _items = null;
        }
      }
      base.OnDispose(disposing);
    }

    /// <summary>
    /// Filter data loads first. The finally block clears the loading flag and loads the list even
    /// if loading filters throws, and that exception still propagates afterward.
    /// </summary>
    protected sealed override async Task OnLoadDataAsync()
    {
      IsFiltersDataLoading = true;
      try {
        await LoadFiltersData();
      } finally {
        IsFiltersDataLoading = false;
        await LoadListDataAsync();
      }
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();
      // Resetting the key makes the next delayed load prepare connector data again.
      _filtersKey = -1;
      if (View.DelayLoad)
      {
        View.BeginLoadItems();
        DisposeConnector();
        View.EndLoadItems(0);
      } else
        View.SetDataBinding(null);
    }

    public override void RebindData()
    {
      // Delayed lists cannot rebind an old connector, so they reload instead, without awaiting the
      // reload.
      if (View.DelayLoad)
        LoadListDataAsync().Forget();
      else
      {
        View.SetDataBinding(_items);
        UpdateFooter();
      }
    }

    protected BusinessObjectCollection<R> Items => _items;

    protected virtual void PrepareConnectorData()
    {
    }

    private void DisposeConnector()
    {
      if (_connector != null)
      {
        _connector.Dispose();
        _connector = null;
      }
    }

    protected bool IsFiltersDataLoading { get; private set; }

    protected virtual int GetFiltersKey()
    {
      return 0;
    }

    protected virtual void ApplyFilterCore()
    {
    }

    protected virtual Task LoadFiltersData()
    {
      return Task.CompletedTask;
    }

    protected virtual Task<BusinessObjectCollection<R>> ProvideListItemsAsync()
    {
      // Runs ProvideListItems on a thread pool thread.
      return Task.Run(() => ProvideListItems());
    }

    protected virtual Task OnBeginLoadListDataAsync()
    {
      View.UpdateLoadingIndicator(true);
      return Task.CompletedTask;
    }

    protected virtual Task OnEndLoadListDataAsync()
    {
      View.UpdateLoadingIndicator(false);
      return Task.CompletedTask;
    }

    protected virtual void UpdateFooter()
    {
      var footer = string.Empty;
      // Delayed lists count the connector's expected rows, and loaded lists count the collection.
      // Either way, the footer is empty when nothing has been created yet.
      if (View.DelayLoad)
      {
        if(_connector != null)
          footer = FormatFooter(_connector.ExpectedCount);
      } else
        footer = (_items==null)
          ? string.Empty
          : FormatFooter(_items.Count);
      View.UpdateFooter(footer);
    }

    protected virtual string FormatFooter(long count)
    {
      return FormattingHelper.FormatCount(count, Properties.Resources.CommonTexts_Item,
        Properties.Resources.CommonTexts_ItemPlural, true);
    }

    /// <summary>
    /// Delayed lists reload so the new connector sees the new filter; loaded lists filter the
    /// existing collection. Errors are passed to the view instead of being thrown.
    /// </summary>
    public async Task ApplyFilterAsync()
    {
      try {
        if (View.DelayLoad)
          await LoadListDataAsync();
        else
        {
          if (_items != null)
            ApplyFilterCore();
          UpdateFooter();
        }
      } catch(Exception e) {
        await View.HandleExceptionAsync(e);
      }
    }

    /// <summary>
    /// Both paths are wrapped by the begin and end hooks that switch the loading indicator. For
    /// delayed lists, the old connector is disposed and a new one created between BeginLoadItems
    /// and EndLoadItems, with an expected count of 0 when no connector is created.
    /// </summary>
    public async Task LoadListDataAsync()
    {
      await OnBeginLoadListDataAsync();
      if (View.DelayLoad)
      {
        var filtersKey = GetFiltersKey();
        if (_filtersKey != filtersKey)
        { // csak akkor szólunk az implementációs rétegnek, ha változtak a szűrő-feltételek!
          _filtersKey = filtersKey;
          await Task.Run(() => PrepareConnectorData());
        }

        View.BeginLoadItems();
        DisposeConnector();
        _connector = CreateDataConnector();
        if (_connector == null)
          Log.Warning("BusinessObjectConnector is null in " + GetType().Name);
        View.EndLoadItems(_connector?.ExpectedCount ?? 0);
        UpdateFooter();
      } else {
        // The view is unbound before the old collection is disposed. The footer is updated while
        // _items is null, so it stays empty during loading, and the new items are filtered before
        // they are bound.
        View.ResetDataBinding();
        if (_items != null)
        {
          _items.Dispose();
          _items = null;
        }
        UpdateFooter();
        var items = await ProvideListItemsAsync();
        _items = items;
        await ApplyFilterAsync();

        View.SetDataBinding(_items);
      }
      await OnEndLoadListDataAsync();
    }

    public async Task ApplySortAsync()
    {
      // Sorting does nothing unless the view allows it; delayed lists reload, and loaded lists
      // sort in place.
      if (!View.AllowSort)
        return;

      if (View.DelayLoad)
        await LoadListDataAsync();
      else
        _items?.ApplySort(View.SortDescriptor);
    }

    #region IDelayedEnumerator

    object IDelayedEnumerator.GetNextItem()
    {
      return GetNextItem();
    }

    public int ExpectedCount => _connector?.ExpectedCount ?? 0;

    #endregion

    #region IEnumerator

    /// <summary>
    /// Both members forward to the current connector; with none, Current is null and MoveNext
    /// returns false.
    /// </summary>
    object System.Collections.IEnumerator.Current => _connector?.Current;

    bool System.Collections.IEnumerator.MoveNext()
    {
      return (_connector != null) && _connector.MoveNext();
    }

    void System.Collections.IEnumerator.Reset()
    {
      _connector?.Reset();
    }

    #endregion

    /// <summary>
    /// Returns the next row item from the internal data connector 
    /// </summary>
    public R GetNextItem()
    {
      // Returns null once the connector is exhausted or when there is none.
      return 
        ((_connector != null) && _connector.MoveNext())
          ? CreateRowItem(_connector.Current)
          : null;
    }
  }

  /// <summary>
  /// Typed variant whose rows wrap a business object of type T.
  /// </summary>
  public abstract class ListPresenter<T, R, V> :
    ListPresenter<R, V>
    where T : BusinessObject<T>
    where R : RowItem<R, T>, new ()
    where V: class, IListView
  {
    /// <summary>
    /// The connector of a list that loads delayed; a list that loads at once leaves this out.
    /// </summary>
    protected virtual BusinessObjectConnector<T> CreateConnector()
    {
      return null;
    }

    protected sealed override IDelayedEnumerator CreateDataConnector()
    {
      return CreateConnector();
    }

    protected sealed override R CreateRowItem(object source)
    {
      // Because of the as-cast, a source that is not a T reaches CreateRowItem(T) as null.
      return CreateRowItem(source as T);
    }

    protected virtual R CreateRowItem(T current)
    {
      return new R {BusinessObject = current};
    }

    protected static BusinessObjectCollection<R> CreateBusinessObjectCollection(
      System.Collections.Generic.IList<T> items,
      Func<T, R> instanceCreator
    )
    {
      // A null items list yields an empty collection, and a null creator is rejected by Guard.
      Guard.ArgumentNull(instanceCreator, nameof(instanceCreator));

      var btlColl = new System.ComponentModel.BindingList<R>();
      if (items != null)
      {
        foreach (var item in items)
          btlColl.Add(instanceCreator(item));
      }
      return new BusinessObjectCollection<R>(btlColl);
    }
  }
}
