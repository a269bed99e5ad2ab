using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace Fenrovo.CompactFramework.Localization
{
    /// <summary>
    /// Reads the texts of a Resources class from the Android string resources: the text named N is
    /// the string resource named N of the running application. Android chooses the language from
    /// the device settings, so the culture passed in is not used. A name with no string resource
    /// gives null, as a ResourceManager does for a missing name.
    /// </summary>
    public class AndroidResourceManager : System.Resources.ResourceManager
    {
        private const string StringResourceType = "string";

        private static readonly ConcurrentDictionary<string, int> _identifiers = new ConcurrentDictionary<string, int>();

        public AndroidResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }

        public override string GetString(string name)
        {
            return GetString(name, null);
        }

        public override string GetString(string name, CultureInfo culture)
        {
            Guard.ArgumentNull(name, nameof(name));
            return GetAndroidString(name);
        }

        /// <summary>
        /// The text of the string resource with that name, or null when there is none or no
        /// application is running.
        /// </summary>
        public static string GetAndroidString(string name)
        {
            var context = global::Android.App.Application.Context;
            if (context == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            var resources = context.Resources;
            int id = _identifiers.GetOrAdd(name, key => resources.GetIdentifier(key, StringResourceType, context.PackageName));
            return id == 0 ? null : resources.GetString(id);
        }
    }
}
