/*
 * Models a named group of navigation items. Its text, visibility and tag raise change
 * notifications, and the group is found, compared and hashed by its name alone. Items sit in a
 * plain list and are looked up by case-insensitive name or by an item's hash code. WriteJson and
 * ReadJson frame one JSON object and pass each field to the virtual OnWriteJson and OnReadJson, so
 * a subclass can add fields if it uses the same property names on both sides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Presentation
{
    public class NavigationGroup : INotifyPropertyChanged, IJsonSerializable
    {
        private string _name;
        private string _text;
        private bool _visible;
        private object _tag;

        public const string TextProperty = "Text";
        public const string VisibleProperty = "Visible";
        public const string TagProperty = "Tag";

        /// <summary>
        /// A group built this way has no name and is hidden, with only the empty item list set,
        /// until ReadJson fills its fields.
        /// </summary>
        protected NavigationGroup() { }

        public NavigationGroup(string name, string text = null)
        {
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            _name = name;
            // A null text falls back to the name, so new NavigationGroup("files") displays
            // "files"; a new group also starts visible.
            _text = text ?? _name;
            _visible = true;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged(TextProperty);
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged(VisibleProperty);
                }
            }
        }

        public object Tag
        {
            get { return _tag; }
            set
            {
                // Object != compares references, so replacing a boxed 5 with another boxed 5 still
                // raises the change.
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged(TagProperty);
                }
            }
        }

        /// <summary>
        /// There is no setter, but callers can add and remove items through the list itself;
        /// ReadJson replaces the whole list, so a reference taken earlier stops tracking the group.
        /// </summary>
        private IList<NavigationItem> _items = new List<NavigationItem>();

        public IList<NavigationItem> Items
        {
            get { return _items; }
        }

        public NavigationItem GetNavigationItem(string itemName)
        {
            // This lookup ignores case, but Equals compares names case-sensitively; the first
            // match wins and no match returns null.
            return Items.FirstOrDefault(x => string.Compare(x.Name, itemName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public NavigationItem GetNavigationItem(int itemId)
        {
            // Each item's GetHashCode is derived from its name, so itemId must be a value obtained
            // from item.GetHashCode().
            return Items.FirstOrDefault(x => x.GetHashCode() == itemId);
        }

        public bool Equals(NavigationGroup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Groups are equal by case-sensitive name alone; text, visibility, tag and items play
            // no part.
            return other.Name == Name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // This is an exact type match, so an instance of a subclass never equals a plain
            // NavigationGroup here or through ==, even with the same name.
            if (obj.GetType() != typeof(NavigationGroup))
            {
                return false;
            }

            return Equals((NavigationGroup)obj);
        }

        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(_name);
        }

        public override string ToString()
        {
            return $"[Name={Name}; Text={Text}]";
        }

        public static bool operator ==(NavigationGroup left, NavigationGroup right)
        {
            // The static object.Equals gives true for two nulls and false for one null, and
            // otherwise calls the Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(NavigationGroup left, NavigationGroup right)
        {
            return !Equals(left, right);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            OnWriteJson(writer);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            bool endFlag = false;
            string currentProperty = null;

            // Tokens before the first property name, such as the opening StartObject, are skipped
            // because currentProperty is still null, and the first EndObject reached ends the
            // read. OnReadJson must consume a nested value whole, or that value's EndObject would
            // stop this loop early.
            while (!endFlag && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value?.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    endFlag = true;
                }
                else if (currentProperty != null)
                {
                    OnReadJson(reader, currentProperty);
                }
            }
        }

        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            // The names written here must match the cases in OnReadJson for each field to
            // round-trip; a name missing from the switch is ignored on reading.
            writer.WritePropertyValue("_name", _name);
            writer.WritePropertyValue("_text", _text);
            writer.WritePropertyValue("_visible", _visible, false);
            writer.WritePropertyCustomObject("_tag", _tag);
            writer.WritePropertyList("_items", _items);
        }

        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_name":
                    reader.ReadPropertyValue(ref _name);
                    break;
                case "_text":
                    reader.ReadPropertyValue(ref _text);
                    break;
                case "_visible":
                    reader.ReadPropertyValue(ref _visible);
                    break;
                case "_tag":
                    _tag = reader.ReadPropertyCustomObject();
                    break;
                case "_items":
                    _items = reader.ReadList<NavigationItem>();
                    break;
            }
        }
    }
}
