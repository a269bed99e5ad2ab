/*
 * Describes a tab by name, title, image name, position and visibility, with an arbitrary Tag, and
 * writes and reads itself as a JSON object. Index -1 and Visible true are the defaults, and
 * WriteJson passes those values to the writer as the defaults for those properties. ReadJson
 * changes a property only when its value can be read, so missing entries keep their current
 * values.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
    public class TabInfo : IJsonSerializable
    {
        public int Index { get; set; } = -1;

        public bool Visible { get; set; } = true;

        /// <summary>
        /// An instance built this way has a null Name until ReadJson sets it, because the setter is
        /// private.
        /// </summary>
        private TabInfo()
        { }

        public TabInfo(string name, string title, string imageName = null, int index= -1)
        {
            // Only Name is required to be non-empty; Title and ImageName may be null.
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            Name = name;
            Title = title;
            ImageName = imageName;
            Index = index;
        }

        public string Name { get; private set; }

        public string Title { get; set; }

        public string ImageName { get; set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            // Returns null when no title was given.
            return Title;
        }

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();

            writer.WritePropertyValue(nameof(Name), Name);
            writer.WritePropertyValue(nameof(Title), Title);
            writer.WritePropertyValue(nameof(ImageName), ImageName);
            writer.WritePropertyValue(nameof(Index), Index, -1);
            writer.WritePropertyValue(nameof(Visible), Visible, true);

            writer.WritePropertyCustomObject(nameof(Tag), Tag);

            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            // The loop ends at the object's closing token or when the reader runs out of tokens.
            var exitLoop = false;
            string propName = null;
            while (!exitLoop && reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.PropertyName:
                        // The name is remembered here and applied to the next value token that
                        // follows it.
                        propName = reader.Value.ToString();
                        break;
                    case JsonToken.EndObject:
                        exitLoop = true;
                        break;
                    default:
                        // Value tokens that arrive before any property name are skipped; unknown
                        // names fall through the inner switch unread.
                        if (propName == null)
                            break;

                        switch (propName)
                        {
                            case nameof(Name):
                                if (reader.TryReadPropertyValue(out string name))
                                {
                                    this.Name = name;
                                }
                                break;
                            case nameof(Title):
                                if (reader.TryReadPropertyValue(out string title))
                                {
                                    this.Title = title;
                                }
                                break;
                            case nameof(ImageName):
                                if (reader.TryReadPropertyValue(out string imageName))
                                {
                                    this.ImageName = imageName;
                                }
                                break;
                            // For example, a missing or non-integer Index entry leaves Index at -1
                            // or at the constructor's value.
                            case nameof(Index):
                                if (reader.TryReadPropertyValue(out int index))
                                {
                                    this.Index = index;
                                }
                                break;
                            case nameof(Visible):
                                if (reader.TryReadPropertyValue(out bool visible))
                                {
                                    this.Visible = visible;
                                }
                                break;
                            case nameof(Tag):
                                // Tag is read without a type check, so any custom object written
                                // by WriteJson comes back as object.
                                this.Tag = reader.ReadPropertyCustomObject();
                                break;
                        }
                        break;
                }
            }
        }
    }
}
