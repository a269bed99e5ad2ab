/*
 * Extends the text input layout with a helper text line that is never enabled together with the
 * error display. The constructor reads the helper's text, colour and text appearance from styled
 * attributes. Setting helper text, whether from code or from the attribute once the edit field is
 * added, enables helper text, which creates the helper TextView and adds it to the layout. Turning
 * the error on disables helper text, and turning it off shows any non-empty helper text again.
 * Text changes fade the helper in or out over 200 ms, and a listener clears and hides the view
 * after a fade-out.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.View.Animation;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Layouts {
	public class CustomTextInputLayout: TextInputLayout {
		#region Constructors
		
		protected CustomTextInputLayout(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) { }

		public CustomTextInputLayout(Context context) : this(context, null) { }
	
		public CustomTextInputLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

		public CustomTextInputLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, 
			defStyle) {
			// The appearance falls back to Fenrovo_TextAppearance_HelperText when the attribute is
			// unset, and the typed array is recycled only after all three reads.
			TintTypedArray attributes =
				TintTypedArray.ObtainStyledAttributes(Context, attrs, Resource.Styleable.CustomTextInputLayout,
					defStyle, 0);
			_helperTextColor = attributes.GetColorStateList(Resource.Styleable.CustomTextInputLayout_helperTextColor);
			_helperText = attributes.GetString(Resource.Styleable.CustomTextInputLayout_helperText);
			_helperTextAppearance =
				attributes.GetResourceId(Resource.Styleable.CustomTextInputLayout_helperTextAppearance,
					Resource.Style.Fenrovo_TextAppearance_HelperText);
			attributes.Recycle();
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The helper view is nulled as well as disposed, so code that checks it for null
				// treats it as gone.
				DisposeHelper.DisposeAndNullify(ref _helperTextColor);
				DisposeHelper.DisposeAndNullify(ref _helperView);
			}
			base.Dispose(disposing);
		}

		#endregion
		
		#region Overrides of FrameLayout

		/// <inheritdoc />
		public override void AddView(View child, int index, ViewGroup.LayoutParams layoutParams) {
			base.AddView(child, index, layoutParams);
			// The helper view is positioned using the edit field's padding, so a helper view made
			// before the edit field takes that padding once the field is added.
			if (child is EditText && _helperView != null) {
				ViewCompat.SetPaddingRelative(_helperView, ViewCompat.GetPaddingStart(EditText), 0,
					ViewCompat.GetPaddingEnd(EditText), EditText.PaddingBottom);
			}
			// Helper text read from attributes is applied when the edit field arrives, and that
			// call creates the helper view if it doesn't exist yet.
			if (child is EditText && !string.IsNullOrEmpty(_helperText)) {
				SetHelperText(_helperText);
			}
		}
		
		#endregion
		
		#region Public properties
		
		/// <inheritdoc />
		public override bool ErrorEnabled {
			get => _errorEnabled;
			set {
				if (_errorEnabled != value) {
					_errorEnabled = value;
					// Error and helper text are never both enabled: enabling the error removes the
					// helper view first.
					if (_errorEnabled && _helperTextEnabled) {
						HelperTextEnabled = false;
					}
					base.ErrorEnabled = _errorEnabled;
					// After the error is turned off, non-empty helper text is shown again, which
					// recreates the helper view if it was removed.
					if (!_errorEnabled && !string.IsNullOrEmpty(HelperText)) {
						SetHelperText(HelperText);
					}
				}
			}
		}

		public string HelperText {
			get => _helperText;
			set {
				if (_helperText != value) {
					_helperText = value;
					SetHelperText(_helperText);
				}
			}
		}
		
		public bool HelperTextEnabled {
			get => _helperTextEnabled;
			set {
				if (_helperTextEnabled != value) {
					_helperTextEnabled = value;
					SetHelperTextEnabled(_helperTextEnabled);
				}
			}
		}
		#endregion
		#region Private methods
		
		private void SetHelperText(string text) {
			// While helper text is off, empty text does nothing. Non-empty text first enables
			// helper text, which creates and adds the view used below.
			if (!HelperTextEnabled) {
				if (string.IsNullOrEmpty(text)) {
					return;
				}
				HelperTextEnabled = true;
			}
			if (!string.IsNullOrEmpty(text)) {
				_helperView.Text = text;
				_helperView.Visibility = ViewStates.Visible;
				// Alpha starts at 0, so every new text fades in, even when the view was already
				// visible.
				_helperView.Alpha = 0.0f;
				ViewCompat.Animate(_helperView).Alpha(1.0f).SetDuration(200L).SetInterpolator(_interpolator)
					.SetListener(null).Start();
			} else if (_helperView.Visibility == ViewStates.Visible) {
				ViewCompat.Animate(_helperView).Alpha(0.0f).SetDuration(200L).SetInterpolator(_interpolator)
					.SetListener(new HelperViewAnimatorListenerAdapter()).Start();
			}
			// Tells accessibility services that the window's content changed.
			SendAccessibilityEvent(EventTypes.WindowContentChanged);
		}
		
		private void SetHelperTextEnabled(bool enabled) {
			if (enabled) {
				if (_errorEnabled) {
					ErrorEnabled = false;
				}
				// Every enable builds a fresh TextView. The explicit colour is applied after the
				// text appearance, so a colour from the attribute overrides the appearance's
				// colour.
				_helperView = new TextView(Context);
				TextViewCompat.SetTextAppearance(_helperView, _helperTextAppearance);
				_helperView.SetHorizontalAlignment(HorizontalAlignment.Center);
				if (_helperTextColor != null) {
					_helperView.SetTextColor(_helperTextColor);
				}
				_helperView.Text = _helperText;
				_helperView.Visibility = ViewStates.Visible;
				AddView(_helperView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				// Matches the edit field's start and end padding so the helper text lines up with
				// the typed text; without an edit field yet, AddView does this once one is added.
				if (EditText != null) {
					ViewCompat.SetPaddingRelative(_helperView, ViewCompat.GetPaddingStart(EditText), 0,
						ViewCompat.GetPaddingEnd(EditText), EditText.PaddingBottom);
				}
			} else {
				// Disabling removes and disposes the helper view, leaving _helperView null until
				// helper text is enabled again.
				RemoveView(_helperView);
				DisposeHelper.DisposeAndNullify<TextView>(ref _helperView);
			}
		}
		#endregion
		#region Private fields

		private bool _helperTextEnabled;
		private bool _errorEnabled;
		private string _helperText;
		private ColorStateList _helperTextColor;
		private readonly int _helperTextAppearance;
		private TextView _helperView;
		private readonly FastOutSlowInInterpolator _interpolator = new FastOutSlowInInterpolator();

		#endregion
	}

	/// <summary>
	/// Finishes a fade-out by emptying and hiding the TextView the animation ran on. Views of any
	/// other type are left unchanged.
	/// </summary>
	internal class HelperViewAnimatorListenerAdapter: ViewPropertyAnimatorListenerAdapter {
		public override void OnAnimationEnd(View view) {
			base.OnAnimationEnd(view);
			if (view is TextView textView) {
				textView.Text = null;
				textView.Visibility = ViewStates.Invisible;
			}
		}
	}
}
