/*
 * Base row holder for document list rows whose presenter is a documents presenter. When the row
 * asks for more info, it opens that row's document through the presenter. Its menu comes from an
 * action group that subclasses assign. Subclasses call SetStatus to write into the third info
 * field and SetDetailsCount to fill the small info widget.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System;
    using System.Threading.Tasks;
    using Android.Content;
    using Android.Graphics;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using CompactFramework.Presentation;
    using Common;
    using CompactFramework.UI;
    using Presenters.Documents;

    internal abstract class DocumentRowItemHolder<R, P> : CustomizableRowItemViewHolder<R, P>
        where R : RowItem<R>
        where P : class, IDocumentsPresenter
    {
        /// <summary>
        /// Returned as-is by GetMenuActions, so the menu is null until a subclass assigns it.
        /// </summary>
        protected NavigationGroup _documentActions;

        protected DocumentRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected DocumentRowItemHolder(View itemView, P presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            // Skipped when the small icon widget is null.
            IconSmallWidget?.SetImageResource(Resource.Drawable.InfoSmallPlaceholder);
        }

        protected override async Task OnShowMoreInfoAsync(R item)
        {
            await Presenter.ShowDocumentAsync(item);
        }

        protected override NavigationGroup GetMenuActions()
        {
            return _documentActions;
        }

        protected void SetStatus(string text, Color textColor)
        {
            // Status uses the shared document-status label with a value and color chosen by the
            // caller.
            SetInfo(Info3Widget, Properties.Resources.CommonTexts_DocumentStatus, text, textColor);
        }

        protected void SetDetailsCount(string formattedCount)
        {
            // The count arrives already formatted and no formatting happens here.
            InfoSmallWidget.Text = formattedCount;
        }
    }
}
