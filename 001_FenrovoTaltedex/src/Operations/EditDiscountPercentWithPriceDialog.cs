/*
 * Shows a modal dialog where a discount can be entered either as a percentage or as the resulting
 * price, keeps the two fields in step, and hands the chosen percentage back through a task.
 * ShowAsync creates the pending task, and OnCreateDialog builds the views from the JSON config in
 * Arguments. OnResume wires the OK and Cancel buttons to OnClick, which completes the task and
 * dismisses the dialog. Each field's TextChanged handler recomputes the other field only while its
 * own field has focus, so an update written by code does not bounce back. OnDestroyView detaches
 * the handlers and releases the views.
 */
using System.Threading.Tasks;
using static Android.Views.ViewGroup;
using System;
using System.Linq;
using Android.Support.V7.App;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Content;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Prices;
using Android.Views.InputMethods;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Graphics;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Newtonsoft.Json;
using Android.Views.Animations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Properties;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Fenrovo.Taltedex.Operations
{
    internal class EditDiscountPercentWithPriceDialog : AppCompatDialogFragment, View.IOnClickListener
    {
        /// <summary>
        /// Completed in OnClick; because the dialog is not cancelable, pressing OK or Cancel is
        /// what resolves the awaited task.
        /// </summary>
        private TaskCompletionSource<InputDialogResult> _taskCompletionSource;

        private CustomTextInputLayout _discountPercentEditLayout;
        private CustomTextInputLayout _priceEditLayout;
        
        private TextInputEditText _discountPercentEdit;
        private TextInputEditText _priceEdit;
        /// <summary>
        /// Number of decimals the discount fraction is rounded to. The percent formatter is given
        /// two fewer, since a fraction rounded to 4 decimals, e.g. 0.1234, keeps 2 decimals once
        /// shown as 12.34 percent.
        /// </summary>
        private byte _discountPrecision;

        public EditDiscountPriceConfig Config { get; internal set; }

        public decimal ResultDiscount { get;private set; }

        public Task<InputDialogResult> ShowAsync(Android.Support.V4.App.FragmentManager manager)
        {
            // A new source on every call, so each showing of the dialog gets its own task.
            _taskCompletionSource = new TaskCompletionSource<InputDialogResult>();
            Show(manager, "DiscountPercentWithPrice");
            return _taskCompletionSource.Task;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Cache the created Dialog
            RetainInstance = true;
            // Back presses and outside touches cannot close the dialog, so the task is resolved
            // only through the buttons.
            Cancelable = false;
        }

        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _discountPercentEditLayout);
            DisposeHelper.DisposeAndNullify(ref _priceEditLayout);

            // Handlers are detached before each view is disposed, so the released wrappers no
            // longer call into this fragment.
            if (_discountPercentEdit != null)
            {
                _discountPercentEdit.TextChanged -= OnDiscountPercentEdit_TextChanged;
                _discountPercentEdit.Dispose();
                _discountPercentEdit = null;
            }

            if (_priceEdit != null)
            {
                _priceEdit.TextChanged -= OnPriceEdit_TextChanged;
                _priceEdit.FocusChange -= OnPriceEdit_FocusChange;
                _priceEdit.Dispose();
                _priceEdit = null;
            }

            var dialog = Dialog;

            // Avoid recreate dialog after screen rotation. OnActivityCreated(Bundle)
            if (dialog != null && RetainInstance)
            {
                // Clearing the dismiss message keeps the retained dialog from being dismissed
                // while its view is torn down.
                dialog.SetDismissMessage(null);
            }
            base.OnDestroyView();
        }

        public override void OnResume()
        {
            base.OnResume();

            if (Dialog is AlertDialog dialog)
            {
                // The buttons are fetched here because an AlertDialog creates them only once it is
                // shown. Replacing their click listener bypasses the builder's automatic dismiss,
                // so OnClick decides when to close.
                var btn = dialog.GetButton((int)DialogButtonType.Positive);
                // The tag carries the button type, so OnClick can tell the two buttons apart.
                btn.Tag = (int)DialogButtonType.Positive;
                btn.SetOnClickListener(this);

                var btn2 = dialog.GetButton((int)DialogButtonType.Negative);
                btn2.Tag = (int)DialogButtonType.Negative;
                btn2.SetOnClickListener(this);

                // The 100 ms delay lets the dialog finish its layout before focus and the soft
                // keyboard are requested. Any exception, for instance when the view or context is
                // already gone, is ignored.
                _discountPercentEdit?.PostDelayed(new Action(() =>
                {
                    try
                    {
                        if (_discountPercentEdit.HasFocus == false)
                        {
                            _discountPercentEdit.RequestFocus();
                        }
                        
                        ((InputMethodManager)Context.GetSystemService(Context.InputMethodService)).ShowSoftInput(_discountPercentEdit, ShowFlags.Implicit);
                    }
                    catch
                    {
                    }
                }), 100);
            }
        }

        private void SetTextView(View parent, int textViewID, string text)
        {
        }

        /// <summary>
        /// Uses the dialog window's token, so it is called before Dismiss while that window still
        /// exists.
        /// </summary>
        private void HideKeyboard()
        {
            ((InputMethodManager)Context.GetSystemService(Context.InputMethodService))
                .HideSoftInputFromWindow(Dialog.Window.DecorView.RootView.WindowToken, HideSoftInputFlags.None);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Without Arguments the base dialog is returned with none of these views, and the edit
            // fields stay null.
            if (Arguments is Bundle args)
            {
                _discountPrecision = ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false);
                // Config is read back from the JSON string in Arguments and replaces whatever was
                // assigned to the property, so a dialog rebuilt from its saved arguments gets the
                // same settings.
                Config = JsonConvert.DeserializeObject<EditDiscountPriceConfig>(args.GetString("Arguments"));
                
                var rootView = Activity.LayoutInflater
                    .Inflate(Resource.Layout.EditDiscountPercentWithPrice, null);

                if (rootView != null)
                {
                    _discountPercentEditLayout = rootView
                        .FindViewById<CustomTextInputLayout>(Resource.Id.tilPercentageEdit);
                    _discountPercentEditLayout.Hint = Config.LabelDiscountPercent;
                    _discountPercentEditLayout.HelperText = Config.HelperTextDiscountPercent;

                    _discountPercentEdit = rootView.FindViewById<TextInputEditText>(Resource.Id.etPercentageEdit);
                    _discountPercentEdit.SetInputType(CompactFramework.Presentation.TextInputType.Decimal);
                    _discountPercentEdit.SetSelectAllOnFocus(true);

                    _discountPercentEdit.SetNumericInput(true, false);
                    _discountPercentEdit.Text = Config.ProposedPercent;
                    _discountPercentEdit.TextChanged += OnDiscountPercentEdit_TextChanged;
                    // A parsable proposal such as "15" is divided by 100 and reformatted as a
                    // percentage at the display precision; any other text is shown as given.
                    if (decimal.TryParse(Config.ProposedPercent, out decimal discout))
                    {
                        _discountPercentEdit.Text = Utilities.FormatPercentValue(discout / 100, _discountPrecision - 2);
                    }
                    else
                    {
                        _discountPercentEdit.Text = Config.ProposedPercent;
                    }

                    // The label shows the initial price and is not touched again, so its wrapper
                    // is disposed as soon as its text is set.
                    using (var tvLineDiscount = rootView.FindViewById<TextView>(Resource.Id.tvInfoLineDiscount))
                    {
                        if (tvLineDiscount != null)
                        {
                            ViewExtensions.SetText(tvLineDiscount, UIHelper.BuildLabelText(
                                Properties.Resources.CommonTexts_Price, 
                                Utilities.FormatCurrencyValue(Config.InitialPrice)), true);
                        }
                    }

                    _priceEditLayout = rootView.FindViewById<CustomTextInputLayout>(Resource.Id.tilPriceEdit);
                    _priceEditLayout.Hint = Config.LabelPrice;
                    _priceEditLayout.HelperText = Config.HelperTextPrice;
                    _priceEdit = rootView.FindViewById<TextInputEditText>(Resource.Id.etPriceEdit);
                    _priceEdit.TextChanged += OnPriceEdit_TextChanged;
                    _priceEdit.FocusChange += OnPriceEdit_FocusChange;
                    _priceEdit.SetSelectAllOnFocus(true);

                    _priceEdit.SetInputType(CompactFramework.Presentation.TextInputType.Decimal);
                    _priceEdit.SetNumericInput(true, false);
                    // Seeds the price field from the starting percentage, so both fields agree
                    // when the dialog opens.
                    UpdateDiscountedPrice(_discountPercentEdit.Text);
                }
                // The buttons get null listeners here; their clicks reach OnClick through the
                // listeners set in OnResume.
                return new AlertDialog.Builder(Activity)
                    .SetCancelable(false)
                    .SetTitle(Config.TitleDialog)
                    .SetView(rootView)
                    .SetPositiveButton(Properties.Resources.CommonTexts_OK, (IDialogInterfaceOnClickListener)null)
                    .SetNegativeButton(Properties.Resources.CommonTexts_Cancel, (IDialogInterfaceOnClickListener)null)
                    .Create();
            }
            return base.OnCreateDialog(savedInstanceState);
        }

        public void OnClick(View v)
        {
            if (v is Button button && button.Tag != null)
            {
                // The tag is the boxed int set in OnResume, converted back to DialogButtonType.
                var buttonType = (DialogButtonType)Convert.ToInt32(button.Tag);
                switch (buttonType)
                {
                    case DialogButtonType.Positive:
                        // OK returns the percentage text without its sign, e.g. "12.5%" becomes
                        // "12.5". TrySetResult ignores a second completion, so a repeated tap
                        // cannot throw.
                        _taskCompletionSource.TrySetResult(new InputDialogResult(ViewResult.OK, _discountPercentEdit.Text.Replace("%","")));
                        HideKeyboard();
                        Dialog.Dismiss();
                        break;
                    case DialogButtonType.Negative:
                        // Cancel returns the original proposal unchanged.
                        _taskCompletionSource.TrySetResult(new InputDialogResult(ViewResult.Cancel, Config.ProposedPercent));
                        HideKeyboard();
                        Dialog.Dismiss();
                        break;
                }
            }
        }

        

        #region Event handlers
        
        private void OnPriceEdit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // When the price field loses focus, the price is rebuilt from the percentage, which
            // snaps a typed price to the rounded percent. With an initial price of 200 and a
            // discount precision of 4, typing 151 gives 24.5 percent, and the price is then
            // recomputed from 24.5 percent.
            if(e.HasFocus == false)
            {
                UpdateDiscountedPrice(_discountPercentEdit.Text);
            }
        }

        private void OnPriceEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only edits made while this field has focus update the percentage. When
            // UpdateDiscountedPrice writes this field, focus is in the percent field, so no
            // recalculation echoes back.
            if (_priceEdit.HasFocus)
            {
                UpdateDiscountPercentFromDiscountedPrice(_priceEdit.Text);
            }
        }

        private void OnDiscountPercentEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same guard as the price handler: text written here by
            // UpdateDiscountPercentFromDiscountedPrice arrives while the price field has focus and
            // is ignored.
            if (_discountPercentEdit.HasFocus)
            {
                UpdateDiscountedPrice(_discountPercentEdit.Text);
            }
        }

        private void UpdateDiscountPercentFromDiscountedPrice(string text)
        {
            // The currency code is stripped so that a price shown with its code still parses.
            if (text.Contains(Config.Currency.Code))
            {
                text = text.Replace(Config.Currency.Code, "");
            }
            // A zero initial price leaves the percentage unchanged and avoids a division by zero.
            // With an initial price of 200, entering 150 gives 1 - 0.75 = 0.25. A price above 200
            // gives a negative fraction, which is clamped to 0, and a negative price gives more
            // than 1, which is clamped to 1.
            if (decimal.TryParse(text, out decimal value) && Config.InitialPrice != 0)
            {
                var percent = Math.Round(1 - (value / Config.InitialPrice), _discountPrecision);
                if (percent < 0)
                {
                    percent = 0;
                }
                if(percent > 1)
                {
                    percent = 1;
                }

                _discountPercentEdit.Text = Utilities.FormatPercentValue(percent, _discountPrecision - 2);
            }

        }

        private void UpdateDiscountedPrice(string text)
        {
            // The number is taken as a percentage, clamped to 0..100 and passed to the config as a
            // fraction, e.g. "15%" becomes 0.15. Unparsable text leaves the price field unchanged.
            if (text.Contains('%'))
            {
                text = text.Replace("%", "");
            }
            
            if (decimal.TryParse(text, out decimal value))
            {
                if (value > 100)
                {
                    value = 100;
                }
                if(value < 0)
                {
                    value = 0;
                }

                _priceEdit.Text = Config.FormatedDiscountedPrice(value / 100);
            }
        }

        #endregion
    }
}
