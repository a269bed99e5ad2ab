/*
 * Models one tile of the home dashboard: a required name plus caption, description, action, image
 * name, visibility and a free tag, and raises PropertyChanged whenever a setter actually changes a
 * value. It also writes itself to and reads itself from a single JSON object by hand. WriteJson
 * and ReadJson handle the object's braces and token loop, while the virtual OnWriteJson and
 * OnReadJson handle the individual keys, so subclasses can add their own keys there.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// Defines an entry in the home activity dashboard.
    /// </summary>
    public class DashboardItem : INotifyPropertyChanged, IJsonSerializable
    {
        string _name;
        string _caption;
        string _description;
        string _action;
        string _imageName;
        bool _visible;
        object _tag;
        /// <summary>
        /// Initializes an instance of <see cref="DashboardItem"/> object.
        /// </summary>
        /// <param name="name">The unique name which identifies the tile within the application.</param>
        /// <param name="caption">The caption of the tile.</param>
        public DashboardItem(string name, string caption)
        {
            // The name is checked here, before it is stored; every other field may stay null.
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            _name = name;
            _caption = caption;
            // Tiles start visible; OnWriteJson passes the same value, true, as the third argument
            // for _visible.
            _visible = true;
        }
        /// <summary>
        /// Gets the unique name which identifies the tile within the application.
        /// </summary>
        public string Name => _name;
        /// <summary>
        /// Gets or sets the title of the tile.
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                // String != compares by value, so assigning an equal caption raises no event.
                if (_caption != value)
                {
                    _caption = value;
                    // The event is raised after the field is updated, so handlers reading Caption
                    // see the new value.
                    OnPropertyChanged("Caption");
                }
            }
        }
        /// <summary>
        /// Gets or sets the detailed description of the tile.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        /// <summary>
        /// Gets or sets the action runned when the user tap over the control which is associated to the tile.
        /// </summary>
        public string Action
        {
            get { return _action; }
            set
            {
                if (_action != value)
                {
                    _action = value;
                    OnPropertyChanged("Action");
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the embedded resource which contains the image associated to the tile.
        /// </summary>
        public string ImageName
        {
            get { return _imageName; }
            set
            {
                if (_imageName != value)
                {
                    _imageName = value;
                    OnPropertyChanged("ImageName");
                }
            }
        }
        /// <summary>
        /// Gets or sets the value indicating if the tile is visible in the dashboard.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }
        /// <summary>
        /// Gets or sets a user defined object associated to the tile.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set
            {
                // For object, != compares references, so a different but equal object still raises
                // the event.
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged("Tag");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call lets setters run with no subscribers attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IJsonSerializable
        /// <summary>
        /// Serializes the object in JSON format.
        /// </summary>
        /// <param name="writer">The target writer.</param>
        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            OnWriteJson(writer);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Deserializes the object in JSON format.
        /// </summary>
        /// <param name="reader">The target reader.</param>
        public void ReadJson(JsonTextReader reader)
        {
            // Reading stops at the first EndObject token.
            var exit = false;
            var currentProperty = (string)null;
            // The StartObject token arrives while currentProperty is still null, so it is skipped.
            // The reader may therefore be placed either before the opening brace or on it.
            while (!exit && reader.Read())
            {
                // A property name only sets currentProperty; the next value token is then handed
                // to OnReadJson with that name.
                if (reader.TokenType == JsonToken.PropertyName)
                    currentProperty = reader.Value.ToString();
                else if (reader.TokenType == JsonToken.EndObject)
                    exit = true;
                else if (currentProperty != null)
                    OnReadJson(reader, currentProperty);
            }
        }

        /// <summary>
        /// JSON keys are the field names taken with nameof, such as "_caption", so renaming a field
        /// changes the key and no longer matches data already written.
        /// </summary>
        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            writer.WritePropertyValue(nameof(_name), _name, null);
            writer.WritePropertyValue(nameof(_caption), _caption, null);
            writer.WritePropertyValue(nameof(_description), _description, null);
            writer.WritePropertyValue(nameof(_action), _action, null);
            writer.WritePropertyValue(nameof(_imageName), _imageName, null);
            writer.WritePropertyValue(nameof(_visible), _visible, true);
            writer.WritePropertyCustomObject(nameof(_tag), _tag);
        }

        /// <summary>
        /// Values are stored straight into the fields by ref. This skips the Guard check on _name
        /// and raises no PropertyChanged events. Names that match no case are ignored here, which
        /// leaves them for overrides.
        /// </summary>
        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(_name):
                    reader.ReadPropertyValue(ref _name);
                    break;
                case nameof(_caption):
                    reader.ReadPropertyValue(ref _caption);
                    break;
                case nameof(_description):
                    reader.ReadPropertyValue(ref _description);
                    break;
                case nameof(_action):
                    reader.ReadPropertyValue(ref _action);
                    break;
                case nameof(_imageName):
                    reader.ReadPropertyValue(ref _imageName);
                    break;
                case nameof(_visible):
                    reader.ReadPropertyValue(ref _visible);
                    break;
                case nameof(_tag):
                    _tag = reader.ReadPropertyCustomObject();
                    break;
            }
        }

        #endregion
    }
}
