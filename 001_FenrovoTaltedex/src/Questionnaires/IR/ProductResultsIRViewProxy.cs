#if DROID
#else
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.UI.Controls;
#endif
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ProductResultsIRViewProxy : TabListViewProxy, IProductResultsIRView
    {
        public ProductResultsIRViewProxy()
            : base(typeof(ProductResultsIRActivity))
        { }

        public int[] IRQuestionnaires { get; set; }

        /// <summary>
        /// The recognition questionnaires travel with the proxy, so the activity started from its
        /// intent (or created again after its process ended) puts them in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue(nameof(IRQuestionnaires), JsonConvert.SerializeObject(IRQuestionnaires), null);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(IRQuestionnaires):
                    if (reader.TryReadPropertyValue(out string iRQuestionnairesJson) && !string.IsNullOrEmpty(iRQuestionnairesJson))
                    {
                        IRQuestionnaires = JsonConvert.DeserializeObject<int[]>(iRQuestionnairesJson);
                    }
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
