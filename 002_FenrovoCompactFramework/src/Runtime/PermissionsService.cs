/*
 * Maps each Permission to its Android manifest permissions, checks them against the context from
 * CrossCurrentActivity, and asks the user through the foreground activity. A request takes a fresh
 * request code and stores a TaskCompletionSource and the requested permissions under that code.
 * The activity then shows the system dialog. The activity has to pass its result to
 * OnRequestPermissionsResult, which removes the entry and completes the task. Until that happens,
 * the task stays pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidPermission = Android.Content.PM.Permission;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// Checks and asks for the run-time permissions of Android. A request is answered through
    /// OnRequestPermissionsResult, which the activities pass on.
    /// </summary>
    public class PermissionsService : IPermissionsService {

        /// <summary>
        /// One shared instance, so the request codes and pending requests live in one place for the
        /// activities that forward results here.
        /// </summary>
        private static readonly Lazy<PermissionsService> _current = new Lazy<PermissionsService>(() => new PermissionsService());

        /// <summary>
        /// Guards the two dictionaries and the request-code counter, which are always changed
        /// together.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Keyed by request code; a code sits in both dictionaries or in neither.
        /// </summary>
        private readonly Dictionary<int, TaskCompletionSource<Dictionary<Permission, PermissionStatus>>> _pending =
            new Dictionary<int, TaskCompletionSource<Dictionary<Permission, PermissionStatus>>>();
        private readonly Dictionary<int, Permission[]> _pendingPermissions = new Dictionary<int, Permission[]>();
        /// <summary>
        /// Request codes start at 24000 and grow by one per request, so each pending request has
        /// its own code.
        /// </summary>
        private int _nextRequestCode = 24000;

        public static PermissionsService Current {
            get { return _current.Value; }
        }

        /// <summary>
        /// The Android permissions that make up each permission; none when Android asks for no
        /// run-time permission.
        /// </summary>
        private static string[] GetManifestNames(Permission permission) {
            // Several values share names: Location, LocationAlways and LocationWhenInUse all map
            // to the same two location permissions. The empty default makes CheckPermissionStatus
            // report Granted.
            switch (permission) {
                case Permission.Calendar:
                    return new[] { "android.permission.READ_CALENDAR", "android.permission.WRITE_CALENDAR" };
                case Permission.Camera:
                    return new[] { "android.permission.CAMERA" };
                case Permission.Contacts:
                    return new[] { "android.permission.READ_CONTACTS", "android.permission.WRITE_CONTACTS" };
                case Permission.Location:
                case Permission.LocationAlways:
                case Permission.LocationWhenInUse:
                    return new[] { "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION" };
                case Permission.Microphone:
                case Permission.Speech:
                    return new[] { "android.permission.RECORD_AUDIO" };
                case Permission.Phone:
                    return new[] { "android.permission.READ_PHONE_STATE", "android.permission.CALL_PHONE" };
                case Permission.Sensors:
                    return new[] { "android.permission.BODY_SENSORS" };
                case Permission.Sms:
                    return new[] { "android.permission.SEND_SMS", "android.permission.READ_SMS" };
                case Permission.Storage:
                case Permission.Photos:
                case Permission.MediaLibrary:
                    return new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
                default:
                    return new string[0];
            }
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null)
                return Task.FromResult(false);
            // True if Android would show a rationale for any one of the permission's manifest
            // names.
            return Task.FromResult(GetManifestNames(permission).Any(name => activity.ShouldShowRequestPermissionRationale(name)));
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) {
            return Task.FromResult(CheckPermissionStatus(permission));
        }

        /// <summary>
        /// Granted when every Android permission of it is granted.
        /// </summary>
        private static PermissionStatus CheckPermissionStatus(Permission permission) {
            var context = CrossCurrentActivity.Current.Context;
            var names = GetManifestNames(permission);
            // Checked before the context, so a permission with no manifest names is Granted even
            // when there is no context.
            if (names.Length == 0)
                return PermissionStatus.Granted;
            if (context == null)
                return PermissionStatus.Unknown;
            // Every name must be granted: Calendar with READ_CALENDAR granted but WRITE_CALENDAR
            // refused is Denied.
            return names.All(name => context.CheckSelfPermission(name) == AndroidPermission.Granted)
                ? PermissionStatus.Granted
                : PermissionStatus.Denied;
        }

        /// <summary>
        /// Asks for the permissions not yet granted and returns the status of each once the user
        /// answered. Without an activity in front nothing can be asked, and the current status is
        /// returned.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) {
            // Distinct is needed because ToDictionary throws on a duplicate key, for example when
            // Camera is passed twice.
            var result = permissions.Distinct().ToDictionary(p => p, CheckPermissionStatus);
            var missing = result.Where(item => item.Value != PermissionStatus.Granted).Select(item => item.Key).ToArray();
            var activity = CrossCurrentActivity.Current.Activity;
            // When everything is already granted, or no activity can show the dialog, the current
            // statuses are returned at once.
            if (missing.Length == 0 || activity == null)
                return Task.FromResult(result);

            // RunContinuationsAsynchronously keeps the awaiting code from running inline inside
            // TrySetResult, within the OnRequestPermissionsResult call.
            var completion = new TaskCompletionSource<Dictionary<Permission, PermissionStatus>>(TaskCreationOptions.RunContinuationsAsynchronously);
            int requestCode;
            lock (_lockObject) {
                requestCode = _nextRequestCode++;
                _pending.Add(requestCode, completion);
                // All requested permissions are stored, including granted ones, so the final
                // result covers every permission the caller passed.
                _pendingPermissions.Add(requestCode, permissions.Distinct().ToArray());
            }

            // Only the missing permissions are asked for, with shared names merged: Location plus
            // LocationAlways asks for two names, not four. The entry is stored before this call,
            // so an answer finds it.
            activity.RequestPermissions(missing.SelectMany(GetManifestNames).Distinct().ToArray(), requestCode);
            return completion.Task;
        }

        /// <summary>
        /// The answer to a request made by RequestPermissionsAsync; other request codes are left
        /// alone.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults) {
            TaskCompletionSource<Dictionary<Permission, PermissionStatus>> completion;
            Permission[] requested;
            lock (_lockObject) {
                // A code that was never issued here, or was already answered, returns without
                // effect.
                if (!_pending.TryGetValue(requestCode, out completion))
                    return;
                requested = _pendingPermissions[requestCode];
                _pending.Remove(requestCode);
                _pendingPermissions.Remove(requestCode);
            }

            // The statuses are checked again with CheckPermissionStatus rather than read from
            // grantResults. The task is completed outside the lock.
            completion.TrySetResult(requested.ToDictionary(p => p, CheckPermissionStatus));
        }

        public async Task<bool> TryAquirePermissionAsync(Permission permission) {
            var result = await RequestPermissionsAsync(permission);
            // The key is always present, because RequestPermissionsAsync returns an entry for
            // every requested permission.
            return result[permission] == PermissionStatus.Granted;
        }

        public async Task<bool> TryAquirePermissionsAsync(params Permission[] permissions) {
            var result = await RequestPermissionsAsync(permissions);
            // With no permissions passed, the result is empty and All yields true.
            return result.Values.All(status => status == PermissionStatus.Granted);
        }

        /// <summary>
        /// Opens the system page of this application's settings.
        /// </summary>
        public bool OpenAppSettings() {
            var context = CrossCurrentActivity.Current.Context;
            if (context == null)
                return false;
            try {
                var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
                intent.SetData(Android.Net.Uri.Parse("package:" + context.PackageName));
                // NewTask allows starting the page when the context is the application context
                // rather than an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException) {
                // No activity on the device handles the settings intent.
                return false;
            }
        }
    }
}
