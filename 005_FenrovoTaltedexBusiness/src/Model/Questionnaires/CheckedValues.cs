/*
 * Stores a set of selected button values together with a display text and reads and writes both as
 * a JSON object with the keys "Checked" and "DisplayText". Each value is run through JsonConvert
 * on its own: WriteJson writes the output of JsonConvert.SerializeObject for each value, and
 * ReadJson parses the text it reads back with JsonConvert.DeserializeObject. Equality and the hash
 * code depend only on the Checked array. ToString returns the display text.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// Ergbis eines Antwort-Assistenten bzw. Heat-Map für taltedex
    /// </summary>
    public class CheckedValues : IJsonSerializable
    {
        public CheckedValues()
        {
            // An empty array rather than null, so Equals and GetHashCode can read Length on a
            // default instance.
            Checked = new int[0];
            DisplayText = string.Empty;
        }

        public CheckedValues(int[] checkedValues, string displayText)
        {
            // Sorts the caller's array in place and then stores that same array. Because Equals
            // compares element by element, sorting makes construction order irrelevant: {3, 1} and
            // {1, 3} both end up as {1, 3} and compare equal.
            Array.Sort(checkedValues);

            Checked = checkedValues;
            DisplayText = displayText;
        }



        /// <summary>
        /// Array mit den selektierten Schaltflächen
        /// </summary>
        public int[] Checked { get; private set; }


        /// <summary>
        /// Anzeigetext z.B. für die Customer-Browser
        /// </summary>
        public string DisplayText { get; private set; }

        #region [ IJsonSerializable ]

        /// <summary>
        /// Reads tokens until the first EndObject. A PropertyName token only records the current
        /// key. Tokens before any key are skipped, and so are keys other than the two known ones.
        /// For each known key, the text from TryReadPropertyValue is parsed again with JsonConvert,
        /// mirroring the double encoding in WriteJson.
        /// </summary>
        public void ReadJson(JsonTextReader reader)
        {
            String jsonString = null;
            bool objectClosed = false;
            string currentProperty = null;
            while (!objectClosed && reader.Read())
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                    continue;
                }

                if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject)
                {
                    objectClosed = true;
                    continue;
                }

                if (currentProperty == null)
                    continue;

                switch (currentProperty)
                {
                    case "Checked":
                        if (reader.TryReadPropertyValue(out jsonString))
                            Checked = JsonConvert.DeserializeObject<int[]>(jsonString);
                        break;
                    case "DisplayText":
                        string text;
                        if (reader.TryReadPropertyValue(out text))
                            DisplayText = JsonConvert.DeserializeObject<string>(text);
                        break;
                }
            }
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyValue("Checked", JsonConvert.SerializeObject(Checked), null);
            writer.WritePropertyValue("DisplayText", JsonConvert.SerializeObject(DisplayText), null);
            writer.WriteEndObject();
        }
        #endregion [ IJsonSerializable ]

        #region [ Object Members ]
        public override string ToString()
        {
            return DisplayText;
        }

        /// <summary>
        /// DisplayText is ignored here, so two instances with the same checked values but different
        /// texts are equal. The length check lets arrays of different sizes return false before
        /// SequenceEqual runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            CheckedValues other = obj as CheckedValues;
            if (this == null)
                return other == null;
            if (other == null)
                return false;
            if (other.Checked.Length != Checked.Length)
                return false;
            return Checked.SequenceEqual(other.Checked);
        }
        public override int GetHashCode()
        {
            // Combines the array length with a hash of the array contents, which matches the
            // Checked-only comparison in Equals.
            return HashHelper.GetHashCode(Checked.Length, HashHelper.GetHashCode(Checked));
        }
        #endregion [ Object Members ]
    }
}
