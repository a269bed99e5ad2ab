/*
 * Shows a list of KPI rows, either for a customer fixed by the fragment arguments or for one
 * picked from a header spinner. InitializeWidgets relies on CustomerID already being set from the
 * arguments, since that value decides whether the spinner header is built. SetComboBoxBinding
 * fills the spinner and preselects the first customer. Each later pick by the user updates
 * FilterCustomerID and reloads the list through the presenter.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Campaigns;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class KPIsFragment : ListFragment<KPIsPresenter>, IKPIsView
    {
        AppCompatSpinner _customerSpinner;

        public int? CustomerID { get; set; }

        public int FilterCustomerID { get; set; }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.HasDividers = true;
            ListView.SetListBackground(Resource.Drawable.bkgrnd_texture_white);

            // With no customer argument the user chooses the customer, so the header with its
            // label and spinner is shown.
            if(!CustomerID.HasValue)
            {
                ListView.HeaderVisible = true;
                ListView.SetHeaderLayoutId(Resource.Layout.StandaloneTabularDataView_Header_TextView_Spinner);

                using(var textViewLabel = ListView.Header.FindViewById<TextView>(Resource.Id.textView_Label))
                {
                    textViewLabel.Text = Utilities.FormatLabelText(Properties.Resources.CommonTexts_Customer);
                }
                _customerSpinner = ListView.FindViewById<AppCompatSpinner>(Resource.Id.spinner);
                // The handler is removed again in OnDestroyView, where the spinner wrapper is also
                // disposed and cleared.
                _customerSpinner.ItemSelected += OnCustomerSpinner_ItemSelected;
            }
            else
            {
                _customerSpinner = null;
                ListView.HeaderVisible = false;
            }
        }

        public override void OnDestroyView()
        {
            if(_customerSpinner != null)
            {
                _customerSpinner.ItemSelected -= OnCustomerSpinner_ItemSelected;
                _customerSpinner.Dispose();
                _customerSpinner = null;
            }
            

            base.OnDestroyView();
        }

        /// <summary>
        /// Both IDs take the argument's value when it is present. Without it, FilterCustomerID
        /// keeps its current value, 0 on a new instance, until the spinner is bound.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            if(args.ContainsKey("CustomerID"))
            {
                var customerID = args.GetInt("CustomerID");
                CustomerID = customerID;
                FilterCustomerID = customerID;
            }
            else
                CustomerID = null;
        }
        
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.DataRowItem_KPIsInfo,
                    typeof(KPIInfoRowItemHolder),
                    itemView => new KPIInfoRowItemHolder(itemView))
            };
        }

        /// <summary>
        /// Uses _customerSpinner without a null check, so it requires the header built when there
        /// is no customer argument.
        /// </summary>
        public void SetComboBoxBinding(IList<CustomerInfo> datasource)
        {
            // A null list leaves the spinner untouched. An empty list installs an empty adapter
            // and leaves FilterCustomerID unchanged.
            if(datasource != null)
            {
                // The handler is detached while the adapter is swapped and row 0 is selected, and
                // FilterCustomerID is set straight from the first customer instead.
                _customerSpinner.ItemSelected -= OnCustomerSpinner_ItemSelected;

                _customerSpinner.Adapter = new SimpleSpinnerListAdapter<CustomerInfo>(Activity, datasource);
                if(datasource.Count > 0)
                {
                    // The second argument turns off animation for this selection.
                    _customerSpinner.SetSelection(0, false);
                    FilterCustomerID = datasource[0].ID;
                }

                _customerSpinner.ItemSelected += OnCustomerSpinner_ItemSelected;
            }
        }

        async void OnCustomerSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // e.Position indexes the adapter's list: picking position 2 sets FilterCustomerID to
            // the third customer's ID before the reload.
            var c = (_customerSpinner.Adapter as SimpleSpinnerListAdapter<CustomerInfo>).GetItem(e.Position);
            FilterCustomerID = c.ID;

            await Presenter.LoadListDataAsync();
        }
    }
}
