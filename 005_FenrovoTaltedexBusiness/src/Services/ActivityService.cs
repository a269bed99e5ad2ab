/*
 * Coordinates the current customer visit and checks that run around it. Starting a visit reads the
 * visit LUID kept in application state, force-ends that visit if one of its times is still in
 * progress, starts the new visit through the activity manager and then stores the new current
 * visit's LUID; ending a visit resets the stored value to -1. The verification methods compare the
 * clock with the current employee day and check picture history, returning a ValidationResult
 * rather than throwing.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Linq;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.ComponentModel;

using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Common;
using static Fenrovo.Taltedex.Business.Common.Utilities;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Services
{
	internal class ActivityService : IActivityService
	{
		#region Properties

		/// <summary>
		/// A logger is fetched from LogManager on every access instead of being cached in a field.
		/// </summary>
		protected ILog Log { get { return LogManager.GetLogger(typeof(ActivityService)); } }

		public IActivityManager ActivityManager { get; }
		public IPlanningManager PlanningManager { get; }
		public IOrganizationManager OrganizationManager { get; }
		public ICustomerManager CustomerManager { get; }
		public IDocumentManager DocumentManager { get; }
		public IMessageManager MessageManager { get; }

		#endregion

		#region Constructor

		/// <summary>
		/// Stores the managers as given, without null checks; the container registration supplies
		/// the shared instances.
		/// </summary>
		public ActivityService(IActivityManager activityManager, IPlanningManager planningManager, IOrganizationManager organizationManager,
			ICustomerManager customerManager, IDocumentManager documentManager, IMessageManager messageManager)
		{
			this.ActivityManager = activityManager;
			this.PlanningManager = planningManager;
			this.OrganizationManager = organizationManager;
			this.CustomerManager = customerManager;
			this.DocumentManager = documentManager;
			this.MessageManager = messageManager;
		}

		#endregion

		#region Methods

		#region Activity management

		public async Task StartCurrentVisitAsync(int customerID, bool isControlContext, byte dayID, int planningID, VisitedMask visitedMask)
		{
			int visitLUID = ConfigurationManager.GetApplicationStateParameter<int>("VisitLUID");
			Visit visit = null;

			// -1 is the value EndCurrentVisit writes, meaning no visit is recorded, so lookup is
			// skipped.
			if (visitLUID != -1)
			{
				visit = Visit.GetByLUID(visitLUID);
			}

			if (visit != null)
			{
				// A visit time still in progress means the previous visit was never ended, so it
				// is closed and logged before a new one starts.
				if (visit.VisitTimes.FirstOrDefault(p => p.IsInProgress) != null)
				{
					Log.Error("Forcing Close Visit {0}  {1} ", visit.Date.ToShortTimeString(), visit.CustomerInfo.Name);
					ActivityManager.EndVisit(visit);
				}
			}

			await ActivityManager.StartVisitAsync(customerID, isControlContext, dayID, planningID, visitedMask);
			// CurrentVisit is read after the await, so the stored LUID is whichever visit is
			// current once StartVisitAsync completes.
			ConfigurationManager.SetApplicationStateParameter<int>("VisitLUID", ApplicationContext.Current.CurrentVisit.LUID);
		}

		public void EndCurrentVisit()
		{
			ActivityManager.EndVisit(ApplicationContext.Current.CurrentVisit);
			ConfigurationManager.SetApplicationStateParameter<int>("VisitLUID", -1);
		}

		#endregion

		#region Verification

		public ValidationResult VerifyCurrentTime()
		{
			ValidationResult result = new ValidationResult(true, null);

			DateTime currentTime = DateTime.Now;
			DateTime todayDate = ApplicationContext.Current.CurrentEmployeeDay.Date.Date;
			// Blocks work when the device date differs from the employee day, e.g. a day dated the
			// 10th checked at 08:00 on the 11th fails.
			if (currentTime.Date != todayDate)
			{
				result.Message = string.Format(Properties.Resources.ActivityService_InvalidCurrentTime,
					currentTime.Date.FormatShortDate(false, false), todayDate.FormatShortDate(false, false));
				result.IsValid = false;
			}
			else if (currentTime.Hour == 23 && currentTime.Minute >= 57)
			{
				// From 23:57 to midnight the check fails; the 3 matches the minutes left in that
				// window (60 - 57).
				result.Message = string.Format(Properties.Resources.ActivityService_MidnightCurrentTime, 3);
				result.IsValid = false;
			}

			return result;
		}

		public ValidationResult VerifyCustomerMissingPicturesDays()
		{
			ValidationResult result = new ValidationResult(true, null);

			// If required, verify end visit
			byte warningThreshold = ApplicationContext.Current.GetSetting<byte>("WarningMissingPicturesDays", false);
			// A threshold of 0 disables the check, and it applies only when the current visit has
			// no pictures.
			if (warningThreshold > 0 && ApplicationContext.Current.CurrentVisit.Pictures == 0)
			{
				byte? daysCount = CustomerManager.GetCustomerHistoryValue(
					ApplicationContext.Current.CurrentVisit.CustomerID, CustomerHistoryValue.LastVisitPicture);
				// With threshold 5, a history of 5 or more days warns, 4 does not, and no history
				// at all also warns; IsValid stays true, so this only sets a warning message.
				if (!daysCount.HasValue || warningThreshold <= daysCount.GetValueOrDefault())
				{
					result.Message = string.Format(Properties.Resources.ActivityService_MissingPicturesWarning, warningThreshold);
				}
			}

			return result;
		}

		#endregion

		#endregion
	}
}
