/*
 * Base row holder for document detail lines. It hides the second text line and shows the first two
 * info fields. It hides the third info field, passing the phone flag as the second SetVisible
 * argument, and styles the small info widget with white text on a dark color. On non-phone layouts
 * it also places the info panel to the left of the text panel.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System;
    using Android.Content;
    using Android.Graphics;
    using Android.Runtime;
    using Android.Views;
    using CompactFramework.Presentation;
    using Common;
    using CompactFramework.UI;

    internal abstract class DocumentDetailRowItemHolder<R, P> : CustomizableRowItemViewHolder<R, P>
        where R : RowItem<R>
        where P : class, IViewPresenter
    {
        protected DocumentDetailRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected DocumentDetailRowItemHolder(View itemView, P presenter)
            : base(itemView, presenter)
        {
            // Only this constructor sets the separator, so a holder rebuilt through the
            // Java-handle constructor keeps the base value.
            PropertySeparator = " ";
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            Text2Widget.SetVisible(false, true);

            Info1Widget.SetVisible(true, true);
            Info2Widget.SetVisible(true, true);
            Info3Widget.SetVisible(false, IsRenderedOnPhone);
            ConfigureLineNoWidget();

            // The info panel is moved only when not rendered on a phone, after all widget
            // visibility has been set.
            if (!IsRenderedOnPhone)
                AlignInfoPanelToLeftOfTextPanel();
        }

        protected void ConfigureLineNoWidget()
        {
            // Default spacing pads left and right and is also the third argument to SetTextColors;
            // vertical padding stays zero.
            int padding = UIHelper.SpacingDefault;
            InfoSmallWidget.SetPadding(padding, 0, padding, 0);
            InfoSmallWidget.SetTextColors(Color.White, new Color(54, 71, 79), padding);
        }
    }
}
