/*
 * Base activity and fragment for tabbed document lists. The activity turns a DocumentsViewProxy
 * into fragment arguments: title, selection mode, the customer as JSON and the categories flag.
 * The fragment reads these back, sets up fixed tabs and card rows, and shows a tapped document
 * through the presenter while holding a lock. A tab change reruns the presenter filter, and the
 * selected tab's tag gives the category. The proxy also writes the customer and the flag to JSON
 * and reads them back.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System;
    using System.Threading.Tasks;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using CompactFramework.ComponentModel;
    using CompactFramework.Presentation;
    using CompactFramework.Serialization;
    using CompactFramework.UI;
    using CompactFramework.UI.Controls;
    using Presenters.Customers;
    using Presenters.Documents;
    using Android.Support.V4.App;

    public abstract class DocumentsActivity<TFragment> : FragmentActivity<TFragment>
        where TFragment : Fragment, IDocumentsView, new()
    {
        protected override int ActivityLayoutId => Resource.Layout.Documents;

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is not a DocumentsViewProxy.
            Bundle args = null;

            var dvp = viewProxy as DocumentsViewProxy;

            if (dvp != null)
            {
                args = new Bundle();
                args.PutString("Title", dvp.Title);
                // Stored as an int; InitializeFromArguments casts it back, defaulting to 0 when
                // missing.
                args.PutInt("SelectionMode", Convert.ToInt32(dvp.SelectionMode));
                if (dvp.SelectedCustomer != null)
                    args.PutString(DocumentsViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(dvp.SelectedCustomer));
                args.PutBoolean(DocumentsViewProxy.ShowDocumentsCategoriesKey, dvp.ShowDocumentsCategories);
            }

            return args;
        }
    }

    public abstract class DocumentsFragment<P> : TabListFragment<P>, IDocumentsView
        where P : class, IDocumentsPresenter
    {
        #region Property: ShowDocumentOnRowClick

        /// <summary>
        /// Kada je opcija uključena, DocumentsFragment sam implementira prikaz pojedinog dokumenta
        /// kada je dodirnut neki dokumenti u listi. Opcija je uključena po defaultu.
        /// </summary>
        protected bool ShowDocumentOnRowClick { get; set; }

        #endregion

        protected DocumentsFragment()
        {
            ShowDocumentOnRowClick = true;
            // Closing through the close button reports Completed unless a subclass changes it.
            CloseButtonDefaultViewResult = ViewResult.Completed;
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            Title = args.GetString("Title");
            SelectionMode = (SelectionMode)args.GetInt("SelectionMode", 0);
            // The activity omits this key when the proxy had no customer.
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(DocumentsViewProxy.SelectedCustomerKey));
            // Defaults to true when the key is absent, matching the proxy's default.
            ShowDocumentsCategories = args.GetBoolean(DocumentsViewProxy.ShowDocumentsCategoriesKey, true);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
            // Tabs fill the width on phones and are centered elsewhere.
            TabLayout.TabGravity = IsRunningOnPhone ? Android.Support.Design.Widget.TabLayout.GravityFill : Android.Support.Design.Widget.TabLayout.GravityCenter;
            SetTabsVisible(ShowDocumentsCategories);
            ListView.ConfigureCardsStyle();
            ListView.RowClick += OnListRowClick;
            // The subtitle is null when no customer was passed.
            Subtitle = SelectedCustomer?.Name;
            Activity.Title = Title;
        }

        public override void OnDestroyView()
        {
            if (ListView != null)
                ListView.RowClick -= OnListRowClick;
            base.OnDestroyView();
        }

        /// <summary>
        /// Tabs are hidden only when the base would hide them and categories are off.
        /// </summary>
        protected override bool ShouldHideTabs => base.ShouldHideTabs && !ShowDocumentsCategories;

        protected override async Task HandleTabSelectedAsync()
        {
            await Presenter.ApplyFilterAsync();
        }

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// The selected tab's tag is converted to an int; with no tab or tag, 0 is used. For
        /// example, a tag of 2 gives category value 2.
        /// </summary>
        public DocumentsCategory SelectedCategory => (DocumentsCategory)Convert.ToInt32(GetSelectedTab()?.Tag ?? 0);

        public bool ShowDocumentsCategories { get; set; }

        #region Event handling

        private async void OnListRowClick(object sender, RowClickEventArgs e)
        {
            // Returns early when row clicks are disabled or the lock is already held, so a quick
            // double tap opens one document. ReleaseLock runs only after a successful acquire.
            if (!ShowDocumentOnRowClick || !AquireLock())
                return;
            try
            {
                await Presenter.ShowDocumentAsync(ListView.GetItem(e.RowIndex));
            }
            catch (Exception ex)
            {
                // Presenter errors go to the fragment's exception handler instead of leaving the
                // async void handler.
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion
    }

    internal class DocumentsViewProxy : TabListViewProxy, IDocumentsView
    {
        public DocumentsViewProxy(Type viewType)
            : base(viewType)
        {
            // Categories default to on, like the fragment's argument default.
            ShowDocumentsCategories = true;
        }

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// There is no setter, so on the proxy this always reads the enum default.
        /// </summary>
        public DocumentsCategory SelectedCategory { get; }

        public bool ShowDocumentsCategories { get; set; }

        /// <summary>
        /// The customer and the categories travel with the proxy, so the activity started from its
        /// intent (or created again after its process ended) puts them in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            if (SelectedCustomer != null)
                writer.WritePropertyObject(nameof(SelectedCustomer), SelectedCustomer);
            // The flag is always written, but the customer only when it is set.
            writer.WritePropertyValue(nameof(ShowDocumentsCategories), ShowDocumentsCategories, true);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(SelectedCustomer):
                    SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
                    break;
                case nameof(ShowDocumentsCategories):
                    // A value that cannot be read leaves the current flag unchanged, which is true
                    // by default.
                    if (reader.TryReadPropertyValue(out bool showDocumentsCategories))
                        ShowDocumentsCategories = showDocumentsCategories;
                    break;
                default:
                    // Every other property name goes to the base reader.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        /// <summary>
        /// Bundle keys shared by the activity that writes the arguments and the fragment that reads
        /// them.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";
        internal const string ShowDocumentsCategoriesKey = "ShowDocumentsCategories";
    }
}
