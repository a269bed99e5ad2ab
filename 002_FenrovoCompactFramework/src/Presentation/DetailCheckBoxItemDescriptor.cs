using Newtonsoft.Json;
using static Fenrovo.CompactFramework.Serialization.JsonExtensions;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// Describes a check box item in a detail form. It adds a checked state and two optional texts
    /// for the checked and unchecked states, and saves them to JSON alongside the base item
    /// properties.
    /// </summary>
    public class DetailCheckBoxItemDescriptor : DetailItemDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailCheckBoxItemDescriptor"/> class.
        /// </summary>
        public DetailCheckBoxItemDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailCheckBoxItemDescriptor"/> class.
        /// </summary>
        /// <param name="caption">Caption.</param>
        /// <param name="dataMember">Data member.</param>
        public DetailCheckBoxItemDescriptor(string caption, string dataMember = null)
            : base(caption, dataMember)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailCheckBoxItemDescriptor"/> class by copying the content of a DetailItemDescriptor.
        /// </summary>
        /// <param name="descriptor">Descriptor.</param>
        public DetailCheckBoxItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor.Caption, descriptor.DataMember)
        {
            // Caption and DataMember go through the base constructor. Every other base property is
            // copied here one by one, so a property added to DetailItemDescriptor is lost in this
            // copy unless it is listed here too. Checked, CheckedText and UncheckedText are never
            // taken from the source, so they start at their defaults.
            Name = descriptor.Name;
            Value = descriptor.Value;
            Text = descriptor.Text;
            TextDetached = descriptor.TextDetached;
            TextColor = descriptor.TextColor;
            Visible = descriptor.Visible;
            Enabled = descriptor.Enabled;
            Mandatory = descriptor.Mandatory;
            ErrorMessage = descriptor.ErrorMessage;
            Description = descriptor.Description;
            ImageName = descriptor.ImageName;
        }

        /// <summary>
        /// Gets or sets the currently selected checked state of the check box.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text of the checkbox if it is checked, or blank to use Text.
        /// </summary>
        /// <value>The text of the checkbox if it is checked, or blank.</value>
        public string CheckedText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text of the checkbox if it is unchecked, or blank to use Text.
        /// </summary>
        /// <value>The text of the checkbox if it is unchecked, or blank.</value>
        public string UncheckedText
        {
            get;
            set;
        }

        /// <summary>
        /// Writes the properties of the descriptor as JSON.
        /// </summary>
        /// <param name="writer">Writer.</param>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base properties are written first, then the check box ones. Each name written
            // here must match a case label in OnReadJson exactly, or the value is not restored.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("Checked", Checked);
            writer.WritePropertyValue("CheckedText", CheckedText);
            writer.WritePropertyValue("UncheckedText", UncheckedText);
        }

        /// <summary>
        /// Reads a property of the descriptor from JSON.
        /// </summary>
        /// <param name="reader">Reader.</param>
        /// <param name="currentProperty">Current property.</param>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Checked":
                    {
                        bool value;
                        // If the stored value cannot be read as a bool, Checked keeps its current
                        // value instead of being reset to false.
                        if (reader.TryReadPropertyValue(out value))
                        {
                            Checked = value;
                        }
                        break;
                    }
                case "CheckedText":
                    {
                        string value;
                        if (reader.TryReadPropertyValue(out value))
                        {
                            CheckedText = value;
                        }
                        break;
                    }
                case "UncheckedText":
                    {
                        string value;
                        if (reader.TryReadPropertyValue(out value))
                        {
                            UncheckedText = value;
                        }
                        break;
                    }
                // The switch matches names case-sensitively. Any name not handled here goes to the
                // base class, so the shared item properties are still restored.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
