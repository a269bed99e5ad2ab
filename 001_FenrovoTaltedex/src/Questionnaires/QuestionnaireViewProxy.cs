/*
 * Carries the state needed to open the questionnaire screen: customer, current result, selected
 * tab group, the tab path from the root, and the history and read-only flags. It writes and reads
 * that state as JSON properties. The IQuestionnaireView display methods do nothing, and the IR
 * picture call returns an already completed null result, so this object only holds and serialises
 * navigation state.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
	public class QuestionnaireViewProxy :
		PresentationViewProxy, IQuestionnaireView
	{
		/// <summary>
		/// Reads through CurrentQuestionnaireResult, which must be set before this is used.
		/// </summary>
		public Questionnaire CurrentQuestionnaire => CurrentQuestionnaireResult.Questionnaire;
		public CustomerRowItem SelectedCustomer { get; set; }
		public QuestionnaireResult CurrentQuestionnaireResult { get; set; }
		public int? SelectedGroupOnTab { get; set; }
		public int[] TabGroupPathFromRoot { get; set; }
		public bool History { get; set; }
		public bool ReadOnly { get; set; }

		public QuestionnaireViewProxy()
			: base(typeof(QuestionnaireActivity))
		{
		}

		public void ClearDataList() { }
		public void HideActions() { }
		public void RefreshImageTakePhoto(Group group) { }
		public void SetDataListGroups(GroupRowItem parentGroup, IList<GroupRowItem> groups) { }
		public void SetDataListQuestions(GroupRowItem leafGroup, IList<QuestionRowItem> listQuestions) { }
		public void SetDataTabGroups(IList<GroupRowItem> groups, int? selectedGroupID) { }

		public Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo)
		{
			// Completes at once with a null session result, without taking pictures.
			return Task.FromResult((IRTaltedexSessionResult)null);
		}

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			// The base writes its own properties first; the default branch of OnReadJson hands
			// those back to the base.
			base.OnWriteJson(writer);

			// A null value or an empty selection is not written, so reading leaves that property
			// at its current value.
			if (SelectedCustomer != null)
			{
				writer.WritePropertyObject("SelectedCustomer", SelectedCustomer);
			}

			if (CurrentQuestionnaireResult != null)
			{
				writer.WritePropertyObject("CurrentQuestionnaireResult", CurrentQuestionnaireResult);
			}

			if (SelectedGroupOnTab.HasValue)
			{
				writer.WritePropertyValue("SelectedGroupOnTab", SelectedGroupOnTab.Value);
			}

			if (TabGroupPathFromRoot != null)
			{
				// The array is stored as a nested JSON string, so [3, 7] is written as the string
				// "[3,7]" and parsed back in OnReadJson.
				writer.WritePropertyValue("TabGroupPathFromRoot", JsonConvert.SerializeObject(TabGroupPathFromRoot));
			}

			// Both flags are always written, even when false.
			writer.WritePropertyValue("History", History);
			writer.WritePropertyValue("ReadOnly", ReadOnly);
		}

		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case "SelectedCustomer":
					SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
					break;

				case "CurrentQuestionnaireResult":
					CurrentQuestionnaireResult = reader.ReadPropertyObject<QuestionnaireResult>();
					break;

				case "SelectedGroupOnTab":
					int? selectedGroupOnTab;
					if (reader.TryReadPropertyValue(out selectedGroupOnTab))
					{
						SelectedGroupOnTab = selectedGroupOnTab;
					}
					// A stored 0 is treated as no selection and reads back as null.
					if (SelectedGroupOnTab == 0)
					{
						SelectedGroupOnTab = null;
					}
					break;

				case "TabGroupPathFromRoot":
					string tabGroupPathFromRoot = null;
					reader.ReadPropertyValue(ref tabGroupPathFromRoot);
					// Parses the nested JSON string written by OnWriteJson back into the int
					// array.
					TabGroupPathFromRoot = JsonConvert.DeserializeObject<int[]>(tabGroupPathFromRoot);
					break;

				case "History":
					bool history;
					if (reader.TryReadPropertyValue(out history))
					{
						History = history;
					}
					break;

				case "ReadOnly":
					bool readOnly = true;
					// If the value cannot be read, ReadOnly keeps its current value.
					if (reader.TryReadPropertyValue(out readOnly))
					{
						ReadOnly = readOnly;
					}
					break;

				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}

		/// <summary>
		/// Does nothing; selection state is not kept by this proxy.
		/// </summary>
		public void SetSelectedQuestions(List<QuestionRowItem> selectedQuestions)
		{
		}
		public void SetSelectedGroups(List<GroupRowItem> selectedGroups)
		{
		}
	}
}
