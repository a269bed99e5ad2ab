// Stand-in for the Android host: resource ids <-> names, read from the app's Resource classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Hosting
{
    /// <summary>
    /// Maps ids to (type, name) and back through the nested classes (Layout, Id, String …) of
    /// the `Resource` classes of the app and of the assemblies it references (the app's first),
    /// and of the framework's `Android.Resource`. Ids that layouts declare and no Resource class
    /// names get fresh values.
    /// </summary>
    public static class ResourceTable
    {
        private static readonly object _lock = new object();
        private static Dictionary<int, (string Type, string Name)> _byId;
        private static Dictionary<(string Type, string Name), int> _byName;
        private static Dictionary<(string Type, string Name), int> _frameworkByName;
        private static Dictionary<string, int[]> _styleables;
        private static Dictionary<(string Type, int Id), string> _byTypeAndId;
        private static int _nextDynamicId = 0x7f3f0000;
        private static readonly Dictionary<int, (string Type, string Name)> _dynamic = new Dictionary<int, (string Type, string Name)>();

        private static readonly Dictionary<string, string> _typeNames = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool",
            ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id",
            ["Integer"] = "integer", ["Interpolator"] = "interpolator", ["Layout"] = "layout", ["Menu"] = "menu",
            ["Mipmap"] = "mipmap", ["Plurals"] = "plurals", ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style",
            ["Styleable"] = "styleable", ["Transition"] = "transition", ["Xml"] = "xml", ["Fraction"] = "fraction",
        };

        private static bool _updating;

        /// <summary>
        /// What the build does for library Resource classes: their (static, writable) ids take the
        /// app's values where the names match, so a library's Resource.String.X is the app's id.
        /// Styleable arrays are remapped attribute by attribute.
        /// </summary>
        public static void UpdateLibraryIds()
        {
            var assemblies = Device.AppAssemblies;
            if (assemblies.Count < 2 || _updating)
            {
                return;
            }
            _updating = true;
            try
            {
                var app = assemblies[0];
                var appIds = new Dictionary<(string, string), int>();
                foreach (var resource in ResourceClasses(app))
                {
                    Read(resource, new Dictionary<int, (string, string)>(), appIds, new Dictionary<string, int[]>());
                }
                foreach (var asm in assemblies.Skip(1))
                {
                    foreach (var resource in ResourceClasses(asm))
                    {
                        var oldAttrNames = new Dictionary<int, string>();
                        var attr = resource.GetNestedType("Attribute", BindingFlags.Public | BindingFlags.NonPublic);
                        if (attr != null)
                        {
                            foreach (var f in attr.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            {
                                oldAttrNames[(int)f.GetValue(null)] = f.Name;
                            }
                        }
                        foreach (var nested in resource.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            if (!_typeNames.TryGetValue(nested.Name, out var type))
                            {
                                type = nested.Name.ToLowerInvariant();
                            }
                            foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                            {
                                if (f.IsLiteral || f.IsInitOnly)
                                {
                                    continue;
                                }
                                if (f.FieldType == typeof(int) && type != "styleable" && appIds.TryGetValue((type, f.Name), out var id))
                                {
                                    f.SetValue(null, id);
                                }
                                else if (f.FieldType == typeof(int[]) && type == "styleable" && f.GetValue(null) is int[] array)
                                {
                                    var mapped = array.Select(old => oldAttrNames.TryGetValue(old, out var name) && appIds.TryGetValue(("attr", name), out var id2) ? id2 : old).ToArray();
                                    f.SetValue(null, mapped);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _updating = false;
            }
            Reset();
        }

        private static IEnumerable<Type> ResourceClasses(Assembly asm)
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
            return types.Where(t => t.Name == "Resource" && !t.IsNested);
        }

        internal static void Reset()
        {
            lock (_lock)
            {
                _byId = null;
                _byName = null;
                _byTypeAndId = null;
            }
        }

        private static void Ensure()
        {
            lock (_lock)
            {
                if (_byId != null)
                {
                    return;
                }
                var byId = new Dictionary<int, (string, string)>();
                var byName = new Dictionary<(string, string), int>();
                var styleables = new Dictionary<string, int[]>(StringComparer.Ordinal);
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
                    foreach (var resource in types.Where(t => t.Name == "Resource" && !t.IsNested))
                    {
                        Read(resource, byId, byName, styleables);
                    }
                }
                var framework = new Dictionary<(string, string), int>();
                var frameworkIds = new Dictionary<int, (string, string)>();
                Read(typeof(Android.Resource), frameworkIds, framework, new Dictionary<string, int[]>());
                foreach (var kv in frameworkIds)
                {
                    byId.TryAdd(kv.Key, ("android:" + kv.Value.Item1, kv.Value.Item2));
                }
                _byId = byId;
                _byName = byName;
                _frameworkByName = framework;
                _styleables = styleables;
                var byTypeAndId = new Dictionary<(string, int), string>();
                foreach (var kv in byName)
                {
                    byTypeAndId.TryAdd((kv.Key.Item1, kv.Value), kv.Key.Item2);
                }
                // Ids given for the run keep their names when the table is read again (an app
                // loaded later): callers keep the ids they were given.
                foreach (var kv in _dynamic)
                {
                    byId.TryAdd(kv.Key, kv.Value);
                    byName.TryAdd(kv.Value, kv.Key);
                    byTypeAndId.TryAdd((kv.Value.Type, kv.Key), kv.Value.Name);
                }
                _byTypeAndId = byTypeAndId;
            }
        }

        private static void Read(Type resource, Dictionary<int, (string, string)> byId, Dictionary<(string, string), int> byName, Dictionary<string, int[]> styleables)
        {
            foreach (var nested in resource.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!_typeNames.TryGetValue(nested.Name, out var type))
                {
                    type = nested.Name.ToLowerInvariant();
                }
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    object value;
                    try
                    {
                        value = field.GetValue(null);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (value is int id)
                    {
                        if (type == "styleable")
                        {
                            continue;
                        }
                        byId.TryAdd(id, (type, field.Name));
                        byName.TryAdd((type, field.Name), id);
                    }
                    else if (value is int[] array && type == "styleable")
                    {
                        styleables.TryAdd(field.Name, array);
                    }
                }
                if (type == "styleable")
                {
                    NameStyleableAttributes(nested, byId);
                }
            }
        }

        /// <summary>
        /// A styleable's index constants (Styleable.View_attrName = i) name the attribute at index
        /// i of the array, which is how framework attributes (android_textSize …) get their names.
        /// </summary>
        private static void NameStyleableAttributes(Type styleable, Dictionary<int, (string, string)> byId)
        {
            var fields = styleable.GetFields(BindingFlags.Public | BindingFlags.Static);
            var arrays = fields.Where(f => f.FieldType == typeof(int[])).ToDictionary(f => f.Name, f => f.GetValue(null) as int[]);
            foreach (var f in fields.Where(f => f.FieldType == typeof(int)))
            {
                var owner = arrays.Keys.Where(k => f.Name.StartsWith(k + "_", StringComparison.Ordinal)).OrderByDescending(k => k.Length).FirstOrDefault();
                if (owner == null || arrays[owner] == null)
                {
                    continue;
                }
                int index;
                try
                {
                    index = (int)f.GetValue(null);
                }
                catch (Exception)
                {
                    continue;
                }
                var array = arrays[owner];
                if (index >= 0 && index < array.Length)
                {
                    byId.TryAdd(array[index], ("attr", f.Name.Substring(owner.Length + 1)));
                }
            }
        }

        /// <summary>The (type, name) of an id, e.g. ("layout", "main"); null when unknown.</summary>
        public static (string Type, string Name)? Lookup(int id)
        {
            Ensure();
            lock (_lock)
            {
                return _byId.TryGetValue(id, out var v) ? v : ((string, string)?)null;
            }
        }

        public static string NameOf(int id) => Lookup(id)?.Name;

        public static string NameOf(int id, params string[] types) => Lookup(id, types)?.Name;

        /// <summary>
        /// The name of an id among the resources of the wanted types, first type first ("string";
        /// "drawable", "mipmap", "color"…): libraries' ids may sit in another type's range, so a
        /// string id must never read as a drawable. Falls back to any type.
        /// </summary>
        public static (string Type, string Name)? Lookup(int id, params string[] types)
        {
            Ensure();
            lock (_lock)
            {
                foreach (var t in types)
                {
                    if (_byTypeAndId.TryGetValue((t, id), out var name))
                    {
                        return (t, name);
                    }
                }
                return _byId.TryGetValue(id, out var v) ? v : ((string, string)?)null;
            }
        }

        /// <summary>The id of a resource; names may use '.' where the Resource class has '_'. 0 when unknown.</summary>
        public static int GetId(string type, string name, bool framework = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            Ensure();
            var key = (type, name.Replace('.', '_').Replace('-', '_'));
            lock (_lock)
            {
                if (!framework && _byName.TryGetValue(key, out var id))
                {
                    return id;
                }
                if (_frameworkByName.TryGetValue(key, out id))
                {
                    return id;
                }
                return 0;
            }
        }

        private static readonly HashSet<string> _fileTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "drawable", "mipmap", "layout", "anim", "animator", "raw", "menu", "xml", "font", "interpolator", "transition",
        };

        /// <summary>
        /// The id of a resource as a device finds it by name: the Resource classes' id (file-based
        /// types ignoring case, as the build lowercases file names), else, for a resource that the
        /// Resources folder has and no Resource class names, an id given to it for the run. 0 when missing.
        /// </summary>
        public static int FindId(string type, string name, bool framework = false)
        {
            var id = GetId(type, name, framework);
            if (id != 0 || framework || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(type))
            {
                return id;
            }
            Ensure();
            var key = name.Replace('.', '_').Replace('-', '_');
            lock (_lock)
            {
                if (_fileTypes.Contains(type))
                {
                    foreach (var kv in _byName)
                    {
                        if (kv.Key.Type == type && string.Equals(kv.Key.Name, key, StringComparison.OrdinalIgnoreCase))
                        {
                            return kv.Value;
                        }
                    }
                }
            }
            bool exists = _fileTypes.Contains(type) ? ResourceValues.FindFile(type, name) != null : ResourceValues.Get(type, name) != null;
            if (!exists)
            {
                return 0;
            }
            lock (_lock)
            {
                if (_byName.TryGetValue((type, key), out id))
                {
                    return id;
                }
                // Android gives each resource its id when the app is built. Here a resource found
                // only in the Resources folder gets the next value of a counter, so its id holds
                // for this run only and depends on the order of requests.
                id = ++_nextDynamicId;
                _dynamic[id] = (type, key);
                _byId[id] = (type, key);
                _byName[(type, key)] = id;
                _byTypeAndId[(type, id)] = key;
                return id;
            }
        }

        /// <summary>The id of an `@+id/name` that no Resource class holds: a fresh value, kept for the run.</summary>
        public static int GetOrAddId(string name)
        {
            var id = GetId("id", name);
            if (id != 0)
            {
                return id;
            }
            lock (_lock)
            {
                // Android fixes @+id ids at build time. Here an unknown name gets the next counter
                // value on its first request, whether or not any layout declares it.
                id = ++_nextDynamicId;
                _dynamic[id] = ("id", name);
                _byId[id] = ("id", name);
                _byName[("id", name)] = id;
                _byTypeAndId[("id", id)] = name;
                return id;
            }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<int[], string[]> _styleableNames
            = new System.Runtime.CompilerServices.ConditionalWeakTable<int[], string[]>();

        /// <summary>
        /// The attribute names of a styleable array the app passes (Resource.Styleable.X), from the
        /// index constants X_name = i of the class that holds it; null when it is no styleable.
        /// </summary>
        public static string[] StyleableAttributeNames(int[] array)
        {
            if (array == null)
            {
                return null;
            }
            if (_styleableNames.TryGetValue(array, out var cached))
            {
                return cached;
            }
            string[] names = null;
            foreach (var asm in Device.AppAssemblies)
            {
                foreach (var resource in ResourceClasses(asm))
                {
                    var styleable = resource.GetNestedType("Styleable", BindingFlags.Public | BindingFlags.NonPublic);
                    if (styleable == null)
                    {
                        continue;
                    }
                    var fields = styleable.GetFields(BindingFlags.Public | BindingFlags.Static);
                    var owner = fields.FirstOrDefault(f => f.FieldType == typeof(int[]) && ReferenceEquals(f.GetValue(null), array));
                    if (owner == null)
                    {
                        continue;
                    }
                    names = new string[array.Length];
                    foreach (var f in fields.Where(f => f.FieldType == typeof(int) && f.Name.StartsWith(owner.Name + "_", StringComparison.Ordinal)))
                    {
                        var index = (int)f.GetValue(null);
                        var name = f.Name.Substring(owner.Name.Length + 1);
                        if (index >= 0 && index < names.Length && (names[index] == null || name.Length < names[index].Length))
                        {
                            names[index] = name;
                        }
                    }
                    break;
                }
                if (names != null)
                {
                    break;
                }
            }
            _styleableNames.AddOrUpdate(array, names);
            return names;
        }

        /// <summary>A styleable's attribute array by its name (Resource.Styleable.NAME).</summary>
        public static int[] GetStyleable(string name)
        {
            Ensure();
            lock (_lock)
            {
                return _styleables.TryGetValue(name, out var v) ? v : null;
            }
        }

        /// <summary>
        /// Parses a reference: "@type/name", "@+id/name", "@android:type/name", "?attr/name", "@null".
        /// </summary>
        public static bool TryParseReference(string value, out string type, out string name, out bool framework)
        {
            type = name = null;
            framework = false;
            if (string.IsNullOrEmpty(value) || (value[0] != '@' && value[0] != '?') || value == "@null")
            {
                return false;
            }
            var body = value.Substring(1).TrimStart('+', '*');
            if (body.StartsWith("android:", StringComparison.Ordinal))
            {
                framework = true;
                body = body.Substring(8);
            }
            var slash = body.IndexOf('/');
            if (slash < 0)
            {
                type = value[0] == '?' ? "attr" : null;
                name = body;
                return type != null;
            }
            type = body.Substring(0, slash);
            name = body.Substring(slash + 1);
            var colon = type.IndexOf(':');
            if (colon >= 0)
            {
                framework = type.Substring(0, colon) == "android";
                type = type.Substring(colon + 1);
            }
            return true;
        }
    }
}
