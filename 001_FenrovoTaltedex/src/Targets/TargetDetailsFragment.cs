/*
 * Shows a target in three tabs (details, chart and ranking list), whose content views are inflated
 * on first request and then reused from fields. The presenter fills the tabs through the view
 * interface methods. The details methods use _targetDetailsView without a null check and so need
 * the Details tab created first. The chart and top methods skip their work when their tab has not
 * been built. An optional customer ID comes from the fragment arguments, and OnDestroyView
 * disposes every cached view.
 */
#region Using

using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using TT = Fenrovo.Taltedex.Presenters.Targets;


#endregion
#region TargetDetailsFragment

namespace Fenrovo.Taltedex.Targets
{
  public class TargetDetailsFragment : TabFragment<TT.TargetDetailsPresenter>, TT.ITargetDetailsView
  {
    private CompactFramework.UI.Controls.DetailView _targetDetailsView;
    private ProgressBar _achievedProgressCircle;
    private DataListView _topListView;
    private ViewGroup _chartLayout;
    private ViewGroup _detailsLayout;
    private ViewGroup _topLayout;

    #region ITargetDetailsView implementation

    public int? CustomerID { get; set; }

    protected override void InitializeFromArguments(Bundle args)
    {
      // A missing key means no customer, which keeps null distinct from any stored integer such as
      // 0.
      if (args.ContainsKey("CustomerID"))
      {
        CustomerID = args.GetInt("CustomerID");
      }
      else
      {
        CustomerID = null;
      }
    }

    protected override void InitializeWidgets(View view)
    {
      base.InitializeWidgets(view);

      TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;

      // Fill (Tabs werden gleichmaessig auf den gesamten Platz verteilt) oder Center
      TabLayout.TabGravity = Android.Support.Design.Widget.TabLayout.GravityCenter;
    }

    public override void OnDestroyView()
    {
      // All six cached views are released here; the Create methods build a tab's content only when
      // its field is null.
      DisposeHelper.DisposeAndNullify(ref _targetDetailsView);
      DisposeHelper.DisposeAndNullify(ref _detailsLayout);

      DisposeHelper.DisposeAndNullify(ref _achievedProgressCircle);
      DisposeHelper.DisposeAndNullify(ref _chartLayout);

      DisposeHelper.DisposeAndNullify(ref _topListView);
      DisposeHelper.DisposeAndNullify(ref _topLayout);

      base.OnDestroyView();
    }

    #endregion
    #region TabView

    protected override View GetTabView(TabInfo tabInfo)
    {
      TT.TabTargets selectedTab;
      // Tab names must match the TabTargets member names exactly; for example, "Chart" selects
      // CreateTabChartView. An unparsable or unhandled name yields no view.
      if (!Enum.TryParse<TT.TabTargets>(tabInfo.Name, out selectedTab))
        return null;

      switch (selectedTab)
      {
        case TT.TabTargets.Details:
          return this.CreateTabDetailsView();
        case TT.TabTargets.Chart:
          return this.CreateTabChartView();
        case TT.TabTargets.Top:
          return this.CreateTabTopView();
      }
      return null;
    }

    #endregion
    #region ITargetDetailsView implementation

    public void AddTargetDetailsTextItem(DetailTextItemDescriptor itemText)
    {
      _targetDetailsView.Items.Add(new DetailTextItem(itemText));
    }

    public void AddTargetDetailsLinkItem(DetailLinkItemDescriptor itemLink)
    {
      _targetDetailsView.Items.Add(new DetailLinkItem(itemLink));
    }

    public void AddTargetDetailsLabelItem(DetailItemDescriptor itemLabel)
    {
      _targetDetailsView.Items.Add(new DetailLabelItem(itemLabel));
    }

    public void SetTargetDetailsBindingData(TT.TargetInfoRowItem rowItem)
    {
      _targetDetailsView.DataSource = rowItem;
    }

    public void SetTargetDetailsItemVisible(string dataMember, bool isVisible)
    {
      // An unknown data member finds no descriptor and is ignored; otherwise the changed
      // visibility is pushed back into the view.
      DetailItemDescriptor item = _targetDetailsView.GetItemProperties<DetailItemDescriptor>(dataMember);
      if (item != null)
      {
        item.Visible = isVisible;
        _targetDetailsView.UpdateItemProperties(item);
      }
    }

