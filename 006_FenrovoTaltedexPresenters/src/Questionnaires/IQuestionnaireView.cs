/*
 * Presentation view contract for navigating the groups and questions of the current questionnaire.
 * It holds history and read-only flags and the selected customer. The current questionnaire is
 * read-only, while its result can be set.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface IQuestionnaireView : IPresentationView
    {
        bool History { get; set; }

        bool ReadOnly { get; set; }

        CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// Nullable, so a tab may have no selected group ID.
        /// </summary>
        int? SelectedGroupOnTab { get; set; }

        int[] TabGroupPathFromRoot { get; set; }

        Questionnaire CurrentQuestionnaire { get; }

        QuestionnaireResult CurrentQuestionnaireResult { get; set; }

        void SetDataTabGroups(IList<GroupRowItem> groups, int? selectedGroupID);

        void SetDataListGroups(GroupRowItem parentGroup, IList<GroupRowItem> groups);

        /// <summary>
        /// Questions are set together with the leaf group row they belong to.
        /// </summary>
        void SetDataListQuestions(GroupRowItem leafGroup, IList<QuestionRowItem> listQuestions);
        
        void HideActions();

        void ClearDataList();

        void RefreshImageTakePhoto(Group group);

        /// <summary>
        /// Takes List rather than IList, so callers must pass a concrete List.
        /// </summary>
        void SetSelectedQuestions(List<QuestionRowItem> selectedQuestions);

        void SetSelectedGroups(List<GroupRowItem> selectedGroups);

        /// <summary>
        /// Only the Taltedex recognition flow is offered here, unlike the questionnaire list screen.
        /// </summary>
        Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo);
    }
}
