/*
 * Shows contact details through ContactDetailsPresenter. Setup reads no arguments, turns on the
 * detail icons including the defaults, and makes closing the view report Cancel.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactDetailsFragment : DetailFragment<ContactDetailsPresenter>, IContactDetailsView
    {
        protected override void InitializeFromArguments (Bundle args)
        {
        }

        protected override void InitializeWidgets (View view)
        {
            base.InitializeWidgets (view);
            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;
            CloseButtonDefaultViewResult = ViewResult.Cancel;
        }
    }
}
