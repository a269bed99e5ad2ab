/*
 * Extension methods that put Android views into common states: visibility with optional fade or
 * slide animations, hit testing and touch areas, text input modes, alignment, styled text, colors
 * and icons. The slide methods share a single animation length of 200 ms and hand their end state
 * to the nested listener, which settles the visibility and clears offsets. The icon methods share
 * one caching rule: the view's Tag holds a key for what is shown, either an id or a hash of the
 * path and mask, and the image is rebuilt only when that key changes. Alpha is applied on every
 * icon call.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public static class ViewExtensions
    {
        public static bool IsClickEventSupported(this View view)
        {
            // Only Spinner is ruled out; every other view, including other adapter views, reports
            // click events as supported.
            return !(view is Spinner);
        }

        public static bool HasKeyboardInput(this View view)
        {
            // Callers use this to tell if a view takes typed input: plain edit text, the
            // framework's number picker, or any control that declares itself keyboard aware.
            return view is EditText || view is Controls.NumberPicker || view is IKeyboardAwareControl;
        }

        public static void RemoveFocus(this View view)
        {
            // Search text field clears the focus of its owning search view
            if (view is Android.Support.V7.Widget.SearchView.SearchAutoComplete search)
            {
                // The inner text field does not clear focus itself; the owning search view is
                // found and cleared instead. If no search view is found, nothing is cleared.
                SearchBar.GetSearchView(search)?.ClearFocus();
            }
            else
            { 
                view.ClearFocus();
            }
        }

        /// <summary>
        /// Returns true when a screen point falls inside the view. Rect.Contains includes the left
        /// and top edges and excludes the right and bottom edges.
        /// </summary>
        public static bool ContainsPoint(this View view, int screenX, int screenY, bool isWindowFloating)
        {
            using (var viewRect = new Rect())
            {
                // If window is floating calculate position of view relative to screen otherwise relative to parent window
                if (isWindowFloating)
                {
                    // The drawing rect is in the view's own coordinates. Offsetting it by the
                    // on-screen location moves it to screen coordinates. Example: a 50x40 view at
                    // screen (100,200) gives (100,200)-(150,240), which contains (120,210) but not
                    // (150,210).
                    view.GetDrawingRect(viewRect);
                    var location = new int[2];
                    view.GetLocationOnScreen(location);
                    viewRect.Offset(location[0], location[1]);
                }
                else
                {
                    // The global visible rect covers only the part of the view that is not clipped
                    // by its ancestors.
                    view.GetGlobalVisibleRect(viewRect);
                }

                return viewRect.Contains(screenX, screenY);
            }
        }

        public static void ToggleVisibility(this View view, bool slidingAnimation = false, bool slideHorizontally = false, bool reverseDirection = false)
        {
            // Toggle when visible
            var show = view.Visibility == ViewStates.Visible;
            if (slidingAnimation)
            {
                // Slide out if visible, otherwise slide in
                if (show)
                {
                    if (slideHorizontally)
                    {
                        view.SlideOutHorizontally();
                    }
                    else
                    {
                        view.SlideOutVertically(reverseDirection);
                    }
                }
                else
                {
                    if (slideHorizontally)
                    {
                        view.SlideInHorizontally();
                    }
                    else
                    {
                        view.SlideInVertically(reverseDirection);
                    }
                }
            }
            else
            {
                // Without animation the toggle switches between Visible and Gone, so a hidden view
                // gives up its layout space.
                view.Visibility = show ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// A hidden view is Gone when changeLayout is set (it gives up its space), else Invisible.
        /// With withAnimation a view being shown fades in; the visibility itself changes at once.
        /// </summary>
        public static void SetVisible(this View view, bool visible = true, bool changeLayout = true, bool withAnimation = false)
        {
            // The old state is read before the change so that only a view that was not already
            // visible fades in. Calling this on a shown view does not restart the fade.
            bool wasVisible = view.Visibility == ViewStates.Visible;
            view.Visibility = visible ? ViewStates.Visible : (changeLayout ? ViewStates.Gone : ViewStates.Invisible);
            if (visible && withAnimation && !wasVisible)
            {
                // Alpha is dropped to 0 first, so the fade always starts fully transparent and
                // ends at 1 after 200 ms.
                view.Alpha = 0f;
                ViewCompat.Animate(view).Alpha(1f).SetDuration(200).Start();
            }
        }

        public static void SlideOutVertically(this View view, bool reverseDirection)
        {
            // Slides by the view's own height: down by default, up when reverseDirection is set. A
            // view that has not been laid out has height 0 and does not move, but the listener
            // still hides it when the animation ends.
            ViewCompat.Animate(view).TranslationY(reverseDirection ? -view.Height : view.Height).SetDuration(200).SetListener(new SlideListenerAdapter(false)).Start();
        }

        public static void SlideInVertically(this View view, bool reverseDirection)
        {
            // The view is made visible before the offset is set, so the whole slide can be seen.
            // Example: with height 120 and reverseDirection false, the view starts 120 px below
            // its place and moves up to 0.
            view.Visibility = ViewStates.Visible;
            view.TranslationY = reverseDirection ? -view.Height : view.Height;
            ViewCompat.Animate(view).TranslationY(0).SetDuration(200).SetListener(new SlideListenerAdapter(true)).Start();
        }

        public static void SlideOutHorizontally(this View view)
        {
            // Slides to the right by the view's own width. The slide-out listener clears the
            // offset once the view is hidden.
            ViewCompat.Animate(view).TranslationX(view.Width).SetDuration(200).SetListener(new SlideListenerAdapter(false)).Start();
        }

        public static void SlideInHorizontally(this View view)
        {
            view.Visibility = ViewStates.Visible;
            // The view starts one width to the right, the same side the slide-out uses, so in and
            // out mirror each other.
            view.TranslationX = view.Width;
            ViewCompat.Animate(view).TranslationX(0).SetDuration(200).SetListener(new SlideListenerAdapter(true)).Start();
        }

        public static void SetSelectableItemBackground(this View view)
        {
            using (var value = new TypedValue())
            {
                // The theme attribute is resolved with references followed, so ResourceId points
                // at a real drawable. If it does not resolve, the background is left as it is.
                if (view.Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, value, true))
                {
                    view.SetBackgroundResource(value.ResourceId);
                }
            }
        }

        public static void ExpandTouchArea(this View view, int dpExtraSpace)
        {
            // The extra space is given in dp and converted to pixels for the current density. At
            // density 2, for example, 8 dp gives 16 px.
            var extra = MetricsHelper.ConvertDpToPx(view.Context, dpExtraSpace);
            // The touch delegate has to live on the direct parent. When the parent is not a View,
            // the call does nothing.
            if (view.Parent is View parent)
            {
                using (var rect = new Rect())
                {
                    // The hit rect is in the parent's coordinates and reflects the layout at the
                    // time of the call, so it should run after layout. Example: a hit rect of
                    // (10,10,50,50) with 16 px extra becomes (-6,-6,66,66).
                    view.GetHitRect(rect);
                    rect.Top -= extra;
                    rect.Left -= extra;
                    rect.Right += extra;
                    rect.Bottom += extra;

                    // A parent holds one touch delegate, so calling this for a second child of the
                    // same parent replaces the first child's expanded area.
                    parent.TouchDelegate = new TouchDelegate(rect, view);
                }
            }
        }

        public static void SetInputType(this TextView textView, TextInputType textInputType, bool multiline = false, bool passwordInput = false)
        {
            // Builds the Android input-type flags from the platform-neutral kind. Unknown kinds
            // fall back to plain text.
            Android.Text.InputTypes inputType;
            switch (textInputType)
            {
                case TextInputType.Number:
                    inputType = Android.Text.InputTypes.ClassNumber;
                    break;
                case TextInputType.Decimal:
                    inputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                    break;
                case TextInputType.Phone:
                    inputType = Android.Text.InputTypes.ClassPhone;
                    break;
                case TextInputType.Email:
                    inputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress;
                    break;
                case TextInputType.Url:
                    inputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationUri;
                    break;
                case TextInputType.Password:
                    inputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                    break;
                default:
                    inputType = Android.Text.InputTypes.ClassText;
                    break;
            }

            if (multiline)
            {
                // Multiline is ORed on top of the class. Example: Decimal with multiline gives
                // ClassNumber | NumberFlagDecimal | TextFlagMultiLine.
                inputType |= Android.Text.InputTypes.TextFlagMultiLine;
            }

            if (passwordInput)
            {
                // Numeric classes need the number password variation to stay on a numeric
                // keyboard. Every other class gets the text password variation. For the Password
                // kind this flag is already set, so ORing it again changes nothing.
                inputType |= (textInputType == TextInputType.Number || textInputType == TextInputType.Decimal) ? Android.Text.InputTypes.NumberVariationPassword : Android.Text.InputTypes.TextVariationPassword;
            }

            textView.InputType = inputType;
        }

        public static void SetNumericInput(this TextView textView, bool allowDecimals, bool allowNegative = false)
        {
            // No-extract-UI keeps the keyboard from opening a full-screen editor, as it can in
            // landscape, so the field stays in view.
            textView.ImeOptions = ImeAction.ImeFlagNoExtractUi;
            // The key listener decides which characters are accepted. It comes from the
            // framework's localizable digits listener, with switches for decimals and negatives.
            textView.KeyListener = LocalizableDigitsKeyListener.GetInstance(allowDecimals, allowNegative);
        }

        public static void SetHorizontalAlignment(this TextView textView, HorizontalAlignment alignment)
        {
            // HorizontalAlignment.Default has no case, so it leaves the current gravity unchanged.
            // Every other case replaces any vertical gravity bits as well.
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    textView.Gravity = GravityFlags.Left;
                    break;
                case HorizontalAlignment.Center:
                    textView.Gravity = GravityFlags.Center;
                    break;
                case HorizontalAlignment.Right:
                    textView.Gravity = GravityFlags.Right;
                    break;
            }
        }

        public static HorizontalAlignment GetHorizontalAlignment(this TextView textView)
        {
            // HasFlag needs every bit of the flag. Left is checked first, and Right's bits do not
            // include Left's, so a right-aligned view is not read as left.
            if (textView.Gravity.HasFlag(GravityFlags.Left))
            {
                return HorizontalAlignment.Left;
            }
            if (textView.Gravity.HasFlag(GravityFlags.Right))
            {
                return HorizontalAlignment.Right;
            }
            // Center gravity covers both axes, so a view set to Center returns Center. Gravity
            // that matches none of these returns Default.
            return textView.Gravity.HasFlag(GravityFlags.Center) ? HorizontalAlignment.Center : HorizontalAlignment.Default;
        }

        public static void SetHighlightedText(this TextView textView, string text, string highlightText)
        {
            // Clear highlight when text is removed
            if (string.IsNullOrEmpty(highlightText))
            {
                textView.Text = text;
            }
            else
            {
                // Build highlighted span text
                using (var spannableText = UIHelper.BuildHighlightedText(text, highlightText, true))
                {
                    // The spannable wrapper is built by the UI helper and disposed by the using
                    // block after the view has taken it.
                    textView.SetText(spannableText, TextView.BufferType.Spannable);
                }
            }
        }

        public static void SetHtmlText(this TextView textView, string htmlText)
        {
            // Null or empty HTML clears the view to an empty string instead of parsing.
            if (!string.IsNullOrEmpty(htmlText))
            {
                using (var spannableText = UIHelper.BuildHtmlText(htmlText))
                {
                    textView.SetText(spannableText, TextView.BufferType.Spannable);
                }
            }
            else
            {
                textView.Text = string.Empty;
            }
        }

        public static void SetText(this TextView textView, string text, bool isBold = false)
        {
            // A null typeface family keeps the default family and changes only the style, so a
            // bold flag of false also resets earlier bold text to normal.
            textView.SetTypeface(null, isBold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            textView.SetText(text, TextView.BufferType.Normal);
        }

        public static void SetText(this TextView textView, SpannableString spannableText, bool disposeSpannable = true)
        {
            if (spannableText != null)
            {
                textView.SetText(spannableText, TextView.BufferType.Spannable);
                // Dispose
                if (disposeSpannable)
                {
                    // Only this method's copy of the reference is set to null. The caller's
                    // variable still points at the disposed object and must not be reused when
                    // disposeSpannable is true.
                    DisposeHelper.DisposeAndNullify(ref spannableText);
                }
            }
            else
            {
                // A null spannable clears the text, and nothing is disposed.
                textView.Text = null;
            }
        }

        public static void SetText(this TextView textView, SpannableString leftText, SpannableString rightText, bool disposeSpannable = true)
        {
            // Embed overflow text
            using (var spannableText = TextHelper.BuildLeftRightText(leftText, rightText))
            {
                textView.SetText(spannableText, TextView.BufferType.Spannable);
            }

            // Dispose
            if (disposeSpannable)
            {
                DisposeHelper.DisposeAndNullify(ref leftText);
                DisposeHelper.DisposeAndNullify(ref rightText);
            }
        }

        /// <summary>
        /// The background is replaced with a new solid rectangle, so any earlier background, such
        /// as a selectable item background, is lost. The corner radius is in pixels, and 0 or a
        /// negative value leaves square corners.
        /// </summary>
        public static void SetTextColors(this TextView textView, Color foreColor, Color backColor, float cornerRadius = 0)
        {
            textView.SetTextColor(foreColor);
            using (var shape = new GradientDrawable())
            {
                shape.SetShape(ShapeType.Rectangle);
                shape.SetColor((int)backColor);
                if (cornerRadius > 0)
                {
                    shape.SetCornerRadius(cornerRadius);
                }
                textView.Background = shape;
            }
        }

        public static void SetMaxLength(this TextView textView, int maxLength)
        {
            if (maxLength < 0)
            {
                // A negative maximum is treated as no limit by using int.MaxValue. Example: -1
                // gives a filter that never cuts text.
                maxLength = int.MaxValue;
            }

            // Length filters that already exist are replaced and other filters are kept. When the
            // view has no length filter, one is added.
            var filters = textView.GetFilters();
            if (filters != null && filters.Length > 0)
            {
                var found = false;
                // Every length filter that is found is replaced, not just the first. Other
                // filters, such as input restrictions, keep their places in the array.
                for (int i = 0; i < filters.Length; i++)
                {
                    if (filters[i] is InputFilterLengthFilter)
                    {
                        filters[i] = new InputFilterLengthFilter(maxLength);
                        found = true;
                    }
                }
                if (!found)
                {
                    // When no length filter exists, the array grows by one and the new filter goes
                    // last.
                    Array.Resize(ref filters, filters.Length + 1);
                    filters[filters.Length - 1] = new InputFilterLengthFilter(maxLength);
                }
            }
            else
            {
                filters = new IInputFilter[] { new InputFilterLengthFilter(maxLength) };
            }

            textView.SetFilters(filters);
        }

        public static void SetReadOnly(this EditText editText)
        {
            // Clearing the input type and key listener stops the keyboard and typing, and hiding
            // the cursor removes the caret. This method has no reverse; restoring editing means
            // setting the input type and listener again.
            editText.InputType = InputTypes.Null;
            editText.KeyListener = null;
            editText.SetCursorVisible(false);
        }

        public static void SetTime(this TimePicker timePicker, int hour, int minute)
        {
            // The Hour and Minute properties exist from API 23. Older versions use the older
            // current-hour and current-minute properties, which take boxed Java integers.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                timePicker.Hour = hour;
                timePicker.Minute = minute;
            }
            else
            {
                timePicker.CurrentHour = new Java.Lang.Integer(hour);
                timePicker.CurrentMinute = new Java.Lang.Integer(minute);
            }
        }

        public static void SetIcon(this ImageView imageView, string iconName, float alpha = 1, bool circle = false)
        {
            // A missing name becomes id 0. The int overload treats 0 as no icon and never rounds
            // it.
            var iconId = string.IsNullOrEmpty(iconName) ? 0 : ResourceHelper.GetDrawableID(iconName, imageView.Context, true);
            SetIcon(imageView, iconId, alpha, circle);
        }

        public static void SetIcon(this ImageView imageView, int iconId, float alpha = 1, bool circle = false)
        {
            if (imageView == null)
            {
                return;
            }

            // Set image only when icon id is changed
            var currentIconId = Convert.ToInt32(imageView.Tag);
            if (currentIconId != iconId)
            {
                // Clear image cache and dispose image itself
                UIHelper.ClearImageView(imageView);

                // Keep reference to icon id
                imageView.Tag = iconId;

                // Set icon
                if (!circle || iconId == 0)
                {
                    imageView.SetImageResource(iconId);
                }
                else
                {
                    // Rounded icons are built with the current activity's context, not with the
                    // image view's own context.
                    imageView.SetImageDrawable(ImageHelper.CreateRoundedDrawable(CrossCurrentActivity.Current.Context, iconId));
                }
            }

            // Set alpha value
            imageView.Alpha = alpha;
        }

        public static void SetIcon(this ImageView imageView, string iconPath, int placeholderIconId, float alpha = 1, bool circle = false)
        {
            if (imageView == null)
            {
                return;
            }

            // Default icon when image path is not set
            if (string.IsNullOrEmpty(iconPath))
            {
                // An empty path falls back to the resource overload with the placeholder id. The
                // circle flag is not passed on, so the placeholder is drawn as it is.
                SetIcon(imageView, placeholderIconId, alpha);
                return;
            }

            // Set image only when icon path is changed
            var currentIconPath = Convert.ToInt32(imageView.Tag);
            // The path is reduced to a hash that is stored in the same Tag the id overload uses.
            // The same path twice in a row skips loading the bitmap.
            var iconHashCode = HashHelper.GetHashCode(iconPath);
            if (currentIconPath != iconHashCode)
            {
                // Clear image cache and dispose image itself
                UIHelper.ClearImageView(imageView);

                // Keep reference to icon id
                imageView.Tag = iconHashCode;

                // Fix icon size to list row height
                var size = new System.Drawing.Size(UIHelper.ListRowIconSize, UIHelper.ListRowIconSize);
                var bitmap = ImageHelper.GetBitmap(iconPath, size);

                // Set icon
                if (!circle)
                {
                    imageView.SetImageBitmap(bitmap);
                }
                else
                {
                    var context = CrossCurrentActivity.Current.Context;
                    imageView.SetImageDrawable(ImageHelper.CreateRoundedDrawable(context, bitmap));
                }
            }

            // Set alpha value
            imageView.Alpha = alpha;
        }

        public static void SetMaskedIcon(this ImageView imageView, string iconName, string maskName, float alpha = 1, bool circle = false)
        {
            if (imageView == null)
            {
                return;
            }

            // Default icon when mask is not set
            if (string.IsNullOrEmpty(maskName))
            {
                // Without a mask this acts as the plain named-icon overload, with the same
                // id-based Tag key.
                SetIcon(imageView, iconName, alpha, circle);
                return;
            }

            // Set image only when icon mask combination is changed
            var currentIconHash = Convert.ToInt32(imageView.Tag);
            // The key combines icon name and mask, so changing either one rebuilds the image,
            // while repeating the same pair does nothing beyond setting alpha.
            var newIconHash = HashHelper.GetHashCode(iconName, maskName);
            if (currentIconHash != newIconHash)
            {
                // Keep reference to icon id
                imageView.Tag = newIconHash;

                // Clear image cache and dispose image itself
                UIHelper.ClearImageView(imageView);

                // Set icon
                var context = CrossCurrentActivity.Current.Context;
                if (circle)
                {
                    var iconDrawable = ImageHelper.CreateRoundedDrawable(context, iconName);
                    var maskDrawable = ImageHelper.GetDrawable(context, maskName);
                    // Layers are drawn in array order, so the mask is drawn over the rounded icon.
                    var layerDrawable = new LayerDrawable(new Drawable[] { iconDrawable, maskDrawable });
                    imageView.SetImageDrawable(layerDrawable);
                }
                else
                {
                    // In the square case the icon and mask are merged into one bitmap instead of
                    // layered drawables.
                    imageView.SetImageBitmap(ImageHelper.CreateMergedBitmap(context, iconName, maskName));
                }
            }

            // Set alpha value
            imageView.Alpha = alpha;
        }

        public static void SetMaskedIcon(this ImageView imageView, string iconPath, string maskName, int placeholderIconId, float alpha = 1, bool circle = false)
        {
            if (imageView == null)
            {
                return;
            }

            // Default icon when mask is not set
            if (string.IsNullOrEmpty(maskName))
            {
                SetIcon(imageView, iconPath, placeholderIconId, alpha, circle);
                return;
            }

            // Set image only when icon mask combination is changed
            var currentIconHash = Convert.ToInt32(imageView.Tag);
            // When the path is empty, the placeholder id is hashed in its place, so switching
            // between placeholder and real image still changes the key.
            var newIconHash = HashHelper.GetHashCode(!string.IsNullOrEmpty(iconPath) ? iconPath : placeholderIconId.ToString(), maskName);
            if (currentIconHash != newIconHash)
            {
                // Keep reference to icon id
                imageView.Tag = newIconHash;

                // Clear image cache and dispose image itself
                UIHelper.ClearImageView(imageView);

                // Set icon
                var context = CrossCurrentActivity.Current.Context;
                var size = new System.Drawing.Size(UIHelper.ListRowIconSize, UIHelper.ListRowIconSize);
                // If the path gives no bitmap, the placeholder resource is used, so the mask
                // always has an icon under it.
                var iconBitmap = ImageHelper.GetBitmap(iconPath, size) ?? ImageHelper.GetBitmap(context, placeholderIconId);
                if (!circle)
                {
                    var maskBitmap = ImageHelper.GetBitmap(context, maskName);
                    imageView.SetImageBitmap(ImageHelper.CreateMergedBitmap(iconBitmap, maskBitmap));
                }
                else
                {
                    var iconDrawable = ImageHelper.CreateRoundedDrawable(context, iconBitmap);
                    var maskDrawable = ImageHelper.GetDrawable(context, maskName);
                    var layerDrawable = new LayerDrawable(new Drawable[] { iconDrawable, maskDrawable });
                    imageView.SetImageDrawable(layerDrawable);
                }
            }

            // Set alpha value
            imageView.Alpha = alpha;
        }

        /// <summary>
        /// Ends each slide animation. A slide-in leaves the view visible; a slide-out hides it as
        /// Gone and clears the vertical and horizontal offsets. A later slide-in then starts from a clean state,
        /// and a plain visibility toggle shows the view in its resting place.
        /// </summary>
        private class SlideListenerAdapter : ViewPropertyAnimatorListenerAdapter
        {
            /// <summary>
            /// True for slide-in listeners and false for slide-out listeners. It picks the end
            /// state applied in OnAnimationEnd.
            /// </summary>
            private readonly bool _visible;

            public SlideListenerAdapter(bool visible)
            {
                _visible = visible;
            }

            public override void OnAnimationEnd(View view)
            {
                base.OnAnimationEnd(view);
            
                // Reset properties to initial
                if (_visible)
                {
                    view.Visibility = ViewStates.Visible;
                }
                else
                {
                    view.Visibility = ViewStates.Gone;
                    // Both offsets are reset whichever axis was animated, so a view hidden by one
                    // slide direction can be slid in along the other axis from its resting place.
                    view.TranslationY = 0;
                    view.TranslationX = 0;
                }
            }
        }
    }
}
