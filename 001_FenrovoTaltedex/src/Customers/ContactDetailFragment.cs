/*
 * Shows contact details through ContactDetailPresenter. It reads no launch arguments, turns on the
 * detail icons including the defaults, and makes the close button report Cancel.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactDetailFragment : DetailFragment<ContactDetailPresenter>, IContactDetailView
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
