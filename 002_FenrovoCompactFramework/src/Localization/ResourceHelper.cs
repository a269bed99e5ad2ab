using Android.Content;
using Android.Graphics.Drawables;

namespace Fenrovo.CompactFramework.Localization
{
    /// <summary>
    /// Finds the application's resources by name.
    /// </summary>
    public static class ResourceHelper
    {
        private const string DrawableType = "drawable";
        private const string StringType = "string";
        private const string ColorType = "color";

        /// <summary>
        /// The id of the drawable with that name. Image names may be written in any case: they are
        /// looked up in lower case, as Android names its resources. 0 when there is none, unless
        /// throwOnFail asks for an exception then.
        /// </summary>
        public static int GetDrawableID(string name, Context context, bool throwOnFail = false)
        {
            int id = GetID(name?.ToLowerInvariant(), DrawableType, context);
            if (id == 0 && throwOnFail)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("No drawable named " + name);
            }

            return id;
        }

        public static Drawable GetDrawable(string name, Context context, bool throwOnFail = false)
        {
            int id = GetDrawableID(name, context, throwOnFail);
            return id == 0 ? null : context.GetDrawable(id);
        }

        public static int GetStringID(string name, Context context)
        {
            return GetID(name, StringType, context);
        }

        public static int GetColorID(string name, Context context)
        {
            return GetID(name, ColorType, context);
        }

        private static int GetID(string name, string type, Context context)
        {
            Guard.ArgumentNull(context, nameof(context));
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }

            return context.Resources.GetIdentifier(name, type, context.PackageName);
        }
    }
}
