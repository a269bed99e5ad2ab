/*
 * Runtime permission checks and requests. A permission's status can be queried, or several
 * permissions can be requested at once, which returns a dictionary with a status for each. The
 * TryAquire methods return a single bool, and OpenAppSettings reports its outcome as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Runtime {

	public enum Permission {
		Unknown,
		Calendar,
		Camera,
		Contacts,
		Location,
		Microphone,
		Phone,
		Photos,
		Reminders,
		Sensors,
		Sms,
		Storage,
		Speech,
		LocationAlways,
		LocationWhenInUse,
		MediaLibrary
	}

	public enum PermissionStatus {

		/// <summary>
		/// Denied is 0, so a default PermissionStatus is Denied, not Unknown.
		/// </summary>
		Denied,
		Disabled,
		Granted,
		Restricted,
		Unknown
	}

	public interface IPermissionsService {

		Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

		Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

		Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

		Task<bool> TryAquirePermissionAsync(Permission permission);

		Task<bool> TryAquirePermissionsAsync(params Permission[] permissions);

		bool OpenAppSettings();
	}
}
