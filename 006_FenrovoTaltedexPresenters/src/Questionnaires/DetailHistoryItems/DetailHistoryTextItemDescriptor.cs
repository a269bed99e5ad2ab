/*
 * Describes a text detail item that also carries a labelled earlier answer as a string. It adds
 * that label and value to the JSON written and read through the base class's hooks. Its untyped
 * interface setter converts any incoming value to a string, but keeps null as null.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryTextItemDescriptor : DetailTextItemDescriptor, IDetailHistoryInfo
    {
        #region CONSTRUCTORS and INITIALIZER
        public DetailHistoryTextItemDescriptor()
        {
        }

        public DetailHistoryTextItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor)
        {
        }

        public DetailHistoryTextItemDescriptor(string caption, string dataMember = null, int maxLength = 0)
            : base(caption, dataMember, maxLength)
        {
        }
        #endregion

        public string HistoryLabel { get; set; }

        public string HistoryValue { get; set; }

        /// <summary>
        /// Untyped access through IDetailHistoryInfo, so values that are not strings can also be
        /// assigned.
        /// </summary>
        object IDetailHistoryInfo.HistoryValue { get { return HistoryValue; } set
            {
                // Null is handled first because Convert.ToString on a null object returns an empty
                // string. Without this check, "no earlier value" and "empty earlier value" would
                // look the same.
                if(value == null)
                {
                    HistoryValue = null;
                    return;
                }
                else
                {
                    // Non-string values become their string form. For example, 42 becomes "42",
                    // formatted using the current culture.
                    HistoryValue = Convert.ToString(value);
                }
            } }
        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("HistoryLabel", HistoryLabel);
            writer.WritePropertyValue("HistoryValue", HistoryValue);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            // The case names come from nameof and must match the literals written in OnWriteJson.
            // Anything else goes to the base.
            switch (currentProperty)
            {
                case nameof(HistoryLabel):
                    if (reader.TryReadPropertyValue<string>(out var historyLabel))
                        HistoryLabel = historyLabel;
                    break;
                case nameof(HistoryValue):
                    // If the read fails, HistoryValue keeps its prior value.
                    if (reader.TryReadPropertyValue<string>(out var historyValue))
                        HistoryValue = historyValue;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
