using System.Reflection;

namespace Fenrovo.CompactFramework.Localization
{
    /// <summary>
    /// Looks up texts by resource name, as the Resources classes do. On Android every assembly's
    /// strings are merged into the application's string resources, so the assembly does not
    /// narrow the search.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// The text of the string resource with that name, or null when there is none.
        /// </summary>
        public static string GetStringResource(Assembly assembly, string name)
        {
            return AndroidResourceManager.GetAndroidString(name);
        }
    }
}
