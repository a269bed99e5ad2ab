/*
 * Describes a single-line text detail item for a document series value, with a numeric range, an
 * optional prefix and suffix, an optional fixed length and per-part properties. One constructor
 * sets these fields directly; another copies the common fields of an existing descriptor. The
 * extra fields are written to JSON after the base fields and read back by matching the same
 * property names, and keys this type does not know are passed on to the base class.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Receipts;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public class DetailDocumentSeriesItemDescriptor : DetailTextItemDescriptor
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DetailDocumentSeriesItemDescriptor"/> class.
        /// </summary>
        public DetailDocumentSeriesItemDescriptor()
        {
        }
        /// <summary>
        /// Initializes a new instance of <see cref="DetailDocumentSeriesItemDescriptor"/> class.
        /// </summary>
        /// <param name="caption">String specifying the title for the detail item.</param>
        /// <param name="dataMember">The <see cref="DataMemberAttribute.DataMember"/> property
        /// for items bound to a <see cref="BusinessObject" />.</param>
        public DetailDocumentSeriesItemDescriptor(string caption, string dataMember = null, string prefix = null, string suffix = null, int minValue = 0 , int maxValue = Int32.MaxValue, int? fixedLength = null, DocumentSeriesPartProperties prefixProperties = DocumentSeriesPartProperties.None, DocumentSeriesPartProperties suffixProperties = DocumentSeriesPartProperties.None)
            : base(caption, dataMember, -1)
        {
            // The series value is always shown on one line, whatever the caller asks for.
            Lines = 1;
            // A null fixed length leaves the length open, while MinimumValue and MaximumValue
            // bound the number, by default 0 to Int32.MaxValue.
            FixedLength = fixedLength;
            MaximumValue = maxValue;
            MinimumValue = minValue;
            PrefixProperties = prefixProperties;
            SuffixProperties = suffixProperties;
            Prefix = prefix;
            Suffix = suffix;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DetailDocumentSeriesItemDescriptor"/> class.
        /// </summary>
        /// <param name="descriptor">The <see cref="DetailItemDescriptor"/> to copy.</param>
        public DetailDocumentSeriesItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor.Caption, descriptor.DataMember, -1)
        {
            Name = descriptor.Name;
            Value = descriptor.Value;
            Text = descriptor.Text;
            TextDetached = descriptor.TextDetached;
            Visible = descriptor.Visible;
            Enabled = descriptor.Enabled;
            Mandatory = descriptor.Mandatory;
            ErrorMessage = descriptor.ErrorMessage;
            Description = descriptor.Description;
            ImageName = descriptor.ImageName;
            // Lines is forced back to one, as in the other constructor, instead of copied.
            Lines = 1;
        }

        public int MinimumValue { get; set; }
        public int MaximumValue { get; set; }

        public string Prefix { get; set; }
        public string Suffix { get; set; }

        public int? FixedLength { get; set; }
        public DocumentSeriesPartProperties PrefixProperties { get; set; }
        public DocumentSeriesPartProperties SuffixProperties { get; set; }



        /// <summary>
        /// Key names come from nameof, so renaming a property changes its JSON key, and data saved
        /// under the old key will no longer match a case in OnReadJson.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Base fields are written first, and the seven series fields follow them.
            base.OnWriteJson(writer);
            writer.WritePropertyValue(nameof(FixedLength), FixedLength);
            writer.WritePropertyValue(nameof(MaximumValue), MaximumValue);
            writer.WritePropertyValue(nameof(MinimumValue), MinimumValue);
            writer.WritePropertyValue(nameof(PrefixProperties), PrefixProperties);
            writer.WritePropertyValue(nameof(SuffixProperties), SuffixProperties);
            writer.WritePropertyValue(nameof(Prefix), Prefix);
            writer.WritePropertyValue(nameof(Suffix), Suffix);

        }

        /// <summary>
        /// Each known key is read with a try-read; when that fails, the property keeps its current
        /// value, for example a constructor default, instead of being cleared.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(MinimumValue):
                    int minValue;
                    if (reader.TryReadPropertyValue(out minValue))
                    {
                        MinimumValue = minValue;
                    }
                    break;
                case nameof(MaximumValue):
                    int maxValue;
                    if (reader.TryReadPropertyValue(out maxValue))
                    {
                        MaximumValue = maxValue;
                    }
                    break;
                case nameof(Prefix):
                    string prefix;
                    if (reader.TryReadPropertyValue(out prefix))
                    {
                        Prefix = prefix;
                    }
                    break;
                case nameof(Suffix):
                    string suffix;
                    if (reader.TryReadPropertyValue(out suffix))
                    {
                        Suffix = suffix;
                    }
                    break;
                case nameof(FixedLength):
                    int? length;
                    if (reader.TryReadPropertyValue(out length))
                    {
                        FixedLength = length;
                    }
                    break;
                case nameof(PrefixProperties):
                    DocumentSeriesPartProperties property;
                    if (reader.TryReadPropertyValue(out property))
                    {
                        PrefixProperties = property;
                    }
                    break;
                case nameof(SuffixProperties):
                    // This reuses the local declared in the PrefixProperties case, which is in
                    // scope across the whole switch block, and the out call assigns it before it
                    // is read.
                    if (reader.TryReadPropertyValue(out property))
                    {
                        SuffixProperties = property;
                    }
                    break;
                default:
                    // Any key not handled above goes to the base class, so the fields it owns are
                    // still restored.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
