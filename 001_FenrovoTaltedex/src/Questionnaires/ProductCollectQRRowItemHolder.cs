/*
 * Renders one product row of the QR collect list: its image, highlighted name, optional code with
 * status icons, and a one-line summary of the answers already given. OnUpdate builds icon tokens
 * from the focus, recommendation and mandatory-question state. It shows the info panel only when
 * at least one product result holds a response that is neither empty nor deleted. SetResultInfo
 * writes that summary as spannable text, colouring question names with the disabled colour and
 * answers with the normal text colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ProductCollectQRRowItemHolder : DataListRowItemViewHolder<ProductCollectQRInfoRowItem>
    {
        /// <summary>
        /// Held weakly so rows don't keep the presenter alive.
        /// </summary>
        private readonly WeakReference<ProductsCollectQRPresenter> _presenterRef;

        public ProductCollectQRRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ProductCollectQRRowItemHolder(View itemView, ProductsCollectQRPresenter presenter) : base(itemView)
        {
            this._presenterRef = new WeakReference<ProductsCollectQRPresenter>(presenter);
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            // Starts with the panel and the first info line shown and the other two hidden;
            // OnUpdate may hide the panel again for each item.
            this.InfoPanel.SetVisible(true);
            this.Info1Widget.SetVisible(true);
            this.Info2Widget.SetVisible(false);
            this.Info3Widget.SetVisible(false);
        }

        protected override void OnUpdate(ProductCollectQRInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // Product icon
            this.SetIcon(item.ImagePath, Resource.Drawable.ImageProdDefault, 1f);

            // Product name
            this.Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // Product code
            var codeText = !string.IsNullOrEmpty(item.Code) ? UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.Code, " ", highlightedText) : null;
            
            // Adding icons
            var iconTokens = new List<string>();

            // The code label is null when the item has no code, which leaves only the icons on the
            // second line; tokens are added in the order focus, recommended, mandatory.
            if(item.IsFocus) iconTokens.Add("ProductInfoFocus");
            if (item.IsRecommended) iconTokens.Add("ProductInfoRecommended");
            // The mandatory icon appears only when the product has at least one mandatory
            // question, and it switches to the completed variant once all of them are answered.
            if (item.HasOneMandatoryQuestion)
            {
                if (item.IsCompletedAllMandatoryQuestions())
                    iconTokens.Add("ProductInfoMandatoryCompleted");
                else
                    iconTokens.Add("ProductInfoMandatory");
            }

            this.Text2Widget.SetText(codeText, TextHelper.BuildIconsText(iconTokens.ToArray()), true);

            // Rows whose results are all empty or deleted hide the info panel entirely.
            if (item.ProductResults.Any(p => !p.IsResponseEmptyOrDeleted()))
            {
                // This produce has some info about his changes
                this.InfoPanel.SetVisible(true);
                this.Info1Widget.SetVisible(true);
                SetResultInfo(this.Info1Widget, item);
            }
            else
            {
                this.InfoPanel.SetVisible(false);
                this.Info1Widget.SetVisible(false);
            }
        }

        private void SetResultInfo(TextView viewText, ProductCollectQRInfoRowItem item)
        {
            using (var formattedText = new SpannableStringBuilder())
            {
                var spans = new List<ForegroundColorSpan>();

                try
                {
                    var start = 0;
                    var end = 0;

                    // Once the panel is shown, every result is listed, including empty or deleted
                    // ones.
                    foreach (var productResult in item.ProductResults)
                    {
                        // start is taken before the separator, so the disabled-colour span covers
                        // the "; " as well as the name.
                        start = formattedText.Length();
                        // end is still zero on the first pass, so no separator comes before the
                        // first entry.
                        if (end > 0)
                        {
                            // Semicolon
                            formattedText.Append("; ");
                        }

                        // Append text item name
                        formattedText.Append(productResult.ProductInfoResult.QuestionProductInfo.Name.FormatLabelText());

                        end = formattedText.Length();

                        // Colorspan disabled color
                        var span = new ForegroundColorSpan(UIHelper.TextColorDisabled);
                        spans.Add(span);
                        formattedText.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);

                        // Append response
                        var response = productResult.GetDisplayResponse();

                        // Answers are shortened only when several results share the line: a
                        // 40-character answer becomes its first 32 characters plus "...", 35
                        // characters in all, while a lone result keeps its full text.
                        if (response.Length > 32 && item.ProductResults.Count > 1)
                        {
                            response = response.Substring(0, 32) + "...";
                        }

                        // Colorspan text color
                        span = new ForegroundColorSpan(UIHelper.TextColor);
                        spans.Add(span);
                        formattedText.Append(response, span, SpanTypes.ExclusiveExclusive);
                    }

                    viewText.SetText(formattedText, TextView.BufferType.Spannable);
                }
                finally
                {
                    // The spans are Java peer objects; disposing them after SetText releases their
                    // managed wrappers.
                    foreach (var spanItem in spans)
                    {
                        spanItem.Dispose();
                    }
                    spans.Clear();
                }
            }
        }
    }
}
