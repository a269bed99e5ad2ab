/*
 * A combo box detail descriptor that also carries a history label and an integer history value. It
 * exposes that value as an object through IDetailHistoryInfo and adds both fields to the JSON its
 * base descriptor writes and reads.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryComboBoxItemDescriptor : DetailComboBoxItemDescriptor, IDetailHistoryInfo
    {
        public DetailHistoryComboBoxItemDescriptor()
        {
        }

        public DetailHistoryComboBoxItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor)
        {
        }

        public DetailHistoryComboBoxItemDescriptor(string caption, string dataMember = null, string valueMember = null, string displayMember = null, IList dataSource = null)
            : base(caption, dataMember, valueMember, displayMember, dataSource)
        {
        }

        public string HistoryLabel
        {
            get;
            set;
        }

        public int HistoryValue
        {
            get;
            set;
        }

        object IDetailHistoryInfo.HistoryValue
        {
            get { return HistoryValue; }
            // Callers using the interface may pass any convertible object: Convert.ToInt32 turns
            // 5L or "5" into 5, turns null into 0, and throws on text that is not a number.
            set { HistoryValue = System.Convert.ToInt32(value); }
        }

        #region Serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // The base properties are written first; the last argument gives null as the label's
            // default and 0 as the value's default.
            writer.WritePropertyValue(nameof(HistoryLabel), HistoryLabel, null);
            writer.WritePropertyValue(nameof(HistoryValue), HistoryValue, 0);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // A property matched here that fails to read is left unset and is not handed to the
            // base reader; names not handled here go to the base.
            switch (currentProperty)
            {
                case nameof(HistoryLabel):
                    if (reader.TryReadPropertyValue(out string stringValue))
                    {
                        HistoryLabel = stringValue;
                        return;
                    }
                    break;
                case nameof(HistoryValue):
                    if (reader.TryReadPropertyValue(out int intValue))
                    {
                        HistoryValue = intValue;
                        return;
                    }
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion // Serialization
    }
}
