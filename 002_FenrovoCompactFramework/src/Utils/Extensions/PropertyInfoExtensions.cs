/*
 * Reads attributes declared directly on a property; inherited attributes are not searched. The
 * generic helper returns the first attribute of type T, or default(T) when there is none. The
 * display-name and description helpers use it and return null when their attribute is absent.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Reflection;

#endregion

namespace Fenrovo.CompactFramework.Utils.Extensions
{
    public static class PropertyInfoExtensions 
    {
        public static T GetCustomAttribute<T>(this PropertyInfo propertyInfo)
        {
            // The lookup passes false for inheritance, so an attribute declared only on an
            // overridden base property is not found.
            T[] attributes = propertyInfo.GetCustomAttributes(typeof(T), false) as T[];
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0];
            }
            return default(T);
        }

        public static String GetDisplayName(this PropertyInfo propertyInfo)
        {
            DisplayNameAttribute displayName = propertyInfo.GetCustomAttribute<DisplayNameAttribute>();
            return (displayName == null) ? null : displayName.DisplayName;
        }

        public static String GetDescription(this PropertyInfo propertyInfo)
        {
            DescriptionAttribute attribute = propertyInfo.GetCustomAttribute<DescriptionAttribute>();
            return (attribute == null) ? null : attribute.Description;
        }
    }
}
