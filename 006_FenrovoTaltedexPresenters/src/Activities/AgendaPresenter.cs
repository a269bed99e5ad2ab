/*
 * Edits the agenda text of the current visit and lists the customer's earlier agendas underneath.
 * The header is bound to a new agenda seeded from the visit's stored text. The details list holds
 * up to a configured number of server agendas, wrapped as AgendaRowItem and filtered by content
 * from the search bar. IsDataChanged compares the edited text against the visit's stored text, and
 * SaveDataAsync hands that text to the activity manager.
 */
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Fenrovo.Taltedex.Business.Model;
using ActivityModel = Fenrovo.Taltedex.Business.Model.Activities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Activities
{
	public class AgendaPresenter : BaseOperationPresenter<IAgendaView>
	{
		#region Private fields
		private readonly IActivityManager _activityManager;

		/// <summary>
		/// Read from the LastAgendasOnDevice setting; below 1 lists no history rows.
		/// ProvideDetailsItems clamps it in place to the number of agendas found, so after a load
		/// it never exceeds that count.
		/// </summary>
		private int _maxAgendas;

		/// <summary>
		/// Header data source and the object whose Content is compared and saved; created only in
		/// OnLoadDataAsync, so IsDataChanged and SaveDataAsync need a completed load before they
		/// dereference it.
		/// </summary>
		private ActivityModel::Agenda _currentAgenda;
		#endregion

		public AgendaPresenter(IOperationService operationService,
			IActivityManager activityManager) : base(operationService)
		{
			_activityManager = activityManager;
		}

		#region Overrides
		public override void ConfigureView()
		{
			View.Title = Resources.Activities_AgendaCaption;

			AddTabs(Resources.AgendaCategory_Current, Resources.AgendaCategory_History);

			ConfigureHeaderView();

			View.DelayLoadDetails = false; // Agendas are never too many, so no need for delayed loading

			// Sorting
			View.AllowSort = false; // order is by date: sorting is disabled 
		}

		protected override void ConfigureHeaderView()
		{
			View.Subtitle = CurrentCustomer?.Name;

			View.BeginUpdateHeaderLayout(true);

			// The header holds only the agenda Content, as an optional multiline box of 15 lines
			// capped at 1000 characters.
			View.AddHeaderTextItem(new DetailTextItemDescriptor(Resources.Activities_CurrentAgenda, nameof(ActivityModel::Agenda.Content))
				{
					Multiline = true,
					Lines = 15,
					MaxLength = 1000,
					Mandatory = false
				});

			View.EndUpdateHeaderLayout();
		}

		protected override void ConfigureNavigationActions()
		{
		}

		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			// Currently, searching is valid only displaying details (rows): disable it when displaying header properties
			View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
			View.SuppressNavigationActionsChangeNotifications = false;
		}

		protected override Task OnBeginLoadViewDataAsync() // Overrides EntityListPresenter method
		{
			_maxAgendas = ApplicationContext.Current.GetSetting<int>("LastAgendasOnDevice", false);

			return base.OnBeginLoadViewDataAsync();
		}

		protected override async Task OnLoadDataAsync() // Overrides EntityListPresenter method
		{
			// The edited copy is kept apart from View.CurrentVisit.Agenda so that IsDataChanged
			// has the untouched original to compare against.
			_currentAgenda = Agenda.CreateNew(View.CurrentVisit.Agenda); // NEW agenda 
            View.SetHeaderDataSource(_currentAgenda);

            await LoadDetailsDataAsync();

			// Tab 0 is the Current category, the first one added in ConfigureView.
			View.SelectTab(0);
        }

		protected override IBindingListViewEx ProvideDetailsItems()
		{
			var newItems = new List<AgendaRowItem>();

			var serverAgendas = Agenda.GetByCustomer(View.CurrentVisit.CustomerID);
			// Example: a limit of 3 with 5 server agendas lists the first 3 in the order returned;
			// a limit of 10 with 2 agendas is clamped to 2; a limit of 0 or no agendas yields an
			// empty collection.
			if (_maxAgendas >= 1 && serverAgendas.Count > 0)
			{
				_maxAgendas = Math.Min(_maxAgendas, serverAgendas.Count);

				for (var c = 1; c <= _maxAgendas; c++)
				{
					newItems.Add(new AgendaRowItem(serverAgendas[c - 1]));
				}
			}

			return new BusinessObjectCollection<AgendaRowItem>(newItems);
		}

		protected override void ApplyFilterCore() // Overrides EntityListPresenter method
        {
            // Remove old filter
            Items.RemoveFilter();

            // Apply new filter
            var filter = (IFilterSpecification<AgendaRowItem>)null;
            // A filter is built only when search text is present, so clearing the search leaves
            // the list unfiltered once the old filter is removed.
            if (!String.IsNullOrEmpty(View.SearchBarText)) filter = AgendaRowItem.PropertyFilteredBy(nameof(Agenda.Content), View.SearchBarText, false, true);

			if (filter != null) 
			  ((BusinessObjectCollection<AgendaRowItem>)Items).ApplyFilter(filter);
		}

		public override void RebindData()
		{
			base.RebindData();

            // Rebinding the header to the same object keeps the user's unsaved text in view.
            View.SetHeaderDataSource(_currentAgenda);
		}

		public override bool IsDataChanged()
		{
			// Culture-aware comparison; any difference in content counts as a change, and null on
			// one side with text on the other is also unequal.
			return String.Compare(_currentAgenda.Content, View.CurrentVisit.Agenda, StringComparison.CurrentCulture) != 0;
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			return await base.ValidateDataAsync();
		}

		public override Task<bool> SaveDataAsync()
		{
			// Only the content text is passed on; the method reports success without checking a
			// result.
			_activityManager.UpdateAgenda(View.CurrentVisit, _currentAgenda.Content);

			return Task.FromResult(true);
		}
		#endregion
	}

	// EXTENSIONS ///////////////////////////////////////////////////////////////////////////////////

	public class AgendaRowItem : RowItem<AgendaRowItem, Agenda>
	{
		public AgendaRowItem() { }
		public AgendaRowItem(Agenda agenda) : base(agenda) { }


		#region Public properties
		public string Date => Utilities.FormatShortDateAndTime(BusinessObject.Date, true);

		public string Content => BusinessObject.Content;

		/// <summary>
		/// Falls back to the current employee's name when the agenda carries none.
		/// </summary>
		public string EmployeeName
		{
			get
			{
				if (!string.IsNullOrEmpty(BusinessObject.EmployeeName)) 
					return BusinessObject.EmployeeName;

				return ApplicationContext.Current.CurrentEmployeeInfo.Name;
			}
		}
		#endregion
	}
}
