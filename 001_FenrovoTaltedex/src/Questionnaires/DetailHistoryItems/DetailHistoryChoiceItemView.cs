/*
 * Shows a questionnaire detail row that, besides the base link item's widgets, displays a history
 * caption and value and, when tapped, opens a dialog listing the owner's active items as single or
 * multiple choices. OnClick copies the active items' names and IDs into parallel arrays with the
 * current selection, builds the dialog, and the item click handlers update that selection while
 * the dialog is open. Only the positive button writes back: SaveMultipleChoices or
 * SaveSingleChoices turn the selection into a CheckedValues of IDs and comma-joined names, or null
 * when nothing is chosen, and assign it to the owner's Value only when it differs. DestroyWidgets
 * dismisses and disposes any dialog still alive.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Support.V7.App;
using Android.Widget;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using AppResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryChoiceItemView : DetailLinkItemView
    {
        private TextView _historyCaption;
        private TextView _historyValue;
        private AlertDialog _choicesDialog;
        /// <summary>
        /// Names of the active items shown in the last opened dialog; _itemIDs holds their IDs at
        /// the same indexes, and dialog positions index both arrays.
        /// </summary>
        private string[] _items;
        private int[] _itemIDs;

        /// <summary>
        /// Per-position check state for the multi-choice dialog, in the same length and order as
        /// _items; OnClickMultiChoiceItems writes into it while the dialog is open.
        /// </summary>
        private bool[] _checkedItems;

        // For single choice dialog
        private int _checkedItemPos;

        #region Constructors:

        public DetailHistoryChoiceItemView(Context context)
            : base(context)
        { }

        public DetailHistoryChoiceItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        public DetailHistoryChoiceItemView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        { }

        public DetailHistoryChoiceItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected DetailHistoryChoiceItemView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }
        #endregion

        #region View-Methoden:
        /// <summary>
        /// Handles owner property change notifications: the two history properties refresh their
        /// text views, and every other property, or an owner that is not a DetailHistoryChoiceItem,
        /// goes to the base view.
        /// </summary>
        public override void UpdateWidgets(string propertyName)
        {
            var owner = _owner as DetailHistoryChoiceItem;
            if (owner == null)
            {
                base.UpdateWidgets(propertyName);
                return;
            }

            switch (propertyName)
            {
                case "HistoryLabel":
                    _historyCaption.Text = owner.HistoryLabel;
                    break;

                case "HistoryValue":
                    _historyValue.Text = owner.GetHistoryTextValue();
                    break;

                default:
                    base.UpdateWidgets(propertyName);
                    break;
            }
        }

        protected override void InitializeWidgets()
        {
            base.InitializeWidgets();
            _historyCaption = FindViewById<TextView>(Resource.Id.historyCaption);
            _historyValue = FindViewById<TextView>(Resource.Id.historyValue);
        }

        /// <summary>
        /// Fills the history text views found by InitializeWidgets; for an owner of another type
        /// they are left as they are.
        /// </summary>
        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            var owner = _owner as DetailHistoryChoiceItem;

            if (owner != null)
            {
                _historyCaption.Text = owner.HistoryLabel;
                _historyValue.Text = owner.GetHistoryTextValue();
            }
        }

        protected override void DestroyWidgets()
        {
            DisposeHelper.DisposeAndNullify(ref _historyCaption);
            DisposeHelper.DisposeAndNullify(ref _historyValue);

            // A dialog may still be open when the view is torn down, so it is dismissed before
            // being disposed.
            if (_choicesDialog != null)
            {
                if (_choicesDialog.IsShowing)
                    _choicesDialog.Dismiss();

                _choicesDialog.Dispose();
                _choicesDialog = null;
            }
            base.DestroyWidgets();
        }
        #endregion

        #region Sonstiges:

        protected override void OnClick()
        {
            DetailHistoryChoiceItem owner = _owner as DetailHistoryChoiceItem;
            // No dialog opens for a missing or empty item list, nor for a disabled owner.
            if (owner.Items.IsNullOrEmpty())
                return;

            if (!owner.Enabled)
                return;

            // The stored selection read from the owner's Value; it is null when nothing has been
            // chosen yet or the value is of another type.
            CheckedValues checkedItems = _owner.Value as CheckedValues;

            // Only active items are offered, so dialog positions map to this filtered list, not to
            // owner.Items.
            List<NamedItem> items = owner.Items.Where(p => p.IsActive).ToList();
            _items = items.Select(p => p.Name).ToArray();
            _itemIDs = items.Select(p => p.ID).ToArray();

            AlertDialog.Builder choicesDialogBuilder;

            if (owner.MultipleChoices)
            {
                // Each active item starts checked if its ID appears in the stored selection;
                // without a selection all start unchecked.
                if (checkedItems?.Checked != null)
                    _checkedItems = items.Select(p => checkedItems.Checked.Contains(p.ID)).ToArray();
                else
                    _checkedItems = items.Select(p => false).ToArray();
            }
            else
            {
                // Position of the first active item whose ID is in the stored selection, or -1 for
                // none, which the dialog shows with nothing selected. Example: items with IDs 7,
                // 9, 12 and Checked {12} give 2; Checked {4} runs the loop to 3 and yields -1.
                _checkedItemPos = -1;
                if (checkedItems?.Checked != null)
                {
                    int i = 0;
                    for (; i < items.Count; i++)
                    {
                        if (checkedItems.Checked.Contains(items[i].ID))
                            break;
                    }
                    _checkedItemPos = i < items.Count ? i : -1;
                }
            }

            // A dialog from an earlier tap is closed and released before the new one replaces it.
            if (_choicesDialog != null)
            {
                if (_choicesDialog.IsShowing)
                    _choicesDialog.Dismiss();
                _choicesDialog.Dispose();
            }

            // Not cancelable, so the dialog closes only through OK or Cancel; both buttons share
            // OnClickButton, which saves only on OK.
            choicesDialogBuilder = new AlertDialog.Builder(Context)
                .SetCancelable(false)
                .SetTitle(_owner.Caption)
                .SetPositiveButton(AppResources.CommonTexts_OK, OnClickButton)
                .SetNegativeButton(AppResources.CommonTexts_Cancel, OnClickButton);

            if (owner.MultipleChoices)
            {
                choicesDialogBuilder.SetMultiChoiceItems(_items, _checkedItems, OnClickMultiChoiceItems);
            }
            else
            {
                choicesDialogBuilder.SetSingleChoiceItems(_items, _checkedItemPos, OnClickSingleChoiceItems);
            }

            // Show builds and displays the dialog; only the dialog is kept, so the builder is
            // disposed right after.
            _choicesDialog = choicesDialogBuilder.Show();
            DisposeHelper.DisposeAndNullify(ref choicesDialogBuilder);
        }

        /// <summary>
        /// Keeps _checkedItems in step with the dialog's check boxes; Which is the position in
        /// _items.
        /// </summary>
        public void OnClickMultiChoiceItems(object obj, DialogMultiChoiceClickEventArgs clickEventArgs)
        {
            _checkedItems[clickEventArgs.Which] = clickEventArgs.IsChecked;
        }

        /// <summary>
        /// Remembers the tapped position only; nothing is saved until OK.
        /// </summary>
        public void OnClickSingleChoiceItems(object obj, DialogClickEventArgs clickEventArgs)
        {
            _checkedItemPos = clickEventArgs.Which;
        }

        /// <summary>
        /// Any button other than OK falls through, so the choices made in the dialog are dropped
        /// and Value stays unchanged; the next OnClick rebuilds the selection from Value.
        /// </summary>
        public void OnClickButton(object obj, DialogClickEventArgs clickEventArgs)
        {
            if (clickEventArgs.Which == (int)DialogButtonType.Positive)
            {
                if ((_owner as DetailHistoryChoiceItem).MultipleChoices)
                    SaveMultipleChoices();
                else
                    SaveSingleChoices();
            }
        }

        /// <summary>
        /// Collects the IDs and names of the checked positions. Example: names A, B, C with IDs 1,
        /// 2, 3 and B, C checked give IDs {2, 3} and the text "B, C".
        /// </summary>
        private void SaveMultipleChoices()
        {
            var choices = new List<int>();
            var sb = new StringBuilder();

            for (int i = 0; i < _checkedItems.Length; i++)
            {
                if (_checkedItems[i])
                {
                    choices.Add(_itemIDs[i]);
                    sb.Append(_items[i]).Append(", ");
                }
            }

            // Removes the trailing ", " left after the last name; sb is empty when nothing is
            // checked.
            if (sb.Length > 1)
                sb.Length -= 2;

            string text = sb.ToString();

            // With nothing checked the value is cleared, but only written when it is not already
            // null.
            if (choices.Count == 0)
            {
                if (_owner.Value != null)
                    _owner.Value = null;
                return;
            }

            var newValue = new CheckedValues(choices.ToArray(), text);

            // Value is assigned only when the new selection does not equal the stored one.
            if (!newValue.Equals(_owner.Value))
            {
                _owner.Value = newValue;
            }
        }

        /// <summary>
        /// A position outside the shown items, such as -1 when nothing was selected, clears Value;
        /// otherwise Value becomes a one-ID CheckedValues with that item's name as text, set only
        /// if it differs.
        /// </summary>
        private void SaveSingleChoices()
        {
            if (_checkedItemPos >= 0 && _checkedItemPos < _items.Length)
            {
                var text = _items[_checkedItemPos];
                var newValue = new CheckedValues(new[] { _itemIDs[_checkedItemPos] }, text);
                if (!newValue.Equals(_owner.Value))
                {
                    _owner.Value = newValue;
                }
            }
            else
            {
                if (_owner.Value != null)
                    _owner.Value = null;
            }
        }
        #endregion
    }
}
