/*
 * Serves as the base for list-row view holders. It looks up the row's widgets by id, rearranges
 * them with layout helpers, can inflate a number-editors panel from a stub, and builds a grid of
 * property cells that it refills for each item from display properties the subclass supplies. The
 * presenter is held only through a weak reference. The more and options buttons lead to virtual
 * async hooks, and the options popup is rebuilt from GetMenuActions on every click. Call
 * InitializeViews before any helper, and CreatePropertiesPanel before UpdatePropertiesPanel or
 * GetPropertiesPanelTextView. A small singleton at the end maps dashboard item names to card
 * layout ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex.Common
{
    /// <summary>
    /// Subclasses supply the list of display properties and, for each one, a caption, text and
    /// color. Any widget field may stay null when the row layout lacks its id, so the helpers below
    /// check the fields they need.
    /// </summary>
    internal abstract class CustomizableRowItemViewHolder<R, P> : DataListRowItemViewHolder<R>
        where R : RowItem<R>
        where P : class, IViewPresenter
    {
        /// <summary>
        /// The reference is weak, so the holder never keeps the presenter alive. Presenter returns
        /// null once the presenter has been collected.
        /// </summary>
        private readonly WeakReference<P> _presenterRef;
        private ImageView _imgIconSmall;
        private TextView _lblInfoSmall;
        private TextView _lblInfoLarge;
        private Space _spaceRight;
        private LinearLayout _pnlContainer;
        private ViewStub _editorsStub;
        private NumberEditorsPanel _pnlEditors;
        private ImageButton _btnMore;
        private Android.Views.View _divider1;
        private TableLayout _pnlProperties;
        /// <summary>
        /// Cells built by CreatePropertiesPanel, stored row by row at index i * columnsCount + j.
        /// The field stays null until that method runs.
        /// </summary>
        private TextView[] _views;
        private List<string> _displayProperties;
        private Android.Widget.Space _spaceBottom;
        private ImageButton _btnOptions;
        private PopupMenu _mnuOptions;

        /// <summary>
        /// This is called only on the first read of DisplayProperties. It may return null or an
        /// empty list.
        /// </summary>
        protected abstract IList<string> ProvideDisplayProperties();
        /// <summary>
        /// Returns caption, text and color in that order. UpdatePropertiesPanel reads Item1 as the
        /// caption and Item2 as the text.
        /// </summary>
        protected abstract (string, string, Color) GetDisplayPropertyInfo(R item, string dataMember);

        /// <summary>
        /// SetProperty treats this value like empty text and joins it to the caption with a space
        /// rather than PropertySeparator.
        /// </summary>
        protected const string EmptyTextPlaceholder = " - ";

        /// <summary>
        /// The runtime uses this constructor to rewrap a Java peer. It leaves the presenter
        /// reference unset.
        /// </summary>
        protected CustomizableRowItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }

        /// <summary>
        /// PropertySeparator defaults to a newline, so each property cell shows its caption on one
        /// line and its value on the next.
        /// </summary>
        protected CustomizableRowItemViewHolder(View itemView, P presenter)
            : base(itemView)
        {
            _presenterRef = new WeakReference<P>(presenter);
            PropertySeparator = System.Environment.NewLine;
        }

        /// <summary>
        /// Each lookup may return null if the inflated layout has no view with that id. Click
        /// handlers are attached only to the buttons that exist.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            _imgIconSmall = ItemView.FindViewById<ImageView>(Resource.Id.imgIconSmall);
            _pnlContainer = ItemView.FindViewById<LinearLayout>(Resource.Id.pnlContainer);
            _lblInfoSmall = ItemView.FindViewById<TextView>(Resource.Id.lblInfoSmall);
            _lblInfoLarge = ItemView.FindViewById<TextView>(Resource.Id.lblInfoLarge);
            _spaceRight = ItemView.FindViewById<Space>(Resource.Id.spaceRight);
            _editorsStub = ItemView.FindViewById<ViewStub>(Resource.Id.editorsStub);
            _pnlProperties = ItemView.FindViewById<TableLayout>(Resource.Id.pnlProperties);
            _divider1 = ItemView.FindViewById(Resource.Id.divider1);
            _spaceBottom = ItemView.FindViewById<Space>(Resource.Id.spaceBottom);

            _btnMore = ItemView.FindViewById<ImageButton>(Resource.Id.btnMore);
            if (_btnMore != null)
            {
                _btnMore.Click += _btnMore_Click;
            }

            _btnOptions = ItemView.FindViewById<ImageButton>(Resource.Id.btnOptions);
            if (_btnOptions != null)
            {
                _btnOptions.Click += _btnOptions_Click;
            }
        }

        /// <summary>
        /// Button and menu handlers are detached before their widgets are disposed, so the Java
        /// widgets no longer call into this holder. The small icon goes through DestroyImageView
        /// instead of a plain dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UIHelper.DestroyImageView(ref _imgIconSmall);
                DisposeHelper.DisposeAndNullify(ref _lblInfoSmall);
                DisposeHelper.DisposeAndNullify(ref _lblInfoLarge);
                DisposeHelper.DisposeAndNullify(ref _spaceRight);
                DisposeHelper.DisposeAndNullify(ref _pnlProperties);
                DisposeHelper.DisposeAndNullify(ref _pnlEditors);
                DisposeHelper.DisposeAndNullify(ref _spaceBottom);
                if (_btnMore != null)
                {
                    _btnMore.Click -= _btnMore_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnMore);
                }
                if (_btnOptions != null)
                {
                    _btnOptions.Click -= _btnOptions_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnOptions);
                }
                if (_mnuOptions != null)
                {
                    _mnuOptions.MenuItemClick -= _menuOptions_MenuItemClick;
                    DisposeHelper.DisposeAndNullify(ref _mnuOptions);
                }
            }
            base.Dispose(disposing);
        }

        public override void EndEditing()
        {
            base.EndEditing();
            // The editors panel exists only after CreateEditorsPanel has inflated it, hence the
            // null-conditional call.
            _pnlEditors?.EndEditing();
        }

        protected P Presenter
        {
            get
            {
                P presenter;
                return _presenterRef.TryGetTarget(out presenter) ? presenter : null;
            }
        }

        protected string PropertySeparator { get; set; }

        /// <summary>
        /// The list is built on first access: ProvideDisplayProperties is called once and its items
        /// are added with AddRangeUnique. It is then cached for the life of the holder. A null or
        /// empty result gives an empty list, which makes CreatePropertiesPanel hide the panel.
        /// </summary>
        protected IList<string> DisplayProperties
        {
            get
            {
                if (_displayProperties == null)
                {
                    _displayProperties = new List<string>();
                    var dispropList = ProvideDisplayProperties();
                    if (!dispropList.IsNullOrEmpty())
                    {
                        _displayProperties.AddRangeUnique(dispropList);
                    }
                }
                return _displayProperties;
            }
        }

        public KeyboardHandler KeyboardHandler { get; set; }

        public ImageView IconSmallWidget
        {
            get { return _imgIconSmall; }
        }

        public TextView InfoSmallWidget
        {
            get { return _lblInfoSmall; }
        }

        public TextView InfoLargeWidget
        {
            get { return _lblInfoLarge; }
        }

        public ImageButton ButtonMoreWidget
        {
            get { return _btnMore; }
        }

        public ImageButton ButtonOptionsWidget
        {
            get { return _btnOptions; }
        }

        public Space SpaceRightWidget
        {
            get { return _spaceRight; }
        }

        public Space SpaceBottomWidget
        {
            get { return _spaceBottom; }
        }

        public Android.Views.View Divider1Widget
        {
            get { return _divider1; }
        }

        public NumberEditorsPanel EditorsPanel
        {
            get { return _pnlEditors; }
        }

        public LinearLayout ContainerPanel
        {
            get { return _pnlContainer; }
        }

        public TableLayout PropertiesPanel
        {
            get { return _pnlProperties; }
        }

        /// <summary>
        /// Aligns the left edge of the container, or of InfoPanel when there is no container, with
        /// textPanel instead of the parent's left edge, and clears its left margin. Both casts
        /// require RelativeLayout parameters.
        /// </summary>
        protected void AlignInfoPanelToLeftOfTextPanel()
        {
            if (_pnlContainer != null)
            {
                var layoutParams = (RelativeLayout.LayoutParams)_pnlContainer.LayoutParameters;
                layoutParams.LeftMargin = 0;
                UIHelper.RemoveRule(layoutParams, LayoutRules.AlignParentLeft);
                layoutParams.AddRule(LayoutRules.AlignLeft, Resource.Id.textPanel);
                _pnlContainer.LayoutParameters = layoutParams;
            }
            else
            {
                var layoutParams = (RelativeLayout.LayoutParams)InfoPanel.LayoutParameters;
                layoutParams.LeftMargin = 0;
                UIHelper.RemoveRule(layoutParams, LayoutRules.AlignParentLeft);
                layoutParams.AddRule(LayoutRules.AlignLeft, Resource.Id.textPanel);
                InfoPanel.LayoutParameters = layoutParams;
            }
        }

        protected void AlignButtonMoreToBottomOfInfoPanel()
        {
            // Returns without changes when the more button is not laid out in a RelativeLayout.
            if (!(_btnMore.LayoutParameters is RelativeLayout.LayoutParams layoutParamsMore)) return;

            // With a container, the button lines up with the container's bottom and the
            // container's right edge moves to the left of the button. Without one, the button gets
            // the row margin, stops centering vertically and lines up with infoPanel's bottom.
            if (_pnlContainer != null)
            {
                layoutParamsMore.AddRule(LayoutRules.AlignBottom, Resource.Id.pnlContainer);
                _btnMore.LayoutParameters = layoutParamsMore;

                var layoutParamsContainer = (RelativeLayout.LayoutParams)_pnlContainer.LayoutParameters;
                UIHelper.RemoveRule(layoutParamsContainer, LayoutRules.AlignParentRight);
                layoutParamsContainer.AddRule(LayoutRules.LeftOf, Resource.Id.btnMore);
                layoutParamsContainer.RightMargin = 0;
            }
            else
            {
                layoutParamsMore.RightMargin = UIHelper.ListRowMargin;
                UIHelper.RemoveRule(layoutParamsMore, LayoutRules.CenterVertical);
                layoutParamsMore.AddRule(LayoutRules.AlignBottom, Resource.Id.infoPanel);
                _btnMore.LayoutParameters = layoutParamsMore;
            }
        }

        /// <summary>
        /// Puts the more button at the right end of the info panel instead of beside the row.
        /// </summary>
        protected void MoveButtonMoreToRightInfoPanel()
        {
            // An Android view can have only one parent, so the button is removed from its current
            // parent before InfoPanel adds it.
            if (_btnMore == null || InfoPanel == null) return;
            (_btnMore.Parent as ViewGroup)?.RemoveView(_btnMore);
            InfoPanel.AddView(_btnMore);
        }

        /// <summary>
        /// Puts the container with the editors on the right of the text panel, aligned to its top,
        /// instead of under it.
        /// </summary>
        protected void MoveEditorPanelToRightOfTextPanel()
        {
            if (_pnlEditors == null) return;
            // The container moves from below the text panel to the right edge, level with the text
            // panel's top. The text panel then ends left of the container so that the two do not
            // overlap.
            if (_pnlContainer?.LayoutParameters is RelativeLayout.LayoutParams containerParams)
            {
                UIHelper.RemoveRule(containerParams, LayoutRules.Below);
                containerParams.AddRule(LayoutRules.AlignParentRight);
                containerParams.AddRule(LayoutRules.AlignTop, Resource.Id.textPanel);
                _pnlContainer.LayoutParameters = containerParams;

                if (TextPanel?.LayoutParameters is RelativeLayout.LayoutParams textParams)
                {
                    UIHelper.RemoveRule(textParams, LayoutRules.AlignParentRight);
                    textParams.AddRule(LayoutRules.LeftOf, Resource.Id.pnlContainer);
                    TextPanel.LayoutParameters = textParams;
                }
            }
        }

        /// <summary>
        /// Each info widget gets wrap-content width and zero weight, so it takes only the width of
        /// its text instead of a share of the row. All three casts require LinearLayout parameters.
        /// </summary>
        protected void SetInfoPanelWrapContent()
        {
            var layoutParams1 = (LinearLayout.LayoutParams)Info1Widget.LayoutParameters;
            layoutParams1.Width = ViewGroup.LayoutParams.WrapContent;
            layoutParams1.Weight = 0;

            var layoutParams2 = (LinearLayout.LayoutParams)Info2Widget.LayoutParameters;
            layoutParams2.Width = ViewGroup.LayoutParams.WrapContent;
            layoutParams2.Weight = 0;

            var layoutParams3 = (LinearLayout.LayoutParams)Info3Widget.LayoutParameters;
            layoutParams3.Width = ViewGroup.LayoutParams.WrapContent;
            layoutParams3.Weight = 0;
        }

        /// <summary>
        /// Switching the container to horizontal places the editors beside the info panel. The info
        /// panel then wraps its content and the editors lose their top margin.
        /// </summary>
        protected void AlignEditorsPanelToRightOfInfoPanel()
        {
            if (_pnlEditors == null) return;
            _pnlContainer.Orientation = Orientation.Horizontal;
            var layoutParams = (LinearLayout.LayoutParams)_pnlEditors.LayoutParameters;
            layoutParams.TopMargin = 0;
            var layoutParamsInfo = (LinearLayout.LayoutParams)InfoPanel.LayoutParameters;
            layoutParamsInfo.Width = ViewGroup.LayoutParams.WrapContent;
        }

        /// <summary>
        /// The editors take the leftover width through width 0 and weight 1. The spacer is taken
        /// out of InfoPanel first. InfoPanel is then re-added at index 1, after the container's
        /// first child, and the spacer follows at index 2.
        /// </summary>
        protected void AlignEditorsPanelToLeftOfInfoPanel()
        {
            if (_pnlEditors == null) return;
            _pnlContainer.Orientation = Orientation.Horizontal;
            _pnlEditors.LastEditorHasRightMargin = true;
            var layoutParams = (LinearLayout.LayoutParams)_pnlEditors.LayoutParameters;
            layoutParams.TopMargin = 0;
            layoutParams.Width = 0;
            layoutParams.Weight = 1;

            var layoutParamsInfo = (LinearLayout.LayoutParams)InfoPanel.LayoutParameters;
            layoutParamsInfo.TopMargin = UIHelper.SpacingDefault;
            layoutParamsInfo.Width = ViewGroup.LayoutParams.WrapContent;

            InfoPanel.RemoveView(_spaceRight);
            _pnlContainer.RemoveView(InfoPanel);
            _pnlContainer.AddView(InfoPanel, 1, layoutParamsInfo);
            _pnlContainer.AddView(_spaceRight, 2);
        }

        /// <summary>
        /// Besides showing or hiding the checkbox, the icon's left margin is set to SpacingDefault
        /// when the checkbox is visible and to ListRowMargin when it is hidden.
        /// </summary>
        protected void SetCheckBoxVisible(bool visible)
        {
            if (CheckBoxWidget == null) return;
            CheckBoxWidget.SetVisible(visible, true);
            var layout = (RelativeLayout.LayoutParams)IconWidget.LayoutParameters;
            layout.LeftMargin = visible ? UIHelper.SpacingDefault : UIHelper.ListRowMargin;
        }

        /// <summary>
        /// Does nothing when the layout has no divider. The new margin is written into the
        /// divider's existing RelativeLayout parameters.
        /// </summary>
        protected void SetDivider1LeftMargin(int margin)
        {
            if (_divider1 == null) return;

            var layoutParams = (RelativeLayout.LayoutParams)_divider1.LayoutParameters;
            layoutParams.LeftMargin = margin;
        }

        /// <summary>
        /// The stub's id and layout parameters are read before Inflate because the inflated panel
        /// replaces the stub in the hierarchy. The panel then gets the same id and parameters. A
        /// ViewStub can be inflated only once, so this should run once per holder. If the inflated
        /// view is not a NumberEditorsPanel, the panel stays null and every editor helper does
        /// nothing.
        /// </summary>
        protected void CreateEditorsPanel(int editorsCount, int columnsCount)
        {
            if (_editorsStub == null)
            {
                return;
            }

            var id = _editorsStub.Id;
            var layoutParams = _editorsStub.LayoutParameters as LinearLayout.LayoutParams;
            RelativeLayout.LayoutParams layoutParamsRelative = null;
            if (layoutParams == null)
            {
                layoutParamsRelative = _editorsStub.LayoutParameters as RelativeLayout.LayoutParams;
            }
            
            _pnlEditors = _editorsStub.Inflate() as NumberEditorsPanel;
            if (_pnlEditors == null) return;
            _pnlEditors.Id = id;
            _pnlEditors.ColumnsCount = columnsCount;
            _pnlEditors.EditorsCount = editorsCount;
            if (layoutParams != null)
            {
                _pnlEditors.LayoutParameters = layoutParams;
            }
            else if (layoutParamsRelative != null)
            { 
                _pnlEditors.LayoutParameters = layoutParamsRelative;
            }
        }

        /// <summary>
        /// When columns is 0, it becomes 1 for a single property, else 2 on a phone or 3 otherwise.
        /// When rows is 0, it becomes the property count divided by the column count, rounded up.
        /// For example, 5 properties on a phone give 2 columns and ceil(5 / 2) = 3 rows, or 6
        /// cells, and the sixth stays blank. rows * columns must be at least
        /// DisplayProperties.Count, because UpdatePropertiesPanel indexes cells by property
        /// position.
        /// </summary>
        protected void CreatePropertiesPanel(int rows = 0, int columns = 0, int rightSpacing = -1)
        {
            // With no properties the panel is hidden and no cells are built.
            if (DisplayProperties.Count == 0)
            {
                SetPropertiesPanelVisible(false);
                return;
            }

            var columnsCount = columns;
            if (columnsCount == 0)
            {
                columnsCount = DisplayProperties.Count > 1
                     ? IsRenderedOnPhone
                         ? 2
                         : 3
                     : 1;
            }
            var rowsCount = rows;
            if (rowsCount == 0)
            {
                // The division is done in decimal so that Ceiling rounds up. Integer division
                // would truncate 5 / 2 to 2 and leave one property without a cell.
                rowsCount = Convert.ToInt32(Math.Ceiling(DisplayProperties.Count / (decimal)columnsCount));
            }
            
            if (rightSpacing < 0)
            {
                rightSpacing = UIHelper.PaddingDefault;
            }

            _pnlProperties.StretchAllColumns = true;
            _pnlProperties.SetVisible(true, true);

            _views = new TextView[rowsCount * columnsCount];

            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tableRow = new TableRow(ItemView.Context);

                for (int j = 0; j < columnsCount; j++)
                {
                    TextView textView = new TextView(ItemView.Context);
                    // Every cell except the last in each row gets the right spacing. Cells have
                    // width 0 and weight 1, so the columns share the row width equally.
                    var rightMargin = j < columnsCount - 1 ? rightSpacing : 0;
                    tableRow.AddView(textView, new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1)
                    {
                        TopMargin = UIHelper.PaddingDefault / 2,
                        BottomMargin = UIHelper.PaddingDefault / 2,
                        RightMargin = rightMargin
                    });
                    _views[i * columnsCount + j] = textView;
                }

                _pnlProperties.AddView(tableRow, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }

        /// <summary>
        /// The divider, right spacer and more-button alignment are adjusted only when the layout
        /// has a divider. Hiding the panel then also hides the divider and the spacer and moves the
        /// more button to the bottom of the info area.
        /// </summary>
        protected void SetPropertiesPanelVisible(bool visible)
        {
            _pnlProperties.SetVisible(visible, true);
            if (_divider1 != null)
            {
                _divider1.SetVisible(visible, true);
                if (!visible)
                {
                    AlignButtonMoreToBottomOfInfoPanel();
                    _spaceRight.SetVisible(false, true);
                }
            }
        }

        protected void SetPropertiesPanelAlignment(HorizontalAlignment alignment)
        {
            // Does nothing before CreatePropertiesPanel has built the cells.
            if (_views == null) return;
            foreach (var view in _views)
            {
                view.SetHorizontalAlignment(alignment);
            }
        }

        /// <summary>
        /// Cell i shows property i. A cell whose caption and text are both null or empty is hidden,
        /// and the second argument to SetVisible is true only when both are null. SetProperty still
        /// runs on hidden cells, so a recycled row never keeps the previous item's text.
        /// </summary>
        protected virtual void UpdatePropertiesPanel(R item)
        {
            for (var i = 0; i < DisplayProperties.Count; i++)
            {
                var disprop = DisplayProperties[i];
                var info = GetDisplayPropertyInfo(item, disprop);
                if (string.IsNullOrEmpty(info.Item2) && string.IsNullOrEmpty(info.Item1))
                {
                    _views[i].SetVisible(false, info.Item2 == null && info.Item1 == null);
                }
                else
                {
                    _views[i].SetVisible(true, true);
                }
                SetProperty(_views[i], info.Item1, info.Item2, info.Item3);
            }
        }

        protected TextView GetPropertiesPanelTextView(int index)
        {
            // Returns null for an out-of-range index. The cells must already exist.
            if (index < 0 || index >= _views.Length)
                return null;
            return _views[index];
        }

        /// <summary>
        /// The caption is drawn in the disabled color with the subtitle style and the text in the
        /// given color with the caption style. The label's current horizontal alignment is kept.
        /// </summary>
        protected static void SetInfo(TextView lblInfo, string caption, string text, Color textColor)
        {
            lblInfo.SetText(UIHelper.BuildDisplayText(caption, UIHelper.TextColorDisabled, Resource.Style.TextAppearance_Taltedex_Item_Subtitle1, text, textColor, Resource.Style.TextAppearance_Taltedex_Item_Caption, lblInfo.GetHorizontalAlignment()), true);
        }

        protected void SetProperty(TextView lblProperty, string caption, string text, Color textColor)
        {
            // For example, caption "Qty" with text "5" uses PropertySeparator, a newline by
            // default. Caption "Qty" with an empty text or " - " uses a single space, keeping both
            // on one line.
            var propSep = string.IsNullOrEmpty(text) || text == EmptyTextPlaceholder ? " " : PropertySeparator;
            lblProperty.SetText(UIHelper.BuildLabelText(caption, UIHelper.TextColorDisabled, text, textColor, propSep, null), true);
        }

        /// <summary>
        /// The default does nothing. This hook runs for the more button and for the Open menu
        /// action.
        /// </summary>
        protected virtual Task OnShowMoreInfoAsync(R item)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returning null leaves the options popup empty.
        /// </summary>
        protected virtual NavigationGroup GetMenuActions()
        {
            return null;
        }

        protected virtual Task OnPerformMenuActionAsync(NavigationAction action, R item)
        {
            return Task.CompletedTask;
        }

        private async void _btnMore_Click(object sender, EventArgs e)
        {
            // Passes the item the row is bound to at the moment of the click.
            await OnShowMoreInfoAsync(Item);
        }

        private void _btnOptions_Click(object sender, EventArgs e)
        {
            // The popup is created once and reused. It is cleared and refilled on each click, so
            // the enabled and visible states reflect the current actions.
            if (_mnuOptions == null)
            {
                _mnuOptions = new PopupMenu(ItemView.Context, _btnOptions);
                _mnuOptions.MenuItemClick += _menuOptions_MenuItemClick;
            }
            _mnuOptions.Menu.Clear();

            var actions = GetMenuActions();
            if (actions != null)
            {
                for (int i = 0; i < actions.Items.Count; i++)
                {
                    var navigationItem = actions.Items[i];
                    // Each item's hash code serves as the menu id and its position as the order.
                    // The click handler finds the action again by that hash code, so
                    // GetMenuActions must return items with the same hash codes on both calls.
                    var menuItem = _mnuOptions.Menu.Add(Menu.None, navigationItem.GetHashCode(), i, navigationItem.Text);
                    menuItem.SetEnabled(navigationItem.Enabled);
                    menuItem.SetVisible(navigationItem.Visible);
                }
            }
            _mnuOptions.Show();
        }

        private async void _menuOptions_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            // The actions are fetched again instead of being stored from when the menu was built.
            // A click whose id matches no current item is ignored.
            var actions = GetMenuActions();
            if (actions == null)
            {
                return;
            }

            var navigationItem = actions.Items.FirstOrDefault(i => i.GetHashCode() == e.Item.ItemId);
            if (navigationItem == null)
            {
                return;
            }

            if (navigationItem.Action == NavigationAction.Open)
            {
                // Open leads to the show-more hook without awaiting it. Every other action is
                // awaited through OnPerformMenuActionAsync.
                _ = OnShowMoreInfoAsync(Item);
            }
            else
            {
                await OnPerformMenuActionAsync(navigationItem.Action, Item);
            }
        }
    }

    /// <summary>
    /// Maps a dashboard item to its card layout by comparing its Name with the names of the enum
    /// members, so the match is exact and case-sensitive. Unlisted names return 0, which is not a
    /// valid resource id, so callers must treat it as no layout.
    /// </summary>
    public class DashboardLayoutResolver : Singleton<DashboardLayoutResolver>
    {
        public int GetDashboardCardLayoutId(DashboardItem item)
        {
            switch (item.Name)
            {
                case nameof(DashboardWidgetAction.ActivityReport):
                    return Resource.Layout.cardview_1;
                case nameof(DashboardWidgetAction.VisitsReport):
                case nameof(DashboardWidgetAction.Totals):
                case nameof(DashboardWidgetAction.Cylerex):
                    return Resource.Layout.cardview_2;
                case nameof(DashboardWidgetAction.Orders):
                case nameof(DashboardWidgetAction.Sales):
                    return Resource.Layout.cardview_3;
                default:
                    return 0;
            }
        }
    }
}
