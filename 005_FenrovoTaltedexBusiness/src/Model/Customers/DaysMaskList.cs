/*
 * Holds two dictionaries keyed by the same byte. One maps each key to a Days value and the other
 * to a label. ToString joins the entries that are not None in key order as "label (days)", using
 * GetDaysText, and IsEmpty checks whether every value is Days.None. The type writes and reads
 * itself as a JSON object with "_days" and "_weeks" properties. The copy constructor passes
 * DeepClone results of both dictionaries to the main constructor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class DaysMaskList : IJsonSerializable
    {
        #region fields

        /// <summary>
        /// Every key with a value other than None must also exist in _weeks, or ToString throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<byte, Days> _days;
        private Dictionary<byte, string> _weeks;

        #endregion

        #region ctor

        /// <summary>
        /// Leaves both dictionaries null until ReadJson fills them. _days must be set before
        /// IsEmpty or ToString is used.
        /// </summary>
        private DaysMaskList()
        {

        }

        /// <summary>
        /// Stores the dictionaries that are passed in, not copies, so later changes made by the
        /// caller show through here.
        /// </summary>
        public DaysMaskList(Dictionary<byte, Days> days, Dictionary<byte, string> weeks)
        {
            this._days = days;
            this._weeks = weeks;
        }

        public DaysMaskList(DaysMaskList instance)
            : this(instance.DaysMask.DeepClone(), instance.Weeks.DeepClone())
        {

        }

        #endregion

        #region properties

        public Dictionary<byte, Days> DaysMask
        {
            get
            {
                return _days;
            }
        }

        public Dictionary<byte, string> Weeks
        {
            get
            {
                return _weeks;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Also true when _days has no entries at all, because All returns true for an
                // empty sequence.
                return _days.All(x => x.Value == Days.None);
            }
        }

        #endregion

        #region methods

        public override string ToString()
        {
            var text = new StringBuilder();

            // Skips None values and orders by key. For example, entries 2→A and 1→B give "label1
            // (B text), label2 (A text)", where each label comes from _weeks.
            foreach (var day in _days.Where(x => x.Value != Days.None).OrderBy(x => x.Key))
            {
                text.AppendFormat("{0} ({1}), ", _weeks[day.Key], day.Value.GetDaysText());
            }

            if (text.Length == 0)
            {
                // When nothing is selected, the output is the text for Days.None.
                text.Append(Days.None.GetDaysText());
            }
            else
            {
                // Removes the trailing ", " left by the last entry.
                text.Remove(text.Length - 2, 2);
            }

            return text.ToString();
        }

        #endregion

        #region IJsonSerializable members

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();

            // A null dictionary is left out, and reading that JSON back leaves the matching field
            // null.
            if (_days != null)
            {
                writer.WritePropertyName("_days");
                writer.WriteDictionary<byte, Days>(_days);
            }

            if (_weeks != null)
            {
                writer.WritePropertyName("_weeks");
                writer.WriteDictionary<byte, string>(_weeks);
            }

            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            var endReached = false;
            string currentProperty = null;

            // Tokens that arrive before the first property name are ignored, because
            // currentProperty is still null. Reading stops at the first EndObject token, and
            // unknown property names are not assigned to anything.
            while (!endReached && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    endReached = true;
                    break;
                }
                else if (currentProperty != null)
                {
                    switch (currentProperty)
                    {
                        case "_days":
                            _days = reader.ReadDictionary<byte, Days>();
                            break;
                        case "_weeks":
                            _weeks = reader.ReadDictionary<byte, string>();
                            break;
                    }
                }
            }
        }

        #endregion

    }
}
