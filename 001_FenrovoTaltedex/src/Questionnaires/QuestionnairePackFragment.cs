/*
 * Shows a customer's questionnaire hierarchy as swipeable pages. A ViewPager holds either the
 * subgroups of a group or the question packs of a leaf group, with one pager adapter for each
 * case; each adapter inflates a page per item and calls back into the fragment to wire it. The
 * presenter pushes content through the view interface methods, which find pages by their
 * MatchingCode tag and bind lists into them. Group pages are filled from a queue keyed by
 * position, one page per run on the pager's message loop, starting nearest the current page. Long
 * clicks start a contextual action mode whose selection feeds a delete action, and the options
 * menu offers IR photo, per-questionnaire photo and image-link actions for the selected group.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using Android.Support.V7.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Support.V4.View;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires;

using Fenrovo.CompactFramework.Logging;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.CompactFramework.Utils;
using System.Linq;
using Android.Support.V7.View;
using Android.Graphics.Drawables;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.BusinessObjects;
using ActionMode = Android.Support.V7.View.ActionMode;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionnairePackFragment : 
        BaseFragment<QuestionnairePackPresenter>, 
        IQuestionnairePackView, 
        ActionMode.ICallback
    {
        /// <summary>
        /// The back button, title, parent spinner and navigation bar live in the activity's layout,
        /// not the fragment's own view; InitializeWidgets looks them up on the Activity.
        /// </summary>
        private Button _backButton;
        private AppCompatButton _prevButton;
        private AppCompatButton _nextButton;
        private AppCompatButton _centerButton;
        private TextView _subtitleView;
        private ViewPager _viewPager;
        /// <summary>
        /// Created on first use and shared by every group page that shows subgroups
        /// (SetDataListSubgroups); the question pack configurator below is shared the same way by
        /// leaf group pages.
        /// </summary>
        private QuestionnaireGroupPackListConfigurator _confQuestionnaireGroup;
        private QuestionPackListConfigurator _confQuestionPack;

        /// <summary>
        /// _spinnerGroupParents lists the siblings of the selected tab group and gets its adapter
        /// only from the back button's long click; _spinnerGroupPages has one entry per pager page.
        /// </summary>
        private AppCompatSpinner _spinnerGroupParents;
        private AppCompatSpinner _spinnerGroupPages;
        /// <summary>
        /// Group pages waiting for their content, keyed by pager position. ConfigurePage fills it,
        /// ProcessQuequeLoadPage drains one entry per run, and DestroyPage prunes it.
        /// </summary>
        private Dictionary<int, QuestionnaireGroupPackRowItem> _loadingPageGroupPack;
        /// <summary>
        /// True while ProcessQuequeLoadPage awaits the presenter, so a second posted run returns
        /// instead of loading a page in parallel.
        /// </summary>
        private bool _isLoadingPageGroupPack;
        private ViewGroup _viewNavigationBar;

        #region Actions
        /// <summary>
        /// 620 and 621 are each both a submenu's item id and the group id of that submenu's child
        /// items. 622 is the IR photo item, and 20/201 are the group and item id of the contextual
        /// Delete action. OnOptionsItemSelected and OnActionItemClicked match on these values.
        /// </summary>
        private const int ActionTakePhotoGroupID = 620;
        private const int ActionShowImageGroupID = 621;
        private const int ActionTakeIRPhoto = 622;
        private const int ActionContextGroupID = 20;
        private const int ActionContextDeleteID = 201;
        /// <summary>
        /// Non-null while the contextual action mode opened by this fragment is active;
        /// FinishActionMode nulls it before finishing the mode.
        /// </summary>
        private ActionMode _actionMode = null;
        /// <summary>
        /// Rows marked Selected in action mode. SelectItem, ClearSelections and the SetSelected
        /// methods keep this list in step with each row's Selected flag.
        /// </summary>
        private List<ISelectableObject> _selectedItems;
        #endregion


        /// <summary>
        /// MatchingCode of the page the pager shows. It is also the Tag of that page's view, so
        /// EndEditing can find the page with FindViewWithTag.
        /// </summary>
        private string _viewPagerSelectedViewTag = string.Empty;
        /// <summary>
        /// When non-empty, long-click selection of question packs is limited to packs whose leaf
        /// group has this MatchingCode.
        /// </summary>
        private string _selectParentMatchingCode = string.Empty;

        protected override int FragmentLayoutId => Resource.Layout.questionnaire_pack_fragment;

        /// <summary>
        /// Reads the fragment arguments; the customer and the result list arrive as JSON strings.
        /// Missing flags default to History false and ReadOnly true, so a caller that omits
        /// ReadOnly gets a view where long clicks select nothing.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(
                args.GetString("SelectedCustomer"));
            QuestionnaireResultsList = JsonHelper.DeserializeList<QuestionnaireResult>(
                args.GetString("QuestionnaireResultsList"));
            SelectedQuestionPackOnTab = args.GetString("SelectedQuestionPackOnTab");
            SelectedGroupPackOnTab = args.GetString("SelectedGroupPackOnTab");
            TabGroupPackPathFromRoot = args.GetStringArray("TabGroupPackPathFromRoot");
            History = args.GetBoolean("History", false);
            ReadOnly = args.GetBoolean("ReadOnly", true);
        }

        /// <summary>
        /// Looks up and wires all widgets. The back button, title, navigation bar and parent
        /// spinner are found on the Activity, so they must exist in the host's layout; the pager,
        /// the prev/next/center buttons and the page spinner come from the fragment view.
        /// </summary>
        protected override void InitializeWidgets(View view)
        {

            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPagerQuestions);
            _viewPager.PageSelected += OnViewPagerPageSelected;

            _backButton = Activity.FindViewById<AppCompatButton>(Resource.Id.buttonNav_Back);
            _backButton.SetCompoundDrawablesWithIntrinsicBounds(
                Context.TintDrawable(Resource.Drawable.ic_keyboard_arrow_left, UIHelper.PrimaryColor),
                null, null, null);
            _backButton.Click += OnBackButton_Click;
            _backButton.LongClick += OnBackButton_LongClick;
            _backButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

            _subtitleView = Activity.FindViewById<TextView>(Resource.Id.buttonNav_Title);
            _viewNavigationBar = Activity.FindViewById<ViewGroup>(Resource.Id.toolbar_tab);
            // The navigation bar starts hidden. OnTabPageSelected shows it for a group that has a
            // parent and for every question pack page.
            _viewNavigationBar.SetVisible(false, true);
            _spinnerGroupParents = Activity.FindViewById<AppCompatSpinner>(Resource.Id.buttonNav_Spinner);

            _prevButton = view.FindViewById<AppCompatButton>(Resource.Id.show_previous_group_button);
            _nextButton = view.FindViewById<AppCompatButton>(Resource.Id.show_next_group_button);
            _centerButton = view.FindViewById<AppCompatButton>(Resource.Id.navigation_center_button);
            _centerButton.Gravity = GravityFlags.Center;
            _centerButton.Click += OnNavigation_CenterButtonClick;

            _prevButton.SetCompoundDrawablesWithIntrinsicBounds(
                Context.TintDrawable(Resource.Drawable.ic_keyboard_arrow_left, UIHelper.SecondaryColor),
                null, null, null);
            _prevButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
            _prevButton.Click += OnNavigation_PrevButtonClick;

            _nextButton.SetCompoundDrawablesWithIntrinsicBounds(
                null, null,
                Context.TintDrawable(Resource.Drawable.ic_keyboard_arrow_right, UIHelper.SecondaryColor),
                null);
            _nextButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
            _nextButton.Click += OnNavigation_NextButtonClick;

            _spinnerGroupPages = view.FindViewById<AppCompatSpinner>(Resource.Id.show_group_spinner);
            _spinnerGroupPages.ItemSelected += OnSpinnerGroupPages_ItemSelected;


            // Both collections are created here, so every member that touches them needs
            // InitializeWidgets to have run first.
            _loadingPageGroupPack = new Dictionary<int, QuestionnaireGroupPackRowItem>();

            _selectedItems = new List<ISelectableObject>();
        }

        /// <summary>
        /// Stores the presenter's current selection by MatchingCode, plus the selected tab group's
        /// path from the root, under the keys that InitializeFromArguments and
        /// OnRestoreInstanceState read. When nothing is selected, the ?. chains store null for that
        /// key.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("SelectedQuestionPackOnTab", Presenter.SelectedQuestionPack?.MatchingCode);
            outState.PutString("SelectedGroupPackOnTab", Presenter.SelectedGroupPack?.MatchingCode);
            outState.PutStringArray("TabGroupPackPathFromRoot", Presenter.SelectedTabGroupPack?.GetPathFromRoot().ToArray());
        }

        /// <summary>
        /// Replaces the argument values with the ones saved by OnSaveInstanceState, so after
        /// recreation the properties hold the last selection rather than the one the fragment was
        /// first opened with.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            SelectedQuestionPackOnTab = savedInstanceState.GetString("SelectedQuestionPackOnTab");
            SelectedGroupPackOnTab = savedInstanceState.GetString("SelectedGroupPackOnTab");
            TabGroupPackPathFromRoot = savedInstanceState.GetStringArray("TabGroupPackPathFromRoot");

        }
        /// <summary>
        /// Detaches every event handler before disposing the widgets. The pager adapter is read
        /// into a local first, because setting _viewPager.Adapter to null drops the pager's
        /// reference to it; the local is disposed afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
                if (_centerButton != null)
                {
                    _centerButton.Click -= OnNavigation_CenterButtonClick;

                }
                if (_nextButton != null)
                {
                    _nextButton.Click -= OnNavigation_NextButtonClick;
                }
                if (_prevButton != null)
                {
                    _prevButton.Click -= OnNavigation_PrevButtonClick;
                }
                // OnSpinnerGroupParents_ItemSelected is attached only after OnBackButton_LongClick
                // has set an adapter, so the adapter check tells whether there is a handler to
                // detach.
                if (_spinnerGroupParents?.Adapter != null)
                {
                    _spinnerGroupParents.ItemSelected -= OnSpinnerGroupParents_ItemSelected;
                }
                if (_spinnerGroupPages != null)
                {
                    _spinnerGroupPages.ItemSelected -= OnSpinnerGroupPages_ItemSelected;
                }
                DisposeHelper.DisposeAndNullify(ref adapter);
                DisposeHelper.DisposeAndNullify(ref _viewPager);
                DisposeHelper.DisposeAndNullify(ref _backButton);
                DisposeHelper.DisposeAndNullify(ref _spinnerGroupParents);
                DisposeHelper.DisposeAndNullify(ref _spinnerGroupPages);
                DisposeHelper.DisposeAndNullify(ref _nextButton);
                DisposeHelper.DisposeAndNullify(ref _prevButton);
                DisposeHelper.DisposeAndNullify(ref _centerButton);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ends the base editing state, then ends editing in the question list of the page whose
        /// Tag equals _viewPagerSelectedViewTag. If that page is not in the pager or has no
        /// question list, the ?. chain does nothing.
        /// </summary>
        public override void EndEditing()
        {
            base.EndEditing();
            (_viewPager.FindViewWithTag(_viewPagerSelectedViewTag) as ViewGroup)
                ?.FindViewById<DataListView>(Resource.Id.listViewQuestionPack)
                ?.EndEditing();
        }

        /// <summary>
        /// Before any navigation runs, the contextual selection is dropped and pending edits are
        /// ended, so neither carries over to the next screen.
        /// </summary>
        public override Task HandleNavigationActionAsync(Fenrovo.CompactFramework.Presentation.NavigationAction action)
        {
            FinishActionMode();
            EndEditing();
            return base.HandleNavigationActionAsync(action);
        }

        #region Menu
        /// <summary>
        /// Rebuilt each time InvalidateOptionsMenu runs (from OnTabPageSelected and
        /// RefreshActions), so the items and icons follow the tab that is currently shown.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            //Super.OnCreateOptionsMenu()
            base.OnCreateOptionsMenu(menu, inflater);

            if (Presenter.CanTakeIRPhoto())
            {
                // IR photo item with group 1 and id 622. Its icon switches to the completed
                // variant once the presenter reports that IR photos have been taken.
                using (var itemTakeIRPhoto = menu.Add(1, ActionTakeIRPhoto, 0, Properties.Resources.Questionnaires_TakeIRPhoto))
                {
                    itemTakeIRPhoto.SetShowAsAction(ShowAsAction.Always);
                    itemTakeIRPhoto.SetIcon(Presenter.HasIRPhotosTaken() ? Resource.Drawable.ActionTakeIRPictureCompleted : Resource.Drawable.ActionTakeIRPicture);
                }
            }

            // Photo and image menus are shown only on a group pack page. When a question pack is
            // selected, nothing beyond the base menu and the IR photo item is added.
            if (Presenter.SelectedGroupPack == null || Presenter.SelectedQuestionPack != null)
            {
                return;
            }

            var package = Presenter.SelectedGroupPack;
            // Numbers the child items within each submenu; it is reset to 0 before the image
            // submenu is built.
            var order = 0;
            var hasTakePhotos = package.CanTakePictures();
            var mustTakePhotos = package.MustTakePictures();
            // The take-photo submenu needs the feature to be available and the pack to allow or
            // require pictures, so a pack that only requires pictures still gets it.
            if (Presenter.IsAvailableTakePhotoFeature() && (hasTakePhotos || mustTakePhotos))
            {
                using (var subMenuTakePhoto = menu.AddSubMenu(1, ActionTakePhotoGroupID, 0, Properties.Resources.Questionnaires_TakePhoto))
                {
                    //
                    // Acciones para los questionariosn del grupo
                    //
                    foreach (var groupRowItem in package.GroupRowItems)
                    {
                        if (groupRowItem.BusinessObject.CanTakePhoto
                            || groupRowItem.BusinessObject.MustTakePhoto)
                        {
                            // Each child item uses the questionnaire's ID as its item id and 620
                            // as its group id, which lets OnOptionsItemSelected map the tap back
                            // to the group row by QuestionnaireID.
                            var actionTakePhoto = GetActionTakePhotoDrawable(
                                groupRowItem.GetActionTakePhoto());
                            using (var itemTakePhoto = subMenuTakePhoto.Add(
                                groupId: ActionTakePhotoGroupID,
                                itemId: groupRowItem.QuestionnaireID,
                                order: order++,
                                title: groupRowItem.Questionnaire.DisplayName))
                            {
                                itemTakePhoto.SetShowAsAction(ShowAsAction.Always);
                                // The icon is tinted with the primary colour, and the drawable
                                // wrapper is disposed once SetIcon has taken it.
                                using (var drawable = Context.TintDrawable(actionTakePhoto, UIHelper.PrimaryColor))
                                {
                                    itemTakePhoto.SetIcon(drawable);
                                }
                            }
                        }
                    }

                    //
                    // Accion de nivel superior
                    //
                    subMenuTakePhoto.Item.SetShowAsAction(ShowAsAction.Always);
                    {
                        // The submenu's own icon shows the state the presenter computes for the
                        // whole pack, while each child item shows the state of its own
                        // questionnaire.
                        var actionTakePhoto = GetActionTakePhotoDrawable(
                            Presenter.GetActionTakePhoto(package));
                        subMenuTakePhoto.Item.SetIcon(actionTakePhoto);

                    }
                }
            }
            order = 0;
            // The image submenu appears when the pack has an image link. Only rows with a link get
            // a child item, with QuestionnaireID as item id and 621 as group id.
            if (package.HasOneImageLink())
            {
                using (var subMenuShowImage = menu.AddSubMenu(1, ActionShowImageGroupID, 1, Properties.Resources.Questionnaires_ShowImageLink))
                {
                    foreach (var groupRowItem in package.GroupRowItems)
                    {
                        if (groupRowItem.HasImageLink())
                        {
                            using (var item = subMenuShowImage.Add(
                                groupId: ActionShowImageGroupID,
                                itemId: groupRowItem.QuestionnaireID,
                                order: order++,
                                title: groupRowItem.Questionnaire.DisplayName))
                            {
                                item.SetShowAsAction(ShowAsAction.Always);
                            }
                        }
                    }
                    subMenuShowImage.Item.SetShowAsAction(ShowAsAction.Always);
                    subMenuShowImage.Item.SetIcon(Resource.Drawable.ic_image_link_24dp);
                }
            }

        }

        /// <summary>
        /// The IR item is handled by its id alone. Any other item id is treated as a
        /// QuestionnaireID and looked up in the selected group. The submenu header items carry
        /// group 1, so they match neither branch and only reach the base call.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == ActionTakeIRPhoto)
            {
                // Post runs the async presenter call on a later turn of the UI thread, so this
                // handler returns at once instead of waiting for the photo flow.
                _viewPager.Post(async () =>
                {
                    await Presenter.TakeIRPhotos();
                });
                return base.OnOptionsItemSelected(item);
            }
            var questionnaireID = item.ItemId;
            var group = Presenter.SelectedGroupPack
                ?.GroupRowItems
                ?.FirstOrDefault(p => p.QuestionnaireID == questionnaireID);
            if (group != null)
            {
                if (item.GroupId == ActionTakePhotoGroupID)
                {
                    _viewPager.Post(async () =>
                    {
                        await Presenter.TakeGroupPhotos(group);
                    });
                }
                else if (item.GroupId == ActionShowImageGroupID)
                {
                    _viewPager.Post(async () =>
                    {
                        await Presenter.ShowGroupImage(group);
                    });
                }
            }
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        /// <summary>
        /// Called by GroupPackPagerAdapter.DestroyItem before the page is removed. It drops any
        /// queued load for the position and detaches the handlers that ConfigurePage attached, so
        /// the list views no longer call back into this fragment.
        /// </summary>
        public void DestroyPage(ViewGroup page, QuestionnaireGroupPackRowItem item, int position)
        {
            RemoveQuequeLoadPage(item, position);
            Log.Debug("Destroy Page {0} {1}", item.Name, position);
            {
                // A page holds only one of the two lists, depending on the layout InstantiateItem
                // chose, so either lookup may return null.
                var listView = page.FindViewById<DataListView>(Resource.Id.listViewGroupPack);
                if (listView != null)
                {
                    listView.SetDataBinding(null);
                    listView.Configurator = null;
                    listView.RowClick -= OnGroupPackListViewRowClick;
                    listView.RowLongClick -= OnListView_RowLongClick;
                }
            }
            {
                var listView = page.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);
                if (listView != null)
                {
                    listView.EndEditing();
                    listView.SetDataBinding(null);
                    listView.Configurator = null;
                    listView.RowClick -= OnQuestionPackListViewRowClick;
                    listView.RowLongClick -= OnListView_RowLongClick;
                    // Questions loaded for a group are released when its page leaves the pager.
                    // The exception is the group the presenter holds as selected tab group, whose
                    // questions stay on the item.
                    if (item.MatchingCode != Presenter.SelectedTabGroupPack?.MatchingCode)
                    {
                        item.Questions = null;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart for question pack pages. Edits are ended first so pending input is handled
        /// before the binding and configurator are cleared.
        /// </summary>
        public void DestroyPage(ViewGroup page, QuestionPackRowItem item, int position)
        {
            Log.Debug("Destroy Page {0} {1}", item.QuestionLabel, position);
            var listView = page.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);
            if (listView != null)
            {
                listView.EndEditing();
                listView.RowLongClick -= OnListView_RowLongClick;
                listView.SetDataBinding(null);
                listView.Configurator = null;
            }
        }

        /// <summary>
        /// Called by GroupPackPagerAdapter.InstantiateItem after the page has been added. Leaf
        /// groups get a question-pack list and other groups a subgroup list, matching the layout
        /// chosen there. The content is not loaded here; the page is queued by position instead.
        /// </summary>
        public void ConfigurePage(ViewGroup page, QuestionnaireGroupPackRowItem item, int position)
        {
            Log.Debug("Configure Page {0} {1}", item.Name, position);
            if (item.IsLeafGroup())
            {
                var listView = page.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);
                listView.RowClick += OnQuestionPackListViewRowClick;
                listView.RowLongClick += OnListView_RowLongClick;
            }
            else
            {
                var listView = page.FindViewById<DataListView>(Resource.Id.listViewGroupPack);
                listView.RowClick += OnGroupPackListViewRowClick;
                listView.RowLongClick += OnListView_RowLongClick;
            }
            AddQuequeLoadPage(item, position);
        }

        /// <summary>
        /// Question pack pages ask the presenter for their questions on the page's next
        /// message-loop turn, and the result arrives in SetDataListQuestions. These pages do not
        /// use the load queue.
        /// </summary>
        public void ConfigurePage(ViewGroup page, QuestionPackRowItem item, int position)
        {
            Log.Debug("Configure Page {0} {1}", item.QuestionLabel, position);
            var listView = page.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);
            listView.RowLongClick += OnListView_RowLongClick;

            page.Post(() =>
                Presenter.ShowListQuestions(item));
        }

        /*
         * Esta funcion posterga la carga de las paginas hijas para que se de tiempo a hacer el 
         * resto de las cosas
         */
        private void AddQuequeLoadPage(QuestionnaireGroupPackRowItem item, int position)
        {
            // Dictionary.Add throws if the position is already queued. DestroyPage removes the
            // entry through RemoveQuequeLoadPage, so each instantiated page holds at most one
            // entry. The current page is processed on the next loop turn and other pages after 100
            // ms.
            _loadingPageGroupPack.Add(position, item);
            if (position == _viewPager.CurrentItem)
            {
                _viewPager.Post(async () => await ProcessQuequeLoadPage());
            }
            else
            {
                _viewPager.PostDelayed(async () =>
                    await ProcessQuequeLoadPage(), 100);
            }
        }
        private void RemoveQuequeLoadPage(QuestionnaireGroupPackRowItem item, int position)
        {
            // Missing positions are ignored, because the page may already have been loaded and
            // dequeued.
            if (_loadingPageGroupPack.ContainsKey(position))
            {
                _loadingPageGroupPack.Remove(position);
            }
        }
        /// <summary>
        /// Loads one queued group page per run, choosing the position in the order current,
        /// current-1, current+1, then the first key. Example: current page 2 with queue {1, 3, 5}
        /// picks 1, then 3 on the next run, then 5. The flag is cleared in finally so a failed load
        /// still lets later runs go on, and while entries remain another run is posted 50 ms later.
        /// </summary>
        private async Task ProcessQuequeLoadPage()
        {
            if (_loadingPageGroupPack.Count == 0)
            {
                return;
            }
            // Another run is awaiting the presenter. That run posts a follow-up when it finishes,
            // so returning here leaves the queue intact.
            if (_isLoadingPageGroupPack)
            {
                return;
            }
            var index = _viewPager.CurrentItem;
            if (!_loadingPageGroupPack.ContainsKey(index))
            {
                index = _viewPager.CurrentItem - 1;
            }
            if (!_loadingPageGroupPack.ContainsKey(index))
            {
                index = _viewPager.CurrentItem + 1;
            }
            if (!_loadingPageGroupPack.ContainsKey(index))
            {
                index = _loadingPageGroupPack.Keys.First();

            }
            _loadingPageGroupPack.Remove(index, out var item);
            _isLoadingPageGroupPack = true;
            try
            {

                // Leaf groups load their question packs asynchronously, which ends in
                // SetDataListQuestionPacks; other groups load their subgroups, which ends in
                // SetDataListSubgroups.
                if (item.IsLeafGroup())
                {
                    await Presenter.ShowListQuestionPacks(item);
                }
                else
                {
                    Presenter.ShowListSubgroups(item);
                }
            }
            finally
            {
                _isLoadingPageGroupPack = false;
            }
            if (_loadingPageGroupPack.Count > 0)
            {
                _viewPager.PostDelayed(async () =>
                    await ProcessQuequeLoadPage(), 50);
            }
        }

        /// <summary>
        /// Maps the photo action state to a camera icon. Completed and disabled states get
        /// check-mark icons, mandatory states get red icons, and a pending optional photo gets the
        /// orange icon. Any other value returns 0.
        /// </summary>
        private int GetActionTakePhotoDrawable(QuestionnaireActionTakePhoto action)
        {
            switch (action)
            {

                case QuestionnaireActionTakePhoto.TakePhotoCompleted:
                    return Resource.Drawable.ic_photo_camera_check_24dp;
                case QuestionnaireActionTakePhoto.TakePhotoMandatoryCompleted:
                    return Resource.Drawable.ic_photo_camera_check_24dp_red;
                case QuestionnaireActionTakePhoto.TakePhotoDisabled:
                    return Resource.Drawable.ic_photo_camera_check_24dp;
                case QuestionnaireActionTakePhoto.TakePhotoMandatory:
                    return Resource.Drawable.ic_photo_camera_24dp_red;
                case QuestionnaireActionTakePhoto.TakePhotoMandatoryDisabled:
                    return Resource.Drawable.ic_photo_camera_24dp_red;
                case QuestionnaireActionTakePhoto.TakePhoto:
                    return Resource.Drawable.ic_photo_camera_24dp_orange;
            }
            return 0;
        }

        /// <summary>
        /// Runs when a group page becomes current, either from the pager or after its list is
        /// bound. The tag is stored first so EndEditing targets this page. The presenter is then
        /// notified, the navigation bar is shown only when the group has a parent, and the menu is
        /// rebuilt.
        /// </summary>
        private void OnTabPageSelected(QuestionnaireGroupPackRowItem rowItem)
        {
            Log.Debug("OnTabPageSelected GroupPack [rowItem.MatchingCode]");
            _viewPagerSelectedViewTag = rowItem.MatchingCode;

            Presenter.OnTabPageSelected(rowItem);

            _viewNavigationBar.SetVisible(rowItem.Parent != null, true);
            _subtitleView.Text = rowItem.Name;
            _backButton.Text = string.Empty;
            UpdateNavigationToolbar(rowItem);
            Activity.InvalidateOptionsMenu();


        }
        /// <summary>
        /// Same steps for a question pack page; here the navigation bar is always visible.
        /// </summary>
        private void OnTabPageSelected(QuestionPackRowItem rowItem)
        {
            Log.Debug("OnTabPageSelected QuestionPack [rowItem.MatchingCode]");
            _viewPagerSelectedViewTag = rowItem.MatchingCode;

            Presenter.OnTabPageSelected(rowItem);

            _viewNavigationBar.Visibility = ViewStates.Visible;
            _subtitleView.Text = rowItem.QuestionLabel;
            _backButton.Text = string.Empty;
            UpdateNavigationToolbar(rowItem);
            Activity.InvalidateOptionsMenu();

        }


        /// <summary>
        /// Labels prev/next with the neighbouring pages' names, sets the center text to position
        /// over count and syncs the page spinner. Example: 3 pages at index 0 give no prev button
        /// (Invisible, which keeps its space), next = page 1 and "1/3". An index of -1 (tag not
        /// found) gives neither neighbour and "0/3".
        /// </summary>
        private void UpdateNavigationToolbar(QuestionnaireGroupPackRowItem selectedGroup)
        {
            if (selectedGroup == null)
            {
                return;
            }
            // The as cast yields null for the other adapter type. Callers pass a group only while
            // a GroupPackPagerAdapter is set: OnViewPagerPageSelected and the SetDataList methods
            // check the adapter type first.
            var pagerAdapter = _viewPager.Adapter as GroupPackPagerAdapter;
            var selectedItemIndex = pagerAdapter.IndexOfTag(selectedGroup.MatchingCode);
            var pagerCount = pagerAdapter.PagerItems.Count;
            QuestionnaireGroupPackRowItem itemPrev = null;
            QuestionnaireGroupPackRowItem itemNext = null;
            if (selectedItemIndex > 0 && selectedItemIndex < pagerCount)
            {
                itemPrev = pagerAdapter.PagerItems[selectedItemIndex - 1];
            }
            if (selectedItemIndex >= 0 && selectedItemIndex < pagerCount - 1)
            {
                itemNext = pagerAdapter.PagerItems[selectedItemIndex + 1];
            }
            _prevButton.Text = itemPrev?.Name;
            _prevButton.Visibility = itemPrev != null ? ViewStates.Visible : ViewStates.Invisible;
            _nextButton.Text = itemNext?.Name;
            _nextButton.Visibility = itemNext != null ? ViewStates.Visible : ViewStates.Invisible;
            _centerButton.Text = $"{selectedItemIndex + 1}/{pagerCount}";
            // The center button, which opens the page spinner, is shown only when there is more
            // than one page.
            _centerButton.SetVisible(pagerCount > 1, true);

            _spinnerGroupPages.Enabled = pagerCount > 1;
            // SetSelection is skipped when the spinner already shows this page, and it runs with
            // animate false. The spinner's ItemSelected handler also skips moving the pager when
            // the pager is already there.
            if (_spinnerGroupPages.Adapter != null && _spinnerGroupPages.SelectedItemPosition != selectedItemIndex)
            {
                _spinnerGroupPages.SetSelection(selectedItemIndex, false);
            }

        }
        /// <summary>
        /// Same layout logic for question pack pages, using QuestionLabel for the neighbour
        /// captions.
        /// </summary>
        private void UpdateNavigationToolbar(QuestionPackRowItem selectedGroup)
        {
            if (selectedGroup == null)
            {
                return;
            }
            var pagerAdapter = _viewPager.Adapter as QuestionPackPagerAdapter;
            var selectedItemIndex = pagerAdapter.IndexOfTag(selectedGroup.MatchingCode);
            var pagerCount = pagerAdapter.PagerItems.Count;
            QuestionPackRowItem itemPrev = null;
            QuestionPackRowItem itemNext = null;
            if (selectedItemIndex > 0 && selectedItemIndex < pagerCount)
            {
                itemPrev = pagerAdapter.PagerItems[selectedItemIndex - 1];
            }
            if (selectedItemIndex >= 0 && selectedItemIndex < pagerCount - 1)
            {
                itemNext = pagerAdapter.PagerItems[selectedItemIndex + 1];
            }

            _prevButton.Text = itemPrev?.QuestionLabel;
            _prevButton.Visibility = itemPrev != null ? ViewStates.Visible : ViewStates.Invisible;
            _nextButton.Text = itemNext?.QuestionLabel;
            _nextButton.Visibility = itemNext != null ? ViewStates.Visible : ViewStates.Invisible;
            _centerButton.Text = $"{selectedItemIndex + 1}/{pagerCount}";
            _centerButton.SetVisible(pagerCount > 1, true);

            _spinnerGroupPages.Enabled = pagerCount > 1;
            if (_spinnerGroupPages.Adapter != null && _spinnerGroupPages.SelectedItemPosition != selectedItemIndex)
            {
                _spinnerGroupPages.SetSelection(selectedItemIndex, false);
            }

        }
        #region ActionMode

        /// <summary>
        /// Toggles one row inside an active action mode, either selecting and adding it or
        /// unselecting and removing it. Unselecting the last row ends the mode; otherwise
        /// Invalidate makes OnPrepareActionMode refresh the count in the title. Outside action mode
        /// nothing happens.
        /// </summary>
        private void SelectItem(ISelectableObject item)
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
        /// <summary>
        /// Selection state is read from the row itself, not from _selectedItems.
        /// </summary>
        private bool IsSelectedItem(ISelectableObject item)
        {
            return item.Selected;
        }
        /// <summary>
        /// Resets the flag on every tracked row before emptying the list, so no row keeps showing
        /// as selected.
        /// </summary>
        private void ClearSelections()
        {
            foreach (var item in _selectedItems)
            {
                item.Selected = false;
            }
            _selectedItems.Clear();
        }
        /// <summary>
        /// Selections are cleared before Finish, because Finish calls OnDestroyActionMode, which
        /// re-enters this method. Setting _actionMode to null first stops a second Finish.
        /// </summary>
        private void FinishActionMode()
        {
            ClearSelections();
            var mode = _actionMode;
            _actionMode = null;
            mode?.Finish();
        }
        /// <summary>
        /// Runs the presenter's delete on the question rows. On success, and while the presenter's
        /// view is a QuestionnairePackFragment, the list becomes the new selection if it still has
        /// entries; an empty list ends the action mode. As async void, the caller does not wait for
        /// it.
        /// </summary>
        private async void DeleteQuestions(IList<QuestionRowItem> questions)
        {
            if (await Presenter.PerformContextActionDelete(questions))
            {
                if (Presenter.View is QuestionnairePackFragment fragment)
                {
                    if (questions.Count > 0)
                    {
                        fragment.SetSelectedQuestions(questions);

                    }
                    else
                    {
                        fragment.FinishActionMode();
                    }

                }
            }
        }
        /// <summary>
        /// Same flow for question pack rows.
        /// </summary>
        private async void DeleteQuestionPacks(IList<QuestionPackRowItem> questions)
        {
            if (await Presenter.PerformContextActionDelete(questions))
            {
                if (Presenter.View is QuestionnairePackFragment fragment)
                {
                    if (questions.Count > 0)
                    {
                        fragment.SetSelectedPackQuestions(questions);

                    }
                    else
                    {
                        fragment.FinishActionMode();
                    }

                }
            }
        }
        /// <summary>
        /// Same flow for group rows.
        /// </summary>
        private async void DeleteGroups(IList<QuestionnaireGroupPackRowItem> groups)
        {
            if (await Presenter.PerformContextActionDelete(groups))
            {
                if (Presenter.View is QuestionnairePackFragment fragment)
                {
                    if (groups.Count > 0)
                    {
                        fragment.SetSelectedPackGroups(groups);

                    }
                    else
                    {
                        fragment.FinishActionMode();
                    }

                }
            }
        }

        #endregion
        #region UI Events 

        /// <summary>
        /// Starts or extends the contextual selection. Nothing is selectable in read-only mode, nor
        /// is a read-only question, nor a pack that holds a read-only question with a response. The
        /// as casts resolve the row to one of the three row types, and the first matching branch
        /// wins.
        /// </summary>
        private void OnListView_RowLongClick(object sender, RowClickEventArgs e)
        {
            if (ReadOnly)
            {
                return;
            }
            var listView = sender as DataListView;
            var rowQuestion = listView.GetItem(e.RowIndex) as QuestionRowItem;
            var rowPackQuestion = listView.GetItem(e.RowIndex) as QuestionPackRowItem;
            var rowGroup = listView.GetItem(e.RowIndex) as QuestionnaireGroupPackRowItem;
            if (rowQuestion != null && Presenter.IsQuestionReadOnly(rowQuestion))
            {
                return;
            }
            if (rowPackQuestion != null && rowPackQuestion.Questions.Any(q =>
                Presenter.IsQuestionReadOnly(q)
                && q.HasResponse()))
            {
                return;
            }

            ISelectableObject item = null;
            if (rowQuestion != null)
            {
                item = rowQuestion;
            }
            else if (rowPackQuestion != null)
            {
                // With a parent filter set, packs from another leaf group are skipped, so the
                // selection stays within that leaf group.
                if (string.IsNullOrEmpty(_selectParentMatchingCode)
                    || _selectParentMatchingCode == rowPackQuestion.LeafGroup.MatchingCode)
                {
                    item = rowPackQuestion;
                }
            }
            else if (rowGroup != null)
            {
                item = rowGroup;
            }
            if (item != null)
            {
                // StartSupportActionMode calls OnCreateActionMode, which clears selections, so the
                // tapped row is added only after the mode exists.
                if (_actionMode == null)
                {
                    _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);
                }
                SelectItem(item);
            }
        }
        /// <summary>
        /// Opens the page spinner's drop-down, but only while the spinner is enabled.
        /// </summary>
        private void OnNavigation_CenterButtonClick(object sender, EventArgs e)
        {
            if (_spinnerGroupPages.Enabled)
            {
                _spinnerGroupPages.PerformClick();
            }
        }

        /// <summary>
        /// Tapping a question pack row leaves action mode and shows the packs of its leaf group as
        /// tabs, with the tapped pack selected.
        /// </summary>
        private async void OnQuestionPackListViewRowClick(object sender, RowClickEventArgs e)
        {
            var sourceListView = sender as DataListView;
            var sourceItem = sourceListView.GetItem(e.RowIndex)
                as QuestionPackRowItem;
            if (sourceItem != null)
            {
                FinishActionMode();
                await Presenter.ShowTabQuestionPacks(
                    leafGroupPack: sourceItem.LeafGroup,
                    selectedQuestionPack: sourceItem.MatchingCode);
            }
        }

        /// <summary>
        /// Tapping a subgroup row leaves action mode and shows the subgroups of its parent as tabs,
        /// with the tapped one selected.
        /// </summary>
        private async void OnGroupPackListViewRowClick(object sender, RowClickEventArgs e)
        {
            var sourceListView = sender as DataListView;
            var sourceItem = sourceListView.GetItem(e.RowIndex)
                as QuestionnaireGroupPackRowItem;
            if (sourceItem != null)
            {
                FinishActionMode();
                await Presenter.ShowTabSubGroupPacks(
                    parentPackRowItem: sourceItem.Parent,
                    matchingCode: sourceItem.MatchingCode);
            }
        }

        /// <summary>
        /// Dispatches on the adapter type currently set on the pager. Each branch ends action mode,
        /// so a selection does not carry over to another page, and then runs the page selection
        /// logic.
        /// </summary>
        private void OnViewPagerPageSelected(object sender, ViewPager.PageSelectedEventArgs args)
        {
            var groupPackPager = _viewPager.Adapter as GroupPackPagerAdapter;
            if (groupPackPager != null)
            {
                var selectedGroup = groupPackPager.GetItem(_viewPager.CurrentItem);
                Log.Debug("OnViewPagerPageSelected---[" + selectedGroup.MatchingCode + "]");
                FinishActionMode();
                OnTabPageSelected(selectedGroup);
                return;
            }
            var questionPagerAdapter = _viewPager.Adapter as QuestionPackPagerAdapter;
            if (questionPagerAdapter != null)
            {
                var selectedQuestionPonit = questionPagerAdapter.GetItem(_viewPager.CurrentItem);
                Log.Debug("OnViewPagerPageSelected---[" + selectedQuestionPonit.MatchingCode + "]");
                FinishActionMode();
                OnTabPageSelected(selectedQuestionPonit);
                return;
            }
        }

        /// <summary>
        /// Edits are ended and selections dropped before the presenter navigates back.
        /// </summary>
        private void OnBackButton_Click(object sender, EventArgs e)
        {
            EndEditing();
            FinishActionMode();
            Presenter.GoBack();
        }
        /// <summary>
        /// A long click lists the siblings of the current tab group (its parent's subgroups) in the
        /// parent spinner and opens that spinner's drop-down; the spinner itself stays invisible. A
        /// group with no parent does nothing. Handled is set first so the click is consumed either
        /// way.
        /// </summary>
        private void OnBackButton_LongClick(object sender, View.LongClickEventArgs e)
        {
            e.Handled = true;
            var tabParentGroupPack = Presenter.SelectedTabGroupPack?.Parent;
            if (tabParentGroupPack == null)
            {
                return;
            }
            var selectedPackIndex = tabParentGroupPack
                .GetSubQuestionnairePackGroupRowItem()
                .IndexOf(Presenter.SelectedTabGroupPack);
            var adapter = new GroupPackComboBoxAdapter(
              context: _spinnerGroupParents.Context,
              list: tabParentGroupPack.GetSubQuestionnairePackGroupRowItem());

            _spinnerGroupParents.Visibility = ViewStates.Invisible;
            // The handler is detached before the new adapter is set and attached again after
            // SetSelection, so only one copy of it is attached at a time.
            if (_spinnerGroupParents.Adapter != null)
            {
                _spinnerGroupParents.ItemSelected -= OnSpinnerGroupParents_ItemSelected;
            }

            adapter.DropDownViewTheme = Activity.ApplicationContext.Theme;
            _spinnerGroupParents.Adapter = adapter;
            _spinnerGroupParents.SetSelection(selectedPackIndex, false);
            _spinnerGroupParents.ItemSelected += OnSpinnerGroupParents_ItemSelected;
            _spinnerGroupParents.PerformClick();
        }
        /// <summary>
        /// Picking a sibling leaves action mode and shows the subgroups of that sibling's parent
        /// with the sibling selected.
        /// </summary>
        private async void OnSpinnerGroupParents_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var item = (_spinnerGroupParents.Adapter as GroupPackComboBoxAdapter).GetItem(e.Position);
            FinishActionMode();
            await Presenter.ShowTabSubGroupPacks(item.Parent, item.MatchingCode);
        }

        /// <summary>
        /// The position check stops a loop: a pager change fires PageSelected, which sets the
        /// spinner selection again through UpdateNavigationToolbar.
        /// </summary>
        private void OnSpinnerGroupPages_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_viewPager.CurrentItem != e.Position)
            {
                _viewPager.SetCurrentItem(e.Position, false);
            }
        }

        /// <summary>
        /// Moves one page back without animation; at page 0 nothing happens.
        /// </summary>
        private void OnNavigation_PrevButtonClick(object sender, EventArgs e)
        {
            var index = _viewPager.CurrentItem - 1;
            if (index >= 0)
            {
                _viewPager.SetCurrentItem(index, false);
            }
        }

        /// <summary>
        /// Moves one page forward while the new index is below the adapter's count; without an
        /// adapter nothing happens.
        /// </summary>
        private void OnNavigation_NextButtonClick(object sender, EventArgs e)
        {
            if (_viewPager.Adapter == null)
            {
                return;
            }
            var index = _viewPager.CurrentItem + 1;
            if (index < _viewPager.Adapter.Count)
            {
                _viewPager.SetCurrentItem(index, false);
            }
        }

        #endregion

        #region IQuestionnairePackView

        /*
         * Propiedades
         */
        public IList<QuestionnaireResult> QuestionnaireResultsList { get; set; }
        public CustomerRowItem SelectedCustomer { get; set; }
        public bool History { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Set from the bundle in InitializeFromArguments; the three selection values are
        /// overwritten in OnRestoreInstanceState.
        /// </summary>
        public string SelectedGroupPackOnTab { get; set; }
        public string SelectedQuestionPackOnTab { get; set; }
        public string[] TabGroupPackPathFromRoot { get; set; }

        public void SetHierarchyRootNode(IList<QuestionnaireGroupPackRowItem> listRoot)
        { /*No hago nada*/}

        /// <summary>
        /// Replaces the pager content with one page per subgroup; a null or empty list leaves the
        /// pager as it is. The selected code picks the start page, and an unknown code (-1) or an
        /// empty one falls back to page 0; a code matching index 2 of 4 starts on page 2. The load
        /// queue is reset because its positions belong to the old adapter.
        /// </summary>
        public void SetDataTabGroups(IList<QuestionnaireGroupPackRowItem> listSubgroups, string selectedSubgrup)
        {
            if (listSubgroups == null
                || listSubgroups.Count == 0)
            {
                return;
            }
            // While the spinner adapter is null, UpdateNavigationToolbar leaves the spinner
            // selection alone during the pager change.
            _spinnerGroupPages.Adapter = null;
            var pagerAdapter = new GroupPackPagerAdapter(this, listSubgroups);
            var index = -1;
            if (!string.IsNullOrEmpty(selectedSubgrup))
            {
                index = pagerAdapter.IndexOfTag(selectedSubgrup);
                _viewPagerSelectedViewTag = selectedSubgrup;
            }
            if (index <= 0)
            {
                index = 0;
                _viewPagerSelectedViewTag = listSubgroups[0].MatchingCode;
            }
            _loadingPageGroupPack.Clear();
            _isLoadingPageGroupPack = false;
            _viewPager.Adapter = pagerAdapter;
            _viewPager.SetCurrentItem(index, false);
            _spinnerGroupPages.Adapter = new GroupPackComboBoxAdapter(
               context: _spinnerGroupPages.Context,
               list: listSubgroups);
            // Enabled here only for more than two entries; UpdateNavigationToolbar later enables
            // it for more than one page.
            _spinnerGroupPages.Enabled = listSubgroups.Count > 2;
            _spinnerGroupPages.SetSelection(index, false);

            Log.Debug($"SetDataTabGroups - idx {index} Code [{listSubgroups[index].MatchingCode}]");
            // The presenter is notified of the start page directly.
            Presenter.OnTabPageSelected(listSubgroups[index]);
        }

        /// <summary>
        /// Question pack counterpart of SetDataTabGroups. The selected code is stored as the tag
        /// before the lookup result is checked, and an unknown or empty code falls back to page 0
        /// and its code. The group load queue is not touched here.
        /// </summary>
        public void SetDataTabQuestions(IList<QuestionPackRowItem> listQuestionPacks, string selectedQuestionPack)
        {
            if (listQuestionPacks == null
                || listQuestionPacks.Count == 0)
            {
                return;
            }
            _spinnerGroupPages.Adapter = null;

            var pagerAdapter = new QuestionPackPagerAdapter(this, listQuestionPacks);

            var index = pagerAdapter.IndexOfTag(selectedQuestionPack);
            _viewPagerSelectedViewTag = selectedQuestionPack;
            if (index <= 0)
            {
                index = 0;
                _viewPagerSelectedViewTag = listQuestionPacks[0].MatchingCode;
            }
            _viewPager.Adapter = pagerAdapter;
            _viewPager.SetCurrentItem(index, false);
            _spinnerGroupPages.Adapter = new QuestionPackComboBoxAdapter(
               context: _spinnerGroupPages.Context,
               list: listQuestionPacks);
            _spinnerGroupPages.Enabled = listQuestionPacks.Count > 2;
            _spinnerGroupPages.SetSelection(index, false);

            Log.Debug($"SetDataTabQuestions - idx {index} Code [{listQuestionPacks[index].MatchingCode}]");
            Presenter.OnTabPageSelected(listQuestionPacks[index]);

        }

        /// <summary>
        /// Binds questions into the page tagged with the pack's MatchingCode. If that page is not
        /// instantiated, or the pager holds group pages, the data is dropped. A new configurator is
        /// built on each call using the list's measured width, and the toolbar is refreshed only
        /// when the pack is the current page.
        /// </summary>
        public void SetDataListQuestions(QuestionPackRowItem questionPack, IList<QuestionRowItem> listQuestions)
        {
            Log.Debug("SetDataListQuestions {0} {1} {2} ", questionPack.QuestionLabel, listQuestions.Count, _viewPager.CurrentItem);
            var pagerAdapter = _viewPager.Adapter as QuestionPackPagerAdapter;
            var listView = (_viewPager.FindViewWithTag(questionPack.MatchingCode) as ViewGroup)
                ?.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);
            if (listView != null && pagerAdapter != null)
            {
                listView.Configurator = new QuestionListConfigurator(
                   questions: listQuestions,
                   widthList: listView.MeasuredWidth,
                   questionOperation: Presenter,
                   keyboardHandler: KeyboardHandler);
                listView.SetDataBinding(listQuestions);

                if (pagerAdapter.GetItem(_viewPager.CurrentItem).MatchingCode == questionPack.MatchingCode)
                {
                    OnTabPageSelected(questionPack);
                }
            }
        }

        /// <summary>
        /// Binds question packs into a leaf group page. As in SetDataListQuestions, the data is
        /// ignored when the page is not in the pager, and the toolbar is refreshed only for the
        /// current page.
        /// </summary>
        public void SetDataListQuestionPacks(QuestionnaireGroupPackRowItem groupPack, IList<QuestionPackRowItem> listQuestion)
        {
            Log.Debug("SetDataListQuestionPacks {0} {1} {2} ", groupPack.Name, listQuestion.Count, _viewPager.CurrentItem);
            var pagerAdapter = _viewPager.Adapter as GroupPackPagerAdapter;
            var listView = (_viewPager.FindViewWithTag(groupPack.MatchingCode) as ViewGroup)
                ?.FindViewById<DataListView>(Resource.Id.listViewQuestionPack);

            if (listView != null && pagerAdapter != null)
            {
                // One configurator instance is shared by all leaf group pages.
                if (_confQuestionPack == null)
                {
                    _confQuestionPack = new QuestionPackListConfigurator();
                }
                listView.Configurator = _confQuestionPack;
                listView.SetDataBinding(listQuestion);
                if (pagerAdapter.GetItem(_viewPager.CurrentItem).MatchingCode == groupPack.MatchingCode)
                {
                    OnTabPageSelected(groupPack);
                }
            }
        }

        /// <summary>
        /// Binds subgroups into a non-leaf group page, using the shared group configurator; the
        /// toolbar is refreshed only for the current page.
        /// </summary>
        public void SetDataListSubgroups(QuestionnaireGroupPackRowItem groupPack, IList<QuestionnaireGroupPackRowItem> list)
        {
            Log.Debug("SetDataListSubgroups {0} {1} {2} ", groupPack.Name, list.Count, _viewPager.CurrentItem);
            var pagerAdapter = _viewPager.Adapter as GroupPackPagerAdapter;
            var listView = (_viewPager.FindViewWithTag(groupPack.MatchingCode) as ViewGroup)
                ?.FindViewById<DataListView>(Resource.Id.listViewGroupPack);

            if (listView != null && pagerAdapter != null)
            {
                if (_confQuestionnaireGroup == null)
                {
                    _confQuestionnaireGroup = new QuestionnaireGroupPackListConfigurator();
                }
                listView.Configurator = _confQuestionnaireGroup;
                listView.SetDataBinding(list);

                if (pagerAdapter.GetItem(_viewPager.CurrentItem).MatchingCode == groupPack.MatchingCode)
                {
                    OnTabPageSelected(groupPack);
                }

            }

        }

        public void Refresh()
        { }
        public void RefreshList()
        { }


        public void RefreshActions(QuestionPackRowItem questionPack)
        { }
        /// <summary>
        /// Rebuilds the options menu so the photo icons follow the group's new state; the question
        /// pack overload does nothing.
        /// </summary>
        public void RefreshActions(QuestionnaireGroupPackRowItem groupPack)
        {
            Activity.InvalidateOptionsMenu();
        }

        public void ClearDataList()
        { }


        /// <summary>
        /// Replaces the selection with the given questions, starting action mode if needed; the
        /// Delete flow calls it with the rows that remain. Invalidate then updates the count in the
        /// title.
        /// </summary>
        public void SetSelectedQuestions(IList<QuestionRowItem> selectedQuestions)
        {
            Log.Debug($"SetSelectedQuestions  {selectedQuestions.Count}");
            if (_actionMode == null)
            {
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);
            }
            ClearSelections();
            foreach (var item in selectedQuestions)
            {
                item.Selected = true;
                _selectedItems.Add(item);
            }
            _actionMode?.Invalidate();
        }
        /// <summary>
        /// Same for question pack rows.
        /// </summary>
        public void SetSelectedPackQuestions(IList<QuestionPackRowItem> selectedPackQuestions)
        {
            Log.Debug($"SetSelectedPackQuestions  {selectedPackQuestions.Count}");
            if (_actionMode == null)
            {
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);
            }
            ClearSelections();
            foreach (var item in selectedPackQuestions)
            {
                item.Selected = true;
                _selectedItems.Add(item);
            }
            _actionMode?.Invalidate();
        }
        /// <summary>
        /// Same for group rows.
        /// </summary>
        public void SetSelectedPackGroups(IList<QuestionnaireGroupPackRowItem> selectedPackGroups)
        {
            Log.Debug($"SetSelectedPackGroups  {selectedPackGroups.Count}");
            if (_actionMode == null)
            {
                _actionMode = (Activity as AppCompatActivity).StartSupportActionMode(this);
            }
            ClearSelections();
            foreach (var item in selectedPackGroups)
            {
                item.Selected = true;
                _selectedItems.Add(item);
            }
            _actionMode?.Invalidate();

        }


        #endregion

        #region ActionMode.ICallback

        /// <summary>
        /// Splits the selection by row type and starts a delete for each type that is present; the
        /// three async void calls run independently. Returns true only for the Delete item.
        /// </summary>
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.GroupId == ActionContextGroupID && item.ItemId == ActionContextDeleteID)
            {
                // The as cast in Select yields null for other row types, which Where removes;
                // FirstOrDefault then checks that the sequence is non-empty.
                var questions = _selectedItems.Select(p => p as QuestionRowItem).Where(p => p != null);
                if (questions != null && questions.FirstOrDefault() != null)
                {
                    DeleteQuestions(questions.ToList());
                }
                var questionPacks = _selectedItems.Select(p => p as QuestionPackRowItem).Where(p => p != null);
                if (questionPacks != null && questionPacks.FirstOrDefault() != null)
                {
                    DeleteQuestionPacks(questionPacks.ToList());
                }
                var groups = _selectedItems.Select(p => p as QuestionnaireGroupPackRowItem).Where(p => p != null);
                if (groups != null && groups.FirstOrDefault() != null)
                {
                    DeleteGroups(groups.ToList());
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called by StartSupportActionMode. Starts from an empty selection and adds the Delete
        /// item (group 20, id 201) that OnActionItemClicked matches.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            ClearSelections();

            IMenuItem deleteItem =
                menu.Add(ActionContextGroupID, ActionContextDeleteID, 0, "Delete");
            deleteItem.SetShowAsAction(ShowAsAction.Always);
            deleteItem.SetEnabled(true);
            deleteItem.SetVisible(true);

            return true;
        }

        /// <summary>
        /// Also called when the user closes the mode; FinishActionMode then clears the selections
        /// and nulls _actionMode.
        /// </summary>
        public void OnDestroyActionMode(ActionMode mode)
        {
            FinishActionMode();

        }

        /// <summary>
        /// The title shows the selection count, for example "3 selected".
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            mode.Title = $"{_selectedItems.Count} selected";
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Pager adapter for group pages. Each page's key object is its MatchingCode, the same string
    /// stored as the view Tag, so IsViewFromObject compares tags and the fragment can find a page
    /// with FindViewWithTag.
    /// </summary>
    internal class GroupPackPagerAdapter : PagerAdapter
    {
        private QuestionnairePackFragment _fragment;
        private LayoutInflater _layoutInflater;
        private readonly IList<QuestionnaireGroupPackRowItem> _items;

        public GroupPackPagerAdapter(QuestionnairePackFragment fragment, IList<QuestionnaireGroupPackRowItem> items)
        {
            _fragment = fragment;
            _layoutInflater = (LayoutInflater)fragment.Context.GetSystemService(Context.LayoutInflaterService);
            _items = items;
        }
        
        public override int Count => _items.Count;

        public IList<QuestionnaireGroupPackRowItem> PagerItems => _items;

        /// <summary>
        /// Positions out of range return null instead of throwing.
        /// </summary>
        public QuestionnaireGroupPackRowItem GetItem(int itemPosition)
        {
            if (itemPosition < 0 || itemPosition >= _items.Count)
            {
                return null;
            }

            return _items[itemPosition];
        }

        /// <summary>
        /// Linear search for the first item with that MatchingCode; returns -1 when there is none.
        /// </summary>
        public int IndexOfTag(string tagID)
        {
            var pos = -1;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].MatchingCode == tagID)
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            // Both sides are cast to string, so Tag must hold the MatchingCode string set in
            // InstantiateItem.
            return (string)(view.Tag) == (string)obj;
        }

        /// <summary>
        /// Leaf groups get the questions-list layout and other groups the group detail layout. The
        /// page is tagged, added to the container and handed to ConfigurePage, and its tag is
        /// returned as the key. If inflation yields no ViewGroup, an Integer(-1) key is returned.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var packItem = _items[position];
            var layoutResources = Resource.Layout.form_item_questionnaire_GrupPackDetail;

            if (packItem.IsLeafGroup())
            {
                layoutResources = Resource.Layout.form_item_questionnaire_QuestionsList;
            }

            var pageView = _layoutInflater.Inflate(layoutResources, container, false) as ViewGroup;
          
            if (pageView != null)
            {
                pageView.Tag = packItem.MatchingCode;
                container.AddView(pageView);
               
                _fragment.ConfigurePage(pageView, packItem, position);

                return pageView.Tag;
            }

            return new Java.Lang.Integer(-1);
        }

        /// <summary>
        /// Finds the page by its key and lets the fragment detach it. The Tag is cleared before the
        /// page is removed and disposed.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            var viewTag = container.FindViewWithTag(obj);
            var page = viewTag as ViewGroup;
            if (page != null)
            {
                var item = _items[position];
                _fragment.DestroyPage(page, item, position);

                page.Tag = null;
                container.RemoveView(page);
                page.Dispose();
            }
        }

       
        /// <summary>
        /// After each pager update, removes child pages that have lost their Tag or have no
        /// children.
        /// </summary>
        public override void FinishUpdate(ViewGroup container)
        {
            base.FinishUpdate(container);
            for (var i = 0; i < container.ChildCount; i++)
            {
                var page = container.GetChildAt(i) as ViewGroup;
                if (page != null)
                {
                    if (page.Tag == null || page.ChildCount == 0)
                    {
                        container.RemoveView(page);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Pager adapter for question pack pages. It uses the same key scheme as GroupPackPagerAdapter
    /// and one layout for all pages.
    /// </summary>
    internal class QuestionPackPagerAdapter : PagerAdapter
    {
        private QuestionnairePackFragment _fragment;
        private LayoutInflater _layoutInflater;
        private readonly IList<QuestionPackRowItem> _items;

        public QuestionPackPagerAdapter(QuestionnairePackFragment fragment, IList<QuestionPackRowItem> items)
        {
            _fragment = fragment;
            _layoutInflater = (LayoutInflater)fragment.Context.GetSystemService(Context.LayoutInflaterService);
            _items = items;
        }

        public override int Count => _items.Count;

        public IList<QuestionPackRowItem> PagerItems => _items;

        public QuestionPackRowItem GetItem(int itemPosition)
        {
            if (itemPosition < 0 || itemPosition >= _items.Count)
            {
                return null;
            }

            return _items[itemPosition];
        }

        public int IndexOfTag(string tagID)
        {
            var pos = -1;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].MatchingCode == tagID)
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return (string)(view.Tag) == (string)obj;
        }

        /// <summary>
        /// Inflates the questions-list layout, tags the page with the pack's MatchingCode and lets
        /// ConfigurePage request the pack's questions.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var packItem = _items[position];
            var layoutResources = Resource.Layout.form_item_questionnaire_QuestionsList;
            
            var pageView = _layoutInflater.Inflate(layoutResources, container, false) as ViewGroup;

            if (pageView != null)
            {
                pageView.Tag = packItem.MatchingCode;
                container.AddView(pageView);

                _fragment.ConfigurePage(pageView, packItem, position);

                return pageView.Tag;
            }

            return new Java.Lang.Integer(-1);
        }

        /// <summary>
        /// Same teardown order as GroupPackPagerAdapter.DestroyItem.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            var viewTag = container.FindViewWithTag(obj);
            var page = viewTag as ViewGroup;
            if (page != null)
            {
                var item = _items[position];
                _fragment.DestroyPage(page, item, position);

                page.Tag = null;
                container.RemoveView(page);
                page.Dispose();
            }
        }


        /// <summary>
        /// Same cleanup as GroupPackPagerAdapter.FinishUpdate.
        /// </summary>
        public override void FinishUpdate(ViewGroup container)
        {
            base.FinishUpdate(container);
            for (var i = 0; i < container.ChildCount; i++)
            {
                var page = container.GetChildAt(i) as ViewGroup;
                if (page != null)
                {
                    if (page.Tag == null || page.ChildCount == 0)
                    {
                        container.RemoveView(page);
                    }
                }
            }
        }
    }
}
