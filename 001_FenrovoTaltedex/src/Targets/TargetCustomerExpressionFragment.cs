/*
 * Lists the elements of one expression and offers a header toggle and a clickable label for
 * excluding customers who already achieved the target. The expression arrives as JSON in the
 * fragment arguments, and its type is handed to every row holder. Both header controls change the
 * exclude flag and ask the presenter to reapply the filter. A refresh flag keeps programmatic
 * updates of the toggle from re-entering its change handler.
 */
#region Using

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TT = Fenrovo.Taltedex.Presenters.Targets;
using E = Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Expressions;
using Fenrovo.CompactFramework.Serialization;

#endregion
#region Class TargetCustomerExpressionFragment

namespace Fenrovo.Taltedex.Targets
{
  public class TargetCustomerExpressionFragment : ListFragment<TT.TargetCustomerExpressionPresenter>, TT.ITargetCustomerExpressionView
  {
    private ToggleButton _btnExclude;
    private TextView _textViewExclude;

    #region IListView implementation

    protected override void InitializeFromArguments(Bundle args)
    {
      CurrentExpression = JsonHelper.DeserializeObject<ExpressionInfo>(args.GetString("CurrentExpression"));
    }

    protected override void InitializeWidgets(View view)
    {
      base.InitializeWidgets(view);

      ListView.HeaderVisible = true;
      ListView.SetHeaderLayoutId(Resource.Layout.gridview_header_targetfilters, true);

      _btnExclude = ListView.Header.FindViewById<ToggleButton>(Resource.Id.headerFilterButton);
      _btnExclude.CheckedChange += OnFilterButtonCheckedChange;

      _textViewExclude = ListView.Header.FindViewById<TextView>(Resource.Id.headerFilterLabel);
      _textViewExclude.Click += OnTextViewExclude_Click;
    }

    public override void OnDestroyView()
    {
      // Handlers are detached before the widgets are disposed, so no handler stays attached to a
      // released view.
      if (_btnExclude != null)
      {
        _btnExclude.CheckedChange -= OnFilterButtonCheckedChange;
        _btnExclude.Dispose();
        _btnExclude = null;
      }
      if (_textViewExclude != null)
      {
        _textViewExclude.Click -= OnTextViewExclude_Click;
        _textViewExclude.Dispose();
        _textViewExclude = null;
      }
      base.OnDestroyView();
    }

    private async void OnTextViewExclude_Click(object sender, System.EventArgs e)
    {
      // Going through the property flips the toggle via RefreshToolbar, whose guard makes the
      // resulting CheckedChange return early, so the filter runs only once, here.
      ExcludeAchievedCustomers = !ExcludeAchievedCustomers;
      await Presenter.ApplyFilterAsync();
    }

    protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
    {
      return new TabularDataRowInfo[]
      {
        new TabularDataRowInfo(Resource.Layout.gridview_row_expressionelement, typeof(ExpressionElementRowItemHolder))
      };
    }

    public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
    {
      // CurrentExpression must already be set from the arguments, since its Type is read for every
      // holder.
      return new ExpressionElementRowItemHolder(rowView, CurrentExpression.Type, base.Presenter.ElementColorResolver);
    }

    #endregion
    #region ITargetCustomerExpressionView implementation

    public ExpressionInfo CurrentExpression { get; set; }

    public bool ExcludeAchievedCustomers
    {
      get { return _excludeAchievedCustomers; }
      set
      {
        // Only a real change refreshes the toggle; setting true while the flag is already true
        // does nothing.
        if (_excludeAchievedCustomers != value)
        {
          _excludeAchievedCustomers = value;
          RefreshToolbar();
        }
      }
    }

    #endregion
    #region Filter button event handlers

    private bool _excludeAchievedCustomers;
    private bool _isToolbarRefreshing;

    private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
      // Ignores the change that RefreshToolbar itself causes by setting Checked.
      if (_isToolbarRefreshing)
        return;

      if (IsBusy || !AquireLock())
      {
        // Toggle zurücksetzen
        RefreshToolbar();
        return;
      }

      try
      {
        // The field is set directly rather than through the property, because the button already
        // shows the new state and RefreshToolbar is not needed.
        _excludeAchievedCustomers = e.IsChecked;
        await UIHelper.AnimationDuration();
        await Presenter.ApplyFilterAsync();
      }
      finally
      {
        // Released in finally so that a failing filter run does not leave the lock held.
        ReleaseLock();
      }
    }

    private void RefreshToolbar()
    {
      try
      {
        _isToolbarRefreshing = true;
        _btnExclude.Checked = ExcludeAchievedCustomers;
      }
      finally
      {
        _isToolbarRefreshing = false;
      }
    }

    #endregion
  }
}
#endregion
