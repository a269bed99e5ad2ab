/*
 * Builds one blank employee day for each business day supplied by the view, newest first, and
 * saves them all together. The user can set a day's type one at a time through CloseDayAsync, or
 * for every row at once through the CloseAll action. Both paths open an IOpenCloseDayView and, on
 * OK, copy the edited day back into the rows. ValidateDataAsync rejects the list while any row
 * lacks a positive day type, and SaveDataAsync passes every row's business object to the activity
 * manager.
 */
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Fenrovo.Taltedex.Business.Model;

using System;
using System.ComponentModel;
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

namespace Fenrovo.Taltedex.Presenters.Activities
{
	public class CloseDaysPresenter : ListPresenter<EmployeeDay, EmployeeDayRowItem, ICloseDaysView>
	{
		#region Private fields
		private readonly IActivityManager _activityManager;

		/// <summary>
		/// The only navigation action; PerformActionAsync recognises it by Equals against this same
		/// instance.
		/// </summary>
		private readonly NavigationAction _actionCloseAllDays = 
			new NavigationAction("CloseAll", Resources.OpenCloseDays_CloseAllAction) { AlwaysShown = true };
		#endregion

		public CloseDaysPresenter(IActivityManager activityManager)
		{
			_activityManager = activityManager;
		}

		#region Overrides
		public override void ConfigureView() 
		{
			View.Title = Resources.OpenCloseDays_CloseAllCaption;

			View.AddNavigationActions(new[] { _actionCloseAllDays });
		}

		protected override BusinessObjectCollection<EmployeeDayRowItem> ProvideListItems()
		{
			var newItems = new BindingList<EmployeeDayRowItem>();
			// Descending order puts the newest day first, which PerformActionAsync relies on:
			// First() is the latest date and Last() the earliest.
			foreach (var d in View.BusinessDays.OrderByDescending(x => x.Date))
			{
				var employeeDay = EmployeeDay.CreateNew();
				employeeDay.Date = d.Date;
				// No day type is assigned here, so a row counts as valid only once a positive
				// EmployeeDayTypeID is set on it.
				employeeDay.KmBefore = employeeDay.KmAfter = 0;

				newItems.Add(new EmployeeDayRowItem(employeeDay));
			}

			return new BusinessObjectCollection<EmployeeDayRowItem>(newItems);
		}

		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.CommonTexts_Day, Resources.CommonTexts_DayPlural);
		}

		public override bool IsDataChanged()
		{
			// Always true, so the list is reported as changed even when no row was edited.
			return true;
		}

		public override Task<ValidationResult> ValidateDataAsync()
		{
			var result = new ValidationResult(true);

			// Example: one invalid row produces a message naming that row's date; three invalid
			// rows produce the count-based message with 3.
			var missingDays = Items.Count(x => !x.IsValid);
			if (missingDays > 0)
			{
				if (missingDays == 1)
				{
					var missingDay = Items.Single(x => !x.IsValid);
					result.Message = string.Format(Resources.OpenCloseDays_InvalidEmployeeDay, missingDay.FriendlyDate);
				}
				else result.Message = string.Format(Resources.OpenCloseDays_InvalidEmployeeDays, missingDays);
				result.IsValid = false;
			}

			return Task.FromResult(result);
		}

		public override Task<bool> SaveDataAsync()
		{
			_activityManager.UpdateEmployeeDays(Items.Select(x => x.BusinessObject));
			return Task.FromResult(true);
		}

		public async Task CloseDayAsync(EmployeeDayRowItem employeeDayItem)
		{
			using (var closeDayView = GetView<IOpenCloseDayView>())
			{
				closeDayView.Action = OpenCloseDayAction.Close;
				closeDayView.EmployeeDay = employeeDayItem.BusinessObject;
				closeDayView.ShouldSaveDay = false;
				closeDayView.CanChangeDayType = true;
				closeDayView.Period = TimePeriod.Undefined;
				// On OK the day edited in the dialog is taken from its presenter; cancelling
				// leaves the row untouched.
				var result = await View.DisplayPresentationViewAsync(closeDayView,
					(PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
				if (result == ViewResult.OK)
				{
					var presenter = ((OpenCloseDayPresenter)closeDayView.Presenter);
					// The whole business object is replaced, whereas the close-all path copies
					// fields through UpdateFrom.
					employeeDayItem.BusinessObject = presenter.EditedEmployeeDay;
				}
			}
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			if (action.Equals(_actionCloseAllDays))
			{
				// The period runs from the oldest row (last) to the newest (first). At least one
				// row is needed, because Last and First throw on an empty sequence.
				var period = new TimePeriod(Items.Last().BusinessObject.Date, Items.First().BusinessObject.Date);

				using (var closeAllDaysView = GetView<IOpenCloseDayView>())
				{
					closeAllDaysView.Action = OpenCloseDayAction.CloseAll;
					closeAllDaysView.Period = period;
					// No single day is passed in; the dialog works on the period, and the day it
					// returns serves as a template for every row.
					closeAllDaysView.EmployeeDay = null;
					closeAllDaysView.ShouldSaveDay = false;
					closeAllDaysView.CanChangeDayType = true;
					var result = await View.DisplayPresentationViewAsync(closeAllDaysView,
						(PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
					if (result == ViewResult.OK)
					{
						var presenter = ((OpenCloseDayPresenter)closeAllDaysView.Presenter);
						var employeeDay = presenter.EditedEmployeeDay;
						foreach (var item in Items)
						{
							// Each row receives the same type, km values and comment, while its
							// own date is kept.
							item.UpdateFrom(employeeDay);
						}
					}
				}
			}
		}
		#endregion
	}

	// EXTENSIONS ///////////////////////////////////////////////////////////////////////////////////

	public class EmployeeDayRowItem : RowItem<EmployeeDayRowItem, EmployeeDay>
	{
		public EmployeeDayRowItem() { }
		public EmployeeDayRowItem(EmployeeDay employeeDay) : base(employeeDay) { }


		#region Public properties
		public string FriendlyDate => Utilities.FormatShortDate(BusinessObject.Date, true);
		/// <summary>
		/// A non-positive type ID means unset, so empty text is returned instead of reading
		/// DayType.
		/// </summary>
		public string DayType => BusinessObject.EmployeeDayTypeID <= 0 ? string.Empty : BusinessObject.DayType.Name;
		public string Comment => BusinessObject.Comment;
        public bool IsValid => BusinessObject.EmployeeDayTypeID > 0;
        #endregion

        #region Public methods
        public override string GetFriendlyName()
		{
			return FriendlyDate;
		}

		/// <summary>
		/// The fields are copied inside BeginEdit/EndEdit, and the reset event is raised only after
		/// the edit has ended.
		/// </summary>
		public void UpdateFrom(EmployeeDay employeeDay)
		{
			BusinessObject.BeginEdit();
			BusinessObject.EmployeeDayTypeID = employeeDay.EmployeeDayTypeID;
			BusinessObject.KmBefore = employeeDay.KmBefore;
			BusinessObject.KmAfter = employeeDay.KmAfter;
			BusinessObject.Comment = employeeDay.Comment;
			BusinessObject.EndEdit();
			FireResetEvent();
		}
		#endregion
	}
}
