/*
 * Binds one cash-register row: a label showing the banknote and a whole-number editor for how many
 * of it there are. Editing the count writes the new integer back to the bound row and asks the
 * presenter to recompute the totals. The presenter is held through a weak reference.
 * KeyboardHandler must be set before InitializeViews runs, because that is the only point where it
 * is passed to the editor.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    internal class CashRegisterRowItemHolder : DataListRowItemViewHolder<CashRegisterRowItem>
    {
        #region Private Fields
        
        private TextView _lblBanknote;
        private NumberEditText _numberEditor;

        /// <summary>
        /// A weak reference means the holder does not keep the presenter reachable; Presenter
        /// returns null once the target has been collected.
        /// </summary>
        private readonly WeakReference<CashRegisterPresenter> _presenterRef;

        #endregion

        #region Protected Properties
        protected CashRegisterPresenter Presenter
        {
            get
            {
                if (_presenterRef.TryGetTarget(out var presenter))
                    return presenter;

                return null;
            }
        }
        #endregion

        #region Internal Properties

        internal KeyboardHandler KeyboardHandler { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Takes a JNI handle and ownership mode and passes them straight to the base.
        /// </summary>
        public CashRegisterRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CashRegisterRowItemHolder(View itemView, CashRegisterPresenter presenter) : base(itemView)
        {
            _presenterRef = new WeakReference<CashRegisterPresenter>(presenter);
        }
        #endregion

        #region InitializeViews
        public override void InitializeViews()
        {
            base.InitializeViews();
            
            _lblBanknote = ItemView.FindViewById<TextView>(Resource.Id.lblBanknote);
            _numberEditor = ItemView.FindViewById<NumberEditText>(Resource.Id.numberEdit);
            if (_numberEditor != null)
            {
                _numberEditor.SetKeyboardHandler(KeyboardHandler);
                // The range keeps counts non-negative and within Int32, which matches the
                // Convert.ToInt32 in the value-changed handler.
                _numberEditor.SetRange(0, int.MaxValue);
                _numberEditor.ValueChanged += OnNumberEditorValueChanged;
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _lblBanknote);
                // The handler is unhooked before the editor is disposed, so no handler stays
                // attached to a disposed widget.
                _numberEditor.ValueChanged -= OnNumberEditorValueChanged;
                DisposeHelper.DisposeAndNullify(ref _numberEditor);
            }

            base.Dispose(disposing);
        }
        #endregion

        protected override void OnUpdate(CashRegisterRowItem item, bool isExpanded, string highlightedText)
        {
            _lblBanknote.SetText($"{item.Banknote}", false);
            if (_numberEditor != null)
            {
                _numberEditor.SetValue(item.Number, true);
                _numberEditor.Enabled = true;
                // Zero decimal places make the editor show whole counts only.
                _numberEditor.DecimalPlaces = 0;
            }
        }

        #region Event Handlers
        private void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            // The change is ignored when no row is bound or the sender is not a NumberEditText.
            if (BindedItem is CashRegisterRowItem row && sender is NumberEditText editText)
            {
                // A null editor value is treated as 0. For example, a value of 5 stores Number =
                // 5, and then the totals are recomputed.
                var value = Convert.ToInt32(editText.Value ?? 0);
                row.Number = value;

                Presenter.UpdateCashRegisterTotals();
            }
        }
        #endregion
    }
}
