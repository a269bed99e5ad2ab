/*
 * Footer view that shows document totals. It inflates its layout into itself and keeps the three
 * text views it fills. SetTotals writes the counter, total value and total weight, and hides the
 * footer when there are no documents. On phones each label and value sit on separate lines;
 * elsewhere they share one line.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System;
    using Android.Content;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using CompactFramework.Runtime;
    using CompactFramework.UI;
    using CompactFramework.Utils;

    public class DocumentsOperationFooter : LinearLayout
    {
        #region Private fields

        private TextView _lblCounter;
        private TextView _lblTotalValue;
        private TextView _lblTotalWeight;
        #endregion

        protected DocumentsOperationFooter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DocumentsOperationFooter(Context context) : this(context, null)
        {
        }

        public DocumentsOperationFooter(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DocumentsOperationFooter(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>
        /// The shorter constructors chain here. The layout is inflated with attachToRoot true, so
        /// its children become this view's children before FindViewById looks them up.
        /// </summary>
        public DocumentsOperationFooter(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.DocumentsOperationFooterLayout, this, true);
            Orientation = Android.Widget.Orientation.Vertical;
            // The placeholder ids are not in order: placeholder 3 holds the value and placeholder
            // 2 holds the weight.
            _lblCounter = FindViewById<TextView>(Resource.Id.TextPlaceholder1);
            _lblTotalValue = FindViewById<TextView>(Resource.Id.TextPlaceholder3);
            _lblTotalWeight = FindViewById<TextView>(Resource.Id.TextPlaceholder2);
        }

        #region IDisposable implementation

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the text views; the finalizer path leaves them to
            // the base.
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _lblCounter);
                DisposeHelper.DisposeAndNullify(ref _lblTotalValue);
                DisposeHelper.DisposeAndNullify(ref _lblTotalWeight);
            }
            base.Dispose(disposing);
        }

        #endregion

        public void SetTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight)
        {
            // A count of 0 hides the footer, but the labels are still updated.
            this.SetVisible(count > 0, true);
            // On a phone, label and value are split onto two lines.
            string separator = Device.Current.Idiom == TargetIdiom.Phone ? Environment.NewLine : " ";
            // With 3 of 12 selected the counter reads "3/12"; with none selected it reads "12".
            _lblCounter.Text = selectedCount > 0 ? selectedCount + "/" + formattedCount : formattedCount;
            _lblTotalValue.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_TotalValue, formattedTotalValue, separator), true);
            _lblTotalWeight.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_Weight, formattedTotalWeight, separator), true);
        }
    }
}
