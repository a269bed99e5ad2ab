/*
 * Carries the title, picture context and questionnaire ID lists for the IR pictures view, and
 * names IRPicturesActivity as the activity to start. OnWriteJson and OnReadJson store these values
 * and restore them by property name, passing any other property to ListViewProxy. The ID lists are
 * written only when non-null and read back as List<int>.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using Android.App;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Pictures
{
    public class IRPicturesViewProxy : ListViewProxy, IIRPicturesView
    {
        public IRPicturesViewProxy() 
            : base(typeof(IRPicturesActivity))
        {
        }

        public IRPictureContextInfo PictureContextInfo { get; set; }
        
        public IList<int> IRQuestionnaireIDs { get; set; }

        public IList<int> SelectedQuestionnaireIDs { get; set; }

        /// <summary>
        /// The context and the questionnaire IDs travel with the proxy, so the activity started
        /// from its intent (or created again after its process ended) gets them back for its
        /// fragment arguments. The ID lists are nested JSON strings, as the context writes its own.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base writes its own properties before this proxy adds its values.
            base.OnWriteJson(writer);

            // The names written here are the case labels OnReadJson switches on. nameof keeps them
            // in step for the properties, but "Title" is a literal on both sides.
            writer.WritePropertyValue("Title", Title);
            writer.WritePropertyObject(nameof(PictureContextInfo), PictureContextInfo);
            // A null list writes nothing and stays unset on reading. An empty list is written as
            // [] and read back empty, and the activity then leaves it out of the arguments.
            if (IRQuestionnaireIDs != null)
            {
                writer.WritePropertyValue(nameof(IRQuestionnaireIDs), JsonConvert.SerializeObject(IRQuestionnaireIDs));
            }
            if (SelectedQuestionnaireIDs != null)
            {
                writer.WritePropertyValue(nameof(SelectedQuestionnaireIDs), JsonConvert.SerializeObject(SelectedQuestionnaireIDs));
            }
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Title":
                    // If no string value can be read, Title keeps its current value.
                    if (reader.TryReadPropertyValue(out string title))
                    {
                        Title = title;
                    }
                    break;
                case nameof(PictureContextInfo):
                    // Read as the concrete IRPictureContextInfo type, which is the property's
                    // declared type.
                    PictureContextInfo = reader.ReadPropertyObject<IRPictureContextInfo>();
                    break;
                case nameof(IRQuestionnaireIDs):
                    if (reader.TryReadPropertyValue(out string irIDs))
                    {
                        // The nested string is parsed a second time, so "[3,7]" becomes a
                        // List<int> holding 3 and 7.
                        IRQuestionnaireIDs = JsonConvert.DeserializeObject<List<int>>(irIDs);
                    }
                    break;
                case nameof(SelectedQuestionnaireIDs):
                    if (reader.TryReadPropertyValue(out string selectedIDs))
                    {
                        SelectedQuestionnaireIDs = JsonConvert.DeserializeObject<List<int>>(selectedIDs);
                    }
                    break;
                default:
                    // Any property not named above belongs to the base proxy.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
