/*
 * Shows a customer's contacts in a detail view whose footer has previous and next buttons.
 * InitializeFromArguments rebuilds the Customer from JSON stored in the fragment's argument
 * bundle. InitializeWidgets installs the footer and subscribes the two click handlers, and
 * OnDestroyView removes those handlers. Each click takes a lock, awaits the matching presenter
 * call and then releases the lock, so overlapping clicks are dropped. UpdateNavigation, the
 * IContactsView member, passes the button states and counter text to the footer panel.
 */
using System;

using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactsFragment:EntityDetailFragment<ContactsPresenter>,
        IContactsView
    {
        /// <summary>
        /// Bundle key for the Customer JSON; whatever fills the fragment's arguments must use this
        /// same string.
        /// </summary>
        internal const string CustomerKey = "Customer";

        private NavigationButtonsPanel _navigationButtons;

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // The base arguments are read first, and then the customer is rebuilt from the JSON
            // string under CustomerKey.
            Customer = JsonHelper.DeserializeObject<Customer>(args.GetString(CustomerKey));
        }
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // The footer layout has to be set before DetailView.Footer is read below; if that
            // layout's root is not a NavigationButtonsPanel, the cast throws InvalidCastException.
            DetailView.SetFooterLayoutId(Resource.Layout.PreviousNextContactFooter);

            _navigationButtons = (NavigationButtonsPanel)DetailView.Footer;
            _navigationButtons.SetBackButtonText(Properties.Resources.CustomersView_PreviousContact, false);
            _navigationButtons.SetForwardButtonText(Properties.Resources.CustomersView_NextContact, false);

            // These subscriptions are paired with the removals in OnDestroyView.
            _navigationButtons.BackButtonClick += _navigationButtons_BackButtonClick;
            _navigationButtons.ForwardButtonClick += _navigationButtons_ForwardButtonClick;
        }
        public override void OnDestroyView()
        {
            // _navigationButtons is assigned only in InitializeWidgets, so the check covers a view
            // that is destroyed before its widgets were set up.
            if(_navigationButtons!=null)
            {
                _navigationButtons.BackButtonClick -= _navigationButtons_BackButtonClick;
                _navigationButtons.ForwardButtonClick -= _navigationButtons_ForwardButtonClick;
            }

            base.OnDestroyView();
        }

        public Customer Customer
        {
            get;
            set;
        }

        public void UpdateNavigation(bool allowPrevious, bool allowNext, string counterText)
        {
            // Requires InitializeWidgets to have run; before that the panel is null and this call
            // throws NullReferenceException.
            _navigationButtons.UpdateNavigation(allowPrevious, allowNext, counterText);
        }

        private async void _navigationButtons_BackButtonClick(object sender, EventArgs e)
        {
            // When AquireLock returns false, the click is ignored rather than queued. The finally
            // block releases the lock even if the presenter throws, so later clicks are not
            // blocked.
            if (!AquireLock())
                return;
            try
            {
                await Presenter.ShowPreviousContactAsync();
            }
            finally
            {
                ReleaseLock();
            }
        }
        private async void _navigationButtons_ForwardButtonClick(object sender, EventArgs e)
        {
            // Same lock pattern as the back handler: a click that cannot take the lock is ignored.
            if (!AquireLock())
                return;
            try
            {
                await Presenter.ShowNextContactAsync();
            }
            finally
            {
                ReleaseLock();
            }

        }
    }
}
