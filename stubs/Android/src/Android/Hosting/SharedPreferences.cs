// Stand-in for the Android host: shared preferences kept in shared_prefs/NAME.xml under the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Hosting
{
    /// <summary>One preferences file, in the same XML form Android writes.</summary>
    public sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
        private readonly object _lock = new object();
        private readonly string _path;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> _listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        private SharedPreferences(string path)
        {
            _path = path;
            Load();
        }

        public static SharedPreferences Get(string name)
        {
            var path = System.IO.Path.Combine(Device.Folder("shared_prefs"), (name ?? "default") + ".xml");
            lock (_open)
            {
                if (!_open.TryGetValue(path, out var prefs))
                {
                    prefs = new SharedPreferences(path);
                    _open[path] = prefs;
                }
                return prefs;
            }
        }

        private void Load()
        {
            if (!File.Exists(_path))
            {
                return;
            }
            foreach (var e in XDocument.Load(_path).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var value = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "string": _values[key] = e.Value; break;
                    case "int": _values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "long": _values[key] = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "float": _values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "boolean": _values[key] = value == "true"; break;
                    case "set": _values[key] = e.Elements("string").Select(s => s.Value).ToList(); break;
                }
            }
        }

        private void Save()
        {
            var root = new XElement("map");
            foreach (var kv in _values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
            {
                switch (kv.Value)
                {
                    case string s: root.Add(new XElement("string", new XAttribute("name", kv.Key), s)); break;
                    case int i: root.Add(new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i.ToString(CultureInfo.InvariantCulture)))); break;
                    case long l: root.Add(new XElement("long", new XAttribute("name", kv.Key), new XAttribute("value", l.ToString(CultureInfo.InvariantCulture)))); break;
                    case float f: root.Add(new XElement("float", new XAttribute("name", kv.Key), new XAttribute("value", f.ToString("R", CultureInfo.InvariantCulture)))); break;
                    case bool b: root.Add(new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false"))); break;
                    case ICollection<string> set: root.Add(new XElement("set", new XAttribute("name", kv.Key), set.Select(x => new XElement("string", x)))); break;
                }
            }
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(_path);
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (_lock)
                {
                    return new Dictionary<string, object>(_values);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (_lock)
            {
                return _values.ContainsKey(key);
            }
        }

        private T Read<T>(string key, T defValue)
        {
            lock (_lock)
            {
                if (!_values.TryGetValue(key, out var v) || v == null)
                {
                    return defValue;
                }
                if (v is T t)
                {
                    return t;
                }
                throw new InvalidCastException($"preference '{key}' is a {v.GetType().Name}, not a {typeof(T).Name}");
            }
        }

        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public float GetFloat(string key, float defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Read(key, defValues);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            lock (_lock)
            {
                // Listeners are held strongly, and one added twice is called twice, whereas
                // Android keeps listeners in a weak map, once each.
                _listeners.Add(listener);
            }
        }

        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            lock (_lock)
            {
                _listeners.Remove(listener);
            }
        }

        private void Apply(bool clear, Dictionary<string, object> changes)
        {
            List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners;
            lock (_lock)
            {
                if (clear)
                {
                    _values.Clear();
                }
                foreach (var kv in changes)
                {
                    if (kv.Value == null)
                    {
                        _values.Remove(kv.Key);
                    }
                    else
                    {
                        _values[kv.Key] = kv.Value;
                    }
                }
                Save();
                listeners = _listeners.ToList();
            }
            // Every key that was put is reported, even when its stored value did not change, while
            // Android only notifies for keys whose value actually changed.
            foreach (var key in changes.Keys)
            {
                foreach (var l in listeners)
                {
                    Device.RunOnUiThread(() => l.OnSharedPreferenceChanged(this, key));
                }
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            /// <summary>
            /// Neither this flag nor the pending changes are ever reset, so applying the same
            /// editor again repeats them, whereas Android empties its pending edits after each
            /// apply or commit.
            /// </summary>
            private bool _clear;

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// This writes the file before returning, whereas Android's apply writes to disk in the
            /// background.
            /// </summary>
            public void Apply() => _owner.Apply(_clear, _changes);

            public bool Commit()
            {
                _owner.Apply(_clear, _changes);
                // This always reports true, whereas Android's commit returns false when the write
                // fails; here a failing Save throws instead.
                return true;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
        }
    }
}