    public void BeginUpdateTargetDetailsLayout()
    {
      _targetDetailsView.BeginUpdateLayout();
    }

    public void EndUpdateTargetDetailsLayout(bool rebind = false)
    {
      // Rebind runs only when requested, and only after the layout update has ended.
      _targetDetailsView.EndUpdateLayout();
      if (rebind)
      {
        _targetDetailsView.Rebind();
      }
    }

    #endregion
    #region ITargetChartView implementation

    public void SetChartValues(decimal achievedPercent)
    {
      // Nothing happens until the Chart tab has been created.
      if (_chartLayout == null)
        return;

      if (_achievedProgressCircle != null)
        _achievedProgressCircle.Progress = (int)(100 * achievedPercent);

      using (TextView textView = _chartLayout.FindViewById<TextView>(Resource.Id.progressCircleText))
      {
        string achieved = Properties.Resources.Targets_Achieved.ToLower();
        // With the P format the fraction is shown as a percentage in the current culture with its
        // default two decimals, for example 0.756 as 75.60 %. The lowercased "achieved" label
        // follows on a second line.
        string text = string.Format("{0:P}\n{1}", achievedPercent, achieved);

        using (Android.Text.SpannableString stext = new Android.Text.SpannableString(text))
        {
          using (var existingSpan = new Android.Text.Style.TextAppearanceSpan(Context, Resource.Style.Text_InfoLabel))
          {
            // The new span copies the font family and colors from the Text_InfoLabel style but is
            // bold at three times its text size.
            using (var newSpan = new Android.Text.Style.TextAppearanceSpan(existingSpan.Family, Android.Graphics.TypefaceStyle.Bold, 3 * existingSpan.TextSize, existingSpan.TextColor, existingSpan.LinkTextColor))
            {
              // The span ends at the newline, so only the percentage line is enlarged and the
              // label keeps the default appearance.
              stext.SetSpan(newSpan, 0, text.IndexOf('\n'), Android.Text.SpanTypes.ExclusiveExclusive);
              textView.SetText(stext, true);
            }
          }
        }
      }
    }

    #endregion
    #region ITargetTopView implementation

    public void SetTopDataBinding(List<TT.TargetRankInfoRowItem> items)
    {
      _topListView?.SetDataBinding(items);
    }

    #endregion
    #region Tab-Content erstellen

    private View CreateTabDetailsView()
    {
      if (_detailsLayout == null)
      {
        LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
        // ContentFrame supplies the layout parameters, while attachToRoot false leaves attaching
        // the view to whoever receives it from GetTabView.
        _detailsLayout = inflater.Inflate(Resource.Layout.fragment_target_details, ContentFrame, false) as ViewGroup;
        _targetDetailsView = _detailsLayout?.FindViewById<CompactFramework.UI.Controls.DetailView>(Resource.Id.targetDetails);
        // Two columns, with the presenter as the command provider for the detail items.
        _targetDetailsView.ColumnsCount = 2;
        _targetDetailsView.CommandProvider = Presenter;
      }
      return _detailsLayout;
    }

    private View CreateTabChartView()
    {
      if (_chartLayout == null)
      {
        LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
        _chartLayout = inflater.Inflate(Resource.Layout.fragment_target_chart, ContentFrame, false) as ViewGroup;
        _chartLayout.SetBackgroundColor(Android.Graphics.Color.White);

        _achievedProgressCircle = _chartLayout?.FindViewById<ProgressBar>(Resource.Id.progressCircle);
        using (TextView textView = _chartLayout?.FindViewById<TextView>(Resource.Id.textViewHeadline))
        {
          // The chart headline shows the name of the current employee from ApplicationContext.
          textView.Text = ApplicationContext.Current.CurrentEmployeeInfo.Name;
        }
      }
      return _chartLayout;
    }

    private View CreateTabTopView()
    {
      if (_topLayout == null)
      {
        LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
        _topLayout = inflater.Inflate(Resource.Layout.fragment_target_top, ContentFrame, false) as ViewGroup;

        _topListView = _topLayout?.FindViewById<DataListView>(Resource.Id.list);
        // Rows for the ranking list come from TargetTopListConfigurator.
        _topListView.Configurator = new TargetTopListConfigurator();
      }
      return _topLayout;
    }

    #endregion
  }

  #endregion
}
