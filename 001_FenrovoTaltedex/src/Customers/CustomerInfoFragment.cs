/*
 * Customer dashboard fragment. It restores the selected customer, navigation context, default item
 * name and employee id from its argument bundle. It fills the drawer header, and the collapsing
 * title if one exists, with the customer's name and address. Card layouts come from a shared
 * DashboardLayoutResolver, and card presenters come from the presenter's NavigationConfigurator.
 * The custom back button returns the presenter's PrepareCloseView result, and after resurrection
 * the fragment shows a notification.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerInfoFragment:SmartPartDashboardFragment<CustomerInfoPresenter>, 
        ICustomerInfoView,
        ISupportCustomButton
    {
        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key reads as 0, which gives the enum's zero value.
            NavigationContext = (NavigationContext)args.GetInt(CustomerInfoViewProxy.NavigationContextKey);
            // SelectedCustomer may end up null; the ?. accesses in InitializeWidgets and
            // OnAppBarStateChanging then leave the titles blank.
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(CustomerInfoViewProxy.SelectedCustomerKey));
            DefaultNavigationItemName = args.GetString(CustomerInfoViewProxy.DefaultNavigationItemNameKey);
            CurrentEmployeeID = args.GetInt(CustomerInfoViewProxy.CurrentEmployeeIDKey);
        }

        protected override int FragmentLayoutId => Resource.Layout.CustomerInfoFragment;

        protected override int DrawerHeaderLayoutId=>Resource.Layout.NavigationDrawerHeader;

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // The drawer header at index 0 must contain tv_title and tv_subtitle; otherwise
            // FindViewById returns null and setting Text throws.
            var header=NavigationView.GetHeaderView(0);
            var titleWidget=header.FindViewById<TextView>(Resource.Id.tv_title);
            titleWidget.Text = SelectedCustomer?.Name;
            var subtitleWidget=header.FindViewById<TextView>(Resource.Id.tv_subtitle);
            subtitleWidget.Text = SelectedCustomer?.AddressInfo;

            SetToolbarBackground(Resource.Drawable.AppToolbarLogo, Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.End);
            // The collapsing title block is optional in the layout. When it is present, it copies
            // the header texts, so both places show the same name and address.
            var collapsingTitle= view.FindViewById(Resource.Id.ctablayout);
            if (collapsingTitle != null)
            {
                collapsingTitle.FindViewById<TextView>(Resource.Id.titleTextView).Text = titleWidget.Text;
                collapsingTitle.FindViewById<TextView>(Resource.Id.subtitleTextView).Text = subtitleWidget.Text;
            }
        }
        protected override void OnAppBarStateChanging(AppBarState state, int verticalOffset)
        {
 	        base.OnAppBarStateChanging(state, verticalOffset);

            // The toolbar title shows the name only while collapsed, when the large title is
            // hidden; SelectedCustomer may be null here, as above.
            if(state==AppBarState.Collapsed)
                Title = SelectedCustomer?.Name;
            else
                Title = string.Empty;
        }

        protected override int GetDashboardCardLayoutId(DashboardItem item)
        {
            // Card layout ids come from the shared singleton resolver, not from this fragment.
            return Singleton<DashboardLayoutResolver>.Instance.GetDashboardCardLayoutId(item);
        }

        public override IDashboardViewPresenter GetDashboardItemPresenter(DashboardItem item)
        {
            // Card presenters come from the presenter's NavigationConfigurator, so Presenter must
            // already be set when cards are built.
            return Presenter.NavigationConfigurator.GetDashboardItemPresenter(item);
        }

        protected async override Task OnResurrect()
        {
            await base.OnResurrect();
            // The notification is shown only after the base resurrection has completed.
            await ShowRessurectionNotification();
        }

        #region Properties
        public CustomerRowItem SelectedCustomer
        {
            get;
            set;
        }
        public NavigationContext NavigationContext
        {
            get;
            set;
        }
        public string DefaultNavigationItemName
        {
            get;
            set;
        }
        public int CurrentEmployeeID
        {
            get;
            set;
        }
        #endregion

        #region ISupportCustomButton implementation
        /// <summary>
        /// The custom button text and image name are plain stored values; nothing in this fragment
        /// reads them.
        /// </summary>
        string ISupportCustomButton.CustomButtonText
        {
            get;
            set;
        }

        string ISupportCustomButton.CustomButtonImageName
        {
            get;
            set;
        }

        public async Task<ViewResult> HandleCustomButtonAsync()
        {
            // The presenter's ViewResult is returned as is.
            return await Presenter.PrepareCloseView();
        }

        #endregion
    }
}
