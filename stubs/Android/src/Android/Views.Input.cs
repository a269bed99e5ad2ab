// Stand-in for the Android host: Android.Views.InputMethods (no soft keyboard) and Android.Views.Animations (end at once).
using System;
using Android.Content;
using Android.Hosting;
using Android.OS;
using Android.Runtime;

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
        ImeMaskAction = 255,
        ImeFlagNoFullscreen = 33554432,
        ImeFlagNavigatePrevious = 67108864,
        ImeFlagNavigateNext = 134217728,
        ImeFlagNoExtractUi = 268435456,
        ImeFlagNoAccessoryAction = 536870912,
        ImeFlagNoEnterAction = 1073741824,
        ImeFlagForceAscii = int.MinValue,
        ImeNull = 0,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        None = 0,
        Implicit = 1,
        Forced = 2,
    }

    [Flags]
    public enum ShowSoftInputFlags
    {
        None = 0,
        Implicit = 1,
        Forced = 2,
    }

    /// <summary>The soft keyboard: it is never shown (text comes from the host's "type" command).</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsActive() => false;

        public bool IsActive(View view) => false;

        public bool IsAcceptingText => false;

        public bool ShowSoftInput(View view, ShowFlags flags) => false;

        public bool ShowSoftInput(View view, ShowSoftInputFlags flags) => false;

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }

        public void ToggleSoftInputFromWindow(IBinder windowToken, ShowSoftInputFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }

        public void RestartInput(View view)
        {
        }
    }

    public class EditorInfo : Java.Lang.Object
    {
        public Android.Text.InputTypes InputType { get; set; }

        public ImeAction ImeOptions { get; set; }

        public string PrivateImeOptions { get; set; }

        public Java.Lang.ICharSequence ActionLabel { get; set; }

        public int ActionId { get; set; }
    }

    public interface IInputConnection : IJavaObject
    {
        bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition);
        bool SendKeyEvent(KeyEvent e);
        bool PerformEditorAction(ImeAction editorAction);
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public abstract class BaseInterpolator : Java.Lang.Object, IInterpolator
    {
        public abstract float GetInterpolation(float input);
    }

    public class LinearInterpolator : BaseInterpolator
    {
        public override float GetInterpolation(float input) => input;
    }

    public class AccelerateInterpolator : BaseInterpolator
    {
        public AccelerateInterpolator()
        {
        }

        /// <summary>
        /// The factor is ignored, so this always squares the input, which Android does only for its
        /// default factor of 1.
        /// </summary>
        public AccelerateInterpolator(float factor)
        {
        }

        public override float GetInterpolation(float input) => input * input;
    }

    public class DecelerateInterpolator : BaseInterpolator
    {
        public DecelerateInterpolator()
        {
        }

        /// <summary>
        /// The factor is ignored here as well, so the curve always matches Android's default
        /// factor.
        /// </summary>
        public DecelerateInterpolator(float factor)
        {
        }

        public override float GetInterpolation(float input) => 1 - (1 - input) * (1 - input);
    }

    public class AccelerateDecelerateInterpolator : BaseInterpolator
    {
        public override float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0 + 0.5);
    }

    public class OvershootInterpolator : BaseInterpolator
    {
        public OvershootInterpolator()
        {
        }

        public OvershootInterpolator(float tension)
        {
        }

        /// <summary>
        /// Returns the input unchanged with no overshoot and ignores tension, whereas Android's
        /// curve passes 1 before it settles.
        /// </summary>
        public override float GetInterpolation(float input) => input;
    }

    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2,
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    /// <summary>A view animation: it has no frames here, so it starts and ends at once.</summary>
    public class Animation : Java.Lang.Object
    {
        private IAnimationListener _listener;

        public Animation()
        {
        }

        public Animation(Context context, Android.Util.IAttributeSet attrs)
        {
        }

        public long Duration { get; set; }

        public long StartOffset { get; set; }

        public bool FillAfter { get; set; }

        public bool FillBefore { get; set; } = true;

        public bool FillEnabled { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;

        public IInterpolator Interpolator { get; set; }

        public bool HasStarted { get; private set; }

        public bool HasEnded { get; private set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

        public void SetAnimationListener(IAnimationListener listener) => _listener = listener;

        public void SetInterpolator(IInterpolator i) => Interpolator = i;

        public void SetInterpolator(Context context, int resID)
        {
        }

        public void Start()
        {
        }

        public void StartNow()
        {
        }

        /// <summary>
        /// Empty here, so no end callback fires, whereas Android's Cancel fires the end callback
        /// for an animation that has started and not yet ended.
        /// </summary>
        public void Cancel()
        {
        }

        public void Reset()
        {
            HasStarted = false;
            HasEnded = false;
        }

        /// <summary>
        /// Start and end both fire in one posted callback. Duration, StartOffset, RepeatCount and
        /// Interpolator play no part, and AnimationRepeat is never raised.
        /// </summary>
        internal void RunToEnd(View view)
        {
            Device.Queue.Post(() =>
            {
                HasStarted = true;
                _listener?.OnAnimationStart(this);
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
                HasEnded = true;
                _listener?.OnAnimationEnd(this);
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
            });
        }

        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationRepeatEventArgs : EventArgs
        {
            public AnimationRepeatEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
        }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
        }

        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
        {
        }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY)
        {
        }

        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees)
        {
        }

        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }
    }

    public class AnimationSet : Animation
    {
        public AnimationSet(bool shareInterpolator)
        {
        }

        public void AddAnimation(Animation a)
        {
        }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and a plain Animation is returned, whereas Android inflates the
        /// resource and throws Resources.NotFoundException for an unknown id.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) => new Animation();

        public static IInterpolator LoadInterpolator(Context context, int id) => new LinearInterpolator();

        public static long CurrentAnimationTimeMillis() => Device.Queue.Now;
    }

    public class LayoutAnimationController : Java.Lang.Object
    {
        public LayoutAnimationController(Animation animation)
        {
        }
    }
}
