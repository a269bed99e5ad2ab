using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Business.Services
{
	/// <summary>
	/// Entry point for store visits, exposing the managers a visit works with.
	/// </summary>
	public interface IActivityService
	{
		#region Properties

		IActivityManager ActivityManager { get; }

		IPlanningManager PlanningManager { get; }

		IOrganizationManager OrganizationManager { get; }

		ICustomerManager CustomerManager { get; }

		IDocumentManager DocumentManager { get; }

		IMessageManager MessageManager { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Creates and starts a visit to the specified store.
		/// </summary>
		/// <param name="customerID">The store ID</param>
		/// <param name="isControlContext">Flag indicating code runs in control context</param>
		/// <param name="dayID">The numeric representation of the day corresponding to time of the visit</param>
		/// <param name="planningID">The planning ID</param>
		/// <param name="visitedMask">Typesafe representation of the customer visited days</param>
		/// <returns>A System.Threading.Tasks.Task object reference</returns>
		Task StartCurrentVisitAsync(int customerID, bool isControlContext, byte dayID, int planningID, VisitedMask visitedMask);

		/// <summary>
		/// Finishes the current visit.
		/// </summary>
		void EndCurrentVisit();

		/// <summary>
		/// Verifies the current time.
		/// </summary>
		/// <returns>The result of the operation</returns>
		ValidationResult VerifyCurrentTime();

		/// <summary>
		/// Verifies the customer missing pictures days.
		/// </summary>
		/// <returns>A ValidationResult object</returns>
		ValidationResult VerifyCustomerMissingPicturesDays();

		#endregion
	}
}
