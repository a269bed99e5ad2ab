/*
 * Row holder for expression elements. The icon depends on whether the expression targets customers
 * or products. Each row shows the element name, in its color when one is known, and its details,
 * both with search highlighting. A resolver passed to the constructor fills in a missing color
 * when the row is updated. The color is stored on the item, so later updates reuse it.
 */
namespace Fenrovo.Taltedex.Expressions
{
    using System;
    using Android.Runtime;
    using Android.Views;
    using Business.Model;
    using CompactFramework.UI;
    using CompactFramework.UI.Controls;
    using Presenters.Expressions;

    internal class ExpressionElementRowItemHolder : DataListRowItemViewHolder<ExpressionElementRowItem>
    {

        #region Private fields

        private readonly ExpressionType _expressionType;
        /// <summary>
        /// May be null; then items without a color are shown without a call to SetTextColor.
        /// </summary>
        private readonly Func<ExpressionElementRowItem, UXColor> _elementColorResolver;

        #endregion

        public ExpressionElementRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ExpressionElementRowItemHolder(View itemView, ExpressionType expressionType, Func<ExpressionElementRowItem, UXColor> elementColorResolver = null)
            : base(itemView)
        {
            _expressionType = expressionType;
            _elementColorResolver = elementColorResolver;
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            // Any other expression type leaves the icon unchanged.
            switch (_expressionType)
            {
                case ExpressionType.Customers:
                    SetIcon("CustomersPlaceholder");
                    break;
                case ExpressionType.Products:
                    SetIcon("ProductPlaceholder");
                    break;
            }
        }

        protected override void OnUpdate(ExpressionElementRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            // A non-null result is stored on item.Color, so the resolver is not called again for
            // that item.
            if (!item.Color.HasValue && _elementColorResolver != null)
                item.Color = _elementColorResolver(item);
            if (item.Color.HasValue)
                Text1Widget.SetTextColor(item.Color.Value.GetNativeColor());
            Text2Widget.SetHighlightedText(item.Details, highlightedText);
        }
    }
}
