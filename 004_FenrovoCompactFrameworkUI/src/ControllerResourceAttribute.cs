using System;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// Names the layout resource that a controller (an activity or a fragment) shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ControllerResourceAttribute : Attribute
    {
        public int ResourceId { get; set; }
    }
}
