/*
 * Carries the share-of-shelf screen's result, questionnaire and attribute ids to
 * ShareOfShelfActivity, and serializes them to JSON together with the base proxy state.
 * OnWriteJson writes each id under its property name and OnReadJson matches the same names when
 * reading back. Because both sides use nameof, renaming a property changes its key for writing and
 * reading at once.
 */
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ShareOfShelfViewProxy : TabListViewProxy, IShareOfShelfView
    {
        public ShareOfShelfViewProxy()
            : base(typeof(ShareOfShelfActivity))
        { }

        public int QuestionnaireResultID { get; set; }

        public int QuestionnaireID { get; set; }

        public int ValueAttributeID { get; set; }

        public int ReportAttributeID { get; set; }

        /// <summary>
        /// The result, questionnaire and attribute IDs travel with the proxy, so the activity
        /// started from its intent (or created again after its process ended) puts them in its
        /// fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Base state is written as well, so a proxy read back keeps both the base fields and
            // these ids.
            base.OnWriteJson(writer);

            writer.WritePropertyValue(nameof(QuestionnaireResultID), QuestionnaireResultID);
            writer.WritePropertyValue(nameof(QuestionnaireID), QuestionnaireID);
            writer.WritePropertyValue(nameof(ValueAttributeID), ValueAttributeID);
            writer.WritePropertyValue(nameof(ReportAttributeID), ReportAttributeID);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Each id is set only when its value reads as an int; otherwise it keeps its prior
            // value, which is 0 on a new proxy. Names not handled here go to the base, so its own
            // properties are still restored.
            switch (currentProperty)
            {
                case nameof(QuestionnaireResultID):
                    if (reader.TryReadPropertyValue(out int questionnaireResultID))
                    {
                        QuestionnaireResultID = questionnaireResultID;
                    }
                    break;
                case nameof(QuestionnaireID):
                    if (reader.TryReadPropertyValue(out int questionnaireID))
                    {
                        QuestionnaireID = questionnaireID;
                    }
                    break;
                case nameof(ValueAttributeID):
                    if (reader.TryReadPropertyValue(out int valueAttributeID))
                    {
                        ValueAttributeID = valueAttributeID;
                    }
                    break;
                case nameof(ReportAttributeID):
                    if (reader.TryReadPropertyValue(out int reportAttributeID))
                    {
                        ReportAttributeID = reportAttributeID;
                    }
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
