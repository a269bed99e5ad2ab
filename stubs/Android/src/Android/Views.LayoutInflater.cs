// Stand-in for the Android host: LayoutInflater builds views from the app's Resources/layout/*.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Hosting;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Inflates layouts: finds NAME.xml for a layout id (through the Resource classes), makes a
    /// view per element (framework names, support/design names, the app's own classes by full
    /// name), reads their attributes, and handles merge, include, fragment, ViewStub and tag.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly object _lock = new object();
        private static Dictionary<string, Type> _viewTypes;
        private static int _typesForAssemblies = -1;

        private readonly Context _context;

        protected LayoutInflater(Context context)
        {
            _context = context;
        }

        public Context Context => _context;

        /// <summary>
        /// A null context falls back to Application.Context in this stub; Android's
        /// LayoutInflater.from calls getSystemService on the context it is given, so a null context
        /// throws a NullPointerException there.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context ?? Android.App.Application.Context);

        /// <summary>
        /// The new inflater starts with no Factory or Factory2, unlike Android, where
        /// cloneInContext copies the original inflater's factories to the clone.
        /// </summary>
        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        /// <summary>
        /// Both factory properties can be set any number of times in this stub, while Android's
        /// setFactory and setFactory2 throw IllegalStateException once a factory has already been
        /// set.
        /// </summary>
        public IFactory Factory { get; set; }

        public IFactory2 Factory2 { get; set; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var framework = FrameworkLayouts.Create(resource, _context);
            if (framework != null)
            {
                if (root != null && attachToRoot)
                {
                    root.AddView(framework);
                    return root;
                }
                if (root != null)
                {
                    framework.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                }
                return framework;
            }
            var doc = Load(resource);
            return InflateRoot(doc.Root, root, attachToRoot);
        }

        public View Inflate(System.Xml.XmlReader parser, ViewGroup root) => InflateRoot(XDocument.Load(parser).Root, root, root != null);

        public View Inflate(System.Xml.XmlReader parser, ViewGroup root, bool attachToRoot) => InflateRoot(XDocument.Load(parser).Root, root, attachToRoot);

        private static XDocument Load(int resource)
        {
            var name = ResourceTable.Lookup(resource, "layout")?.Name ?? throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{resource:x}");
            var file = ResourceValues.FindFile("layout", name)
                ?? throw new Android.Content.Res.Resources.NotFoundException($"layout/{name}.xml is not in {Device.ResourcesFolder ?? "(no Resources folder)"}");
            return XDocument.Load(file, LoadOptions.SetLineInfo);
        }

        private View InflateRoot(XElement element, ViewGroup root, bool attachToRoot)
        {
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, root);
                return root;
            }
            var attrs = Attributes(element);
            var view = CreateViewFromTag(element, attrs, root);
            ViewGroup.LayoutParams lp = null;
            if (root != null)
            {
                lp = root.GenerateLayoutParams(attrs);
                if (!attachToRoot)
                {
                    view.LayoutParameters = lp;
                }
            }
            if (view is ViewGroup group)
            {
                InflateChildren(element, group);
            }
            view.PerformFinishInflate();
            if (root != null && attachToRoot)
            {
                root.AddView(view, lp);
                return root;
            }
            return view;
        }

        private void InflateChildren(XElement parentElement, ViewGroup parent)
        {
            foreach (var e in parentElement.Elements())
            {
                var name = e.Name.LocalName;
                var attrs = Attributes(e);
                switch (name)
                {
                    case "requestFocus":
                        // This stub makes the parent focusable before requesting focus; Android's
                        // <requestFocus> handling only asks the parent for focus and leaves its
                        // focusable flag unchanged.
                        parent.Focusable = true;
                        parent.RequestFocus();
                        continue;
                    case "tag":
                        var key = attrs.GetAttributeResourceValue(null, "id", 0);
                        parent.SetTag(key, new Java.Lang.String(Res.Text(attrs.GetAttributeValue(null, "value"))));
                        continue;
                    case "include":
                        InflateInclude(e, attrs, parent);
                        continue;
                    case "merge":
                        throw new InflateException("<merge /> must be the root element");
                    case "fragment":
                        InflateFragment(attrs, parent);
                        continue;
                }
                var view = CreateViewFromTag(e, attrs, parent);
                var lp = parent.GenerateLayoutParams(attrs);
                if (view is ViewGroup group)
                {
                    InflateChildren(e, group);
                }
                parent.AddView(view, lp);
                // A child's PerformFinishInflate runs after it is added to its parent here,
                // whereas Android calls onFinishInflate once the child's own children are
                // inflated, before adding it to the parent.
                view.PerformFinishInflate();
            }
        }

        private void InflateInclude(XElement e, IAttributeSet attrs, ViewGroup parent)
        {
            var layout = attrs.GetAttributeValue(null, "layout");
            if (layout == null || !ResourceTable.TryParseReference(layout, out _, out var layoutName, out _))
            {
                throw new InflateException("You must specify a valid layout reference. The layout ID " + layout + " is not valid.");
            }
            var id = ResourceTable.GetId("layout", layoutName);
            var doc = Load(id);
            if (doc.Root.Name.LocalName == "merge")
            {
                InflateChildren(doc.Root, parent);
                return;
            }
            var childAttrs = Attributes(doc.Root);
            var view = CreateViewFromTag(doc.Root, childAttrs, parent);
            ViewGroup.LayoutParams lp;
            var width = attrs.GetAttributeValue(null, "layout_width");
            var height = attrs.GetAttributeValue(null, "layout_height");
            lp = parent.GenerateLayoutParams(width != null && height != null ? attrs : childAttrs);
            if (view is ViewGroup group)
            {
                InflateChildren(doc.Root, group);
            }
            var includeId = attrs.GetAttributeValue(null, "id");
            if (includeId != null && ResourceTable.TryParseReference(includeId, out _, out var idName, out _))
            {
                view.Id = ResourceTable.GetOrAddId(idName);
            }
            switch (attrs.GetAttributeValue(null, "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            parent.AddView(view, lp);
            view.PerformFinishInflate();
        }

        private void InflateFragment(IAttributeSet attrs, ViewGroup parent)
        {
            var className = attrs.GetAttributeValue(null, "name") ?? attrs.GetAttributeValue(null, "class");
            var type = ResolveType(className) ?? throw new InflateException("Error inflating class fragment: " + className + " not found");
            var id = attrs.GetAttributeResourceValue(null, "id", 0);
            var tag = attrs.GetAttributeValue(null, "tag");
            var view = FragmentInflation.Inflate(_context, parent, type, id, tag, attrs);
            if (view != null)
            {
                if (id != 0)
                {
                    view.Id = id;
                }
                parent.AddView(view, parent.GenerateLayoutParams(attrs));
            }
        }

        /// <summary>A fragment inflated from a layout; the support library (the app's) sets this up.</summary>
        internal static class FragmentInflation
        {
            public static Func<Context, ViewGroup, Type, int, string, IAttributeSet, View> Handler;

            public static View Inflate(Context context, ViewGroup parent, Type type, int id, string tag, IAttributeSet attrs)
                => Handler?.Invoke(context, parent, type, id, tag, attrs) ?? throw new InflateException("fragments in layouts need a FragmentActivity");
        }

        private View CreateViewFromTag(XElement e, IAttributeSet attrs, ViewGroup parent)
        {
            var name = e.Name.LocalName;
            if (name == "view")
            {
                name = attrs.GetAttributeValue(null, "class") ?? throw new InflateException("<view> without class");
            }
            if (name == "ViewStub")
            {
                return new ViewStub(_context, attrs);
            }
            var factoryView = Factory2?.OnCreateView(parent, name, _context, attrs) ?? Factory?.OnCreateView(name, _context, attrs);
            if (factoryView != null)
            {
                return factoryView;
            }
            var type = ResolveViewType(name) ?? throw new InflateException($"Binary XML line #{(e as System.Xml.IXmlLineInfo)?.LineNumber}: Error inflating class {name}");
            try
            {
                return CreateView(type, _context, attrs);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw new InflateException($"Binary XML line #{(e as System.Xml.IXmlLineInfo)?.LineNumber}: Error inflating class {name}: {ex.InnerException.Message}", ex.InnerException);
            }
        }

        public virtual View OnCreateView(string name, IAttributeSet attrs)
        {
            var type = ResolveViewType(name);
            return type == null ? null : CreateView(type, _context, attrs);
        }

        public View CreateView(string name, string prefix, IAttributeSet attrs) => OnCreateView(prefix + name, attrs);

        /// <summary>Makes a view of a class the way the framework does: (Context, IAttributeSet) first.</summary>
        internal static View CreateView(Type type, Context context, IAttributeSet attrs)
        {
            // Android's createView only uses the (Context, AttributeSet) constructor and fails
            // without it, while this stub also tries the three-argument, Context-only and handle
            // constructors in that order.
            var ctor2 = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor2 != null)
            {
                return (View)ctor2.Invoke(new object[] { context, attrs });
            }
            var ctor3 = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet), typeof(int) });
            if (ctor3 != null)
            {
                return (View)ctor3.Invoke(new object[] { context, attrs, 0 });
            }
            View view;
            var ctor1 = type.GetConstructor(new[] { typeof(Context) });
            if (ctor1 != null)
            {
                view = (View)ctor1.Invoke(new object[] { context });
            }
            else
            {
                var ctorJni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
                    ?? throw new InflateException($"{type.FullName} has no constructor a layout can use");
                view = (View)ctorJni.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
                view.SetContext(context);
            }
            if (attrs != null)
            {
                view.ApplyAttributesInternal(attrs);
            }
            return view;
        }

        /// <summary>The element's attributes (all namespaces), in document order.</summary>
        internal static XmlAttributeSet Attributes(XElement e)
        {
            return new XmlAttributeSet(e.Name.LocalName, e.Attributes()
                .Where(a => !a.IsNamespaceDeclaration)
                .Select(a => (a.Name.NamespaceName ?? string.Empty, a.Name.LocalName, a.Value)));
        }

        private static readonly string[] _frameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

        private static readonly (string From, string To)[] _packageAliases =
        {
            ("androidx.recyclerview.widget.", "android.support.v7.widget."),
            ("androidx.appcompat.widget.", "android.support.v7.widget."),
            ("androidx.cardview.widget.", "android.support.v7.widget."),
            ("androidx.gridlayout.widget.", "android.support.v7.widget."),
            ("androidx.constraintlayout.widget.", "android.support.constraint."),
            ("androidx.coordinatorlayout.widget.", "android.support.design.widget."),
            ("com.google.android.material.appbar.", "android.support.design.widget."),
            ("com.google.android.material.tabs.", "android.support.design.widget."),
            ("com.google.android.material.textfield.", "android.support.design.widget."),
            ("com.google.android.material.floatingactionbutton.", "android.support.design.widget."),
            ("com.google.android.material.navigation.", "android.support.design.widget."),
            ("com.google.android.material.bottomnavigation.", "android.support.design.widget."),
            ("com.google.android.material.snackbar.", "android.support.design.widget."),
            ("com.google.android.material.button.", "android.support.design.widget."),
            ("com.google.android.material.card.", "android.support.v7.widget."),
            ("androidx.viewpager.widget.", "android.support.v4.view."),
            ("androidx.core.widget.", "android.support.v4.widget."),
            ("androidx.drawerlayout.widget.", "android.support.v4.widget."),
            ("androidx.swiperefreshlayout.widget.", "android.support.v4.widget."),
            ("com.google.android.gms.maps.", "android.gms.maps."),
        };

        /// <summary>The view class of a layout tag: "TextView", "android.support.v7.widget.RecyclerView", "fenrovo.x.MyView" …</summary>
        public static Type ResolveViewType(string name) => ResolveType(name, typeof(View));

        /// <summary>Any class by its .NET or Java-style name in the app and this assembly (behaviours, fragments …).</summary>
        internal static Type ResolveTypeAny(string name)
        {
            var t = ResolveType(name);
            if (t != null)
            {
                return t;
            }
            foreach (var asm in new[] { typeof(LayoutInflater).Assembly }.Concat(Device.AppAssemblies))
            {
                foreach (var type in SafeTypes(asm))
                {
                    if (string.Equals(type.FullName?.Replace('+', '.'), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        private static Type[] SafeTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        internal static Type ResolveType(string name, Type baseType = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var map = ViewTypes();
            if (!name.Contains('.'))
            {
                foreach (var ns in _frameworkNamespaces)
                {
                    // For short tag names, the AppCompat class is picked whenever it exists and is
                    // a View. A plain Android LayoutInflater never swaps in AppCompat views; that
                    // swap only happens when AppCompat installs its own factory.
                    var compat = Type.GetType("Android.Support.V7.Widget.AppCompat" + name);
                    if (compat != null && ns == "Android.Widget" && typeof(View).IsAssignableFrom(compat))
                    {
                        return compat;
                    }
                    var t = typeof(LayoutInflater).Assembly.GetType(ns + "." + name);
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
            // androidx and material tag names are rewritten to the older support-library names
            // before lookup, while the real inflater loads exactly the class that is named.
            foreach (var (from, to) in _packageAliases)
            {
                if (name.StartsWith(from, StringComparison.Ordinal))
                {
                    name = to + name.Substring(from.Length);
                    break;
                }
            }
            if (!name.Contains('.'))
            {
                // short names the framework lacks here are the support library's (GridLayout …)
                foreach (var ns in new[] { "Android.Support.V7.Widget.", "Android.Support.V4.Widget.", "Android.Support.Design.Widget." })
                {
                    var t = typeof(LayoutInflater).Assembly.GetType(ns + name);
                    if (t != null && typeof(View).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            var key = name.Replace('$', '.').ToLowerInvariant();
            if (map.TryGetValue(key, out var type))
            {
                return type;
            }
            // Xamarin's generated Java names for app classes: "md5…​.ClassName" or "crc64….ClassName"
            var simple = name.Substring(name.LastIndexOf('.') + 1).ToLowerInvariant();
            return map.TryGetValue("*" + simple, out type) ? type : null;
        }

        private static Dictionary<string, Type> ViewTypes()
        {
            lock (_lock)
            {
                if (_viewTypes != null && _typesForAssemblies == Device.AppAssemblies.Count)
                {
                    return _viewTypes;
                }
                var map = new Dictionary<string, Type>();
                var simpleNames = new Dictionary<string, Type>();
                var ambiguous = new HashSet<string>();
                foreach (var asm in new[] { typeof(LayoutInflater).Assembly }.Concat(Device.AppAssemblies))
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
                        if (!t.IsClass || t.IsAbstract && !typeof(View).IsAssignableFrom(t) && !IsFragment(t))
                        {
                            continue;
                        }
                        if (!typeof(View).IsAssignableFrom(t) && !IsFragment(t))
                        {
                            continue;
                        }
                        var full = (t.FullName ?? t.Name).Replace('+', '.').ToLowerInvariant();
                        map.TryAdd(full, t);
                        var reg = t.GetCustomAttribute<RegisterAttribute>(false);
                        if (reg != null)
                        {
                            map.TryAdd(reg.Name.Replace('/', '.').Replace('$', '.').ToLowerInvariant(), t);
                        }
                        var simple = "*" + t.Name.ToLowerInvariant();
                        if (asm != typeof(LayoutInflater).Assembly)
                        {
                            if (!simpleNames.TryAdd(simple, t))
                            {
                                ambiguous.Add(simple);
                            }
                        }
                    }
                }
                foreach (var kv in simpleNames.Where(kv => !ambiguous.Contains(kv.Key)))
                {
                    map[kv.Key] = kv.Value;
                }
                _viewTypes = map;
                _typesForAssemblies = Device.AppAssemblies.Count;
                return map;
            }
        }

        private static bool IsFragment(Type t)
        {
            for (var b = t; b != null; b = b.BaseType)
            {
                if (b.FullName == "Android.Support.V4.App.Fragment" || b.FullName == "Android.App.Fragment")
                {
                    return true;
                }
            }
            return false;
        }

        public interface IFactory : IJavaObject
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public interface IFactory2 : IFactory
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }
    }

    public class InflateException : Android.Util.AndroidException
    {
        public InflateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The cause is only stored in Inner and is not passed to the base constructor, so
        /// InnerException stays unset, unlike Android, where this constructor records the Throwable
        /// as the exception's cause.
        /// </summary>
        public InflateException(string message, Exception inner)
            : base(message)
        {
            Inner = inner;
        }

        public Exception Inner { get; }

        public override string ToString() => base.ToString() + (Inner != null ? "\n---> " + Inner : string.Empty);
    }

    /// <summary>An invisible placeholder that inflates its layout in its place on Inflate().</summary>
    public sealed class ViewStub : View
    {
        public ViewStub(Context context)
            : base(context)
        {
            Visibility = ViewStates.Gone;
        }

        public ViewStub(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Visibility = ViewStates.Gone;
            LayoutResource = attrs.GetAttributeResourceValue(null, "layout", 0);
            InflatedId = attrs.GetAttributeResourceValue(null, "inflatedId", -1);
        }

        public int LayoutResource { get; set; }

        public int InflatedId { get; set; } = -1;

        public LayoutInflater LayoutInflater { get; set; }

        public event EventHandler<InflateEventArgs> InflateEvent;

        public View Inflate()
        {
            var parent = Parent as ViewGroup ?? throw new Java.Lang.IllegalStateException("ViewStub must have a non-null ViewGroup viewParent");
            // A LayoutResource of 0 is not checked for here, while Android's ViewStub.inflate
            // throws IllegalArgumentException when it has no valid layout resource.
            var view = (LayoutInflater ?? LayoutInflater.From(Context)).Inflate(LayoutResource, parent, false);
            if (InflatedId != -1)
            {
                view.Id = InflatedId;
            }
            var index = parent.IndexOfChild(this);
            parent.RemoveViewAt(index);
            parent.AddView(view, index, LayoutParameters ?? view.LayoutParameters);
            InflateEvent?.Invoke(this, new InflateEventArgs(this, view));
            return view;
        }

        public override ViewStates Visibility
        {
            get => base.Visibility;
            set
            {
                // After inflation, later visibility changes stay on the stub in this setter, while
                // Android's ViewStub forwards them to the inflated view.
                base.Visibility = value;
                if (value != ViewStates.Gone && Parent is ViewGroup)
                {
                    Inflate();
                }
            }
        }

        public class InflateEventArgs : EventArgs
        {
            public InflateEventArgs(ViewStub stub, View inflated)
            {
                Stub = stub;
                Inflated = inflated;
            }

            public ViewStub Stub { get; }

            public View Inflated { get; }
        }
    }

    public partial class View
    {
        internal void ApplyAttributesInternal(IAttributeSet attrs) => ApplyAttributes(attrs);
    }

    /// <summary>The framework's own row layouts (android.R.layout.*), built without XML.</summary>
    internal static class FrameworkLayouts
    {
        public static View Create(int resource, Context context)
        {
            var entry = ResourceTable.Lookup(resource, "android:layout");
            if (entry == null || entry.Value.Type != "android:layout")
            {
                return null;
            }
            switch (entry.Value.Name)
            {
                case "SimpleListItem2":
                case "TwoLineListItem":
                {
                    var box = new Android.Widget.LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
                    box.AddView(new Android.Widget.TextView(context) { Id = Android.Resource.Id.Text1 });
                    box.AddView(new Android.Widget.TextView(context) { Id = Android.Resource.Id.Text2 });
                    return box;
                }
                case "SimpleListItemSingleChoice":
                case "SimpleListItemMultipleChoice":
                case "SimpleListItemChecked":
                case "SelectDialogSingleChoice":
                case "SelectDialogMultiChoice":
                    return new Android.Widget.CheckedTextView(context) { Id = Android.Resource.Id.Text1 };
                case "SimpleListItemActivated1":
                case "SimpleListItem1":
                case "SimpleSpinnerItem":
                case "SimpleSpinnerDropDownItem":
                case "SimpleDropDownItem1Line":
                case "SelectDialogItem":
                // Any other framework layout gives a bare TextView with id text1 here, with none
                // of the real layout's padding, text appearance or extra views.
                default:
                    return new Android.Widget.TextView(context) { Id = Android.Resource.Id.Text1 };
            }
        }
    }
}
