using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Row of the totals list: the report category with its captions and values, one per line.
    /// The more button opens the category's details through the presenter.
    /// </summary>
    internal class ReportRowItemHolder : DocumentRowItemHolder<ReportCategoryInfoRowItem, TotalsPresenter>
    {
        public ReportRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ReportRowItemHolder(View itemView, TotalsPresenter presenter)
            : base(itemView, presenter)
        {
        }

        /// <summary>
        /// A category carries a varying number of values, so they go into the second text line
        /// instead of the fixed properties panel.
        /// </summary>
        protected override IList<string> ProvideDisplayProperties()
        {
            return new string[0];
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(ReportCategoryInfoRowItem item, string dataMember)
        {
            return (null, null, UIHelper.TextColor);
        }

        protected override void OnUpdate(ReportCategoryInfoRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            var lines = new List<string>();
            var properties = item.ProvideDisplayProperties();
            if (properties != null)
            {
                for (var i = 0; i < properties.Count; i++)
                {
                    lines.Add(item.GetValueCaption(i) + ": " + item.GetFormattedValue(i));
                }
            }
            Text2Widget.Text = string.Join(Environment.NewLine, lines);

            _documentActions = Presenter?.ProvideDocumentActions(item);
            ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0, true);
        }
    }
}
