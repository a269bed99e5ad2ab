/*
 * Presentation view contract that browses questionnaire results as a hierarchy of group packs,
 * question packs and questions. It also holds history and read-only flags and the selected
 * customer. The presenter feeds it data through the SetData methods for tabs and lists, marks
 * selections through the SetSelected methods, and calls the Refresh methods to redraw.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface IQuestionnairePackView : IPresentationView
    {
        IList<QuestionnaireResult> QuestionnaireResultsList { get; set; }

        bool History { get; set; }

        bool ReadOnly { get; set; }

        CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// Selected group packs and question packs on tabs are identified by string keys, unlike
        /// the int IDs used by IQuestionnaireView.
        /// </summary>
        string SelectedGroupPackOnTab { get; set; }

        string SelectedQuestionPackOnTab { get; set; }

        /// <summary>
        /// Devuelve el path de ids de los grupos padre para la lista actual
        /// </summary>
        /// <remarks>
        /// Desde la raiz a la lista actual
        /// </remarks>
        string[] TabGroupPackPathFromRoot { get; set; }

        void SetHierarchyRootNode(IList<QuestionnaireGroupPackRowItem> listRoot);

        /// <summary>
        /// Tab setters take the list and the key of the item to select.
        /// </summary>
        void SetDataTabGroups(IList<QuestionnaireGroupPackRowItem> listSubgroups, string selectedSubgrup);

        void SetDataTabQuestions(IList<QuestionPackRowItem> listQuestionPacks, string selectedQuestionPack);

        void SetDataListQuestions(QuestionPackRowItem questionPack, IList<QuestionRowItem> listQuestion);

        void SetDataListQuestionPacks(QuestionnaireGroupPackRowItem groupPack, IList<QuestionPackRowItem> listQuestion);

        void SetDataListSubgroups(QuestionnaireGroupPackRowItem groupPack, IList<QuestionnaireGroupPackRowItem> list);

        void SetSelectedQuestions(IList<QuestionRowItem> selectedQuestions);

        void SetSelectedPackQuestions(IList<QuestionPackRowItem> selectedQuestions);

        void SetSelectedPackGroups(IList<QuestionnaireGroupPackRowItem> selectedGroups);

        /// <summary>
        /// Refresca la vista
        /// </summary>
        void Refresh();

        /// <summary>
        /// Refresca el listado rowitem's de la vista
        /// </summary>
        void RefreshList();

        /// <summary>
        /// Overloaded: the action refresh takes either a question pack or a group pack row.
        /// </summary>
        void RefreshActions(QuestionPackRowItem questionPack);

        void RefreshActions(QuestionnaireGroupPackRowItem groupPack);

        void ClearDataList();
    }
}
