/*
 * A composite control that inflates a two-button layout into itself and takes the initial captions
 * from XML attributes. Each button's click is re-raised as a panel event. Visibility and both
 * captions survive activity recreation through a nested parcelable state. On save, the base view
 * state is wrapped first and the fields are appended after it. The restore path unwraps it in the
 * reverse direction, and the parcel constructor must read fields in the same order that
 * WriteToParcel writes them.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class ButtonsPanel : RelativeLayout
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ButtonsPanel));

        /// <summary>
        /// Carries the base view state plus this panel's visibility and both captions.
        /// </summary>
        public class SavedState : BaseSavedState
        {
            protected SavedState(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public SavedState(IParcelable superState) : base(superState)
            {
            }

            /// <summary>
            /// base(source) consumes the super state first, then reads an int and two strings in
            /// exactly the order WriteToParcel wrote them; changing one side without the other
            /// misaligns every later field.
            /// </summary>
            public SavedState(Parcel source) : base(source)
            {
                Visibility = (ViewStates)source.ReadInt();
                PositiveButtonText = source.ReadString();
                NegativeButtonText = source.ReadString();
            }

            public ViewStates Visibility { get; set; }

            public string PositiveButtonText { get; set; }

            public string NegativeButtonText { get; set; }

            public override void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
            {
                base.WriteToParcel(dest, flags);
                // The enum is stored as its integer value and cast back to ViewStates in the
                // parcel constructor.
                dest.WriteInt(Convert.ToInt32(Visibility));
                dest.WriteString(PositiveButtonText);
                dest.WriteString(NegativeButtonText);
            }

            /// <summary>
            /// Exposes the creator as the static CREATOR field that Android's parcelable mechanism
            /// looks up when rebuilding saved state.
            /// </summary>
            [Java.Interop.ExportField("CREATOR")]
            public static SavedStateCreator InitializeCreator()
            {
                return new SavedStateCreator();
            }

            public class SavedStateCreator : Java.Lang.Object, IParcelableCreator
            {
                public Java.Lang.Object CreateFromParcel(Parcel source)
                {
                    return new SavedState(source);
                }

                public Java.Lang.Object[] NewArray(int size)
                {
                    // The array is created as SavedState[] with null elements, sized as requested.
                    Java.Lang.Object[] result = new SavedState[size];
                    return result;
                }
            }
        }

        private Button _btnPositive;
        private Button _btnNegative;

        public event EventHandler PositiveButtonClick;
        public event EventHandler NegativeButtonClick;

        protected ButtonsPanel(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ButtonsPanel(Context context)
            : this(context, null)
        {
        }

        public ButtonsPanel(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public ButtonsPanel(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>
        /// Every shorter constructor chains here, supplying null attributes and zero style values.
        /// </summary>
        public ButtonsPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ((LayoutInflater)Context.GetSystemService("layout_inflater")).Inflate(Resource.Layout.ButtonsPanel, this);

            _btnPositive = FindViewById<Button>(Resource.Id.positiveButton);
            _btnPositive.Click += _btnPositive_Click;

            _btnNegative = FindViewById<Button>(Resource.Id.negativeButton);
            _btnNegative.Click += _btnNegative_Click;

            // A panel created from code has no attributes, so the captions stay as the layout
            // defines them.
            if (attrs != null)
            {
                var a = TintTypedArray.ObtainStyledAttributes(Context, attrs, Resource.Styleable.ButtonsPanel, defStyleAttr, 0);
                // An attribute absent from the XML yields null from GetString, which is assigned
                // to the button unchanged.
                _btnPositive.Text = a.GetString(Resource.Styleable.ButtonsPanel_positiveButtonText);
                _btnNegative.Text = a.GetString(Resource.Styleable.ButtonsPanel_negativeButtonText);
                // The typed array goes back to the pool here and must not be read afterwards.
                a.Recycle();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached before each button is disposed, so a disposed button no
                // longer refers back to this panel.
                if (_btnPositive != null)
                {
                    _btnPositive.Click -= _btnPositive_Click;
                    Utils.DisposeHelper.DisposeAndNullify(ref _btnPositive);
                }

                if (_btnNegative != null)
                {
                    _btnNegative.Click -= _btnNegative_Click;
                    Utils.DisposeHelper.DisposeAndNullify(ref _btnNegative);
                }
            }

            base.Dispose(disposing);
        }

        protected override IParcelable OnSaveInstanceState()
        {
            IParcelable state = base.OnSaveInstanceState();
            Log.Info("OnSaveInstanceState");
            // The base state is wrapped so that the restore path can hand it back to the base
            // class.
            SavedState savedState = new SavedState(state);
            savedState.Visibility = Visibility;
            savedState.PositiveButtonText = _btnPositive.Text;
            savedState.NegativeButtonText = _btnNegative.Text;
            return savedState;
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            // State that is not a SavedState, such as state produced elsewhere in the hierarchy,
            // is passed to the base unchanged.
            SavedState savedState = state as SavedState;
            if (savedState != null)
            {
                Log.Info(string.Format("OnRestoreInstanceState Visibility={0}", savedState.Visibility));
                // The base receives only the unwrapped SuperState, never the wrapper.
                base.OnRestoreInstanceState(savedState.SuperState);
                Visibility = savedState.Visibility;
                SetPositiveButtonText(savedState.PositiveButtonText);
                SetNegativeButtonText(savedState.NegativeButtonText);
            }
            else
            {
                base.OnRestoreInstanceState(state);
            }
        }

        public void SetPositiveButtonText(string text)
        {
            _btnPositive.Text = text;
        }

        public void SetNegativeButtonText(string text)
        {
            _btnNegative.Text = text;
        }

        /// <summary>
        /// Subscribers receive the panel rather than the inner Button as sender, with empty
        /// arguments; if nobody has subscribed, the click is dropped.
        /// </summary>
        private void _btnPositive_Click(object sender, EventArgs e)
        {
            PositiveButtonClick?.Invoke(this, EventArgs.Empty);
        }

        private void _btnNegative_Click(object sender, EventArgs e)
        {
            NegativeButtonClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
