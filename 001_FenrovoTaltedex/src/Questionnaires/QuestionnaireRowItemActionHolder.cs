/*
 * Binds one action row in a questionnaire list, where the string key picks the action: edit,
 * delete, view history or view history control. OnUpdate builds the row's title, description and
 * icon from the key and the row item. It greys the title when the action is unavailable and
 * indents child rows under a category. The two static methods build key-to-row-info maps. The
 * supervisor map adds the history-control action. Every key placed in these maps must have a
 * matching case in OnUpdate, or its row binds with empty text.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionnaireRowItemActionHolder : RowItemActionViewHolder<QuestionnaireRowItem>
    {
        /// <summary>
        /// These keys are shared between the static maps and the switch in OnUpdate; renaming one
        /// requires changing both.
        /// </summary>
        internal const string EditCellKey = "EditQuestionnaire";
        internal const string DeleteCellKey = "DeleteQuestionnaire";
        internal const string ViewHistoryCellKey = "ViewHistory";
        internal const string ViewHistoryControlCellKey = "ViewHistoryControl";

        public QuestionnaireRowItemActionHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public QuestionnaireRowItemActionHolder(View itemView) : base(itemView)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            // Primary colour is only the initial state; every OnUpdate call sets the title to
            // black or grey.
            ActionTextWidget.SetTextColor(UIHelper.PrimaryColor);
        }

        protected override void OnUpdate(QuestionnaireRowItem item, string key)
        {
            // Questionnaires inside a category get a left padding of 60 pixels; categories and
            // uncategorized rows get 0. Both branches set padding because a reused holder would
            // otherwise keep the previous row's indent. The other three sides are preserved.
            if (!item.IsCategoryRowItem && item.ParentCategory != null)
            {
                ItemView.SetPadding(60, ItemView.PaddingTop, ItemView.PaddingRight, ItemView.PaddingBottom);
            }
            else
            {
                ItemView.SetPadding(0, ItemView.PaddingTop, ItemView.PaddingRight,
                    ItemView.PaddingBottom);
            }

            // For a key with no matching case, all three strings stay empty and the row binds as
            // enabled with empty text.
            var actionText = string.Empty;
            var actionDescr = string.Empty;
            var actionIcon = string.Empty;
            // In this method, enabled only chooses the title colour; nothing here blocks the
            // action.
            bool enabled = true;

            switch (key)
            {
                case EditCellKey:
                    actionText = Resources.Questionnaires_EditQuestionnaire;
                    // Category rows act on several questionnaires, so they get the plural
                    // description; single rows get the singular one.
                    if (!item.IsCategoryRowItem)
                    {
                        actionDescr = Resources.Questionnaires_EditQuestionnaireDescription;
                    }
                    else
                    {
                        actionDescr = Resources.Questionnaires_EditQuestionnairesDescription;
                    }

                    actionIcon = "QuestionnaireEdit";
                    break;

                case DeleteCellKey:
                    actionText = Resources.Questionnaires_DeleteQuestionnaire;

                    // When deletion is not allowed, the description gives the first matching
                    // reason. The order is: not completed, synchronized, mandatory, IR pictures,
                    // group photo. If no reason matches, the description stays empty.
                    if (item.CanHaveDeleteOperation())
                    {
                        if (!item.IsCategoryRowItem)
                        {
                            actionDescr = Resources.Questionnaires_DeleteQuestionnaireDescription;
                        }
                        else
                        {
                            actionDescr = Resources.Questionnaires_DeleteQuestionnairesDescription;
                        }
                    }
                    else
                    {
                        enabled = false;
                        if (item.IsCategoryRowItem)
                        {
                          // Category reasons are checked on the whole category: either all results
                          // not completed, or at least one synchronized, mandatory or with a group
                          // photo. The IR-picture check uses the row item's own flag.
                          if (item.Category.IsAllNotCompleted())
                            {
                                actionDescr = Resources.Questionnaires_DeleteReasonAllNotCompleted;

                            }
                         else if(item.Category.IsOneResultSyncronized())
                            {
                                actionDescr = Resources.Questionnaires_DeleteReasonIsOneSyncronized;

                            }
                            
                            else if(item.Category.IsOneMandatory())
                            {
                                actionDescr = Resources.Questionnaires_DeleteReasonIsOneMandatory;

                            }
                            else if (item.HasIrPicturesTaken)
                            {
                                actionDescr = Resources.Questionnaires_DeleteReasonIRPhotoTaken;

                            }
                            else if (item.Category.HasOneResultWithGroupPhotoTaken())
                            {
                                actionDescr = Resources.Questionnaires_DeleteReasonHasOneGroupPhotoTaken;
                            }
                        }
                        else
                        {
                            // Single-row reasons follow the same order.
                            if (item.IsNotCompleted())
                            {
                                // Single-row reasons put the questionnaire's Name into the
                                // message, for example through the not-completed format string.
                                actionDescr = string.Format(Resources.Questionnaires_DeleteReasonNotCompleted, item.Name);
                            }
                            else if (item.IsResultSyncronized())
                            {
                                actionDescr = string.Format(Resources.Questionnaires_DeleteReasonIsSyncronized, item.Name);
                            }
                            else if (item.IsMandatory)
                            {
                                actionDescr = string.Format(Resources.Questionnaires_DeleteReasonIsMandatory, item.Name);
                            }
                            else if (item.HasIrPicturesTaken)
                            {
                                // Unlike the other single-row reasons, the IR-picture message is
                                // used as is, without the item name.
                                actionDescr = Resources.Questionnaires_DeleteReasonIRPhotoTaken;

                            }
                            else if (item.HasResultWithGroupPhotoTaken())
                            {
                                actionDescr = string.Format(Resources.Questionnaires_DeleteReasonHasGroupPhotoTaken, item.Name);
                            }
                        }
                    }

                    actionIcon = "QuestionnaireDelete";

                    break;

                case ViewHistoryCellKey:
                    actionText = Resources.Questionnaires_ViewHistoryQuestionnaire;
                    // The singular or plural description is used only when history exists;
                    // otherwise the row is greyed and a no-history message replaces it.
                    if (item.HasHistory())
                    {
                        if (!item.IsCategoryRowItem)
                        {
                            actionDescr = Resources.Questionnaires_ViewHistoryQuestionnaireDescription;
                        }
                        else
                        {
                            actionDescr = Resources.Questionnaires_ViewHistoryQuestionnairesDescription;
                        }
                    }
                    else
                    {
                        enabled = false;
                        actionDescr = item.IsCategoryRowItem
                            ? Resources.Questionnaires_NoHistoryQuestionnaires
                            : Resources.Questionnaires_NoHistoryQuestionnaire;
                    }

                    actionIcon = "QuestionnaireHistory";

                    break;
                case ViewHistoryControlCellKey:
                    actionText = Resources.Questionnaires_ViewHistoryControl;
                    // Follows the same pattern as view history, using the history-control check
                    // and its own singular and plural texts.
                    if (item.HasHistoryControl())
                    {
                        if (!item.IsCategoryRowItem)
                        {
                            actionDescr = Resources.Questionnaires_ViewHistoryControlDescription;
                        }
                        else
                        {
                            actionDescr = Resources.Questionnaires_ViewHistoryControlDescriptionPlural;
                        }
                    }
                    else
                    {
                        enabled = false;
                        actionDescr = item.IsCategoryRowItem
                            ? Resources.Questionnaires_NoHistoryControlPlural
                            : Resources.Questionnaires_NoHistoryControl;
                    }

                    actionIcon = "QuestionnaireHistoryControl";

                    break;
            }

            // Both texts are set on every bind, including empty strings, so a reused holder never
            // shows the previous row's action.
            ActionTextWidget.Text = actionText;
            ActionDescriptionWidget.Text = actionDescr;
            if (enabled)
            {
                ActionTextWidget.SetTextColor(Color.Black);
            }
            else
            {
                ActionTextWidget.SetTextColor(Color.Gray);
            }

            
              // The icon name is passed even when empty, which happens for a key with no matching
              // case.
              SetActionIcon(actionIcon);
        }

        /// <summary>
        /// Each access builds a new row info. Every action key uses the same action-cell layout and
        /// a factory that wraps the inflated view in this holder.
        /// </summary>
        public static TabularDataRowInfo ActionRowInfo => new TabularDataRowInfo(
            Resource.Layout.form_table_item_actioncell, typeof(QuestionnaireRowItemActionHolder),
            itemView => new QuestionnaireRowItemActionHolder(itemView));

        /// <summary>
        /// Builds the standard three actions. Dictionary.Add throws on a duplicate key, so each key
        /// can appear only once.
        /// </summary>
        public static IDictionary<string, TabularDataRowInfo> GetActionsInfo()
        {
            var rowInfoList = new Dictionary<string, TabularDataRowInfo>();

            rowInfoList.Add(EditCellKey, ActionRowInfo);
            rowInfoList.Add(DeleteCellKey, ActionRowInfo);
            rowInfoList.Add(ViewHistoryCellKey, ActionRowInfo);

            return rowInfoList;
        }

        /// <summary>
        /// The same three actions plus the view-history-control action, whose case in OnUpdate is
        /// reached only through this map.
        /// </summary>
        public static IDictionary<string, TabularDataRowInfo> GetSupervisorActionsInfo()
        {
            var rowInfoList = new Dictionary<string, TabularDataRowInfo>();

            rowInfoList.Add(EditCellKey, ActionRowInfo);
            rowInfoList.Add(DeleteCellKey, ActionRowInfo);
            rowInfoList.Add(ViewHistoryCellKey, ActionRowInfo);
            rowInfoList.Add(ViewHistoryControlCellKey, ActionRowInfo);

            return rowInfoList;
        }
    }
}
