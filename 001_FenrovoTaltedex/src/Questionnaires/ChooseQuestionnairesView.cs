/*
 * Lets the user tick several questionnaires in a dialog-themed list, with the presenter deciding
 * whether each tick stands. The activity hosts the fragment, and the fragment sets up a
 * multi-select list with one row layout. Each row holder binds a QuestionnaireRowItem and sets its
 * checkbox from the business object's IsActive flag. When a checkbox changes, the holder asks the
 * presenter's ManageSelection and, on refusal, clears the item and redraws the row. The view proxy
 * names the activity type so the presentation layer can open this screen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using ActionBar = Android.Support.V7.App.ActionBar;
using Configuration = Android.Content.Res.Configuration;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ChooseQuestionnairesActivity : FragmentActivity<ChooseQuestionnairesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Any ChooseQuestionnairesViewProxy gets an empty Bundle, because the fragment reads
            // nothing from its arguments; any other proxy gets null.
            if(viewProxy is ChooseQuestionnairesViewProxy proxy) {
                return new Bundle();
            }

            return null;
        }
    }

    public class ChooseQuestionnairesFragment : ListFragment<ChooseQuestionnairesPresenter>, IChooseQuestionnairesView
    {
        public ChooseQuestionnairesFragment()
        {
            // Closing through the close button reports Cancel as the view result.
            this.CloseButtonDefaultViewResult = ViewResult.Cancel;
        }

        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            this.SelectionMode = SelectionMode.Multiple;

            this.ListView.FooterVisible = true;
            this.ListView.HasDividers = true;
            this.ListView.HeaderVisible = true;
            // Tapping a row does not change its selection, so selection changes come through each
            // row's checkbox and HandleSelectionChangedAsync.
            this.ListView.AllowRowClickSelection = false;
            this.ListView.HeaderText = Properties.Resources.Questionnaires_ChooseQuestionnairesForIR;
            this.ListView.Header.TextAlignment = TextAlignment.TextStart;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is a single row type, and the factory hands the fragment's presenter to every
            // holder it creates.
            return new[] {
                    new TabularDataRowInfo(Resource.Layout.ChooseQuestionnaireRowItemView, typeof(ChooseQuestionnaireRowItemHolder), (itemView) => new ChooseQuestionnaireRowItemHolder(itemView, this.Presenter))
                };
        }
    }

    public class ChooseQuestionnairesViewProxy : ListViewProxy, IChooseQuestionnairesView
    {
        public ChooseQuestionnairesViewProxy() : base(typeof(ChooseQuestionnairesActivity))
        {

        }
    }

    internal class ChooseQuestionnaireRowItemHolder : DataListRowItemViewHolder<QuestionnaireRowItem>
    {
        /// <summary>
        /// Held weakly so list rows don't keep the presenter alive; Presenter yields null once the
        /// presenter has been collected.
        /// </summary>
        private readonly WeakReference<ChooseQuestionnairesPresenter> _presenterRef;

        public ChooseQuestionnaireRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ChooseQuestionnaireRowItemHolder(View itemView, ChooseQuestionnairesPresenter presenter) : base(itemView)
        {
            this._presenterRef = new WeakReference<ChooseQuestionnairesPresenter>(presenter);
        }

        protected ChooseQuestionnairesPresenter Presenter
        {
            get
            {
                return this._presenterRef.TryGetTarget(out var presenter) ? presenter : null;
            }
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            // On non-phone layouts the checkbox is placed on the left edge of the row.
            if (!this.IsRenderedOnPhone)
            {
                this.MoveCheckBoxToParentLeft();
            }
        }

        protected override void OnUpdate(QuestionnaireRowItem item, bool isExpanded, string highlightedText)
        {
            this.Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // The initial checked state comes from the business object's IsActive, not from
            // item.Selected.
            base.UpdateSelection(item, item.BusinessObject.IsActive);
        }

        protected override async Task HandleSelectionChangedAsync()
        {
            await base.HandleSelectionChangedAsync();

            if (this.BindedItem is QuestionnaireRowItem item)
            {
                var isChecked = item.Selected;
                // The presenter is asked about the item's current Selected value and returns
                // whether that state is allowed.
                var checkResult = this.Presenter.ManageSelection(item, isChecked);

                if (!checkResult)
                {
                    // On refusal the item is set to unselected and the checkbox view is redrawn
                    // to match.
                    item.Selected = checkResult;
                    base.UpdateSelection(item, item.Selected);
                }
                else
                {
                    base.UpdateSelection(item, item.Selected);
                }
            }
        }
    }
}
