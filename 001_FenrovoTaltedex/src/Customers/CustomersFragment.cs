/*
 * A tabbed customer list whose rows expand into action cells. A click on an action cell goes to
 * the matching presenter method, and a lock stops a second click from being handled while one is
 * still running. The last action key and customer ID are kept in fields and round-tripped through
 * the instance-state bundle. When the fragment is resurrected, the displayed proxy is
 * CustomerInfoViewProxy and the last action was the visit cell, the presenter's EndVisitAsync is
 * called for that customer. The current employee arrives as a JSON string in the arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class CustomersFragment : TabListFragment<CustomersPresenter>, ICustomersView
	{
		#region Fields

		/// <summary>
		/// Int32.MinValue means no action cell has been clicked yet. The click handler and restored
		/// state overwrite it.
		/// </summary>
		private int _lastCustomerId = Int32.MinValue;
		/// <summary>
		/// Stays null until an action cell is clicked or the state is restored.
		/// </summary>
		private string _lastActionKey;

		#endregion

		#region Constants

		/// <summary>
		/// The argument bundle key whose string value is deserialized into CurrentEmployee.
		/// </summary>
		internal const string CurrentEmployeeKey = "CurrentEmployee";

		#endregion

		//+:cnd:noop
		#region Overrides

		protected override void InitializeFromArguments(Bundle args)
		{
			// When the key is absent, the string default passed to the deserializer is null.
			CurrentEmployee = JsonHelper.DeserializeCustomObject<IEmployeeInfoBO>(args.GetString(CurrentEmployeeKey, null));
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			// Fixed tabs that fill the whole width.
			this.TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
			this.TabLayout.TabGravity = Android.Support.Design.Widget.TabLayout.GravityFill;

			// Paired with the removal in OnDestroyView.
			this.ListView.ExpandedRowClick += OnListViewExpandedRowClick;
		}

		public override void OnDestroyView()
		{
			this.ListView.ExpandedRowClick -= OnListViewExpandedRowClick;

			base.OnDestroyView();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// The keys are the field names through nameof, so OnRestoreInstanceState reads exactly
			// these strings.
			outState.PutString(nameof(_lastActionKey), _lastActionKey);
			outState.PutInt(nameof(_lastCustomerId), _lastCustomerId);
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			_lastActionKey = savedInstanceState.GetString(nameof(_lastActionKey));
			_lastCustomerId = savedInstanceState.GetInt(nameof(_lastCustomerId));

			this.Log.Info($"Restored state: _lastActionKey={_lastActionKey}, _lastCustomerId={_lastCustomerId}");
		}

		protected override async Task OnResurrect()
		{
			await base.OnResurrect();

			// Both conditions must hold. For example, the last action being the visit cell while a
			// different proxy is displayed ends no visit.
			if ((this.DisplayedViewProxyType == typeof(CustomerInfoViewProxy)) && (_lastActionKey == CustomerRowItemActionHolder.PerformVisitCellKey))
			{
				await this.Presenter.EndVisitAsync(_lastCustomerId);
			}
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new[]
			{
				new TabularDataRowInfo(Resource.Layout.CustomerRowItem, typeof(CustomerRowItemHolder), itemView => new CustomerRowItemHolder(itemView))
			};
		}

		protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
		{
			return CustomerRowItemActionHolder.GetActionsInfo();
		}

		/// <summary>
		/// Key order sets the order of the cells. Visit always comes first and more-info always
		/// comes last, and details and GPS appear only when permitted. With neither permission, a
		/// row gets two cells: visit, then more-info.
		/// </summary>
		public override IList<string> GetExpandedRowsKeys(int rowIndex)
		{
			var keys = new List<string>();

			keys.Add(CustomerRowItemActionHolder.PerformVisitCellKey);

			if (this.Presenter.CanViewCustomerDetails)
			{
				keys.Add(CustomerRowItemActionHolder.CustomerDetailsCellKey);
			}

			if (this.Presenter.CanViewCustomerGpsInfo)
			{
				keys.Add(CustomerRowItemActionHolder.ReadGpsCellKey);
			}

			keys.Add(CustomerRowItemActionHolder.MoreInfoCellKey);

			return keys;
		}

		#endregion

		#region Properties

		public IEmployeeInfoBO CurrentEmployee { get; set; }

		#endregion

		//+:cnd:noop
		#region Event Handlers

		private async void OnListViewExpandedRowClick(object sender, ExpandedRowClickEventArgs e)
		{
			// If the lock cannot be taken, the click is dropped without any action.
			if (!AquireLock(true))
			{
				return;
			}

			try
			{
				var rowItem = GetRowItem<CustomerRowItem>(e.RowIndex);

				// Recorded before awaiting, so the values are already in place for
				// OnSaveInstanceState and OnResurrect while the presenter call runs.
				_lastActionKey = e.Key;
				_lastCustomerId = rowItem.ID;
				// A key that matches no case does nothing, and the finally block still releases
				// the lock.
				switch (_lastActionKey)
				{
					case CustomerRowItemActionHolder.PerformVisitCellKey:
						await this.Presenter.PerformVisitAsync(rowItem);
						break;
					case CustomerRowItemActionHolder.CustomerDetailsCellKey:
						await this.Presenter.ShowCustomerDetailsAsync(rowItem);
						break;
					case CustomerRowItemActionHolder.ReadGpsCellKey:
						await this.Presenter.ShowGpsInfoAsync(rowItem);
						break;
					case CustomerRowItemActionHolder.MoreInfoCellKey:
						await this.Presenter.ShowCustomerInfoAsync(rowItem);
						break;
				}
			}
			catch (Exception ex)
			{
				// An async void handler cannot pass exceptions back to its caller, so they are
				// handed to HandleExceptionAsync here.
				await this.HandleExceptionAsync(ex);
			}
			finally
			{
				ReleaseLock();
			}
		}

		#endregion
	}
}
