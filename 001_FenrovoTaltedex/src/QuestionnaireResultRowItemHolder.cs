/*
 * Renders one questionnaire result row for QuestionnairesPresenter. Setup hides the options
 * button, properties panel and third info line and aligns the more button and info panel. Each
 * update shows customer, result date, questionnaire name and, when present, who completed it. The
 * display-property and menu-action overrides return empty values, null or a completed task.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using NavigationAction = Fenrovo.CompactFramework.Presentation.NavigationAction;

namespace Fenrovo.Taltedex
{
    internal class QuestionnaireResultRowItemHolder : DocumentRowItemHolder<QuestionnaireResultRowItem, QuestionnairesPresenter>
    {
        #region Constructor

        #region QuestionnaireResultRowItemHolder
        public QuestionnaireResultRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        #endregion

        #region QuestionnaireResultRowItemHolder
        public QuestionnaireResultRowItemHolder(View itemView, QuestionnairesPresenter presenter) : base(itemView, presenter) { }
        #endregion

        #region InitializeViews
        /// <summary>
        /// Info2 starts visible, but OnUpdate sets its visibility per item from the employee name.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            ButtonOptionsWidget.SetVisible(false);
            SetPropertiesPanelVisible(false);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(true);
            Info3Widget.SetVisible(false);
            AlignButtonMoreToBottomOfInfoPanel();
            AlignInfoPanelToLeftOfTextPanel();
        }
        #endregion

        #endregion

        #region Methods

        #region GetDisplayPropertyInfo
        /// <summary>
        /// Returns empty description and info in black for every data member;
        /// ProvideDisplayProperties returns null and the properties panel is hidden in
        /// InitializeViews.
        /// </summary>
        protected override (string, string, Color) GetDisplayPropertyInfo(QuestionnaireResultRowItem item, string dataMember)
        {
            var description = string.Empty;
            var info = string.Empty;
            var infoColor = Color.Black;
            return (description, info, infoColor);
        }
        #endregion

        #region OnPerformMenuAction
        /// <summary>
        /// Completes at once without acting on the menu action.
        /// </summary>
        protected override System.Threading.Tasks.Task OnPerformMenuActionAsync(NavigationAction action, QuestionnaireResultRowItem item)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion

        #region OnUpdate
        protected override void OnUpdate(QuestionnaireResultRowItem item, bool isExpanded, string highlightedText)
        {
            IconWidget.SetImageResource(Resource.Drawable.SurveyAnswerPlaceHolder);

            // Set on every update so a reused holder does not keep the previous item's
            // synchronized marker.
            IconSmallWidget.SetVisible(item.IsSynchronized);

            Text1Widget.Text = item.CustomerName;
            Text2Widget.Text = item.ResultDateFormat;

            SetInfo(Info1Widget, Fenrovo.Taltedex.Properties.Resources.Questionnaires_Questionnaire, item.QuestionnaireName, UIHelper.PrimaryColor);
            var employeeName = item.EmployeeName;
            // Hidden when the name is null or empty, e.g. a result with no employee name shows
            // only the questionnaire line; otherwise labelled with the completed-by text in the
            // primary color.
            Info2Widget.SetVisible(!string.IsNullOrEmpty(employeeName));
            if (!string.IsNullOrEmpty(employeeName))
                SetInfo(Info2Widget, Fenrovo.Taltedex.Properties.Resources.Questionnaires_CompletedBy, employeeName, UIHelper.PrimaryColor);
        }
        #endregion

        #region ProvideDisplayProperties
        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }
        #endregion

        #endregion
    }
}
