/*
 * Hosts the print configuration fragment in an Android activity, adds a back button, and turns a
 * PrintConfigurationViewProxy into the argument bundle the fragment reads on creation. Keys and
 * value types written here must match those read in
 * PrintConfigurationFragment.InitializeFromArguments.
 */
#region Using Directives

using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    [Activity()]
    public class PrintConfigurationActivity : FragmentActivity<PrintConfigurationFragment>
    {
        #region Methods

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            base.ConfigureActivity(savedInstanceState);
            // Runs after the base configuration, so the back button is added to an activity the
            // base has already set up.
            this.SetBackNavigationButton(PredefinedButtons.Back);
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            //BEWARE: must initialize all fragment properties found on the proxy!

            var arguments = default(Bundle);

            // Any other proxy type yields a null bundle, and the fragment then starts with no
            // arguments.
            if (viewProxy is PrintConfigurationViewProxy proxy)
            {
                arguments = new Bundle();
                arguments.PutBoolean("Reprint", proxy.Reprint);
                // Enum values are narrowed to sbyte because a Bundle stores bytes, and the
                // fragment casts them back, so only values from -128 to 127 survive the trip.
                arguments.PutByte("DocumentType", (sbyte)proxy.DocumentType);
                arguments.PutByte("PrintOperation", (sbyte)proxy.PrintOperation);
                arguments.PutBoolean("AllowLinkedTemplatePrint", proxy.AllowLinkedTemplatePrint);
                // A Bundle holds only simple values, so the configuration object travels as a JSON
                // string.
                arguments.PutString("PrintConfiguration", JsonHelper.SerializeObject(proxy.PrintConfiguration));
            }

            return arguments;
        }

        #endregion
    }
}
