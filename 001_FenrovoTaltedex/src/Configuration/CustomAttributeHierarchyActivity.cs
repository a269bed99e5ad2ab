/*
 * Builds the argument bundle for the custom-attribute hierarchy screen, adding the attribute ID
 * and OnlyUsed flag from the proxy to the base arguments so CustomAttributeHierarchyFragment can
 * read them back.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Configuration
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class CustomAttributeHierarchyActivity : HierarchyActivity<CustomAttributeHierarchyFragment>
    {
        protected override Bundle CreateHierarchyFragmentArguments(HierarchyViewProxy hierarchyView)
        {
            var args = base.CreateHierarchyFragmentArguments(hierarchyView);
            // Other proxy types add neither key, so the fragment falls back to 0 and false.
            if (hierarchyView is CustomAttributeHierarchyViewProxy vp)
            {
                args.PutInt(CustomAttributeHierarchyFragment.AttributeIDKey, vp.AttributeID);
                args.PutBoolean("OnlyUsed", vp.OnlyUsed);
            }
            return args;
        }
    }
}
