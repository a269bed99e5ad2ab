/*
 * Displays a questionnaire as a tree of groups in a ViewPager, one page per group: pages of
 * non-leaf groups list their subgroups and pages of leaf groups list their questions. The pager
 * adapter calls ConfigurePage when it builds a page, which asks the presenter for content. The
 * presenter answers through SetDataListGroups or SetDataListQuestions, which find the page view
 * whose tag equals the group's ID. Prev, next and center buttons, a page spinner, the back button
 * and a sibling spinner opened by long-press all move between groups, and OnTabPageSelected keeps
 * subtitle, toolbar and presenter in step. Long-pressing rows starts a contextual action mode for
 * bulk deletion; _actionMode and _selectedItems hold that shared state, and FinishActionMode
 * resets it before navigation or page changes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Questionnaires.IR;
using ActionMode = Android.Support.V7.View.ActionMode;
using UI = Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires
{
    /// <summary>
    /// Implements IQuestionnaireView so the presenter can push data into it, and
    /// ActionMode.ICallback so the fragment itself is the callback passed to
    /// StartSupportActionMode.
    /// </summary>
    public class QuestionnaireFragment:
        UI.BaseFragment<Presenters.Questionnaires.Questionnaire2Presenter>, 
        IQuestionnaireView, ActionMode.ICallback
    {
        /// <summary>
        /// The back button, subtitle, parent spinner and navigation bar are looked up in the
        /// Activity's layout. The pager, prev/next/center buttons and page spinner come from the
        /// fragment's own view.
        /// </summary>
        private Button _backButton;
        private AppCompatButton _prevButton;
        private AppCompatButton _nextButton;
        private AppCompatButton _centerButton;
        private TextView _subtitleView;
        private ViewPager _viewPager;
        private QuestionnaireGroupListConfigurator _confQuestionnaireGroup;
        private AppCompatSpinner _spinnerGroupParents;
        private AppCompatSpinner _spinnerGroupPages;
        private ContextListActionBar<GroupRowItem> _contextGroupList;
        private ContextListActionBar<QuestionRowItem> _contextQuestionList;
        private ViewGroup _viewNavigationBar;
        /// <summary>
        /// Group ID of the page treated as current. EndEditing uses it to find that page by tag,
        /// and OnViewPagerPageSelected compares against it to tell a real page change from a
        /// repeated event.
        /// </summary>
        private int _viewPagerSelectedViewTag;        

        /// <summary>
        /// Non-null only while the contextual mode is active. Every start site checks for null
        /// first, so at most one mode is started from this fragment.
        /// </summary>
        private ActionMode _actionMode;
        /// <summary>
        /// Items whose Selected flag this fragment set to true. SelectItem, ClearSelections and
        /// SetSelected* change flag and list together, because IsSelectedItem reads only the flag.
        /// </summary>
        private List<ISelectableObject> _selectedItems;

        #region Properties

        public QuestionnaireResult CurrentQuestionnaireResult { get; set; }
        /// <summary>
        /// Valid only after InitializeFromArguments has deserialized CurrentQuestionnaireResult;
        /// reading it before then dereferences null.
        /// </summary>
        public Questionnaire CurrentQuestionnaire => CurrentQuestionnaireResult.Questionnaire;

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// ID of the group selected on tab, taken from the arguments or from the saved instance state.
        /// </summary>
        public int? SelectedGroupOnTab { get; set; }

        /// <summary>
        /// Group IDs from the root down to the tab group, as written by OnSaveInstanceState from
        /// GetPathFromRoot.
        /// </summary>
        public int[] TabGroupPathFromRoot { get; set; }

        public Boolean History { get; set; }
        public Boolean ReadOnly { get; set; }

        #endregion

        #region Lifecycle

        protected override int FragmentLayoutId => Resource.Layout.fragment_questionnaire;

        /// <summary>
        /// The customer and questionnaire result arrive as JSON strings. The optional keys are
        /// checked with ContainsKey so that a missing key yields null rather than the default int
        /// 0.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString("SelectedCustomer"));
            CurrentQuestionnaireResult = 
                JsonHelper.DeserializeObject<QuestionnaireResult>(args.GetString("CurrentQuestionnaireResult"));

            if (args.ContainsKey("SelectedGroupOnTab"))
                SelectedGroupOnTab = args.GetInt("SelectedGroupOnTab");
            else
                SelectedGroupOnTab = null;

            if (args.ContainsKey("TabGroupPathFromRoot"))
                TabGroupPathFromRoot = args.GetIntArray("TabGroupPathFromRoot");
            else
                TabGroupPathFromRoot = null;

            History = args.GetBoolean("History", false);
            // ReadOnly defaults to true when the key is absent, so long-press selection and
            // deletion stay disabled unless the caller passes false. History defaults to false.
            ReadOnly = args.GetBoolean("ReadOnly", true);

            // Created here so the list exists before any action mode callback or ClearSelections
            // call can touch it.
            _selectedItems = new List<ISelectableObject>();
        }

        /// <summary>
        /// Every event handler attached here is detached again in Dispose, which relies on these
        /// fields still pointing at the same views.
        /// </summary>
        protected override void InitializeWidgets(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            _viewPager.PageSelected += OnViewPagerPageSelected;

            // The primary color is resolved once, only to tint the back-button icon. The prev and
            // next icons use UIHelper.SecondaryColor instead.
            Color themeColorPrimary = new Color(ContextCompat.GetColor(Application.Context, Resource.Color.colorPrimary));

            //  Setting of the IMenuBar
            _backButton = Activity.FindViewById<AppCompatButton>(Resource.Id.backButton);
            _backButton.SetCompoundDrawablesWithIntrinsicBounds(
                ImageHelper.TintDrawable(Context, Resource.Drawable.ic_view_back, themeColorPrimary), null, null, null);
            _backButton.Click += OnBackButton_Click;
            _backButton.LongClick += OnBackButton_LongClick;
            _backButton.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            
            _subtitleView = Activity.FindViewById<TextView>(Resource.Id.subtitleView);
            _spinnerGroupParents = Activity.FindViewById<AppCompatSpinner>(Resource.Id.spinnerGroupParents);

            _viewNavigationBar = Activity.FindViewById<ViewGroup>(Resource.Id.viewNavigationBar);
            // Starts hidden. OnTabPageSelected shows it only for a group that has a parent.
            _viewNavigationBar.SetVisible(false, true);
            _prevButton = view.FindViewById<AppCompatButton>(Resource.Id.prevButton);
            _nextButton = view.FindViewById<AppCompatButton>(Resource.Id.nextButton);
            _centerButton = view.FindViewById<AppCompatButton>(Resource.Id.centerButton);
            _centerButton.Gravity = GravityFlags.Center;
            // Shows the "n/m" position and opens the page spinner through
            // OnNavigation_CenterButtonClick.
            _centerButton.Click += OnNavigation_CenterButtonClick;

            //  Setting of the NavigationsBar
            _prevButton.SetCompoundDrawablesWithIntrinsicBounds(
                ImageHelper.TintDrawable(Context, Resource.Drawable.ic_view_back, UIHelper.SecondaryColor), 
                null, null, null);
            _prevButton.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            _prevButton.Click += OnNavigation_BackButtonClick;
            
            _nextButton.SetCompoundDrawablesWithIntrinsicBounds(
                null, null, ImageHelper.TintDrawable(Context, Resource.Drawable.ic_view_forward, UIHelper.SecondaryColor), null);
            _nextButton.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
            _nextButton.Click += OnNavigation_ForwardButtonClick;

            _spinnerGroupPages = view.FindViewById<AppCompatSpinner>(Resource.Id.spinnerGroupPages);
            _spinnerGroupPages.ItemSelected += OnSpinnerGroupPages_ItemSelected;

            _contextGroupList = new ContextListActionBar<GroupRowItem>(Activity as AppCompatActivity);
            _contextQuestionList = new ContextListActionBar<QuestionRowItem>(Activity as AppCompatActivity);
        }

        /// <summary>
        /// Forwards to the spinner only while it is enabled. UpdateNavigationToolbar disables it
        /// when there is a single page, so the click then does nothing.
        /// </summary>
        private void OnNavigation_CenterButtonClick(object sender, EventArgs e)
        {
            if (_spinnerGroupPages.Enabled)
                _spinnerGroupPages.PerformClick();
        }

        /// <summary>
        /// Handlers are unhooked before their views are disposed, so no callback can reach a
        /// disposed wrapper while teardown is in progress.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {                     
            if (disposing)
            {
                // The adapter is captured before the pager's Adapter is set to null, so it can
                // still be disposed further down.
                var adapter = _viewPager?.Adapter;
                if (_viewPager != null)
                {
                    _viewPager.PageSelected -= OnViewPagerPageSelected;
                    _viewPager.Adapter = null;
                }

                if (_backButton != null)
                {
                    _backButton.Click -= OnBackButton_Click;
                    _backButton.LongClick -= OnBackButton_LongClick;
                }

                if (_prevButton != null)
                    _prevButton.Click -= OnNavigation_BackButtonClick;

                if (_nextButton != null)
                    _nextButton.Click -= OnNavigation_ForwardButtonClick;

                if (_centerButton != null)
                    _centerButton.Click -= OnNavigation_CenterButtonClick;
                
                // This handler is attached only in OnBackButton_LongClick, right after an adapter
                // is assigned, so a non-null adapter shows that a subscription exists.
                if (_spinnerGroupParents?.Adapter != null)
                    _spinnerGroupParents.ItemSelected -= OnSpinnerGroupParents_ItemSelected;

                if (_spinnerGroupPages != null)
                    _spinnerGroupPages.ItemSelected -= OnSpinnerGroupPages_ItemSelected;

                DisposeHelper.DisposeAndNullify(ref _viewNavigationBar);

                DisposeHelper.DisposeAndNullify(ref adapter);
                DisposeHelper.DisposeAndNullify(ref _prevButton);
                DisposeHelper.DisposeAndNullify(ref _nextButton);
                DisposeHelper.DisposeAndNullify(ref _centerButton);

                DisposeHelper.DisposeAndNullify(ref _viewPager);
                DisposeHelper.DisposeAndNullify(ref _backButton);

                DisposeHelper.DisposeAndNullify(ref _spinnerGroupParents);
                DisposeHelper.DisposeAndNullify(ref _spinnerGroupPages);
                DisposeHelper.DisposeAndNullify(ref _subtitleView);
                
                DisposeHelper.DisposeAndNullify(ref _viewNavigationBar);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Looks up the question list on the page tagged with _viewPagerSelectedViewTag. A group
        /// page or a page not currently instantiated has no such list, and the null-conditional
        /// calls then skip quietly.
        /// </summary>
        public override void EndEditing()
        {
            base.EndEditing();
            DataListView qDataList = 
                (_viewPager
                    .FindViewWithTag(_viewPagerSelectedViewTag) as ViewGroup)?.FindViewById<DataListView>(Resource.Id.listQuestions);
            qDataList?.EndEditing();
        }

        /// <summary>
        /// Selection mode and in-progress edits are closed before the base navigation runs, so
        /// neither the action bar nor pending input outlives the move.
        /// </summary>
        public override Task HandleNavigationActionAsync(NavigationAction action)
        {
            FinishActionMode();
            EndEditing();
            return base.HandleNavigationActionAsync(action);
        }

        /// <summary>
        /// If the host is a QuestionnaireActivity with a camera helper, that helper is told the
        /// fragment has resumed; otherwise nothing happens.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            (Activity as QuestionnaireActivity)?.CameraApp?.OnFragmentResumed();
        }

        /// <summary>
        /// Writes the same keys that InitializeFromArguments and OnRestoreInstanceState read. A key
        /// is omitted when the presenter has no selection, and it is then restored as null.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {            
            if (Presenter.SelectedGroupRowItem != null)
                outState.PutInt("SelectedGroupOnTab", Presenter.SelectedGroupRowItem.ID);

            if(Presenter.SelectedTabGroupRowItem != null)
                outState.PutIntArray("TabGroupPathFromRoot", Presenter.SelectedTabGroupRowItem.GetPathFromRoot().ToArray());
            
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Restored values replace any taken from the fragment arguments, because both write the
        /// same two properties.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            if (savedInstanceState.ContainsKey("SelectedGroupOnTab"))
                SelectedGroupOnTab = savedInstanceState.GetInt("SelectedGroupOnTab");
            else
                SelectedGroupOnTab = null;

            if (savedInstanceState.ContainsKey("TabGroupPathFromRoot"))
                TabGroupPathFromRoot = savedInstanceState.GetIntArray("TabGroupPathFromRoot");
            else
                TabGroupPathFromRoot = null;

            base.OnRestoreInstanceState(savedInstanceState);
        }


        #endregion
        
        #region IQuestionnaireView

        public void ClearDataList()
        {
        }

        public void HideActions() { }

        public void RefreshImageTakePhoto(Group group)
        {
        }

        /// <summary>
        /// Presenter callback for a non-leaf group. If the group's page is not instantiated, the
        /// lookup fails and nothing is bound. One configurator is created lazily and reused for
        /// every group list. When the bound page is the pager's current item, OnTabPageSelected
        /// runs so the subtitle and toolbar follow it.
        /// </summary>
        public void SetDataListGroups(GroupRowItem parentGroup, IList<GroupRowItem> groups)
        {
            Log.Debug("SetDataListGroups {0} {1} {2} ", parentGroup.Name, groups.Count, _viewPager.CurrentItem);
            GroupPagerAdapter adapter = _viewPager.Adapter as GroupPagerAdapter;
            DataListView dataList =
                (_viewPager.FindViewWithTag(parentGroup.ID) as ViewGroup)?.FindViewById<DataListView>(Resource.Id.listGroups);
            if (dataList != null && adapter != null)
            {
                if (_confQuestionnaireGroup == null)
                    _confQuestionnaireGroup = new QuestionnaireGroupListConfigurator();

                dataList.Configurator = _confQuestionnaireGroup;
                dataList.SetDataBinding(groups);
                if (adapter.GetItem(_viewPager.CurrentItem).ID == parentGroup.ID)
                    OnTabPageSelected(parentGroup);
            }
        }

        /// <summary>
        /// Presenter callback for a leaf group. A new configurator is built on each call because it
        /// captures the question list, the list view's measured width, the presenter and the
        /// keyboard handler. The current-page check works the same way as in SetDataListGroups.
        /// </summary>
        public void SetDataListQuestions(GroupRowItem leafGroup, IList<QuestionRowItem> listQuestions)
        {
            Log.Debug("SetDataListQuestions {0} {1} {2} ", leafGroup.Name, listQuestions.Count, _viewPager.CurrentItem);
            GroupPagerAdapter adapter = _viewPager.Adapter as GroupPagerAdapter;
            DataListView dataList =
                (_viewPager.FindViewWithTag(leafGroup.ID) as ViewGroup)?.FindViewById<DataListView>(Resource.Id.listQuestions);
            if (dataList != null && adapter != null)
            {
                dataList.Configurator = new QuestionListConfigurator(listQuestions, dataList.MeasuredWidth, Presenter, KeyboardHandler);
                dataList.SetDataBinding(listQuestions);
                if (adapter.GetItem(_viewPager.CurrentItem).ID == leafGroup.ID)
                    OnTabPageSelected(leafGroup);
            }
        }

        /// <summary>
        /// A null or empty list returns early and leaves the current pages untouched. The spinner
        /// adapter is cleared first, so UpdateNavigationToolbar skips spinner syncing while the new
        /// pager adapter takes effect.
        /// </summary>
        public void SetDataTabGroups(IList<GroupRowItem> groups, int? selectedGroupID)
        {
            if (groups == null || groups.Count == 0)
                return;

            _spinnerGroupPages.Adapter = null;
            GroupPagerAdapter adapter = new GroupPagerAdapter(this, groups);
            int selectedIndex = -1;
            if (selectedGroupID.HasValue)
            {
                selectedIndex = adapter.IndexOfTag(selectedGroupID.Value);
                _viewPagerSelectedViewTag = selectedGroupID.Value;
            }

            // A missing ID (index -1) and the first index both land on page 0, with the tag reset
            // to the first group's ID. Example: ID 42 not in groups gives -1, so the pager shows
            // page 0; ID 42 at index 2 shows page 2 with tag 42.
            if (selectedIndex <= 0)
            {
                selectedIndex = 0;
                _viewPagerSelectedViewTag = groups[0].ID;
            }

            _viewPager.Adapter = adapter;
            _viewPager.SetCurrentItem(selectedIndex, false);
            _spinnerGroupPages.Adapter = new GroupComboBoxAdapter(_spinnerGroupPages.Context, groups);
            _spinnerGroupPages.SetSelection(selectedIndex, false);
        }

        /// <summary>
        /// Reuses the activity's camera helper if it is a FenrovoCameraApp. Otherwise it creates
        /// one and stores it on the activity, so later calls and OnResume reach the same instance.
        /// A host that is not a QuestionnaireActivity gets a completed task with a null result.
        /// </summary>
        public Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo)
        {
            if (Activity is QuestionnaireActivity activity)
            {
                // IMPORTANT: first hide actions because if we a pport bar is displayed, this could get an undefined behavior
                FinishActionMode();
                FenrovoCameraApp cameraApp = activity.CameraApp as FenrovoCameraApp;
                if (cameraApp == null)
                {
                    cameraApp = new FenrovoCameraApp(this);
                    activity.CameraApp = cameraApp;
                }
                return cameraApp.TakeIRPictures(contextInfo);
            }
            return Task.FromResult<IRTaltedexSessionResult>(null);
        }
        #endregion

        #region ToolBarNavigation

        /// <summary>
        /// Requires the GroupPagerAdapter set by SetDataTabGroups. Example with 5 pages: index 0
        /// has no previous, next is page 1, center reads "1/5"; index 4 has previous page 3, no
        /// next, "5/5". An ID not found gives -1, with neither neighbour and "0/5".
        /// </summary>
        public void UpdateNavigationToolbar(GroupRowItem selectedGroup)
        {
            if (selectedGroup == null)
                return;

            GroupPagerAdapter adapter = _viewPager.Adapter as GroupPagerAdapter;
            int currentPagerItemIndex = adapter.IndexOfTag(selectedGroup.ID);
            int lastPosition = adapter.PagerItems.Count;
            GroupRowItem previous = null;
            GroupRowItem next = null;
            if (currentPagerItemIndex > 0 && currentPagerItemIndex < lastPosition)
                previous = adapter.PagerItems[currentPagerItemIndex - 1];

            if (currentPagerItemIndex >= 0 && currentPagerItemIndex < lastPosition - 1)
                next = adapter.PagerItems[currentPagerItemIndex + 1];

            _prevButton.Text = previous?.Name;
            // Invisible rather than Gone keeps the button's layout space, so the center button
            // does not shift when a neighbour is missing.
            _prevButton.Visibility = previous != null ? ViewStates.Visible : ViewStates.Invisible;

            _nextButton.Text = next?.Name;
            _nextButton.Visibility = next != null ? ViewStates.Visible : ViewStates.Invisible;

            _centerButton.Text = $"{currentPagerItemIndex + 1}/{lastPosition}";
            _centerButton.SetVisible(lastPosition > 1, true);
            // With one page the center button is hidden and the spinner is disabled, which also
            // blocks OnNavigation_CenterButtonClick.
            _spinnerGroupPages.Enabled = lastPosition > 1;

            // The spinner is synced only when it has an adapter and differs from the pager.
            // OnSpinnerGroupPages_ItemSelected in turn ignores a position the pager already shows,
            // so the two never bounce back and forth.
            if (_spinnerGroupPages.Adapter != null && _spinnerGroupPages.SelectedItemPosition != currentPagerItemIndex)
                _spinnerGroupPages.SetSelection(currentPagerItemIndex, false);
        }
         #endregion

        #region ActionMode.ICallback

        /// <summary>
        /// Toggles one item, and only while a mode is active. Removing the last selected item ends
        /// the mode. Otherwise Invalidate reruns OnPrepareActionMode to refresh the "N selected"
        /// title.
        /// </summary>
        void SelectItem(ISelectableObject item)
        {
            if (_actionMode != null)
            {

                if (!IsSelectedItem(item))
                {
                    item.Selected = true;
                    _selectedItems.Add(item);
                }
                else
                {
                    item.Selected = false;
                    _selectedItems.Remove(item);
                }

                if (_selectedItems.Count == 0)
                {
                    FinishActionMode();
                    return;
                }

                _actionMode.Invalidate();
            }
        }

        private bool IsSelectedItem(ISelectableObject item) => item.Selected;

        /// <summary>
        /// Resets each item's flag before emptying the list, so rows do not stay marked as selected
        /// after the mode ends.
        /// </summary>
        private void ClearSelections()
        {
            foreach (var item in _selectedItems) item.Selected = false;
            _selectedItems.Clear();
        }

        /// <summary>
        /// Finish calls back into OnDestroyActionMode, which re-enters here. Selections and the
        /// field are cleared first, so the re-entrant call finds an empty list and no mode.
        /// </summary>
        private void FinishActionMode()
        {
            ClearSelections();
            var mode = _actionMode;

            _actionMode = null;
            mode?.Finish();
        }

        #endregion

        #region OnViewPager Events

        /// <summary>
        /// Called when the pager drops a page. It detaches exactly the handlers ConfigurePage
        /// attached and unbinds both lists. The question list ends editing first, so pending input
        /// is committed before its data binding is removed.
        /// </summary>
        public void DestroyPage(ViewGroup page, GroupRowItem item, int position)
        {
            Log.Debug("Destroy Page {0} {1}", item.Name, position);
            DataListView dataList = page.FindViewById<DataListView>(Resource.Id.listGroups);
            if (dataList != null)
            {
                dataList.SetDataBinding(null);
                dataList.Configurator = null;
                dataList.RowClick -= OnGroupListViewRowClick;
                dataList.RowActionClick -= OnListView_RowActionClick;
                dataList.RowLongClick -= OnGroupListViewRowLongClick;
            }

            dataList = page.FindViewById<DataListView>(Resource.Id.listQuestions);
            if (dataList != null)
            {
                dataList.EndEditing();
                dataList.SetDataBinding(null);
                dataList.Configurator = null;
                dataList.RowActionClick -= OnListView_RowActionClick;
                dataList.RowLongClick -= OnQuestionsListViewRowLongClick;
            }
        }

        /// <summary>
        /// Leaf groups get a question list whose loading is queued with Post. The presenter call
        /// and its SetDataListQuestions callback then run after the adapter has finished
        /// instantiating this page, when the page can be found by tag.
        /// </summary>
        public void ConfigurePage(ViewGroup page, GroupRowItem item, int position)
        {
            Log.Debug("Configure Page {0} {1}", item.Name, position);

            if (item.IsLeaf)
            {
                DataListView dataList = page.FindViewById<DataListView>(Resource.Id.listQuestions);
                dataList.RowActionClick += OnListView_RowActionClick;
                dataList.RowLongClick += OnQuestionsListViewRowLongClick;

                _viewPager.Post(async () => {
                    await Presenter.ShowListQuestions(item);
                    });
            }
            else
            {
                // Non-leaf groups get row, long-press and action handlers. The presenter is asked
                // right away, and its results arrive through SetDataListGroups.
                DataListView dataList = page.FindViewById<DataListView>(Resource.Id.listGroups);
                dataList.RowClick += OnGroupListViewRowClick;
                dataList.RowLongClick += OnGroupListViewRowLongClick;
                dataList.RowActionClick += OnListView_RowActionClick;
                Presenter.ShowListSubgroups(item);
            }
        }

        #endregion

        #region ListView Events

        /// <summary>
        /// Shared by both lists; the action name decides the case. For a question, editing ends
        /// before the delete so no editor stays attached to a removed row. In both cases the list
        /// is rebound after the awaited delete to show the change.
        /// </summary>
        private async void OnListView_RowActionClick(object sender, RowActionClickEventArgs e)
        {
            var listView = sender as DataListView;
            if (e.Action.Name == "DeleteQuestion")
            {
                Presenters.Questionnaires.QuestionRowItem question = listView.GetItem(e.RowIndex) as Presenters.Questionnaires.QuestionRowItem;
                if (question != null)
                {
                    listView.EndEditing();
                    await Presenter.PerformActionDelete(question);
                    listView.Rebind();
                }
                
                return;
            }

            if (e.Action.Name == "DeleteGroup")
            {
                GroupRowItem group = listView.GetItem(e.RowIndex) as GroupRowItem;
                if (group != null)
                {
                    await Presenter.PerformActionDelete(group);
                    listView.Rebind();
                }
            }
        }

        /// <summary>
        /// Ignored when the fragment is read-only, the row is not a question, or the presenter
        /// marks the question read-only. Starting the mode runs OnCreateActionMode, which clears
        /// earlier selections, so the first long-press begins from an empty set and selects only
        /// this row.
        /// </summary>
        private void OnQuestionsListViewRowLongClick(object sender, RowClickEventArgs e)
        {
            if (ReadOnly)
                return;

            var listView = sender as DataListView;
            var viewItem = listView?.GetItem(e.RowIndex) as Presenters.Questionnaires.QuestionRowItem;
            
            if (viewItem == null)
                return;

            if (Presenter.IsQuestionReadOnly(viewItem))
                return;

            if (_actionMode == null)
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);

            SelectItem(viewItem);
        }

        /// <summary>
        /// Same flow as for questions, but without a per-item read-only check from the presenter.
        /// </summary>
        private void OnGroupListViewRowLongClick(object sender, RowClickEventArgs e)
        {
            if (ReadOnly)
                return;

            var listView = sender as DataListView;
            var viewItem = listView?.GetItem(e.RowIndex) as GroupRowItem;
            if (viewItem == null)
                return;

            if (_actionMode == null)
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);
            SelectItem(viewItem);
        }
                
        #endregion

        #region OnNavigation_* Events

        /// <summary>
        /// Central sync point for a newly shown group. It records the tag, tells the presenter,
        /// sets the subtitle, and clears the back button's text. The navigation bar appears only
        /// when the group has a parent, and the prev/next/center state is refreshed last.
        /// </summary>
        private void OnTabPageSelected(GroupRowItem rowItem)
        {            
            _viewPagerSelectedViewTag = rowItem.ID;
            Presenter.SetGroupSelectedOnTab(rowItem);
            _subtitleView.Text = Presenter.GetGroupTitle(rowItem);
            _backButton.Text = string.Empty;            
            _viewNavigationBar.SetVisible(rowItem.Parent != null, true);
            UpdateNavigationToolbar(rowItem);
        }

        /// <summary>
        /// Skips SetCurrentItem when the pager already shows the position, for example when the
        /// selection came from UpdateNavigationToolbar.
        /// </summary>
        private void OnSpinnerGroupPages_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_viewPager.CurrentItem != e.Position)
            {
                _viewPager.SetCurrentItem(e.Position, false);
            }
        }

        /// <summary>
        /// Ends selection, then after 100 ms on the pager's queue asks the presenter to show the
        /// clicked group as a tab among its parent's subgroups.
        /// </summary>
        private void OnGroupListViewRowClick(object sender, RowClickEventArgs e)
        {
            FinishActionMode();
            var listView = sender as DataListView;
            GroupRowItem item = listView.GetItem(e.RowIndex) as GroupRowItem;
            _viewPager.PostDelayed(()
                        => {
                            Presenter.ShowTabSubgroups(item.Parent, item.ID);
                        }, 100);
        }

        /// <summary>
        /// Reads CurrentItem rather than the event's position. Mode and editing end only when the
        /// group differs from the recorded tag, so a repeated event for the same page keeps the
        /// selection. The comparison must run before OnTabPageSelected overwrites the tag.
        /// </summary>
        private void OnViewPagerPageSelected(object sender, ViewPager.PageSelectedEventArgs args)
        {
            GroupPagerAdapter adapter = _viewPager.Adapter as GroupPagerAdapter;
            if (adapter != null)
            {
                GroupRowItem item = adapter.GetItem(_viewPager.CurrentItem);
                if (item.ID != _viewPagerSelectedViewTag)
                {
                    FinishActionMode();
                    EndEditing();
                }
                OnTabPageSelected(item);
            }
        }

        /// <summary>
        /// The user picked a sibling group from the dropdown. The selection is ended and the
        /// presenter opens that group among its parent's subgroups.
        /// </summary>
        private void OnSpinnerGroupParents_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            GroupComboBoxAdapter adapter = _spinnerGroupParents.Adapter as GroupComboBoxAdapter;
            GroupRowItem group = adapter.GetItem(e.Position);
            FinishActionMode();
            Presenter.ShowTabSubgroups(group.Parent, group.ID);
        }

        /// <summary>
        /// Marks the event handled. At the root (no parent) nothing else happens. Otherwise it
        /// fills the invisible spinner with the siblings of the current tab group and preselects
        /// the current one. The handler is detached while the selection is set, so that step does
        /// not trigger navigation, and reattached before PerformClick opens the dropdown.
        /// </summary>
        private void OnBackButton_LongClick(object sender, View.LongClickEventArgs e)
        {
            e.Handled = true;
            if (Presenter.SelectedTabGroupRowItem?.Parent == null)
                return;

            int currentSubgroup = Presenter.SelectedTabGroupRowItem.Parent.GetSubgroupRowItems().IndexOf(Presenter.SelectedTabGroupRowItem);
            GroupComboBoxAdapter sca = new GroupComboBoxAdapter(_spinnerGroupParents.Context, Presenter.SelectedTabGroupRowItem.Parent.GetSubgroupRowItems());
            _spinnerGroupParents.Visibility = ViewStates.Invisible;
            if (_spinnerGroupParents.Adapter != null)
                _spinnerGroupParents.ItemSelected -= OnSpinnerGroupParents_ItemSelected;
            sca.DropDownViewTheme = Activity.ApplicationContext.Theme;
            _spinnerGroupParents.Adapter = sca;
            _spinnerGroupParents.SetSelection(currentSubgroup, false);
            _spinnerGroupParents.ItemSelected += OnSpinnerGroupParents_ItemSelected;
            _spinnerGroupParents.PerformClick();

        }

        /// <summary>
        /// Ends editing and selection before the presenter navigates back, so nothing from the
        /// current page is left pending.
        /// </summary>
        private void OnBackButton_Click(object sender, EventArgs e)
        {
            EndEditing();
            FinishActionMode();
            Presenter.GoBack();
        }
        
        /// <summary>
        /// Moves one page back without animation and stops at the first page.
        /// </summary>
        private void OnNavigation_BackButtonClick(object sender, EventArgs e)
        {
            int previous = _viewPager.CurrentItem - 1;
            if (previous >= 0)
            {
                _viewPager.SetCurrentItem(previous, false);
            }
        }

        /// <summary>
        /// Moves one page forward without animation, bounded by the adapter's count; without an
        /// adapter it does nothing.
        /// </summary>
        private void OnNavigation_ForwardButtonClick(object sender, EventArgs e)
        {
            if (_viewPager.Adapter == null)
                return;

            int next = _viewPager.CurrentItem + 1;
            if (next < _viewPager.Adapter.Count)
            {
                _viewPager.SetCurrentItem(next, false);
            }
        }

       
        #endregion

        #region ActionMode.ICallback

        /// <summary>
        /// Group and item IDs of the single Delete entry, added in OnCreateActionMode and matched
        /// in OnActionItemClicked.
        /// </summary>
        const int ActionContextGroupID = 20;
        const int ActionContextDeleteID = 201;

        /// <summary>
        /// Splits the selection into questions and groups, and each non-empty subset goes to its
        /// own delete, so a mixed selection triggers both. ToList copies each subset before the
        /// async delete, because FinishActionMode later empties _selectedItems. Returns false for
        /// any other menu item.
        /// </summary>
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.GroupId == ActionContextGroupID && item.ItemId == ActionContextDeleteID)
            {
                var questions = 
                    _selectedItems.Select((p) => p as QuestionRowItem).Where((p) => p != null);
                if (questions != null)
                {
                    QuestionRowItem question = questions.FirstOrDefault();
                    if (question != null)
                        DeleteQuestions(questions.ToList());
                }

                var groups =
                    _selectedItems.Select((p) => p as GroupRowItem).Where((p) => p != null);
                if (groups != null)
                {
                    GroupRowItem group = groups.FirstOrDefault();
                    if (group != null)
                        DeleteGroups(groups.ToList());
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each new mode starts with an empty selection and a single Delete item shown directly in
        /// the bar. Returning true lets the mode start.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            ClearSelections();
            var v = menu.Add(ActionContextGroupID, ActionContextDeleteID, 0, "Delete");

            v.SetShowAsAction(ShowAsAction.Always);
            v.SetEnabled(true); v.SetVisible(true);
            return true;
        }

        /// <summary>
        /// Runs when the mode is closed from its own bar as well as through Finish. Either way
        /// selection and field end up cleared.
        /// </summary>
        public void OnDestroyActionMode(ActionMode mode)
        {
            FinishActionMode();
        }

        /// <summary>
        /// Runs on every Invalidate. For example, 3 selected items give the title "3 selected".
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            mode.Title = $"{_selectedItems.Count} selected";
            return true;
        }

        /// <summary>
        /// When the presenter reports success, the mode is ended on the presenter's current view if
        /// that view is a QuestionnaireFragment, which may be another instance. On false, the mode
        /// and the selection stay as they were.
        /// </summary>
        private async void DeleteQuestions(IList<QuestionRowItem> questions)
        {
            if (await Presenter.PerformContextActionDelete(questions))
            {
                var fragment = Presenter.View as QuestionnaireFragment;
                fragment?.FinishActionMode();
            }
        }

        /// <summary>
        /// On success, a non-empty list is passed to SetSelectedGroups on the presenter's current
        /// fragment, which replaces the selection with those groups; an empty list ends the mode
        /// instead.
        /// </summary>
        private async void DeleteGroups(List<GroupRowItem> groups)
        {
            if (await Presenter.PerformContextActionDelete(groups))
            {
                var fragment = Presenter.View as QuestionnaireFragment;
                if (fragment != null)
                {
                    if (groups.Count > 0)
                        fragment.SetSelectedGroups(groups);
                    else
                        fragment.FinishActionMode();
                }
            }
        }


        #endregion

        #region ListViews items bulk action editing

        /// <summary>
        /// Replaces the whole selection with the given questions, starting the mode first if
        /// needed. An empty list leaves the mode open with the title "0 selected".
        /// </summary>
        public void SetSelectedQuestions(List<Presenters.Questionnaires.QuestionRowItem> selectedQuestions)
        {
            if (_actionMode == null)
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);

            ClearSelections();

            foreach (var item in selectedQuestions)
            {
                item.Selected = true;
                _selectedItems.Add(item);
            }

            _actionMode?.Invalidate();
        }

        /// <summary>
        /// Group counterpart of SetSelectedQuestions, with the same start-if-needed, replace and
        /// refresh-title steps.
        /// </summary>
        public void SetSelectedGroups(List<Presenters.Questionnaires.GroupRowItem> selectedGroups)
        {
            if (_actionMode == null)
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);

            ClearSelections();

            foreach (var item in selectedGroups)
            {
                item.Selected = true;
                _selectedItems.Add(item);
            }

            _actionMode?.Invalidate();
        }
        #endregion
    }
}
