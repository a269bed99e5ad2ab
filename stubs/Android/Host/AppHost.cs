// Stand-in for the Android host: starts the app as the launcher does, then runs typed commands (screen, click, type, pick, back, open, menu …).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Hosting;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    /// <summary>The app's console output, written to the device log line by line.</summary>
    internal sealed class LogcatWriter : TextWriter
    {
        private readonly string _level;
        private readonly string _tag;
        private readonly StringBuilder _line = new StringBuilder();

        public LogcatWriter(string level, string tag)
        {
            _level = level;
            _tag = tag;
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            lock (_line)
            {
                if (value == '\n')
                {
                    var text = _line.ToString().TrimEnd('\r');
                    _line.Clear();
                    if (text.Length > 0)
                    {
                        Device.Log(_level, _tag, text);
                    }
                }
                else
                {
                    _line.Append(value);
                }
            }
        }
    }

    /// <summary>
    /// The headless device's launcher and its keyboard: loads the app assembly, creates the
    /// [Application] and calls OnCreate, starts the MainLauncher activity, then runs commands.
    /// Every command pumps the UI queue until the app is quiet and returns what it did or shows.
    /// Tests drive the same class (Start, then the command methods or Execute).
    /// </summary>
    public sealed class AppHost
    {
        private int _toastsShown;
        private int _crashesShown;
        private int _eventsShown;

        private AppHost(Assembly app)
        {
            App = app;
        }

        public Assembly App { get; }

        public static string Usage =>
            "usage: Android.Host [APP.dll] [--data FOLDER] [--resources FOLDER] [--camera PICTURE] [--file FILE] [--gps LAT,LON] [--bluetooth OUTFILE] [--barcode PICTURE] [--ir SESSION.json] [--rows N] [--console]\n" +
            "  APP.dll     the app assembly (default: 001_FenrovoTaltedex's build output, found from here upwards)\n" +
            "  --data      the device's data folder (app files, databases, preferences, sdcard); default a temp folder\n" +
            "  --resources the app's merged Resources folder (default: Resources next to APP.dll)\n" +
            "  --camera    a picture the camera 'takes'; --file a file the user 'picks'; --gps a position; --bluetooth a file a paired printer writes to;\n" +
            "              --barcode a picture the barcode scanner reads; --ir the session result JSON the image-recognition camera sends (its photos beside it)\n" +
            "  --rows      how many list rows are made at a time (default 50)\n" +
            "  --console   let the app's console output through (else it goes to the device log)";

        public static string CommandsHelp =>
            "commands (one a line):\n" +
            "  screen                      the current screen: activity, dialog, views (ids, texts), list rows, menu, new toasts\n" +
            "  click ID|TEXT               tap a view by id name or by its text (dialog buttons, tabs, list rows, snackbar actions too)\n" +
            "  type ID TEXT                type TEXT into an edit field (replacing its text); a date picker takes yyyy-MM-dd, a time picker HH:mm\n" +
            "  pick ID ROW                 pick row ROW (0-based) of a list, spinner, pager, tab bar or radio group, or tap the ROWth check box/radio button of a group\n" +
            "  check ID [on|off]           set (or toggle) a check box / switch\n" +
            "  ime ID [done|next|go|search|send]  press the keyboard's action key in an edit field\n" +
            "  scroll ID FIRSTROW          move a list's window of rows\n" +
            "  menu ITEM                   pick an item (title or id) of the open popup/action menu or the options menu; 'menu' alone lists it; 'menu home' is the up button\n" +
            "  back                        the back key\n" +
            "  open ACTIVITY key=value...  start an activity by class name with extras\n" +
            "  view URI                    open a link as the browser does (the app's activity whose intent filter takes it)\n" +
            "  sign ID                     draw a signature stroke on a signature pad\n" +
            "  wait [SECONDS]              let the app work (until no progress dialog shows, or SECONDS)\n" +
            "  log [N]                     the last N lines of the device log\n" +
            "  quit";

        public static int Run(string[] args)
        {
            string app = null, data = null, resources = null;
            bool keepConsole = false;
            var inputs = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new InputError("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--data": data = Next(); break;
                    case "--resources": resources = Next(); break;
                    case "--camera": inputs["camera"] = Path.GetFullPath(Next()); break;
                    case "--file": inputs["file"] = Path.GetFullPath(Next()); break;
                    case "--gps": inputs["gps"] = Next(); break;
                    case "--bluetooth": inputs["bluetooth"] = Path.GetFullPath(Next()); break;
                    case "--barcode": inputs["barcode"] = Path.GetFullPath(Next()); break;
                    case "--ir": inputs["ir"] = Path.GetFullPath(Next()); break;
                    case "--rows": AdapterView.MaxRows = Android.Support.V7.Widget.RecyclerView.MaxRows = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "-h":
                    case "--help":
                        Console.WriteLine(Usage);
                        Console.WriteLine(CommandsHelp);
                        return 0;
                    case "--console":
                        keepConsole = true;
                        break;
                    default: app = args[i]; break;
                }
            }
            // as on a device, what the app writes to the console goes to the log (logcat.txt in the data folder)
            var stdout = Console.Out;
            if (!keepConsole)
            {
                Console.SetOut(new LogcatWriter("I", "stdout"));
                Console.SetError(new LogcatWriter("W", "stderr"));
            }
            AppHost host;
            try
            {
                host = Start(app, data, resources, inputs);
            }
            catch (Exception ex)
            {
                stdout.WriteLine("cannot start: " + ex.Message);
                stdout.WriteLine(Usage);
                return 2;
            }
            stdout.WriteLine($"data folder: {Device.DataFolder} (log: logcat.txt there)");
            stdout.WriteLine(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit" || line == "exit")
                {
                    break;
                }
                stdout.WriteLine(host.Execute(line));
                stdout.Flush();
            }
            host.Quit();
            return 0;
        }

        /// <summary>Finds 001's build output from the current folder or the host's, upwards.</summary>
        public static string FindDefaultApp()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var part = Path.Combine(dir.FullName, "001_FenrovoTaltedex", "bin");
                    if (Directory.Exists(part))
                    {
                        var found = Directory.GetFiles(part, "Fenrovo.Taltedex.dll", SearchOption.AllDirectories)
                            .OrderBy(f => f.Contains("Debug") ? 0 : 1).ThenByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Starts the app on the calling thread (which becomes the UI thread).</summary>
        public static AppHost Start(string appAssemblyPath = null, string dataFolder = null, string resourcesFolder = null, IDictionary<string, string> inputs = null)
        {
            appAssemblyPath = appAssemblyPath ?? FindDefaultApp() ?? throw new FileNotFoundException("no app assembly given and no 001_FenrovoTaltedex build output found");
            appAssemblyPath = Path.GetFullPath(appAssemblyPath);
            if (!File.Exists(appAssemblyPath))
            {
                throw new FileNotFoundException("app assembly not found", appAssemblyPath);
            }
            var appDir = Path.GetDirectoryName(appAssemblyPath);
            InstallResolvers(appDir);
            // as Mono on Android, the runtime knows the legacy code pages (850, 1252 …) printers use
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            if (dataFolder != null)
            {
                Device.DataFolder = dataFolder;
            }
            // as on the device, the app's home is its files folder (Personal, LocalApplicationData …)
            Environment.SetEnvironmentVariable("HOME", Device.Folder("files"));
            Directory.CreateDirectory(Path.Combine(Device.Folder("files"), ".local", "share"));
            Directory.CreateDirectory(Path.Combine(Device.Folder("files"), ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Device.ResourcesFolder = resourcesFolder ?? Path.Combine(appDir, "Resources");
            if (inputs != null)
            {
                foreach (var kv in inputs)
                {
                    Device.Inputs[kv.Key] = kv.Value;
                }
            }
            ReadManifest(Path.Combine(appDir, "AndroidManifest.xml"));
            Device.Queue.Attach();
            var app = Assembly.LoadFrom(appAssemblyPath);
            Device.RegisterAppAssembly(app);
            var host = new AppHost(app);
            var appType = FindTypes(app, typeof(Application)).FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            Device.Queue.Run(() => ActivityManager.CreateApplication(appType));
            var launcher = FindTypes(app, typeof(Activity)).FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
            {
                throw new InputError("the app has no [Activity(MainLauncher = true)]");
            }
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetComponent(new ComponentName(Android.App.Application.Context, launcher));
            ActivityManager.Launch(launcher, intent);
            Device.Pump();
            return host;
        }

        private static IEnumerable<Type> FindTypes(Assembly asm, Type baseType)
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
            return types.Where(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t));
        }

        private static bool _resolversInstalled;

        /// <summary>The app's other assemblies and native libraries come from the app's folder.</summary>
        private static void InstallResolvers(string appDir)
        {
            if (_resolversInstalled)
            {
                return;
            }
            _resolversInstalled = true;
            AssemblyLoadContext.Default.Resolving += (ctx, name) =>
            {
                var path = Path.Combine(appDir, name.Name + ".dll");
                return File.Exists(path) ? ctx.LoadFromAssemblyPath(path) : null;
            };
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (asm, name) =>
            {
                var rid = RuntimeInformation.ProcessArchitecture switch
                {
                    Architecture.Arm64 => "linux-arm64",
                    Architecture.Arm => "linux-arm",
                    Architecture.X86 => "linux-x86",
                    _ => "linux-x64",
                };
                foreach (var candidate in new[] { name, "lib" + name + ".so", name + ".so" })
                {
                    foreach (var dir in new[] { appDir, Path.Combine(appDir, "runtimes", rid, "native") })
                    {
                        var path = Path.Combine(dir, candidate);
                        if (File.Exists(path))
                        {
                            return NativeLibrary.Load(path);
                        }
                    }
                }
                return IntPtr.Zero;
            };
        }

        private static void ReadManifest(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                var root = XDocument.Load(path).Root;
                XNamespace android = "http://schemas.android.com/apk/res/android";
                Device.PackageName = (string)root.Attribute("package") ?? Device.PackageName;
                Device.VersionName = (string)root.Attribute(android + "versionName") ?? Device.VersionName;
                if (int.TryParse((string)root.Attribute(android + "versionCode"), out var code))
                {
                    Device.VersionCode = code;
                }
            }
            catch (Exception ex)
            {
                Device.Log("W", "Host", "cannot read the manifest: " + ex.Message);
            }
        }

        // ----- commands

        /// <summary>Runs one typed command line and returns its answer.</summary>
        public string Execute(string line)
        {
            var words = Split(line);
            if (words.Count == 0)
            {
                return string.Empty;
            }
            var args = words.Skip(1).ToList();
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "screen": return Screen();
                    case "click": return Click(string.Join(" ", args));
                    case "type": return args.Count < 1 ? "type ID TEXT" : Type(args[0], string.Join(" ", args.Skip(1)));
                    case "pick": return args.Count < 2 ? "pick ID ROW" : Pick(args[0], int.Parse(args[1], CultureInfo.InvariantCulture));
                    case "check": return args.Count < 1 ? "check ID [on|off]" : Check(args[0], args.Count > 1 ? args[1] : null);
                    case "ime": return args.Count < 1 ? "ime ID [action]" : Ime(args[0], args.Count > 1 ? args[1] : "done");
                    case "scroll": return args.Count < 2 ? "scroll ID FIRSTROW" : Scroll(args[0], int.Parse(args[1], CultureInfo.InvariantCulture));
                    case "menu": return Menu(string.Join(" ", args));
                    case "back": return Back();
                    case "open": return args.Count < 1 ? "open ACTIVITY key=value..." : Open(args[0], args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty));
                    case "sign": return args.Count < 1 ? "sign ID" : Sign(args[0]);
                    case "view": return args.Count < 1 ? "view URI" : ViewUri(args[0]);
                    case "wait": return Wait(args.Count > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 60);
                    case "log": return Log(args.Count > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 40);
                    case "help": return CommandsHelp;
                    default: return "unknown command '" + words[0] + "'\n" + CommandsHelp;
                }
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (var c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    continue;
                }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        words.Add(sb.ToString());
                        sb.Clear();
                    }
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0)
            {
                words.Add(sb.ToString());
            }
            return words;
        }

        /// <summary>Runs an action on the UI thread as a user input, then lets the app settle.</summary>
        private string Act(Func<string> action)
        {
            string result;
            try
            {
                result = action();
            }
            catch (InputError ex)
            {
                return "error: " + ex.Message + News();
            }
            catch (Exception ex)
            {
                Device.ReportCrash(ex);
                result = "the app crashed";
            }
            Device.Pump();
            return (result ?? string.Empty) + News();
        }

        /// <summary>The command cannot be done on this screen (no such view, disabled, out of range).</summary>
        private sealed class InputError : Exception
        {
            public InputError(string message)
                : base(message)
            {
            }
        }

        /// <summary>Toasts, crashes and device events since the last answer.</summary>
        private string News()
        {
            var sb = new StringBuilder();
            lock (Device.Toasts)
            {
                for (; _toastsShown < Device.Toasts.Count; _toastsShown++)
                {
                    sb.Append("\n  toast: ").Append(Device.Toasts[_toastsShown]);
                }
            }
            for (; _eventsShown < Device.Events.Count; _eventsShown++)
            {
                sb.Append("\n  event: ").Append(Device.Events[_eventsShown]);
            }
            for (; _crashesShown < Device.Crashes.Count; _crashesShown++)
            {
                var ex = Device.Crashes[_crashesShown];
                sb.Append("\n  CRASH: ").Append(ex.GetType().Name).Append(": ").Append(ex.Message);
                var frame = ex.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("Fenrovo"));
                if (frame != null)
                {
                    sb.Append("\n    ").Append(frame.Trim());
                }
            }
            return sb.ToString();
        }

        public string Screen()
        {
            Device.Pump();
            var sb = new StringBuilder();
            var top = ActivityManager.Top;
            if (top == null)
            {
                sb.Append("(no activity: the app has finished)");
                return sb.ToString() + News();
            }
            sb.Append("activity: ").Append(top.GetType().FullName);
            var title = (top as Android.Support.V7.App.AppCompatActivity)?.SupportActionBar?.Title ?? top.Title;
            if (!string.IsNullOrEmpty(title))
            {
                sb.Append("  \"").Append(title).Append('"');
            }
            var subtitle = (top as Android.Support.V7.App.AppCompatActivity)?.SupportActionBar?.Subtitle;
            if (!string.IsNullOrEmpty(subtitle))
            {
                sb.Append(" / \"").Append(subtitle).Append('"');
            }
            sb.Append("  (stack: ").Append(string.Join(" > ", ActivityManager.Stack.Select(a => a.GetType().Name))).Append(')');
            sb.AppendLine();
            Describe(top.Window.DecorView, sb, 1);
            var menu = top.OptionsMenu.Flatten().ToList();
            if (menu.Count > 0)
            {
                sb.Append("menu: ").AppendLine(string.Join(", ", menu.Select(MenuText)));
            }
            foreach (var expanded in menu.Where(i => i.IsActionViewExpanded && i.ActionView != null))
            {
                sb.Append("action view '").Append(expanded.Title?.Trim()).AppendLine("' (in the toolbar):");
                Describe(expanded.ActionView, sb, 1);
            }
            foreach (var popup in PopupWindow.ShowingWindows.ToList())
            {
                sb.AppendLine("popup window:");
                if (popup.HostWindow != null)
                {
                    Describe(popup.HostWindow.DecorView, sb, 1);
                }
            }
            if (PopupMenu.Showing != null)
            {
                sb.Append("popup menu: ").AppendLine(string.Join(", ", ((MenuImpl)PopupMenu.Showing.Menu).Flatten().Select(MenuText)));
            }
            if (top is Android.Support.V7.App.AppCompatActivity ac && ac.CurrentActionMode != null)
            {
                sb.Append("action mode \"").Append(ac.CurrentActionMode.Title).Append("\": ")
                    .AppendLine(string.Join(", ", ((MenuImpl)ac.CurrentActionMode.Menu).Flatten().Select(MenuText)));
            }
            foreach (var dialog in Dialog.OpenDialogs.Where(d => d.IsShowing))
            {
                sb.Append("dialog: ").Append(dialog.GetType().Name).Append(" \"").Append(dialog.Describe()).AppendLine("\"");
                Describe(dialog.Window.DecorView, sb, 1);
            }
            var snack = Android.Support.Design.Widget.Snackbar.Last;
            if (snack != null && snack.IsShown)
            {
                sb.Append("snackbar: \"").Append(snack.Text).Append('"');
                if (snack.ActionText != null)
                {
                    sb.Append(" [").Append(snack.ActionText).Append(']');
                }
                sb.AppendLine();
            }
            return sb.ToString().TrimEnd() + News();
        }

        /// <summary>A navigation menu: its sub-menus as groups ("GROUP: item, item | GROUP2: …"), plain items as they are.</summary>
        private static string NavigationText(MenuImpl menu)
        {
            var parts = new List<string>();
            foreach (var item in menu.Items.Where(i => i.IsVisible))
            {
                if (item.HasSubMenu)
                {
                    parts.Add((item.Title?.Trim() ?? string.Empty) + ": " + string.Join(", ", ((MenuImpl)item.SubMenu).Items.Where(i => i.IsVisible).Select(MenuText)));
                }
                else
                {
                    parts.Add(MenuText(item));
                }
            }
            return parts.Count == 0 ? "(empty)" : string.Join(" | ", parts);
        }

        private static bool DrawerOpen(View drawer)
        {
            for (var p = drawer.Parent as View; p != null; p = p.Parent as View)
            {
                if (p is Android.Support.V4.Widget.DrawerLayout dl)
                {
                    return dl.IsDrawerOpen(drawer);
                }
            }
            return true;
        }

        /// <summary>The navigation views on the screen (drawer menus, bottom navigation).</summary>
        private static IEnumerable<(MenuImpl Menu, Func<IMenuItem, bool> Pick)> NavigationMenus()
        {
            var top = ActivityManager.Top;
            if (top == null)
            {
                yield break;
            }
            foreach (var v in Visible(top.Window.DecorView))
            {
                if (v is Android.Support.Design.Widget.NavigationView nav)
                {
                    yield return ((MenuImpl)nav.Menu, nav.PerformItemSelected);
                }
                else if (v is Android.Support.Design.Widget.BottomNavigationView bottom)
                {
                    yield return ((MenuImpl)bottom.Menu, bottom.PerformItemSelected);
                }
            }
        }

        private static MenuItemImpl FindMenuItem(MenuImpl menu, string item, bool exact = false)
            => menu.Flatten().FirstOrDefault(i => !i.HasSubMenu && (string.Equals(i.Title?.Trim(), item, StringComparison.OrdinalIgnoreCase)
                    || (i.ItemId > 0 && string.Equals(ResourceTable.NameOf(i.ItemId, "id"), item, StringComparison.OrdinalIgnoreCase))))
                ?? (exact ? null : menu.Flatten().FirstOrDefault(i => !i.HasSubMenu && i.Title != null && i.Title.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0));

        /// <summary>Picks an item of a navigation menu (raising its NavigationItemSelected, as a tap does); null when none has it.</summary>
        private static string PickNavigationItem(string item, bool exact = false)
        {
            foreach (var (menu, pick) in NavigationMenus())
            {
                var found = FindMenuItem(menu, item, exact);
                if (found != null)
                {
                    if (!found.IsEnabled)
                    {
                        throw new InputError($"navigation item '{found.Title?.Trim()}' is disabled");
                    }
                    pick(found);
                    return $"picked navigation item '{found.Title?.Trim()}'";
                }
            }
            return null;
        }

        private static string MenuText(MenuItemImpl item)
        {
            var id = item.ItemId > 0 ? ResourceTable.NameOf(item.ItemId, "id") : null;
            var text = item.Title?.Trim() ?? id ?? "(item)";
            if (id != null && id != text)
            {
                text += " [" + id + "]";
            }
            if (!item.IsEnabled)
            {
                text += " (disabled)";
            }
            if (item.IsCheckable)
            {
                text += item.IsChecked ? " (on)" : " (off)";
            }
            return text;
        }

        private static string Name(View v) => v.Id > 0 && v.Id != Android.Resource.Id.Content ? ResourceTable.NameOf(v.Id, "id", "android:id") : null;

        private void Describe(View v, StringBuilder sb, int depth)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
            {
                return;
            }
            var indent = new string(' ', depth * 2);
            var line = Line(v);
            if (line != null)
            {
                sb.Append(indent).AppendLine(line);
            }
            var childDepth = line != null ? depth + 1 : depth;
            switch (v)
            {
                case Android.Support.V7.Widget.RecyclerView rv:
                    var count = rv.GetAdapter()?.ItemCount ?? 0;
                    sb.Append(indent).Append("  rows ").Append(rv.BoundHolders.Count == 0 ? "0" : $"{rv.FirstRow}-{rv.FirstRow + rv.BoundHolders.Count - 1}").Append(" of ").Append(count).AppendLine(":");
                    foreach (var h in rv.BoundHolders)
                    {
                        var main = MainViewOf(h.ItemView);
                        sb.Append(indent).Append("  row ").Append(h.AdapterPosition).Append(": ").Append(HostText.Of(main ?? h.ItemView));
                        AppendRowControls(main ?? h.ItemView, sb);
                        var actions = SwipeActionsOf(h.ItemView).ToList();
                        if (actions.Count > 0)
                        {
                            sb.Append("  [actions: ").Append(string.Join(" | ", actions)).Append(']');
                        }
                        sb.AppendLine();
                    }
                    return;
                case Spinner sp:
                    var texts = sp.DropDownTexts();
                    sb.Append(indent).Append("  choices: ").AppendLine(string.Join(" | ", texts.Select((t, i) => (i == sp.SelectedItemPosition ? "*" : string.Empty) + i + ":" + t)));
                    return;
                case AdapterView av:
                    sb.Append(indent).Append("  rows of ").Append(av.Count).AppendLine(":");
                    for (int i = 0; i < av.ChildCount; i++)
                    {
                        var pos = i < av.RowAdapterPositions.Count ? av.RowAdapterPositions[i] : -1;
                        sb.Append(indent).Append("  row ").Append(pos).Append(": ").Append(HostText.Of(av.GetChildAt(i)));
                        if (av is AbsListView lv && lv.ChoiceMode != ChoiceMode.None && pos >= 0)
                        {
                            sb.Append(lv.IsItemChecked(pos) ? " (checked)" : string.Empty);
                        }
                        AppendRowControls(av.GetChildAt(i), sb);
                        sb.AppendLine();
                    }
                    return;
                case Android.Support.V4.View.ViewPager pager:
                    sb.Append(indent).Append("  page ").Append(pager.CurrentItem).Append(" of ").Append(pager.Adapter?.Count ?? 0).AppendLine(":");
                    Describe(pager.CurrentPageView, sb, childDepth + 1);
                    return;
                case Android.Support.Design.Widget.TabLayout tabs:
                    var list = Enumerable.Range(0, tabs.TabCount).Select(i => tabs.GetTabAt(i)).Select(t => (t.IsSelected ? "*" : string.Empty) + t.Position + ":" + (string.IsNullOrEmpty(t.Text) ? HostText.Of(t.CustomView) : t.Text));
                    sb.Append(indent).Append("  tabs: ").AppendLine(string.Join(" | ", list));
                    return;
                case Android.Support.V7.Widget.Toolbar _:
                    return;
                case Android.Support.Design.Widget.NavigationView nav:
                    sb.Append(indent).Append("  navigation").Append(DrawerOpen(nav) ? string.Empty : " (drawer closed)").Append(": ").AppendLine(NavigationText((MenuImpl)nav.Menu));
                    break;
                case Android.Support.Design.Widget.BottomNavigationView bottom:
                    sb.Append(indent).Append("  navigation: ").AppendLine(NavigationText((MenuImpl)bottom.Menu));
                    break;
            }
            if (v is ViewGroup g)
            {
                foreach (var c in g.Children.ToList())
                {
                    Describe(c, sb, childDepth);
                }
            }
        }

        private static bool IsInside(View v, View ancestor)
        {
            for (var p = v.Parent as View; p != null; p = p.Parent as View)
            {
                if (p == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A row's own controls (buttons, check boxes, fields) by id, after its text: "  [btnDelete] [chkDone on]".</summary>
        private static void AppendRowControls(View row, StringBuilder sb)
        {
            if (!(row is ViewGroup g))
            {
                return;
            }
            var shownGroups = new HashSet<View>();
            foreach (var c in Visible(g).Where(c => c != row && (c is Button || c is ImageButton || c is CompoundButton || c is EditText || c is Spinner || c is ViewGroup)))
            {
                var name = Name(c) ?? (c is EditText && LabelOf(c) != null ? c.GetType().Name : null);
                if (name == null)
                {
                    continue;
                }
                if (c is DatePicker dp)
                {
                    sb.Append("  [").Append(name).Append(' ').Append(dp.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append(c.Enabled ? "]" : " disabled]");
                    continue;
                }
                if (c is TimePicker tp)
                {
                    sb.Append("  [").Append(name).Append($" {tp.Hour:00}:{tp.Minute:00}").Append(c.Enabled ? "]" : " disabled]");
                    continue;
                }
                if (c is ViewGroup cg && !(c is Spinner))
                {
                    // a group of id-less check boxes / radio buttons: its choices by index
                    var buttons = Visible(cg).OfType<CompoundButton>().Where(b => Name(b) == null).ToList();
                    if (buttons.Count == 0 || shownGroups.Any(sg => IsInside(cg, sg)))
                    {
                        continue;
                    }
                    shownGroups.Add(cg);
                    sb.Append("  [").Append(name).Append(" choices: ")
                        .Append(string.Join(" | ", buttons.Select((b, i) => i + (string.IsNullOrEmpty(b.Text) ? string.Empty : ":" + b.Text) + (b.Checked ? " on" : " off") + (b.Enabled ? string.Empty : " disabled"))))
                        .Append(']');
                    continue;
                }
                sb.Append("  [").Append(name);
                if (c is CompoundButton cb)
                {
                    sb.Append(cb.Checked ? " on" : " off");
                }
                if (c is Spinner sp)
                {
                    sb.Append(" choices: ").Append(string.Join(" | ", sp.DropDownTexts().Select((t, i) => (i == sp.SelectedItemPosition ? "*" : string.Empty) + i + ":" + t)));
                }
                if (c is EditText et)
                {
                    var label = LabelOf(et);
                    if (!string.IsNullOrEmpty(label))
                    {
                        sb.Append(" label: ").Append(label);
                    }
                    if (!string.IsNullOrEmpty(et.DisplayedText))
                    {
                        sb.Append(" \"").Append(et.DisplayedText).Append('"');
                    }
                }
                if (!c.Enabled)
                {
                    sb.Append(" disabled");
                }
                sb.Append(']');
            }
        }

        /// <summary>One line for a view worth showing (it has an id, a text, or reacts to clicks); null otherwise.</summary>
        private static string Line(View v)
        {
            var name = Name(v);
            var type = v.GetType().Name;
            string text = null;
            var flags = new List<string>();
            switch (v)
            {
                case EditText e:
                    text = e.DisplayedText;
                    var label = LabelOf(e);
                    if (label != null && (string.IsNullOrEmpty(text) || label != e.Hint))
                    {
                        flags.Add((label != e.Hint ? "label: " : "hint: ") + label);
                    }
                    if (e.Error != null)
                    {
                        flags.Add("error: " + e.Error);
                    }
                    break;
                case CompoundButton cb:
                    text = cb.Text;
                    flags.Add(cb.Checked ? "on" : "off");
                    break;
                case TextView t:
                    text = t.DisplayedText;
                    if (t.Error != null)
                    {
                        flags.Add("error: " + t.Error);
                    }
                    break;
                case ImageView iv:
                    if (iv.Drawable?.ResourceName != null && (name != null || v.HasOnClickListeners))
                    {
                        flags.Add("image " + iv.Drawable.ResourceName);
                    }
                    break;
                case DatePicker dp:
                    flags.Add(dp.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case TimePicker tp:
                    flags.Add($"{tp.Hour:00}:{tp.Minute:00}");
                    break;
                case ProgressBar pb:
                    flags.Add(pb.Indeterminate ? "busy" : $"{pb.Progress}/{pb.Max}");
                    break;
                case Android.Support.Design.Widget.TextInputLayout til:
                    if (til.Error != null)
                    {
                        flags.Add("error: " + til.Error);
                    }
                    if (!string.IsNullOrEmpty(til.HelperText))
                    {
                        flags.Add("help: " + til.HelperText);
                    }
                    break;
                case Android.Gms.Maps.MapView map:
                    flags.Add("markers: " + string.Join("; ", map.Map.Markers.Select(m => (m.Title ?? "marker") + " @ " + m.Position)));
                    break;
                case Xamarin.Controls.SignaturePadView pad:
                    flags.Add(pad.IsBlank ? "blank" : "signed");
                    break;
            }
            if (!v.Enabled)
            {
                flags.Add("disabled");
            }
            if (v.HasOnClickListeners && !(v is Button) && !(v is EditText))
            {
                flags.Add("clickable");
            }
            if (v.IsFocused)
            {
                flags.Add("focused");
            }
            if (name == null && string.IsNullOrEmpty(text) && flags.Count == 0 && !(v is AdapterView) && !(v is Android.Support.V7.Widget.RecyclerView) && !(v is Android.Support.V4.View.ViewPager) && !(v is Android.Support.Design.Widget.TabLayout))
            {
                return null;
            }
            var sb = new StringBuilder();
            sb.Append(name != null ? "[" + name + "] " : string.Empty).Append(type);
            if (!string.IsNullOrEmpty(text))
            {
                sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            }
            if (flags.Count > 0)
            {
                sb.Append(" (").Append(string.Join(", ", flags)).Append(')');
            }
            return sb.ToString();
        }

        private static IEnumerable<View> AllViews(View root)
        {
            var list = new List<View>();
            if (root != null)
            {
                Window.Collect(root, list);
            }
            return list;
        }

        /// <summary>The views the user can reach now: the top dialog's, else popups', else the activity's (visible ones).</summary>
        private static IEnumerable<View> Reachable()
        {
            var dialog = Dialog.Top;
            if (dialog != null)
            {
                return Visible(dialog.Window.DecorView);
            }
            var popup = PopupWindow.ShowingWindows.LastOrDefault();
            var views = new List<View>();
            if (popup?.HostWindow != null)
            {
                views.AddRange(Visible(popup.HostWindow.DecorView));
            }
            var top = ActivityManager.Top;
            if (top != null)
            {
                views.AddRange(Visible(top.Window.DecorView));
                // An expanded action view (a search box) stands in the toolbar.
                foreach (var expanded in top.OptionsMenu.Flatten().Where(i => i.IsActionViewExpanded && i.ActionView != null))
                {
                    views.AddRange(Visible(expanded.ActionView));
                }
            }
            return views;
        }

        private static IEnumerable<View> Visible(View root)
        {
            var list = new List<View>();
            void Walk(View v)
            {
                if (v.Visibility != ViewStates.Visible)
                {
                    return;
                }
                list.Add(v);
                if (v is Android.Support.V4.View.ViewPager pager)
                {
                    var page = pager.CurrentPageView;
                    if (page != null)
                    {
                        Walk(page);
                    }
                    return;
                }
                if (v is ViewGroup g)
                {
                    foreach (var c in g.Children.ToList())
                    {
                        Walk(c);
                    }
                }
            }
            Walk(root);
            return list;
        }

        /// <summary>
        /// A view by id name (exact), else by its text (exact, then contained), else by its label
        /// (an edit field's hint or its TextInputLayout's), ignoring case. "NAME#N" takes the Nth
        /// match (0-based, in screen order), for rows that share ids.
        /// </summary>
        private static View Find(string what, Func<View, bool> filter = null, bool exact = false)
        {
            filter = filter ?? (v => true);
            var index = 0;
            var hash = what.LastIndexOf('#');
            if (hash > 0 && int.TryParse(what.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out var n))
            {
                index = n;
                what = what.Substring(0, hash);
            }
            var views = Reachable().Where(filter).ToList();
            foreach (var match in new Func<View, bool>[]
            {
                v => string.Equals(Name(v), what, StringComparison.OrdinalIgnoreCase),
                v => string.Equals(TextOf(v), what, StringComparison.OrdinalIgnoreCase),
                v => !exact && !string.IsNullOrEmpty(TextOf(v)) && TextOf(v).IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0,
                v => string.Equals(LabelOf(v), what, StringComparison.OrdinalIgnoreCase),
                v => !exact && !string.IsNullOrEmpty(LabelOf(v)) && LabelOf(v).IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0,
            })
            {
                var found = views.Where(match).ToList();
                if (found.Count > index)
                {
                    return found[index];
                }
            }
            return null;
        }

        /// <summary>
        /// An edit field's label: its TextInputLayout's hint, else the caption above it in a table
        /// (the text at its column in an earlier row), else its own hint.
        /// </summary>
        private static string LabelOf(View v)
        {
            if (!(v is EditText e))
            {
                return null;
            }
            for (var p = e.Parent as View; p != null; p = p.Parent as View)
            {
                if (p is Android.Support.Design.Widget.TextInputLayout til && !string.IsNullOrEmpty(til.Hint))
                {
                    return til.Hint;
                }
            }
            return TableCaption(e) ?? e.Hint;
        }

        private static string TableCaption(View v)
        {
            View cell = v;
            while (cell.Parent is View parent && !(parent is TableRow))
            {
                cell = parent;
            }
            if (!(cell.Parent is TableRow row) || !(row.Parent is ViewGroup table))
            {
                return null;
            }
            var column = row.IndexOfChild(cell);
            for (int i = table.IndexOfChild(row) - 1; i >= 0; i--)
            {
                if (table.GetChildAt(i) is TableRow above && above.Visibility == ViewStates.Visible && column < above.ChildCount)
                {
                    var caption = above.GetChildAt(column);
                    var text = caption is TextView tv && !(caption is EditText) ? tv.DisplayedText : HostText.Of(caption);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text.Trim();
                    }
                }
            }
            return null;
        }

        /// <summary>A swipeable row's main view (the row the user taps), found by its MainView property; null for other views.</summary>
        private static View MainViewOf(View v) => v?.GetType().GetProperty("MainView")?.GetValue(v) as View;

        /// <summary>A swipeable row's actions (the buttons under it).</summary>
        private static IEnumerable<string> SwipeActionsOf(View v)
        {
            var secondary = v?.GetType().GetProperty("SecondaryView")?.GetValue(v) as View;
            return secondary == null ? Enumerable.Empty<string>() : Visible(secondary).OfType<Button>().Select(b => b.Text).Where(t => !string.IsNullOrEmpty(t));
        }

        private static string TextOf(View v) => v switch
        {
            TextView t => t.DisplayedText,
            _ => null,
        };

        public string Click(string what) => Act(() =>
        {
            var snack = Android.Support.Design.Widget.Snackbar.Last;
            if (snack != null && snack.IsShown && string.Equals(snack.ActionText, what, StringComparison.OrdinalIgnoreCase))
            {
                snack.PerformAction();
                return "clicked snackbar action " + what;
            }
            var link = ClickLink(what);
            if (link != null)
            {
                return link;
            }
            // "up"/"home" name the action bar's home button unless a view or item is named exactly so
            var alias = string.Equals(what, "up", StringComparison.OrdinalIgnoreCase) || string.Equals(what, "home", StringComparison.OrdinalIgnoreCase);
            var view = Find(what, exact: alias);
            if (view != null)
            {
                return ClickView(view);
            }
            var navigation = PickNavigationItem(what, alias);
            if (navigation != null)
            {
                return navigation;
            }
            if (alias)
            {
                // the options menu's item of that title, else the action bar's home (up) button
                return MenuNow(what);
            }
            throw new InputError($"no view '{what}' on the screen");
        });

        /// <summary>
        /// A tap on a link inside a text (a ClickableSpan whose text is WHAT, "WHAT#N" the Nth), as a
        /// finger on that word does in a TextView with a LinkMovementMethod; null when there is none.
        /// </summary>
        private static string ClickLink(string what)
        {
            var index = 0;
            var hash = what.LastIndexOf('#');
            if (hash > 0 && int.TryParse(what.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out var n))
            {
                index = n;
                what = what.Substring(0, hash);
            }
            var links = new List<(TextView View, Android.Text.Style.ClickableSpan Span)>();
            foreach (var tv in Reachable().OfType<TextView>().Where(t => t.MovementMethod is Android.Text.Method.LinkMovementMethod && t.TextFormatted is Android.Text.SpannedBase))
            {
                var spanned = (Android.Text.SpannedBase)tv.TextFormatted;
                var text = spanned.ToString();
                foreach (var span in spanned.GetSpans<Android.Text.Style.ClickableSpan>(0, text.Length))
                {
                    int start = spanned.GetSpanStart(span), end = spanned.GetSpanEnd(span);
                    if (start >= 0 && end <= text.Length && string.Equals(text.Substring(start, end - start).Trim(), what, StringComparison.OrdinalIgnoreCase))
                    {
                        links.Add((tv, span));
                    }
                }
            }
            if (links.Count <= index)
            {
                return null;
            }
            links[index].Span.OnClick(links[index].View);
            return $"tapped link '{what}' in {Describe(links[index].View)}";
        }

        /// <summary>
        /// A finger's touch at a view, as the activity sees it before the tap is handled: ACTION_DOWN
        /// through Activity.DispatchTouchEvent, about 100 ms of the UI queue (a finger rests that
        /// long), then ACTION_UP. A view in a dialog or popup is touched in that window, not the
        /// activity's.
        /// </summary>
        private static void Touch(View view)
        {
            var activity = ActivityManager.Top;
            if (activity == null || view == null || !(view.RootView is ViewGroup root) || root != activity.Window.DecorView)
            {
                return;
            }
            var location = new int[2];
            view.GetLocationOnScreen(location);
            float x = location[0] + Math.Max(1, view.Width) / 2f, y = location[1] + Math.Max(1, view.Height) / 2f;
            var down = MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, MetaKeyStates.None);
            activity.DispatchTouchEvent(down);
            var until = Device.Queue.Now + 100;
            while (Device.Queue.Now < until)
            {
                Device.Queue.RunDue();
                System.Threading.Thread.Sleep(5);
            }
            Device.Queue.RunDue();
            activity.DispatchTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Up, x, y, MetaKeyStates.None));
        }

        /// <summary>A touch on the action bar (where options menu items and the up button are).</summary>
        private static void TouchActionBar()
        {
            var top = ActivityManager.Top;
            var bar = top == null ? null : (View)AllViews(top.Window.DecorView).OfType<Android.Support.V7.Widget.Toolbar>().FirstOrDefault(t => t.IsShown) ?? top.Window.DecorView;
            Touch(bar);
        }

        private static string ClickView(View view)
        {
            view = MainViewOf(view) ?? view;
            Touch(view);
            if (!view.Enabled)
            {
                throw new InputError($"{Describe(view)} is disabled");
            }
            // a view inside a list row: the nearest view that reacts, else the row itself
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent is AdapterView av && !(av is Spinner))
                {
                    var pos = av.GetPositionForView(v);
                    if (v != view && view.HasOnClickListeners)
                    {
                        break;
                    }
                    av.PerformItemClick(v, pos, av.GetItemIdAtPosition(pos));
                    return $"clicked row {pos} of {Describe(av)}";
                }
                if (v.HasOnClickListeners || v.Clickable && v is CompoundButton || v is Spinner)
                {
                    if (v is Spinner)
                    {
                        return Describe(v) + " opens its choices: use 'pick' with a row";
                    }
                    if (v.FocusableInTouchMode)
                    {
                        v.RequestFocus();
                    }
                    v.PerformClick();
                    return "clicked " + Describe(v);
                }
            }
            // nothing listens: as a tap, it only focuses (edit fields) or does nothing
            if (view.FocusableInTouchMode)
            {
                view.RequestFocus();
                return "focused " + Describe(view);
            }
            view.PerformClick();
            return "clicked " + Describe(view) + " (nothing listens to it)";
        }

        private static string Describe(View v) => (Name(v) != null ? "[" + Name(v) + "] " : string.Empty) + v.GetType().Name + (TextOf(v) is string t && t.Length > 0 ? " \"" + t + "\"" : string.Empty);

        public string Type(string id, string text) => Act(() =>
        {
            var view = Find(id, v => v is EditText) ?? Find(id) ?? throw new InputError($"no view '{id}' on the screen");
            if (view is DatePicker dp)
            {
                if (!DateTime.TryParseExact(text.Trim(), new[] { "yyyy-MM-dd", "yyyy-M-d" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                {
                    throw new InputError("a date is written yyyy-MM-dd");
                }
                dp.UpdateDate(date.Year, date.Month - 1, date.Day);
                return $"set {Describe(dp)} to {date:yyyy-MM-dd}";
            }
            if (view is TimePicker tp)
            {
                if (!TimeSpan.TryParseExact(text.Trim(), new[] { @"h\:mm", @"hh\:mm" }, CultureInfo.InvariantCulture, out var time))
                {
                    throw new InputError("a time is written HH:mm");
                }
                tp.Hour = time.Hours;
                tp.Minute = time.Minutes;
                return $"set {Describe(tp)} to {time.Hours:00}:{time.Minutes:00}";
            }
            var edit = view as EditText ?? AllViews(view).OfType<EditText>().FirstOrDefault() ?? throw new InputError($"{Describe(view)} is not an edit field");
            if (!edit.Enabled)
            {
                throw new InputError($"{Describe(edit)} is disabled: it takes no typing");
            }
            // a person's keys come frames after the tap that focuses the field: what the focus
            // change posted (a list row bound again from its item) runs before them; a field that
            // takes no focus takes no keys either (one that opens on a tap, as a batch product's
            // quantity opens its batches)
            if (!edit.RequestFocus())
            {
                throw new InputError($"{Describe(edit)} takes no focus, so no typing" + (edit.Clickable ? ": it opens on a tap (click it)" : string.Empty));
            }
            Device.Queue.RunDue();
            edit.TypeText(text, true);
            return $"typed into {Describe(edit)}";
        });

        public string Ime(string id, string action) => Act(() =>
        {
            var edit = (Find(id, v => v is EditText) ?? Find(id, v => v is TextView)) as TextView ?? throw new InputError($"no text view '{id}' on the screen");
            var code = action.ToLowerInvariant() switch
            {
                "next" => Android.Views.InputMethods.ImeAction.Next,
                "go" => Android.Views.InputMethods.ImeAction.Go,
                "search" => Android.Views.InputMethods.ImeAction.Search,
                "send" => Android.Views.InputMethods.ImeAction.Send,
                "previous" => Android.Views.InputMethods.ImeAction.Previous,
                _ => Android.Views.InputMethods.ImeAction.Done,
            };
            edit.OnEditorAction(code);
            return $"pressed {action} in {Describe(edit)}";
        });

        public string Check(string id, string state) => Act(() =>
        {
            var cb = Find(id, v => v is CompoundButton || v is CheckedTextView) ?? throw new InputError($"no check box '{id}' on the screen");
            if (!cb.Enabled)
            {
                throw new InputError($"{Describe(cb)} is disabled");
            }
            var want = state == null ? (bool?)null : state == "on" || state == "true" || state == "1";
            Touch(cb);
            if (cb is CompoundButton c)
            {
                if (want == null || c.Checked != want)
                {
                    c.PerformClick();
                }
                return $"{Describe(c)} is {(c.Checked ? "on" : "off")}";
            }
            var ctv = (CheckedTextView)cb;
            ctv.Checked = want ?? !ctv.Checked;
            ctv.PerformClick();
            return $"{Describe(ctv)} is {(ctv.Checked ? "on" : "off")}";
        });

        public string Pick(string id, int row) => Act(() =>
        {
            var view = Find(id, v => v is AdapterView || v is Android.Support.V7.Widget.RecyclerView || v is Android.Support.V4.View.ViewPager || v is Android.Support.Design.Widget.TabLayout || v is RadioGroup)
                ?? Find(id, v => v is ViewGroup g && AllViews(g).Any(c => c is CompoundButton))
                ?? throw new InputError($"no list '{id}' on the screen");
            switch (view)
            {
                case Spinner sp:
                    if (!sp.Enabled)
                    {
                        throw new InputError($"{Describe(sp)} is disabled");
                    }
                    Touch(sp);
                    if (row < 0 || row >= sp.Count)
                    {
                        throw new InputError($"{Describe(sp)} has {sp.Count} choices");
                    }
                    sp.SetSelection(row);
                    return $"picked {row} in {Describe(sp)}";
                case AdapterView av:
                    if (row < 0 || row >= av.Count)
                    {
                        throw new InputError($"{Describe(av)} has {av.Count} rows");
                    }
                    var rowView = av.GetViewForPosition(row);
                    av.PerformItemClick(rowView, row, av.GetItemIdAtPosition(row));
                    return $"picked row {row} of {Describe(av)}";
                case Android.Support.V7.Widget.RecyclerView rv:
                    var holder = rv.FindViewHolderForAdapterPosition(row);
                    if (holder == null)
                    {
                        var count = rv.GetAdapter()?.ItemCount ?? 0;
                        if (row < 0 || row >= count)
                        {
                            throw new InputError($"{Describe(rv)} has {count} rows");
                        }
                        rv.ScrollRows(row);
                        rv.OnLayoutPass();
                        holder = rv.FindViewHolderForAdapterPosition(row) ?? throw new InputError("row not bound");
                    }
                    return ClickView(holder.ItemView).Replace("clicked", "picked row " + row + ":");
                case Android.Support.V4.View.ViewPager pager:
                    pager.SetCurrentItem(row, false);
                    return $"page {pager.CurrentItem} of {Describe(pager)}";
                case Android.Support.Design.Widget.TabLayout tabs:
                    (tabs.GetTabAt(row) ?? throw new InputError($"{tabs.TabCount} tabs")).Select();
                    return $"tab {row} of {Describe(tabs)}";
                case RadioGroup rg:
                    var radios = AllViews(rg).OfType<RadioButton>().ToList();
                    var rb = row >= 0 && row < radios.Count ? radios[row] : throw new InputError($"{radios.Count} choices");
                    rb.PerformClick();
                    return $"picked {Describe(rb)}";
            }
            if (view is ViewGroup group)
            {
                // a group of check boxes / radio buttons (answers laid out in a row): tap the Nth
                var buttons = AllViews(group).OfType<CompoundButton>().Where(b => b.IsShown).ToList();
                var button = row >= 0 && row < buttons.Count ? buttons[row] : throw new InputError($"{Describe(group)} has {buttons.Count} choices");
                if (!button.Enabled)
                {
                    throw new InputError($"choice {row} of {Describe(group)} is disabled");
                }
                button.PerformClick();
                return $"picked choice {row} of {Describe(group)} ({(button.Checked ? "on" : "off")})";
            }
            return "cannot pick in " + Describe(view);
        });

        public string Scroll(string id, int firstRow) => Act(() =>
        {
            var view = Find(id, v => v is AdapterView || v is Android.Support.V7.Widget.RecyclerView) ?? throw new InputError($"no list '{id}' on the screen");
            if (view is Android.Support.V7.Widget.RecyclerView rv)
            {
                rv.ScrollRows(firstRow);
            }
            else if (view is AdapterView av)
            {
                av.FirstRow = firstRow;
                av.DataChanged();
            }
            return "scrolled " + Describe(view);
        });

        public string Menu(string item) => Act(() => MenuNow(item));

        private static string MenuNow(string item)
        {
            var top = ActivityManager.Top ?? throw new InputError("no activity");
            MenuImpl menu;
            Func<IMenuItem, bool> perform;
            var popup = PopupMenu.Showing;
            var mode = (top as Android.Support.V7.App.AppCompatActivity)?.CurrentActionMode;
            if (popup != null)
            {
                menu = (MenuImpl)popup.Menu;
                perform = popup.PerformItemClick;
            }
            else if (mode != null)
            {
                menu = (MenuImpl)mode.Menu;
                perform = mode.PerformItemClick;
            }
            else
            {
                menu = top.OptionsMenu;
                perform = top.PerformOptionsItemSelected;
            }
            if (string.IsNullOrEmpty(item))
            {
                return "menu: " + string.Join(", ", menu.Flatten().Select(MenuText));
            }
            TouchActionBar();
            // an item the app titles "Up" (a hierarchy's level up) wins over the home alias
            var titled = menu.Flatten().FirstOrDefault(i => i.IsVisible && string.Equals(i.Title?.Trim(), item, StringComparison.OrdinalIgnoreCase));
            if (titled == null && (string.Equals(item, "home", StringComparison.OrdinalIgnoreCase) || string.Equals(item, "up", StringComparison.OrdinalIgnoreCase)))
            {
                var toolbar = AllViews(top.Window.DecorView).OfType<Android.Support.V7.Widget.Toolbar>().FirstOrDefault(t => t.HasNavigationClickHandlers);
                if (toolbar != null)
                {
                    toolbar.PerformNavigationClick();
                    return "tapped the navigation button";
                }
                var home = new MenuImpl(top).Add(0, Android.Resource.Id.Home, 0, "home");
                return top.PerformOptionsItemSelected(home) ? "tapped home (up)" : "home (up) did nothing";
            }
            var found = menu.Flatten().FirstOrDefault(i => string.Equals(i.Title?.Trim(), item, StringComparison.OrdinalIgnoreCase)
                    || (i.ItemId > 0 && string.Equals(ResourceTable.NameOf(i.ItemId, "id"), item, StringComparison.OrdinalIgnoreCase)))
                ?? menu.Flatten().FirstOrDefault(i => i.Title != null && i.Title.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0);
            if (found == null)
            {
                return PickNavigationItem(item) ?? throw new InputError($"no menu item '{item}' (menu: {string.Join(", ", menu.Flatten().Select(MenuText))})");
            }
            if (!found.IsEnabled)
            {
                throw new InputError($"menu item '{found.Title}' is disabled");
            }
            if (found.ActionView != null && found.HasSubMenu == false && (found.ShowAsAction & ShowAsAction.CollapseActionView) != 0)
            {
                found.ExpandActionView();
                return $"expanded '{found.Title}'";
            }
            var handled = perform(found);
            return $"picked menu '{found.Title?.Trim()}'" + (handled ? string.Empty : " (no handler said it was handled)");
        }

        public string Back() => Act(() =>
        {
            ActivityManager.Back();
            return "back";
        });

        public string Open(string activity, IDictionary<string, string> extras) => Act(() =>
        {
            var type = ActivityManager.FindActivityType(activity) ?? throw new InputError($"no activity class '{activity}' in the app");
            var intent = new Intent(Android.App.Application.Context, type);
            foreach (var kv in extras ?? new Dictionary<string, string>())
            {
                if (int.TryParse(kv.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
                {
                    intent.PutExtra(kv.Key, i);
                }
                else if (long.TryParse(kv.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l))
                {
                    intent.PutExtra(kv.Key, l);
                }
                else if (bool.TryParse(kv.Value, out var b))
                {
                    intent.PutExtra(kv.Key, b);
                }
                else if (double.TryParse(kv.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && kv.Value.Contains('.'))
                {
                    intent.PutExtra(kv.Key, d);
                }
                else
                {
                    intent.PutExtra(kv.Key, kv.Value);
                }
            }
            var from = ActivityManager.Top;
            if (from != null)
            {
                from.StartActivity(intent);
            }
            else
            {
                ActivityManager.Launch(type, intent);
            }
            return "opened " + type.FullName;
        });

        /// <summary>A link opened from outside the app (browser, mail): ACTION_VIEW with the URI, to the activity whose filter takes it.</summary>
        public string ViewUri(string uri) => Act(() =>
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddCategory(Intent.CategoryBrowsable).AddCategory(Intent.CategoryDefault);
            var type = ActivityManager.ResolveImplicit(intent) ?? throw new InputError($"no activity of the app takes {uri}");
            intent.SetComponent(new ComponentName(Android.App.Application.Context, type));
            intent.AddFlags(ActivityFlags.NewTask);
            var from = ActivityManager.Top;
            if (from != null)
            {
                from.StartActivity(intent);
            }
            else
            {
                ActivityManager.Launch(type, intent);
            }
            return $"opened {uri} in {type.FullName}";
        });

        public string Sign(string id) => Act(() =>
        {
            var pad = Find(id, v => v is Xamarin.Controls.SignaturePadView) as Xamarin.Controls.SignaturePadView ?? throw new InputError($"no signature pad '{id}' on the screen");
            var w = Math.Max(200, pad.Width);
            var h = Math.Max(100, pad.Height);
            var points = Enumerable.Range(0, 40).Select(i => new Android.Graphics.PointF(w * 0.1f + i * w * 0.02f, h * 0.5f + (float)Math.Sin(i / 3.0) * h * 0.2f));
            pad.AddStroke(points);
            return "signed " + Describe(pad);
        });

        /// <summary>Lets the app work: pumps until no progress dialog shows, or for the given seconds.</summary>
        public string Wait(double seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            do
            {
                Device.Pump(Math.Max(0.1, Math.Min(2, (until - DateTime.UtcNow).TotalSeconds)));
            }
            while (Device.IsBusy && DateTime.UtcNow < until);
            return (Device.IsBusy ? "still busy" : "idle") + News();
        }

        public string Log(int lines)
        {
            var path = Path.Combine(Device.DataFolder, "logcat.txt");
            if (!File.Exists(path))
            {
                return "(no log)";
            }
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(fs))
            {
                var all = reader.ReadToEnd().Split('\n');
                return string.Join("\n", all.Skip(Math.Max(0, all.Length - lines - 1)));
            }
        }

        /// <summary>Ends the app as the system does when its task is removed.</summary>
        public void Quit()
        {
            try
            {
                Device.Queue.Run(() =>
                {
                    foreach (var a in ActivityManager.Stack.Reverse().ToList())
                    {
                        a.Finish();
                    }
                });
                Device.Pump(5);
                Device.Application?.OnTerminate();
            }
            catch (Exception ex)
            {
                Device.Log("W", "Host", "quit: " + ex.Message);
            }
        }
    }
}
