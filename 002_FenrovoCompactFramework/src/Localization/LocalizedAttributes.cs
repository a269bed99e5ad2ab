using System;
using System.ComponentModel;

namespace Fenrovo.CompactFramework.Localization
{
    /// <summary>
    /// A description read from the string resource of the given name; the name itself when there
    /// is no such resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceName;
        private bool _localized;

        public LocalizedDescriptionAttribute(string resourceName)
            : base(resourceName)
        {
            _resourceName = resourceName;
        }

        public string ResourceName
        {
            get { return _resourceName; }
        }

        public override string Description
        {
            get
            {
                if (!_localized)
                {
                    _localized = true;
                    DescriptionValue = AndroidResourceManager.GetAndroidString(_resourceName) ?? _resourceName;
                }

                return base.Description;
            }
        }
    }

    /// <summary>
    /// A category read from the string resource of the given name; the name itself when there is
    /// no such resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string resourceName)
            : base(resourceName)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return AndroidResourceManager.GetAndroidString(value) ?? value;
        }
    }

    /// <summary>
    /// Marks a property that a designer or property list does not show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class NotBrowsableAttribute : Attribute
    {
    }
}
