// Stand-in for the Android host: the activity manager — starts, stacks, finishes activities and hands back results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Hosting
{
    /// <summary>
    /// One task: a stack of activities. Starting, finishing and results are posted to the UI
    /// queue and run in Android's order (the caller pauses, the new one is created, started and
    /// resumed, then the caller stops; a finishing activity pauses, the one below restarts,
    /// gets its result and resumes, then the finished one stops and is destroyed).
    /// </summary>
    public static class ActivityManager
    {
        private static readonly List<Activity> _stack = new List<Activity>();

        public static IReadOnlyList<Activity> Stack => _stack;

        public static Activity Top => _stack.LastOrDefault(a => !a.IsFinishing) ?? _stack.LastOrDefault();

        /// <summary>Intents the app sent outside itself (viewers, mail, settings …), newest last.</summary>
        public static List<Intent> OutsideIntents { get; } = new List<Intent>();

        /// <summary>Finds the activity class an intent names (explicit component, or the class name in the app's assemblies).</summary>
        public static Type Resolve(Intent intent)
        {
            var component = intent?.Component;
            if (component == null)
            {
                return null;
            }
            if (component.ManagedType != null)
            {
                return component.ManagedType;
            }
            return FindActivityType(component.ClassName);
        }

        /// <summary>The app's activity whose [IntentFilter] takes an implicit intent (action, data scheme and host, categories).</summary>
        public static Type ResolveImplicit(Intent intent)
        {
            if (intent?.Action == null)
            {
                return null;
            }
            foreach (var asm in Device.AppAssemblies)
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var t in types.Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    foreach (var f in t.GetCustomAttributes<IntentFilterAttribute>())
                    {
                        if (Matches(f, intent))
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }

        private static bool Matches(IntentFilterAttribute f, Intent intent)
        {
            if (f.Actions == null || !f.Actions.Contains(intent.Action))
            {
                return false;
            }
            var categories = f.Categories ?? new string[0];
            // A filter here takes an implicit intent even when it does not list the DEFAULT
            // category. Android delivers implicit startActivity intents only to filters that
            // declare Intent.CategoryDefault.
            if (intent.Categories.Any(c => !categories.Contains(c)))
            {
                return false;
            }
            var schemes = (f.DataSchemes ?? new string[0]).Concat(f.DataScheme != null ? new[] { f.DataScheme } : new string[0]).ToList();
            var hosts = (f.DataHosts ?? new string[0]).Concat(f.DataHost != null ? new[] { f.DataHost } : new string[0]).ToList();
            var data = intent.Data;
            if (schemes.Count > 0 && (data == null || !schemes.Contains(data.Scheme, StringComparer.OrdinalIgnoreCase)))
            {
                return false;
            }
            if (hosts.Count > 0 && (data == null || !hosts.Contains(data.Host, StringComparer.OrdinalIgnoreCase)))
            {
                return false;
            }
            // An intent that carries a MIME type passes this check whatever the filter says,
            // because the filter's MIME types are never compared. Android rejects such an intent
            // unless the filter declares a matching type.
            if (schemes.Count == 0 && data != null && intent.Type == null)
            {
                return false;
            }
            return true;
        }

        public static Type FindActivityType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var candidates = new List<Type>();
            foreach (var asm in Device.AppAssemblies)
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var t in types)
                {
                    if (!typeof(Activity).IsAssignableFrom(t) || t.IsAbstract)
                    {
                        continue;
                    }
                    var attr = t.GetCustomAttribute<ActivityAttribute>();
                    // Android matches an explicit component only by its exact class name. Here a
                    // case-insensitive full name or the [Activity] Name also matches. A simple
                    // class name matches when exactly one activity has it, and two candidates give
                    // null.
                    if (t.FullName == name || string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) || attr?.Name == name)
                    {
                        return t;
                    }
                    if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        candidates.Add(t);
                    }
                }
            }
            return candidates.Count == 1 ? candidates[0] : null;
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode, Bundle options)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }
            var caller = from as Activity ?? Top;
            var type = Resolve(intent) ?? (intent.Component == null ? ResolveImplicit(intent) : null);
            if (type == null)
            {
                if (intent.Component != null && !RecognitionCamera.IsApp(intent))
                {
                    throw new ActivityNotFoundException($"Unable to find explicit activity class {{{intent.Component.FlattenToString()}}}; have you declared this activity in your AndroidManifest.xml?");
                }
                // An intent that no app activity takes is recorded and answered instead of
                // failing. Android throws ActivityNotFoundException when no installed activity can
                // handle an implicit intent.
                HandleOutsideIntent(caller, intent, requestCode);
                return;
            }
            var copy = new Intent(intent);
            Device.Queue.Post(() => Launch(type, copy, caller, requestCode, null));
        }

        /// <summary>Starts an activity from the host (launcher or "open" command).</summary>
        public static void Launch(Type type, Intent intent) => Device.Queue.Post(() => Launch(type, intent, Top, -1, null));

        private static void Launch(Type type, Intent intent, Activity caller, int requestCode, Bundle savedState)
        {
            // ClearTop always keeps the existing instance and hands it the intent through
            // PerformNewIntent. Android does that only with SingleTop or a non-standard launch
            // mode; otherwise it finishes that activity and creates it again.
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                var existing = _stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if (existing != null)
                {
                    foreach (var above in _stack.Skip(_stack.IndexOf(existing) + 1).Reverse().ToList())
                    {
                        DestroyNow(above);
                    }
                    existing.Intent = intent;
                    existing.PerformNewIntent(intent);
                    if (existing.State != LifecycleState.Resumed)
                    {
                        existing.PerformStart(null, true);
                        existing.PerformResume();
                    }
                    return;
                }
            }
            // There is only one stack, so NewTask without ClearTask changes nothing here, while
            // Android may start the activity in another task.
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var a in _stack.AsEnumerable().Reverse().ToList())
                {
                    DestroyNow(a);
                }
                caller = null;
            }
            var previous = Top;
            if (previous != null && previous.State == LifecycleState.Resumed)
            {
                previous.PerformPause();
            }
            var activity = Create(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCodeFromCaller = requestCode;
            activity.AttachContext(DeviceContext.Instance);
            _stack.Add(activity);
            Device.Log("I", "ActivityManager", $"START {type.FullName} {intent}");
            try
            {
                activity.PerformCreate(savedState);
                if (!activity.IsFinishing)
                {
                    activity.PerformStart(savedState, false);
                    activity.PerformPostCreate(savedState);
                    activity.PerformResume();
                }
            }
            catch
            {
                // the screen crashed while starting: take it away so the one below shows again
                _stack.Remove(activity);
                // Android ends the app process when an exception is thrown while an activity
                // launches. Here only the failed activity is dropped, the one below is resumed,
                // and the exception is rethrown.
                activity.State = LifecycleState.Destroyed;
                if (previous != null && previous.State != LifecycleState.Resumed && _stack.Contains(previous))
                {
                    previous.PerformResume();
                }
                throw;
            }
            if (previous != null && previous != activity && _stack.Contains(previous) && previous.State == LifecycleState.Started)
            {
                previous.PerformSaveInstanceState();
                previous.PerformStop();
            }
            // This branch has an empty body, so NoHistory changes nothing and the activity stays
            // on the stack. Android finishes a no-history activity as soon as another one is
            // started above it.
            if ((intent.Flags & ActivityFlags.NoHistory) != 0 || type.GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                // kept until something is started above it; then finished
            }
        }

        private static Activity Create(Type type)
        {
            var ctor = type.GetConstructor(Type.EmptyTypes);
            if (ctor != null)
            {
                return (Activity)ctor.Invoke(null);
            }
            var jni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (jni != null)
            {
                return (Activity)jni.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            }
            throw new Java.Lang.RuntimeException($"Unable to instantiate activity {type.FullName}: no public parameterless constructor");
        }

        internal static void Finish(Activity activity)
        {
            Device.Queue.Post(() => FinishNow(activity));
        }

        private static void FinishNow(Activity activity)
        {
            if (!_stack.Contains(activity))
            {
                return;
            }
            var wasTop = Top == activity || _stack.LastOrDefault() == activity;
            if (activity.State == LifecycleState.Resumed)
            {
                activity.PerformPause();
            }
            _stack.Remove(activity);
            var caller = activity.Caller;
            if (activity.RequestCodeFromCaller >= 0 && caller != null && _stack.Contains(caller))
            {
                caller.PendingResults.Add((activity.RequestCodeFromCaller, activity.ResultCode, activity.ResultData));
            }
            Device.Log("I", "ActivityManager", $"FINISH {activity.GetType().FullName} result={activity.ResultCode}");
            if (wasTop)
            {
                var below = _stack.LastOrDefault();
                if (below != null && below.State != LifecycleState.Resumed && !below.IsFinishing)
                {
                    if (below.State == LifecycleState.Created)
                    {
                        below.PerformStart(null, true);
                    }
                    below.PerformResume();
                }
            }
            else if (caller != null && caller.State == LifecycleState.Resumed)
            {
                // the caller is on top already: results reach it at once
                foreach (var r in caller.PendingResults.ToList())
                {
                    caller.PendingResults.Remove(r);
                    caller.DeliverResult(r.RequestCode, r.ResultCode, r.Data);
                }
            }
            if (activity.State == LifecycleState.Started)
            {
                activity.PerformStop();
            }
            if (activity.State != LifecycleState.Destroyed)
            {
                activity.PerformDestroy();
            }
        }

        private static void DestroyNow(Activity activity)
        {
            if (activity.State == LifecycleState.Resumed)
            {
                activity.PerformPause();
            }
            if (activity.State == LifecycleState.Started)
            {
                activity.PerformStop();
            }
            if (activity.State != LifecycleState.Destroyed)
            {
                activity.PerformDestroy();
            }
            _stack.Remove(activity);
        }

        internal static void FinishActivityStartedFor(Activity caller, int requestCode)
        {
            foreach (var a in _stack.Where(a => a.Caller == caller && a.RequestCodeFromCaller == requestCode).ToList())
            {
                a.Finish();
            }
        }

        internal static void FinishAll()
        {
            foreach (var a in _stack.ToList())
            {
                a.Finish();
            }
        }

        internal static void Recreate(Activity activity)
        {
            Device.Queue.Post(() =>
            {
                var index = _stack.IndexOf(activity);
                if (index < 0)
                {
                    return;
                }
                var resumed = activity.State == LifecycleState.Resumed;
                if (resumed)
                {
                    activity.PerformPause();
                }
                var state = activity.PerformSaveInstanceState();
                if (activity.State == LifecycleState.Started)
                {
                    activity.PerformStop();
                }
                activity.PerformDestroy();
                var fresh = Create(activity.GetType());
                fresh.Intent = activity.Intent;
                fresh.Caller = activity.Caller;
                fresh.RequestCodeFromCaller = activity.RequestCodeFromCaller;
                fresh.AttachContext(DeviceContext.Instance);
                _stack[index] = fresh;
                fresh.PerformCreate(state);
                fresh.PerformStart(state, false);
                fresh.PerformPostCreate(state);
                if (resumed)
                {
                    fresh.PerformResume();
                }
            });
        }

        /// <summary>
        /// An intent for another app. A camera capture or a file pick is answered with the file the
        /// person running the host named (device inputs "camera", "file", "barcode"), a recognition
        /// camera's with the session file ("ir", see <see cref="RecognitionCamera"/>); anything else
        /// is recorded, and a caller that wanted a result gets "cancelled", as when the user comes back.
        /// </summary>
        private static void HandleOutsideIntent(Activity caller, Intent intent, int requestCode)
        {
            OutsideIntents.Add(intent);
            Device.Record("outside the app: " + intent);
            var result = Result.Canceled;
            Intent data = null;
            if (RecognitionCamera.TryAnswer(intent, out var recognition, out var session))
            {
                result = recognition;
                data = session;
            }
            else if (intent.Action == Android.Provider.MediaStore.ActionImageCapture && Device.Inputs.TryGetValue("camera", out var picture) && File.Exists(picture))
            {
                var output = (intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri)?.ToLocalPath();
                if (output != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(output));
                    File.Copy(picture, output, true);
                    // the camera writes a new picture: it is taken now, whenever the named file was made
                    File.SetLastWriteTime(output, DateTime.Now);
                }
                result = Result.Ok;
                data = new Intent();
            }
            else if ((intent.Action == Intent.ActionGetContent || intent.Action == Intent.ActionOpenDocument || intent.Action == Intent.ActionPick)
                && Device.Inputs.TryGetValue("file", out var file) && File.Exists(file))
            {
                result = Result.Ok;
                data = new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(file))));
            }
            if (requestCode >= 0 && caller != null)
            {
                Device.Queue.Post(() =>
                {
                    if (!_stack.Contains(caller))
                    {
                        return;
                    }
                    if (caller.State == LifecycleState.Resumed)
                    {
                        caller.PerformPause();
                        caller.PerformStop();
                        caller.PendingResults.Add((requestCode, result, data));
                        caller.PerformStart(null, true);
                        caller.PerformResume();
                    }
                    else
                    {
                        caller.PendingResults.Add((requestCode, result, data));
                    }
                });
            }
        }

        /// <summary>Creates the [Application] class (or a plain Application) and calls OnCreate.</summary>
        public static Application CreateApplication(Type type)
        {
            Application app;
            if (type == null)
            {
                app = new Application();
            }
            else
            {
                var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                app = ctor != null
                    ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                    : (Application)Activator.CreateInstance(type, true);
            }
            Device.Application = app;
            Application.SetContext(app);
            var attr = type?.GetCustomAttribute<ApplicationAttribute>();
            if (attr?.Theme != null && ResourceTable.TryParseReference(attr.Theme, out _, out var name, out var framework))
            {
                var id = ResourceTable.GetId("style", name, framework);
                if (id != 0)
                {
                    Android.Content.Res.Resources.AppTheme.ApplyStyle(id, true);
                }
            }
            app.OnCreate();
            return app;
        }

        /// <summary>The back key: a dialog takes it first, then the top activity.</summary>
        public static void Back()
        {
            var dialog = Dialog.Top;
            if (dialog != null)
            {
                dialog.OnBackPressed();
                return;
            }
            Top?.OnBackPressed();
        }

        /// <summary>Forgets everything (tests start a fresh device).</summary>
        public static void Reset()
        {
            _stack.Clear();
            OutsideIntents.Clear();
        }
    }
}
