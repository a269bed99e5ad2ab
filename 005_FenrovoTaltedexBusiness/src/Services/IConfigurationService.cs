/*
 * Groups configuration access: it exposes managers, the authorization and licensing services and
 * the application version. It also declares operations for settings persistence, version and
 * password validation, navigation and dashboard lookup, cached-data reset and error-log
 * preparation.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Configuration;

namespace Fenrovo.Taltedex.Business.Services
{
	/// <summary>
	/// Provides services for configuring the application.
	/// </summary>
	public interface IConfigurationService
	{
		#region Properties

		IConfigurationManager ConfigurationManager { get; }

		IDatabaseManager DatabaseManager { get; }

		IExpressionManager ExpressionManager { get; }

		IAuthorizationService Authorization { get; }

		ILicensingService Licensing { get; }

		System.Version ApplicationVersion { get; }

		bool NeedsAuthentication { get; }

		bool ShouldCopyUnvisitedCustomers { get; set; }

		int SyncCustomerLUID { get; set; }

		#endregion

		#region Methods

		ValidationResult CheckApplicationVersion();

		/// <summary>
		/// Receives the old, new and confirmed passwords together with a usePassword flag, and
		/// reports its outcome as a ValidationResult.
		/// </summary>
		ValidationResult UpdateApplicationPassword(bool usePassword, string oldPassword, string newPassword, string confirmedPassword);

		IDictionary<string, string> GetProductDisplayProperties(string operationCode);

		void SetupLocalSettings();

		SettingsData GetSettingsData();

		void SaveSettingsData(SettingsData data);

		bool IsGpsUsable { get; }

		void ResetCachedData();

		/// <summary>
		/// customerID defaults to null here and in the two navigation methods below, so all three
		/// can be called with only a NavigationContext when no customer applies.
		/// </summary>
		DashboardItem[] GetDashboardItems(NavigationContext context, int? customerID = null);

		NavigationGroup[] GetNavigationGroups(NavigationContext context, int? customerID = null);

		bool IsNavigationItemAccessible(string itemName, NavigationContext context, int? customerID = null);

		void PrepareSendErrorLog();

		bool ErrorLogExists();

		bool PreparedErrorLogExists();

		#endregion
	}
}
