/*
 * Inflates a panel holding back and forward buttons and a navigation label into this LinearLayout.
 * It tints the arrow icons with UIHelper.SecondaryColor and turns button clicks into the panel's
 * BackButtonClick and ForwardButtonClick events. Texts come from XML attributes or from
 * SetBackButtonText, SetForwardButtonText and UpdateNavigation. The nested SavedState carries
 * visibility, both button texts and enabled flags, and the label text through an instance-state
 * save and restore, writing and reading the Parcel in one fixed order.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Convert = System.Convert;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class NavigationButtonsPanel : LinearLayout
    {
        private Button _btnBack;
        private Button _btnForward;
        private TextView _lblNavigation;
        /// <summary>
        /// Used by the Xamarin runtime when it re-creates the managed wrapper from an existing JNI
        /// handle.
        /// </summary>
        protected NavigationButtonsPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /// <summary>
        /// The shorter constructors chain down to the four-argument one, passing null attributes
        /// and zero style values, so all setup is done in one place.
        /// </summary>
        public NavigationButtonsPanel(Context context) : this(context, null) { }

        public NavigationButtonsPanel(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public NavigationButtonsPanel(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public NavigationButtonsPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ((LayoutInflater) Context.GetSystemService(Context.LayoutInflaterService))
                                    .Inflate(Resource.Layout.NavigationButtonsPanel, this);
            _btnBack = FindViewById<Button>(Resource.Id.backButton);
            // The back icon goes in the left drawable slot and the forward icon in the right slot,
            // so each arrow points away from the label.
            _btnBack.SetCompoundDrawablesWithIntrinsicBounds(
                ImageHelper.TintDrawable(Context, Resource.Drawable.ActionBack, UIHelper.SecondaryColor), null, null, null);
            _btnBack.Click += _btnBack_Click;

            _btnForward = FindViewById<Button>(Resource.Id.forwardButton);
            _btnForward.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                ImageHelper.TintDrawable(Context, Resource.Drawable.ActionForward, UIHelper.SecondaryColor), null);
            _btnForward.Click += _btnForward_Click;

            _lblNavigation = FindViewById<TextView>(Resource.Id.navigationText);

            // When there are no attributes, as when the panel is built from code, the texts are
            // left as they are.
            if (attrs != null)
            {
                // Reads the NavigationButtonsPanel styleable. An attribute that is not set gives a
                // null string, and assigning null leaves that text empty.
                var a = Android.Support.V7.Widget.TintTypedArray.ObtainStyledAttributes(Context, attrs,
                                                                    Resource.Styleable.NavigationButtonsPanel, defStyleAttr,0);

                _btnBack.Text = a.GetString(Resource.Styleable.NavigationButtonsPanel_backText);
                _btnForward.Text = a.GetString(Resource.Styleable.NavigationButtonsPanel_forwardText);
                _lblNavigation.Text = a.GetString(Resource.Styleable.NavigationButtonsPanel_navigationText);
                
                // Recycle hands the typed array back for reuse, so a must not be read after this
                // line.
                a.Recycle();
            }

        }

        #region SubClasses
        /// <summary>
        /// Holds the panel's state on top of the base view state, which is kept in SuperState.
        /// </summary>
        public class SavedState : View.BaseSavedState
        {
            protected SavedState(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public SavedState(IParcelable superState) : base(superState) { }

            /// <summary>
            /// Fields are read in exactly the order WriteToParcel writes them after the base state;
            /// changing one side alone misreads every field that follows. The flags travel as a
            /// byte, and any non-zero value reads as true.
            /// </summary>
            public SavedState(Parcel source) : base(source)
            {
                Visibility = (ViewStates) source.ReadInt();
                BackButtonText = source.ReadString();
                BackButtonEnabled = source.ReadByte() != 0;
                ForwardButtonText = source.ReadString();
                ForwardButtonEnabled = source.ReadByte() != 0;
                NavigationText = source.ReadString();
            }

            public ViewStates Visibility { get; set; }
            public string BackButtonText { get; set; }
            public bool BackButtonEnabled { get; set; }
            public string ForwardButtonText { get; set; }
            public bool ForwardButtonEnabled { get; set; }
            public string NavigationText { get; set; }

            public override void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
            {
                base.WriteToParcel(dest, flags);
                // Visibility is written as its int value and cast back to ViewStates when it is
                // read.
                dest.WriteInt(Convert.ToInt32(Visibility));
                dest.WriteString(BackButtonText);
                dest.WriteByte(Convert.ToSByte(BackButtonEnabled ? 1 : 0));
                dest.WriteString(ForwardButtonText);
                dest.WriteByte(Convert.ToSByte(ForwardButtonEnabled ? 1 : 0));

                dest.WriteString(NavigationText);
            }

            /// <summary>
            /// ExportField publishes this creator as the static CREATOR field that Android looks up
            /// when it rebuilds this Parcelable from a Parcel.
            /// </summary>
            [ExportField("CREATOR")]
            public static SavedStateCreator InitializeCreator()
            {
                return new SavedStateCreator();
            }

            public class SavedStateCreator : Java.Lang.Object, IParcelableCreator
            {
#pragma warning disable CA1822 // Mark members as static
                public Java.Lang.Object CreateFromParcel(Parcel source)
#pragma warning restore CA1822 // Mark members as static
                {
                    return new SavedState(source);
                }

#pragma warning disable CA1822 // Mark members as static
                /// <summary>
                /// Returns a SavedState array typed as Java objects for the platform to fill.
                /// </summary>
                public Java.Lang.Object[] NewArray(int size)
#pragma warning restore CA1822 // Mark members as static
                {
                    Java.Lang.Object[] result = new SavedState[size];
                    return result;
                }
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs when back button is clicked.
        /// </summary>
        public event EventHandler BackButtonClick;

        /// <summary>
        /// Re-raises the click with the panel as sender and EventArgs.Empty, so subscribers never
        /// see the inner button.
        /// </summary>
        private void _btnBack_Click(object sender, EventArgs e)
        {
            BackButtonClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when forward button is clicked.
        /// </summary>
        public event EventHandler ForwardButtonClick;

        private void _btnForward_Click(object sender, EventArgs e)
        {
            ForwardButtonClick?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each button's Click handler is removed before that button is disposed, and the base
        /// disposal runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_btnBack != null)
                {
                    _btnBack.Click -= _btnBack_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnBack);
                }
                if (_btnForward != null)
                {
                    _btnForward.Click -= _btnForward_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnForward);
                }

                DisposeHelper.DisposeAndNullify(ref _lblNavigation);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Captures visibility, texts and enabled flags so they survive the view being re-created,
        /// for example after a configuration change.
        /// </summary>
        protected override IParcelable OnSaveInstanceState()
        {
            var ss = new SavedState(base.OnSaveInstanceState())
            {
                Visibility = Visibility,
                BackButtonText = _btnBack.Text,
                BackButtonEnabled = _btnBack.Enabled,
                ForwardButtonText = _btnForward.Text,
                ForwardButtonEnabled = _btnForward.Enabled,
                NavigationText = _lblNavigation.Text,
            };
            return ss;
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            // Only a SavedState is unpacked, and the base receives the SuperState it produced
            // itself. Any other state goes to the base unchanged.
            if (state is SavedState ss)
            {
                base.OnRestoreInstanceState(ss.SuperState);

                Visibility = ss.Visibility;
                // Restoring goes through the setter methods, so each button's text and enabled
                // flag are applied together.
                SetBackButtonText(ss.BackButtonText, ss.BackButtonEnabled);
                SetForwardButtonText(ss.ForwardButtonText, ss.ForwardButtonEnabled);
                _lblNavigation.Text = ss.NavigationText;
            }
            else
            {
                base.OnRestoreInstanceState(state);
            }
        }

        /// <summary>
        /// Sets the back button text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="enabled"><c>true</c> if the button should be enabled, otherwise <c>false</c>.</param>
        public void SetBackButtonText(string text, bool enabled=false)
        {
            _btnBack.Text = text;
            _btnBack.Enabled = enabled;
        }

        /// <summary>
        /// Sets the forward button text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="enabled"><c>true</c> if the button should be enabled, otherwise <c>false</c>.</param>
        public void SetForwardButtonText(string text, bool enabled=false)
        {
            _btnForward.Text = text;
            _btnForward.Enabled = enabled;
        }

        /// <summary>
        /// Updates the navigation.
        /// </summary>
        /// <param name="allowBack">if set to <c>true</c> [allow back].</param>
        /// <param name="allowForward">if set to <c>true</c> [allow forward].</param>
        /// <param name="navigationText">The navigation text.</param>
        public void UpdateNavigation(bool allowBack, bool allowForward, string navigationText)
        {
            _btnBack.Enabled = allowBack;
            _btnForward.Enabled = allowForward;
            _lblNavigation.Text = navigationText;
        }

        #endregion
    }


}
