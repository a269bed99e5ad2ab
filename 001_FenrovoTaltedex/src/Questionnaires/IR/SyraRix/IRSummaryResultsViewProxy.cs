namespace Fenrovo.Taltedex.Questionnaires.IR.SyraRix
{
    using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;
    using Fenrovo.CompactFramework.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// View proxy for the summary of results; the base is given the activity type it stands for.
    /// </summary>
    public class IRSummaryResultsViewProxy : CompactFramework.UI.TabListViewProxy, IIRSummaryResultsView
    {
        public IRSummaryResultsViewProxy() : base(typeof (IRSummaryResultsActivity))
        {
        }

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
