/*
 * Binds one PrintDocumentRowItem to a list row. The row shows the item's icon, document type,
 * series, date and status. The Print row action is shown only when the presenter allows Print, or
 * Reprint for a document already printed. The presenter is held through a weak reference, so the
 * holder does not keep it alive.
 */
#region Using Directives

using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Printing;
using static Android.Views.Gravity;
using static Android.Widget.Orientation;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    internal class PrintDocumentRowItemHolder : DataListRowItemViewHolder<PrintDocumentRowItem>
    {
        #region Fields

        /// <summary>
        /// Weak so a row holder does not keep the presenter from being collected, and Presenter
        /// returns null once it is gone.
        /// </summary>
        private readonly WeakReference<PrintDocumentsPresenter> _presenterRef;

        /// <summary>
        /// The action name is shared with PrintDocumentsFragment, which both defines the action and
        /// recognizes it on click by this name.
        /// </summary>
        internal const string ActionPrint = nameof(ActionPrint);

        #endregion

        #region Constructors

        /// <summary>
        /// Runtime constructor for wrapping an existing Java object. It does not set the presenter
        /// reference, so only the other constructor gives a holder a presenter.
        /// </summary>
        public PrintDocumentRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        { }

        public PrintDocumentRowItemHolder(View itemView, PrintDocumentsPresenter presenter) :
            base(itemView)
        {
            _presenterRef = new WeakReference<PrintDocumentsPresenter>(presenter);
        }

        #endregion

        #region Properties

        protected PrintDocumentsPresenter Presenter
        {
            get 
            {
                if (_presenterRef.TryGetTarget(out PrintDocumentsPresenter presenter))
                {
                    return presenter;
                }

                return null;
            }
        }

        #endregion

        #region Methods

        public override void InitializeViews()
        {
            base.InitializeViews();

            InfoPanel.SetVisible(true);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(true);
            // Only two info lines are used, date and status, so the third widget is hidden.
            Info3Widget.SetVisible(false);

            MoveInfoPanelToRightOfTextPanel();
            // Vertical layout stacks the date above the status, to the right of the text.
            InfoPanel.Orientation = Vertical;
        }

        protected override void OnUpdate(PrintDocumentRowItem item, bool isExpanded, string highlightedText)
        {
            var imageName = item.GetSpecificImageDocument();

            // Cleared first so that a reused row does not keep the previous item's icon when this
            // item has no image.
            UIHelper.ClearImageView(IconWidget);
            if (imageName != null)
            {
                IconWidget.SetImageResource(CompactFramework.Localization.ResourceHelper.GetDrawableID(imageName, Android.App.Application.Context, true));
            }
            
            Text2Widget.Text = item.BusinessObject.DocumentType.ToString();
            Text1Widget.Text = item.Series;
            Info1Widget.Text = item.FormattedDate;
            Info2Widget.Text = item.Status;

            // Printed documents are checked against Reprint and others against Print. Both map to
            // the same ActionPrint row action.
            GetRowAction(ActionPrint).Visible = Presenter.CanPerformAction(item.BusinessObject.IsPrinted ? PrintDocumentsAction.Reprint : PrintDocumentsAction.Print, item);
        }

        #endregion
    }
}
