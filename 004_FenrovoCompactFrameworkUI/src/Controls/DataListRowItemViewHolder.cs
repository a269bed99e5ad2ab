using System;
using System.Threading.Tasks;

using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Holder of the standard list rows (DataList*Row layouts): an icon, a check box, a text panel
    /// (text1..text3) and an info panel (info1..info3). Rows that are missing from a layout stay
    /// null. Ticking the check box reports the row's selection change to the list.
    /// </summary>
    public abstract class DataListRowItemViewHolder<R> : RowItemViewHolder<R>, ISelectableDataRow where R : RowItem<R>
    {
        private ImageView _imgIcon;
        private CheckBox _chkSelection;
        private TextView _lblText1;
        private TextView _lblText2;
        private TextView _lblText3;
        private TextView _lblInfo1;
        private TextView _lblInfo2;
        private TextView _lblInfo3;
        private LinearLayout _pnlText;
        private LinearLayout _pnlInfo;
        private string _currentIconName;
        private bool _isUpdatingSelection;

        protected DataListRowItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected DataListRowItemViewHolder(View itemView)
            : base(itemView)
        {
        }

        public event EventHandler SelectionChanged;

        public ImageView IconWidget => _imgIcon;
        public CheckBox CheckBoxWidget => _chkSelection;
        public TextView Text1Widget => _lblText1;
        public TextView Text2Widget => _lblText2;
        public TextView Text3Widget => _lblText3;
        public TextView Info1Widget => _lblInfo1;
        public TextView Info2Widget => _lblInfo2;
        public TextView Info3Widget => _lblInfo3;
        public LinearLayout TextPanel => _pnlText;
        public LinearLayout InfoPanel => _pnlInfo;

        /// <summary>
        /// The row item the holder was last bound to.
        /// </summary>
        public R Item => BindedItem as R;

        public override int DividerMarginLeft => _pnlText?.Left ?? _lblText1?.Left ?? 0;

        public override void InitializeViews()
        {
            _imgIcon = ItemView.FindViewById<ImageView>(Resource.Id.list_row_icon);
            _chkSelection = ItemView.FindViewById<CheckBox>(Resource.Id.list_row_checkbox);
            _lblText1 = ItemView.FindViewById<TextView>(Resource.Id.list_row_text1);
            _lblText2 = ItemView.FindViewById<TextView>(Resource.Id.list_row_text2);
            _lblText3 = ItemView.FindViewById<TextView>(Resource.Id.list_row_text3);
            _lblInfo1 = ItemView.FindViewById<TextView>(Resource.Id.list_row_info1);
            _lblInfo2 = ItemView.FindViewById<TextView>(Resource.Id.list_row_info2);
            _lblInfo3 = ItemView.FindViewById<TextView>(Resource.Id.list_row_info3);
            _pnlText = ItemView.FindViewById<LinearLayout>(Resource.Id.textPanel);
            _pnlInfo = ItemView.FindViewById<LinearLayout>(Resource.Id.infoPanel);

            if (_chkSelection != null)
                _chkSelection.CheckedChange += OnCheckBoxCheckedChange;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_chkSelection != null)
                {
                    _chkSelection.CheckedChange -= OnCheckBoxCheckedChange;
                    DisposeHelper.DisposeAndNullify(ref _chkSelection);
                }
                UIHelper.DestroyImageView(ref _imgIcon);
                DisposeHelper.DisposeAndNullify(ref _lblText1);
                DisposeHelper.DisposeAndNullify(ref _lblText2);
                DisposeHelper.DisposeAndNullify(ref _lblText3);
                DisposeHelper.DisposeAndNullify(ref _lblInfo1);
                DisposeHelper.DisposeAndNullify(ref _lblInfo2);
                DisposeHelper.DisposeAndNullify(ref _lblInfo3);
                DisposeHelper.DisposeAndNullify(ref _pnlText);
                DisposeHelper.DisposeAndNullify(ref _pnlInfo);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the check box ticked as the item's own selection.
        /// </summary>
        protected void UpdateSelection(R item)
        {
            UpdateSelection(item, (item as ISelectableObject)?.Selected ?? false);
        }

        /// <summary>
        /// Shows the check box ticked as the item's selection when it is an ISelectableObject (the
        /// flag only for other items); setting it here is not reported as a user change.
        /// </summary>
        protected virtual void UpdateSelection(R item, bool isChecked)
        {
            if (_chkSelection == null)
                return;
            _isUpdatingSelection = true;
            try
            {
                _chkSelection.Checked = (item as ISelectableObject)?.Selected ?? isChecked;
            }
            finally
            {
                _isUpdatingSelection = false;
            }
        }

        /// <summary>
        /// Shows the check box ticked as the selectable object's selection.
        /// </summary>
        protected void UpdateSelection(ISelectableObject item, bool isChecked)
        {
            if (_chkSelection == null)
                return;
            _isUpdatingSelection = true;
            try
            {
                _chkSelection.Checked = item?.Selected ?? isChecked;
            }
            finally
            {
                _isUpdatingSelection = false;
            }
        }

        /// <summary>
        /// Called when the user ticks or unticks the row; tells the list, which toggles the item's
        /// selection.
        /// </summary>
        protected virtual Task HandleSelectionChangedAsync()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the named icon; asTransparent draws it at half the given opacity, showInContainer
        /// inside a round container.
        /// </summary>
        protected void SetIcon(string iconName, float alpha = 1f, bool circle = false, bool asTransparent = false, bool showInContainer = false)
        {
            if (_imgIcon == null)
                return;
            if (asTransparent)
                alpha /= 2;
            if (_currentIconName != iconName)
            {
                _currentIconName = iconName;
                _imgIcon.SetIcon(iconName, alpha, circle || showInContainer);
            }
            else
            {
                _imgIcon.Alpha = alpha;
            }
        }

        protected void SetIcon(int iconId, float alpha = 1f, bool circle = false)
        {
            if (_imgIcon == null)
                return;
            _currentIconName = null;
            _imgIcon.SetIcon(iconId, alpha, circle);
        }

        protected void SetIcon(string iconPath, int placeholderIconId, float alpha = 1f, bool circle = false, bool showInContainer = false)
        {
            if (_imgIcon == null)
                return;
            _currentIconName = iconPath;
            _imgIcon.SetIcon(iconPath, placeholderIconId, alpha, circle || showInContainer);
        }

        /// <summary>
        /// Shows the image of the file, or the placeholder, under the named mask (none when null).
        /// </summary>
        protected void SetMaskedIcon(string iconPath, string maskName, int placeholderIconId, float alpha = 1f)
        {
            if (_imgIcon == null)
                return;
            _currentIconName = null;
            _imgIcon.SetMaskedIcon(iconPath, maskName, placeholderIconId, alpha);
        }

        /// <summary>
        /// Puts the check box at the row's left edge, before the icon.
        /// </summary>
        protected void MoveCheckBoxToParentLeft()
        {
            if (_chkSelection?.LayoutParameters is RelativeLayout.LayoutParams checkBoxParams)
            {
                UIHelper.RemoveRule(checkBoxParams, LayoutRules.AlignParentRight);
                UIHelper.RemoveRule(checkBoxParams, LayoutRules.LeftOf);
                checkBoxParams.AddRule(LayoutRules.AlignParentLeft);
                _chkSelection.LayoutParameters = checkBoxParams;

                if (_imgIcon?.LayoutParameters is RelativeLayout.LayoutParams iconParams)
                {
                    UIHelper.RemoveRule(iconParams, LayoutRules.AlignParentLeft);
                    iconParams.AddRule(LayoutRules.RightOf, Resource.Id.list_row_checkbox);
                    _imgIcon.LayoutParameters = iconParams;
                }
            }
        }

        /// <summary>
        /// Puts the info panel on the right of the text panel instead of under it.
        /// </summary>
        protected void MoveInfoPanelToRightOfTextPanel()
        {
            if (_pnlInfo?.LayoutParameters is RelativeLayout.LayoutParams infoParams)
            {
                UIHelper.RemoveRule(infoParams, LayoutRules.Below);
                infoParams.AddRule(LayoutRules.AlignParentRight);
                infoParams.AddRule(LayoutRules.AlignTop, Resource.Id.textPanel);
                _pnlInfo.LayoutParameters = infoParams;

                if (_pnlText?.LayoutParameters is RelativeLayout.LayoutParams textParams)
                {
                    UIHelper.RemoveRule(textParams, LayoutRules.AlignParentRight);
                    textParams.AddRule(LayoutRules.LeftOf, Resource.Id.infoPanel);
                    _pnlText.LayoutParameters = textParams;
                }
            }
        }

        private async void OnCheckBoxCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isUpdatingSelection)
                return;
            await HandleSelectionChangedAsync();
        }
    }

    /// <summary>
    /// Holder of the default one-line row (DataListTextRow): the item's text.
    /// </summary>
    public class DataListRowTextHolder : TabularDataRowViewHolder
    {
        private TextView _lblText1;

        public DataListRowTextHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DataListRowTextHolder(View itemView)
            : base(itemView)
        {
        }

        public TextView Text1Widget => _lblText1;

        public override void InitializeViews()
        {
            _lblText1 = ItemView.FindViewById<TextView>(Resource.Id.list_row_text1);
        }

        public override void Update(object item, bool isExpanded, string highlightedText)
        {
            base.Update(item, isExpanded, highlightedText);
            _lblText1.SetHighlightedText(Convert.ToString(item), highlightedText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DisposeHelper.DisposeAndNullify(ref _lblText1);
            base.Dispose(disposing);
        }
    }
}
