/*
 * Models one selectable navigation entry with display text, description, image name, enabled and
 * visible flags and a tag, each raising a change notification when set to a different value.
 * Identity rests only on the name, which drives equality, the hash code and the lookup by id in
 * NavigationGroup. The Action property turns a plain item into a NavigationAction on demand and
 * caches it. JSON reading and writing follow the same framing as NavigationGroup, with virtual
 * hooks for subclasses.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Presentation
{
    public class NavigationItem : INotifyPropertyChanged, IJsonSerializable
    {
        private string _name;
        private string _text;
        private string _description;
        private string _imageName;
        private bool _enabled;
        private bool _visible;
        private object _tag;

        public const string TextProperty = "Text";
        public const string DescriptionProperty = "Description";
        public const string ImageNameProperty = "ImageName";
        public const string EnabledProperty = "Enabled";
        public const string VisibleProperty = "Visible";
        public const string TagProperty = "Tag";

        /// <summary>
        /// A protected constructor leaves the name null and both flags false until ReadJson sets
        /// them.
        /// </summary>
        protected NavigationItem() { }

        public NavigationItem(string name, string text, string description = null, string imageName = null)
        {
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            _name = name;
            // Text falls back to the name when it is null, and description and image name may stay
            // null. A new item starts enabled and visible.
            _text = text ?? name;
            _description = description;
            _imageName = imageName;
            _enabled = true;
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

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(DescriptionProperty);
                }
            }
        }

        public string ImageName
        {
            get { return _imageName; }
            set
            {
                if (_imageName != value)
                {
                    _imageName = value;
                    OnPropertyChanged(ImageNameProperty);
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged(EnabledProperty);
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
                // Object != compares references, so a new boxed value equal to the old one still
                // raises TagProperty.
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged(TagProperty);
                }
            }
        }

        /// <summary>
        /// What choosing the item does: the item itself when it is an action, else an action of
        /// the same name, text, description and image.
        /// </summary>
        public NavigationAction Action
        {
            get
            {
                // An item that is itself a NavigationAction returns itself, so nothing is cached
                // for it.
                var action = this as NavigationAction;
                if (action != null)
                {
                    return action;
                }

                // The cache is checked only against Name, so an action already built keeps the old
                // Text, Description and ImageName after those properties change. A new action is
                // built after the name changes, for example through ReadJson.
                if (_action == null || _action.Name != Name)
                {
                    // An item whose name equals the shared Open action's name reuses that single
                    // instance instead of building its own.
                    _action = Name == NavigationAction.Open.Name
                        ? NavigationAction.Open
                        : new NavigationAction(Name, Text, Description, ImageName);
                }

                return _action;
            }
        }

        private NavigationAction _action;

        public bool Equals(NavigationItem other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The typed overload compares only names, so it matches a NavigationAction of the same
            // name, which Equals(object) and == reject through their exact type check.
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

            if (obj.GetType() != typeof(NavigationItem))
            {
                return false;
            }

            return Equals((NavigationItem)obj);
        }

        public override int GetHashCode()
        {
            // Math.Abs keeps the id used by NavigationGroup.GetNavigationItem(int) non-negative.
            // Equal names still give equal hashes, which keeps the hash consistent with Equals.
            return Math.Abs(HashHelper.GetHashCode(_name));
        }

        public override string ToString()
        {
            return $"[Name={Name}; Text={Text}; ImageName={ImageName};";
        }

        public static bool operator ==(NavigationItem left, NavigationItem right)
        {
            // Null handling comes from the static object.Equals: two nulls are equal and one null
            // is not. Otherwise the Equals(object) override with its exact type check decides.
            return Equals(left, right);
        }

        public static bool operator !=(NavigationItem left, NavigationItem right)
        {
            return !Equals(left, right);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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

            // The loop ends at the first EndObject, so each OnReadJson case must consume its whole
            // value, nested objects included.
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
            // Every name here must match a case in OnReadJson; changing one side alone loses that
            // field on reading.
            writer.WritePropertyValue("_name", _name);
            writer.WritePropertyValue("_text", _text);
            writer.WritePropertyValue("_description", _description);
            writer.WritePropertyValue("_imageName", _imageName);
            writer.WritePropertyValue("_enabled", _enabled, false);
            writer.WritePropertyValue("_visible", _visible, false);
            writer.WritePropertyCustomObject("_tag", _tag);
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
                case "_description":
                    reader.ReadPropertyValue(ref _description);
                    break;
                case "_imageName":
                    reader.ReadPropertyValue(ref _imageName);
                    break;
                case "_enabled":
                    reader.ReadPropertyValue(ref _enabled);
                    break;
                case "_visible":
                    reader.ReadPropertyValue(ref _visible);
                    break;
                case "_tag":
                    _tag = reader.ReadPropertyCustomObject();
                    break;
            }
        }
    }
}
