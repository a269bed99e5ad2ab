/*
 * View proxy that opens SummaryPhotoPresenceActivity. Its JSON write and read carry the
 * questionnaire results as a nested JSON string and the selected customer as a JSON object. Every
 * other property is passed to the base.
 */
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;
using Android.Content;
using Fenrovo.CompactFramework.UI;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.CompactFramework.Presentation;
using Android.App;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class SummaryPhotoPresenceViewProxy : TabListViewProxy, ISummaryPhotoPresenceView
    {
        public SummaryPhotoPresenceViewProxy() : base(typeof(SummaryPhotoPresenceActivity)) { }

        public IList<QuestionnaireResult> QuestionnaireResultList { get; set; }

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// The results and the customer travel with the proxy, so the activity started from its
        /// intent (or created again after its process ended) puts them in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // A null list writes nothing, so reading leaves the property null.
            if (QuestionnaireResultList != null)
            {
                writer.WritePropertyValue(nameof(QuestionnaireResultList), JsonHelper.SerializeCustomObjectsList(QuestionnaireResultList));
            }
            // Written on every call, unlike the list, which is skipped when null.
            writer.WritePropertyObject(nameof(SelectedCustomer), SelectedCustomer);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(QuestionnaireResultList):
                    // Assigns only when a string value was read.
                    if (reader.TryReadPropertyValue(out string listJson))
                    {
                        QuestionnaireResultList = JsonHelper.DeserializeCustomObjectsList<QuestionnaireResult>(listJson);
                    }
                    break;
                case nameof(SelectedCustomer):
                    // Read back as a CustomerRowItem object, matching the object written above.
                    SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
                    break;
                default:
                    // Unknown properties go to the base so its own state round-trips.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
