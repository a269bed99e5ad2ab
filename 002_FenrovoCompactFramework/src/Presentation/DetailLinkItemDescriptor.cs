/*
 * Describes a detail item that carries the name of a command, and adds that one CommandName
 * property to the base descriptor's JSON form. Writing puts it after the base properties, and
 * reading handles its own key while passing every other property name to the base class.
 */
using Newtonsoft.Json;
using static Fenrovo.CompactFramework.Serialization.JsonExtensions;

namespace Fenrovo.CompactFramework.Presentation
{
    public class DetailLinkItemDescriptor : DetailItemDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailLinkItemDescriptor"/> class.
        /// </summary>
        public DetailLinkItemDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailLinkItemDescriptor"/> class.
        /// </summary>
        /// <param name="caption">Caption.</param>
        /// <param name="dataMember">Data member.</param>
        public DetailLinkItemDescriptor(string caption, string dataMember = null)
            : base(caption, dataMember)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="T:Fenrovo.CompactFramework.Presentation.DetailLinkItemDescriptor"/> class.
        /// </summary>
        /// <param name="descriptor">Descriptor.</param>
        public DetailLinkItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor.Caption, descriptor.DataMember)
        {
            // Caption and DataMember already came through the base constructor, so these lines
            // copy the remaining shared base properties. CommandName is not copied because the
            // source is typed as the base class, so it stays null.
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
        /// Name of the command to execute when item selected
        /// </summary>
        public string CommandName
        {
            get;
            set;
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Base properties are written first, so CommandName follows them in the output.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("CommandName", CommandName);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "CommandName":
                    {
                        string value;
                        // If the value cannot be read as a string, CommandName keeps whatever it
                        // held before.
                        if (reader.TryReadPropertyValue(out value))
                        {
                            CommandName = value;
                        }
                        break;
                    }
                default:
                    // Any other property name goes to the base class so that shared properties are
                    // still read.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

    }
}
