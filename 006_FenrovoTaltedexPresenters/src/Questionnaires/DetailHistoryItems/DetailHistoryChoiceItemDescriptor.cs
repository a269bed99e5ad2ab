/*
 * Describes a choice item that links to a list of named options and also carries a labelled
 * earlier answer, held as checked values. It saves and restores that state through the base
 * class's JSON hooks. On write, the base properties go first and then four extra properties. On
 * read, each property name is routed to its own case, and any name not handled here is passed back
 * to the base.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryChoiceItemDescriptor : DetailLinkItemDescriptor, IDetailHistoryInfo
    {
        #region CONSTRUCTORS and INITIALIZER
        public DetailHistoryChoiceItemDescriptor()
        {
        }

        public DetailHistoryChoiceItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor)
        {
        }

        public DetailHistoryChoiceItemDescriptor(string caption, string dataMember = null)
            : base(caption, dataMember)
        {
        }
        #endregion

        public IList<NamedItem> Items { get; set; }

        public string HistoryLabel { get; set; }
        
        public bool MultipleChoices { get; set; }

        public CheckedValues HistoryValue { get; set; }
        
        /// <summary>
        /// Untyped access through IDetailHistoryInfo. The setter uses an "as" cast, so any value
        /// that is not a CheckedValues clears HistoryValue to null instead of throwing.
        /// </summary>
        object IDetailHistoryInfo.HistoryValue { get { return HistoryValue; } set { HistoryValue = value as CheckedValues; } }
        
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // The options list is serialized to JSON text and written as a string value, so
            // OnReadJson has to read it as a string and parse it again. A null list is written as
            // the text "null".
            writer.WritePropertyValue("Items", JsonConvert.SerializeObject(Items));
            writer.WritePropertyValue("MultipleChoices", MultipleChoices, false);
            writer.WritePropertyValue("HistoryLabel", HistoryLabel);
            writer.WritePropertyObject("HistoryValue", HistoryValue);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Cases are matched with nameof, but OnWriteJson writes literal names. Renaming one of
            // these properties would therefore stop earlier saved JSON from being read back.
            switch (currentProperty)
            {
                case nameof(HistoryLabel):
                    // If the read fails, the property keeps whatever value it already had.
                    if (reader.TryReadPropertyValue<string>(out var historyLabel))
                        HistoryLabel = historyLabel;
                    break;
                case nameof(HistoryValue):
                    // A stored object that does not come back as CheckedValues leaves HistoryValue
                    // null.
                    HistoryValue = reader.ReadPropertyCustomObject() as CheckedValues;
                    break;
                case nameof(Items):
                    if (reader.TryReadPropertyValue<string>(out var items))
                        Items = JsonConvert.DeserializeObject<List<NamedItem>>(items);
                    break;
                case nameof(MultipleChoices):
                    if (reader.TryReadPropertyValue<bool>(out var multipleChoices))
                        MultipleChoices = multipleChoices;
                    break;
                // Any property not listed here belongs to the base descriptor and is handled
                // there.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
