/*
 * View proxy that opens ReportTotalPresenceActivity and carries the presence questionnaire list
 * through its JSON write and read. The list is stored as a nested JSON string under the property's
 * name. Every other property is passed to the base.
 */
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;
using Android.Content;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.App;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ReportTotalPresenceViewProxy : TabListViewProxy, IReportTotalPresenceView
    {
        public ReportTotalPresenceViewProxy() : base(typeof(ReportTotalPresenceActivity)) { }

        public IList<NamedItem> PresenceQuestionnaireList { get; set; }

        /// <summary>
        /// The presence questionnaires travel with the proxy, so the activity started from its
        /// intent (or created again after its process ended) puts them in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // A null list writes nothing, so reading leaves the property null.
            if (PresenceQuestionnaireList != null)
            {
                writer.WritePropertyValue(nameof(PresenceQuestionnaireList), JsonHelper.SerializeCustomObjectsList(PresenceQuestionnaireList));
            }
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(PresenceQuestionnaireList):
                    // Assigns only when a string value was read.
                    if (reader.TryReadPropertyValue(out string listJson))
                    {
                        PresenceQuestionnaireList = JsonHelper.DeserializeCustomObjectsList<NamedItem>(listJson);
                    }
                    break;
                default:
                    // Unknown properties go to the base so its own state round-trips.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
