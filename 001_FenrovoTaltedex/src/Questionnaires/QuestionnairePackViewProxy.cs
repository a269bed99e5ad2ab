/*
 * Holds the state of the questionnaire pack screen and names QuestionnairePackActivity as its view
 * type. Only the properties carry behaviour here: every view method of IQuestionnairePackView is
 * empty. OnWriteJson and OnReadJson round-trip those properties through JSON. Property names
 * written on one side must match the case labels read on the other. Names neither side knows are
 * left to the base class.
 */
using System.Collections.Generic;
using Android.App;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionnairePackViewProxy : PresentationViewProxy, IQuestionnairePackView
    {
        /// <summary>
        /// Passes the activity type to the base class, which ties this proxy to
        /// QuestionnairePackActivity.
        /// </summary>
        public QuestionnairePackViewProxy()
            : base(typeof(QuestionnairePackActivity))
        {
        }

        public bool History { get; set; }
        public IList<QuestionnaireResult> QuestionnaireResultsList { get; set; }
        public bool ReadOnly { get; set; }
        public CustomerRowItem SelectedCustomer { get; set; }

        public string SelectedGroupPackOnTab { get; set; }
        public string SelectedQuestionPackOnTab { get; set; }

        /// <summary>
        /// Written as a JSON string that itself holds a serialized array, not as a native JSON
        /// array; see OnWriteJson and the matching case in OnReadJson.
        /// </summary>
        public string[] TabGroupPackPathFromRoot { get; set; }

        /// <summary>
        /// This method and the other view methods below have empty bodies, so calling them on the
        /// proxy changes no state.
        /// </summary>
        public void ClearDataList()
        {
        }

        public void Refresh()
        {
        }

        public void RefreshActions(QuestionnaireGroupPackRowItem groupPack)
        {
        }

        public void RefreshActions(QuestionPackRowItem questionPack)
        {
        }

        public void RefreshList()
        {
        }

        public void SetDataListQuestionPacks(QuestionnaireGroupPackRowItem groupPack,
            IList<QuestionPackRowItem> listQuestion)
        {
        }

        public void SetDataListQuestions(QuestionPackRowItem questionPack, IList<QuestionRowItem> listQuestion)
        {
        }

        public void SetDataListSubgroups(QuestionnaireGroupPackRowItem groupPack,
            IList<QuestionnaireGroupPackRowItem> list)
        {
        }


        public void SetDataTabGroups(IList<QuestionnaireGroupPackRowItem> listSubgroups, string selectedSubgrup)
        {
        }

        public void SetDataTabQuestions(IList<QuestionPackRowItem> listQuestionPacks, string selectedQuestionPack)
        {
        }

        public void SetHierarchyRootNode(IList<QuestionnaireGroupPackRowItem> listRoot)
        {
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base class writes its own properties first; the properties below are added after
            // them.
            base.OnWriteJson(writer);
            // A null customer or result list is left out entirely, so on reading the property
            // keeps whatever value it already had.
            if (SelectedCustomer != null)
            {
                writer.WritePropertyObject("SelectedCustomer", SelectedCustomer);
            }

            if (QuestionnaireResultsList != null)
            {
                writer.WritePropertyList("QuestionnaireResultsList", QuestionnaireResultsList);
            }

            // Both tab selections are always written, even when null; each call passes null as its
            // third argument, as the booleans below pass false.
            writer.WritePropertyValue("SelectedQuestionPackOnTab", SelectedQuestionPackOnTab, null);
            writer.WritePropertyValue("SelectedGroupPackOnTab", SelectedGroupPackOnTab, null);
            // The array is serialized into a string first, for example { "A", "B" } becomes the
            // text ["A","B"]. A null array becomes the text "null", which reads back as a null
            // array.
            writer.WritePropertyValue("TabGroupPackPathFromRoot", JsonConvert.SerializeObject(TabGroupPackPathFromRoot),
                null);
            writer.WritePropertyValue("History", History, false);
            writer.WritePropertyValue("ReadOnly", ReadOnly, false);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Dispatches on the property name; every label here must equal the name written in
            // OnWriteJson, or that value falls through to the base class.
            switch (currentProperty)
            {
                case "SelectedCustomer":
                    SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
                    break;
                case "QuestionnaireResultsList":
                    QuestionnaireResultsList = reader.ReadList<QuestionnaireResult>();
                    break;
                case "SelectedQuestionPackOnTab":
                    string json1;
                    // The result of the read is not checked, so the property takes whatever value
                    // comes out of the call.
                    reader.TryReadPropertyValue(out json1);
                    SelectedQuestionPackOnTab = json1;
                    break;
                case "SelectedGroupPackOnTab":
                    string json2;
                    reader.TryReadPropertyValue(out json2);
                    SelectedGroupPackOnTab = json2;
                    break;
                case "TabGroupPackPathFromRoot":
                    string json3;
                    reader.TryReadPropertyValue(out json3);
                    // An empty or missing string leaves TabGroupPackPathFromRoot unchanged instead
                    // of deserializing it.
                    if (string.IsNullOrEmpty(json3))
                    {
                        break;
                    }

                    TabGroupPackPathFromRoot = JsonConvert.DeserializeObject<string[]>(json3);
                    break;
                case "History":
                    var blnHistory = false;
                    // If the read fails, History keeps its current value; the local's initial
                    // false is never assigned.
                    if (!reader.TryReadPropertyValue(out blnHistory))
                    {
                        break;
                    }

                    History = blnHistory;
                    break;
                case "ReadOnly":
                    var blnReadOnly = true;
                    // Same as History: a failed read leaves ReadOnly unchanged, so the local's
                    // initial true is only a placeholder for the out argument.
                    if (!reader.TryReadPropertyValue(out blnReadOnly))
                    {
                        break;
                    }

                    ReadOnly = blnReadOnly;
                    break;
                default:
                    // Names not handled here go to the base class, so base-level state survives
                    // the round trip.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        public void SetSelectedQuestions(IList<QuestionRowItem> selectedQuestions)
        {
        }

        public void SetSelectedPackQuestions(IList<QuestionPackRowItem> selectedQuestions)
        {
        }

        public void SetSelectedPackGroups(IList<QuestionnaireGroupPackRowItem> selectedGroups)
        {
        }
    }
}
