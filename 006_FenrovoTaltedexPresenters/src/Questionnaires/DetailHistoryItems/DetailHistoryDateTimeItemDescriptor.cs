/*
 * A date-time detail descriptor that also carries a history label and an optional date as its
 * history value. It exposes that value as an object through IDetailHistoryInfo and adds both
 * fields to the JSON of its base descriptor.
 */
using Newtonsoft.Json;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryDateTimeItemDescriptor : DetailDateTimeItemDescriptor, IDetailHistoryInfo
    {
        public DetailHistoryDateTimeItemDescriptor()
        {
        }

        public DetailHistoryDateTimeItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor)
        {
        }

        public DetailHistoryDateTimeItemDescriptor(string caption, string dataMember = null, DateTimePickerStyle pickerStyle = DateTimePickerStyle.Date)
            : base(caption, dataMember, pickerStyle)
        {
        }

        public string HistoryLabel
        {
            get;
            set;
        }

        public DateTime? HistoryValue
        {
            get;
            set;
        }

        object IDetailHistoryInfo.HistoryValue
        {
            get { return HistoryValue; }
            set
            {
                // Null is mapped explicitly because Convert.ToDateTime would turn null into
                // DateTime.MinValue instead of leaving the value empty.
                if (value == null)
                {
                    HistoryValue = null;
                }
                else
                {
                    // A DateTime passes through unchanged and a string is parsed with the current
                    // culture; text that is not a date throws a FormatException.
                    HistoryValue = System.Convert.ToDateTime(value);
                }
            }
        }

        #region Serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue(nameof(HistoryLabel), HistoryLabel, null);
            // Both values are written after the base properties, with null given as the default
            // for each.
            writer.WritePropertyValue(nameof(HistoryValue), HistoryValue, null);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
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
                    // The value is read as a nullable date so the property can also hold no date;
                    // a failed read leaves the property unchanged and is not passed to the base.
                    if (reader.TryReadPropertyValue(out DateTime? nullableDateTimeValue))
                    {
                        HistoryValue = nullableDateTimeValue;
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
