/*
 * Describes a numeric detail item that also carries a labelled earlier answer as a nullable
 * decimal. It adds that label and value to the JSON written and read through the base class's
 * hooks. Its untyped interface setter turns any incoming value into a decimal, but keeps null as
 * null.
 */
using System;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryNumericItemDescriptor : DetailNumericItemDescriptor, IDetailHistoryInfo
    {
        #region CONSTRUCTORS and INITIALIZER
        public DetailHistoryNumericItemDescriptor()
        {
        }

        public DetailHistoryNumericItemDescriptor(DetailItemDescriptor descriptor)
            : base(descriptor)
        {
        }

        public DetailHistoryNumericItemDescriptor(string caption, string dataMember = null, int decimalPlaces = 0  )
            : base(caption, dataMember, decimalPlaces)
        {
        }

        #endregion

        public string HistoryLabel { get; set; }

        public decimal? HistoryValue { get; set; }

        /// <summary>
        /// Untyped access through IDetailHistoryInfo, so callers can assign a value of any numeric
        /// type.
        /// </summary>
        object IDetailHistoryInfo.HistoryValue { get { return HistoryValue; } set
            {
                // Null is handled first because Convert.ToDecimal(null) returns 0. Without this
                // check, a missing earlier value would turn into a real zero.
                if (value == null)
                {
                    HistoryValue = null;
                    return;
                }
                else
                {
                    // Convert.ToDecimal turns an int 5 into 5m and parses a string such as "2.5"
                    // using the current culture. A value it cannot convert throws.
                    HistoryValue = Convert.ToDecimal( value );
                }
            } }
        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("HistoryLabel", HistoryLabel);
            // Null is passed through unchanged, and it reads back as a null decimal.
            writer.WritePropertyValue("HistoryValue", HistoryValue);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(HistoryLabel):
                    if (reader.TryReadPropertyValue<string>(out var historyLabel))
                        HistoryLabel = historyLabel;
                    break;
                case nameof(HistoryValue):
                    // A failed read leaves the current HistoryValue unchanged, so an unreadable
                    // entry does not clear it.
                    if (reader.TryReadPropertyValue<decimal?>(out var historyValue))
                        HistoryValue = historyValue;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
