/*
 * Proposes and stores the next visit date for the current visit. The earliest allowed date is the
 * day after the current employee day. The proposal starts at the visit's stored next visit or,
 * when none exists, at that earliest date. IsDataChanged compares the proposal with the stored
 * value, ValidateDataAsync rejects dates before the earliest, and SaveDataAsync passes the
 * proposal, which may be null, to the activity manager.
 */
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Fenrovo.Taltedex.Business.Model;

using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Presenters.Activities
{
	public class NextVisitPresenter : ViewPresenter<INextVisitView>
	{
		#region Private fields
		private readonly IActivityManager _activityManager;

		private DateTime _startDate;
		private DateTime? _previousNextVisitDate;
		#endregion

		public NextVisitPresenter(IActivityManager activityManager)
		{
			_activityManager = activityManager;
		}

		#region Overrides
		public override void ConfigureView() 
		{
			View.Title = Resources.Activities_NextVisitCaption;
		}

        protected override Task OnLoadDataAsync()
        {
            _startDate = ApplicationContext.Current.CurrentEmployeeDay.Date.AddDays(1);

            _previousNextVisitDate = View.CurrentVisit.NextVisit; 
            View.ProposedDate = _previousNextVisitDate ?? _startDate;

            return Task.CompletedTask;
        }

        public override void RebindData()
		{
			// Useless, only for compatibility with Presenter class
		}

		public override bool IsDataChanged()
		{
			// Cases: no stored date plus a proposal is a change; both set compares exactly, time
			// included; a stored date with no proposal, or neither set, reports no change.
			if (!_previousNextVisitDate.HasValue && View.ProposedDate.HasValue)
				return true;

            if (View.ProposedDate.HasValue)
            {
				if (_previousNextVisitDate.HasValue) 
                   return DateTime.Compare(_previousNextVisitDate.Value, View.ProposedDate.Value) != 0;

				return true;
            }
            
			return false;
        }

		public override Task<bool> SaveDataAsync()
		{
			_activityManager.SetNextVisit(View.CurrentVisit, View.ProposedDate);
			return Task.FromResult(true);
        }

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result = await base.ValidateDataAsync();
			// Example: if the employee day is the 10th, _startDate is the 11th, so proposing the
			// 10th fails and the 11th passes. An empty proposal always passes.
			if (View.ProposedDate.HasValue && DateTime.Compare(View.ProposedDate.Value, _startDate) < 0)
			{
				result.Message = string.Format(Resources.Activities_InvalidNextVisitDate, Utilities.FormatShortDate(_startDate, false));
				result.IsValid = false;
			}

			return result;
		}
		#endregion
	}
}
