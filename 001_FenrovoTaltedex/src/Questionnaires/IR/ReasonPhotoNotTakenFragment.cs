/*
 * Dialog fragment that asks whether photos will be taken, using a yes and a no radio button and a
 * comment box that can be edited only while yes is unchecked. Both buttons share one change
 * handler that keeps the comment box in step. UpdateViewProxy copies the answer and the trimmed
 * comment onto the proxy. WillTakePhotos and Comment read and write the widgets directly, so they
 * only carry real values between InitializeWidgets and OnDestroyView.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ReasonPhotoNotTakenFragment : BaseFragment<ReasonPhotoNotTakenPresenter>, IReasonPhotoNotTakenView
    {
        private RadioButton _yesRadioButton;
        private RadioButton _noRadioButton;
        private EditText _commentEdit;
        private TextView _commentLabel;

        private bool _willTakePhotos = true;
        private string _comment;

        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override int FragmentLayoutId => Resource.Layout.reasonPhotoNotTaken;
        
        protected override void InitializeWidgets(View view)
        {
            CloseButtonDefaultViewResult = ViewResult.OK;

            _yesRadioButton = view.FindViewById<RadioButton>(Resource.Id.radioButton1);
            _yesRadioButton.CheckedChange += _OnRadioButton_CheckedChange;
            _noRadioButton = view.FindViewById<RadioButton>(Resource.Id.radioButton2);
            _noRadioButton.CheckedChange += _OnRadioButton_CheckedChange;
            _commentLabel = view.FindViewById<TextView>(Resource.Id.labelComment);
            _commentEdit = view.FindViewById<EditText>(Resource.Id.textViewComment);

            _commentEdit.SetInputType(TextInputType.Default);
            _commentEdit.SetMaxLength(255);

            Title = Properties.Resources.ReasonPhotoNotTakenView_TakenQuestion;
        }
        
        /// <summary>
        /// Reads the yes button rather than the sender, so the calls for the button being unchecked
        /// and the one being checked both arrive at the same state. Choosing yes clears any typed
        /// comment and disables the box and its label; anything else enables them. The Enabled
        /// checks skip setting a state that is already in place.
        /// </summary>
        private void _OnRadioButton_CheckedChange(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            if (_yesRadioButton.Checked)
            {
                _commentEdit.Text = string.Empty;
                if (_commentEdit.Enabled)
                {
                    _commentLabel.Enabled = false;
                    _commentEdit.Enabled = false;
                }
            }
            else
            {
                if (!_commentEdit.Enabled)
                {
                    _commentLabel.Enabled = true;
                    _commentEdit.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// The base update runs first, then the answer and comment overwrite the proxy's fields.
        /// After OnDestroyView these read as false and an empty string.
        /// </summary>
        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);

            var proxy = viewProxy as ReasonPhotoNotTakenViewProxy;
            if (proxy != null)
            {
                proxy.WillTakePhotos = WillTakePhotos;
                proxy.Comment = Comment;
            }
        }

        /// <summary>
        /// With the fields nulled, the properties below fall back to their defaults once the view
        /// is gone.
        /// </summary>
        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _yesRadioButton);
            DisposeHelper.DisposeAndNullify(ref _noRadioButton);
            DisposeHelper.DisposeAndNullify(ref _commentEdit);

            base.OnDestroyView();
        }

        public bool WillTakePhotos
        {
            get
            {
                // False when the widgets are gone or not yet created.
                if (_yesRadioButton != null)
                    return _yesRadioButton.Checked;
                else
                    return false;
            }
            set
            {
                // Does nothing before the widgets exist. A button is checked only when it is not
                // already, so setting the current answer raises no change event.
                if (_yesRadioButton != null && _noRadioButton != null)
                {
                    if (value)
                    {
                        if (!_yesRadioButton.Checked)
                            _yesRadioButton.Checked = true;
                    }
                    else
                    {
                        if (!_noRadioButton.Checked)
                            _noRadioButton.Checked = true;
                    }
                }
            }
        }

        public string Comment
        {
            get
            {
                // Trimmed, so a comment of only spaces comes back empty and "  wet floor " comes
                // back as "wet floor".
                if (_commentEdit != null)
                    return _commentEdit.Text.Trim();
                else
                    return string.Empty;
            }
            set
            {
                if (_commentEdit != null)
                {
                    // Stored as given, untrimmed; the getter trims on the way out.
                    _commentEdit.Text = value;
                }
            }
        }

    }
}
