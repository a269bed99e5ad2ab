/*
 * Carries the attribute ID and OnlyUsed flag for the custom-attribute hierarchy and names
 * CustomAttributeHierarchyActivity as the screen to open; that activity copies both values into
 * the fragment's arguments.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Configuration;

namespace Fenrovo.Taltedex.Configuration
{
    public class CustomAttributeHierarchyViewProxy : HierarchyViewProxy, ICustomAttributeHierarchyView
    {
        public CustomAttributeHierarchyViewProxy() : base(typeof(CustomAttributeHierarchyActivity))
        {
        }

        public int AttributeID { get; set; }
        public bool OnlyUsed { get; set; }
    }
}
