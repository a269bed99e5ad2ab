using Newtonsoft.Json;
using static Fenrovo.CompactFramework.Serialization.JsonExtensions;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// Describes a separator that groups the items after it in a detail form. It can be made
    /// collapsible, and its collapsed state is saved to JSON.
    /// </summary>
    public class DetailSeparatorItemDescriptor : DetailItemDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailSeparatorItemDescriptor"/> class.
        /// </summary>
        public DetailSeparatorItemDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailSeparatorItemDescriptor"/> class.
        /// </summary>
        /// <param name="caption">Caption.</param>
        /// <param name="dataMember">Data member.</param>
        public DetailSeparatorItemDescriptor(string caption, string dataMember = null)
            : base(caption, dataMember)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailSeparatorItemDescriptor"/> class.
        /// </summary>
        /// <param name="descriptor">Descriptor.</param>
        public DetailSeparatorItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor.Caption, descriptor.DataMember)
        {
            // Only the shared base properties are copied. Collapsible and IsCollapsed always start
            // false here, even when the source descriptor is itself a separator.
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
        /// Can this group of items collapsed
        /// </summary>
        /// <value><c>true</c> if collapsible; otherwise, <c>false</c>.</value>
        public bool Collapsible
        {
            get;
            set;
        }

        /// <summary>
        /// Is this group of items currently collapsed.
        /// </summary>
        /// <value><c>true</c> if is collapsed; otherwise, <c>false</c>.</value>
        public bool IsCollapsed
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
            base.OnWriteJson(writer);
            // The two flags are written and read independently. Nothing here ties IsCollapsed to
            // Collapsible, so a restored separator can be collapsed without being collapsible.
            writer.WritePropertyValue("Collapsible", Collapsible);
            writer.WritePropertyValue("IsCollapsed", IsCollapsed);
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
                case "Collapsible":
                    {
                        bool value;
                        // If the value cannot be read as a bool, the flag keeps its current value
                        // instead of turning false.
                        if (reader.TryReadPropertyValue(out value))
                        {
                            Collapsible = value;
                        }
                        break;
                    }
                case "IsCollapsed":
                    {
                        bool value;
                        if (reader.TryReadPropertyValue(out value))
                        {
                            IsCollapsed = value;
                        }
                        break;
                    }
                // Any name not matched above goes to the base class, so the shared item properties
                // are still restored.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
