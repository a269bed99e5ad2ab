/*
 * Cross-fades two views: StartTransition fades the first view in and the second out, and
 * ReverseTransition does the opposite. Each view's animator is created on first use and cancelled
 * before every new fade, so a call made mid-transition replaces the running animation. A view
 * being faded in starts at alpha 0. A view being faded out runs with a shared listener that calls
 * SetVisible(false, true) on it when its animation ends. A view already in the target state is not
 * animated again.
 */
using Android.Support.V4.View;
using Android.Views;

namespace Fenrovo.CompactFramework.UI.Animations
{
    public class CrossFader
    {
        private readonly View _fadeInView;
        private readonly View _fadeOutView;
        private readonly int _duration;
        /// <summary>
        /// A single instance serves both views, because OnAnimationEnd receives the view that
        /// finished.
        /// </summary>
        private readonly CrossFadeListenerAdapter _animatorListener;
        private ViewPropertyAnimatorCompat _fadeInAnimator;
        private ViewPropertyAnimatorCompat _fadeOutAnimator;

        /// <summary>
        /// Duration is in milliseconds, as ViewPropertyAnimatorCompat.SetDuration expects, so the
        /// default is 250 ms.
        /// </summary>
        public CrossFader(View fadeInView, View fadeOutView, int duration = 250)
        {
            _fadeInView = fadeInView;
            _fadeOutView = fadeOutView;
            _duration = duration;
            _animatorListener = new CrossFadeListenerAdapter();
        }

        /// <summary>
        /// The animator is created from the view the first time it is read, then reused for every
        /// later transition.
        /// </summary>
        private ViewPropertyAnimatorCompat FadeInAnimator
        {
            get => _fadeInAnimator ?? (_fadeInAnimator = ViewCompat.Animate(_fadeInView));
            set => _fadeInAnimator = value;
        }

        private ViewPropertyAnimatorCompat FadeOutAnimator
        {
            get => _fadeOutAnimator ?? (_fadeOutAnimator = ViewCompat.Animate(_fadeOutView));
            set => _fadeOutAnimator = value;
        }

        public void StartTransition()
        {
            // Cancelling first stops a fade still running from an earlier call from finishing
            // after this one and undoing it.
            FadeInAnimator.Cancel();
            if (_fadeInView.Visibility != ViewStates.Visible)
            {
                // Alpha is set to 0 before the view is shown so it appears from transparent rather
                // than flashing at full opacity.
                _fadeInView.Alpha = 0;
                _fadeInView.SetVisible(true, true);
                // The listener is cleared because the animator is reused, and a previous
                // ReverseTransition may have attached the hiding listener, which would hide this
                // view when the fade-in ends.
                FadeInAnimator = FadeInAnimator
                    .Alpha(1)
                    .SetDuration(_duration)
                    .SetListener(null);
                FadeInAnimator.Start();
            }
            else
            {
                // A cancelled fade-out can leave the view part transparent, so its alpha is
                // restored to 1.
                _fadeInView.Alpha = 1;
            }

            FadeOutAnimator.Cancel();
            // A view already gone is left alone, so its listener does not run again.
            if (_fadeOutView.Visibility != ViewStates.Gone)
            {
                FadeOutAnimator = FadeOutAnimator
                    .Alpha(0)
                    .SetDuration(_duration)
                    .SetListener(_animatorListener);
                FadeOutAnimator.Start();
            }
        }

        public void ReverseTransition()
        {
            FadeInAnimator.Cancel();
            if (_fadeInView.Visibility != ViewStates.Gone)
            {
                FadeInAnimator = FadeInAnimator
                    .Alpha(0)
                    .SetDuration(_duration)
                    .SetListener(_animatorListener);
                FadeInAnimator.Start();
            }

            FadeOutAnimator.Cancel();
            if (_fadeOutView.Visibility != ViewStates.Visible)
            {
                _fadeOutView.Alpha = 0;
                _fadeOutView.SetVisible(true, true);
                FadeOutAnimator = FadeOutAnimator
                    .Alpha(1)
                    .SetDuration(_duration)
                    .SetListener(null);
                FadeOutAnimator.Start();
            }
            else
            {
                _fadeOutView.Alpha = 1;
            }
        }

        protected class CrossFadeListenerAdapter : ViewPropertyAnimatorListenerAdapter
        {
            public override void OnAnimationEnd(View view)
            {
                base.OnAnimationEnd(view);
                view.SetVisible(false, true);
            }
        }
    }
}
