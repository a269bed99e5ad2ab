/*
 * Converts between density-independent pixels and screen pixels by multiplying or dividing by the
 * display density of the given context, then rounding to the nearest whole number.
 */
using System;
using Android.Content;

namespace Fenrovo.CompactFramework
{
    /// <summary>
    /// Converts between density-independent pixels and the pixels of the screen.
    /// </summary>
    public static class MetricsHelper
    {
        public static int ConvertDpToPx(Context context, int dp)
        {
            Guard.ArgumentNull(context, nameof(context));
            // Math.Round rounds a midpoint to the even neighbour: at density 1.5, 3 dp gives 4.5,
            // which rounds to 4, not 5.
            return (int)Math.Round(dp * context.Resources.DisplayMetrics.Density);
        }

        public static int ConvertPxToDp(Context context, int px)
        {
            Guard.ArgumentNull(context, nameof(context));
            return (int)Math.Round(px / context.Resources.DisplayMetrics.Density);
        }
    }
}
