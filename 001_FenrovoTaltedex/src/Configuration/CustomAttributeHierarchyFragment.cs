/*
 * Restores the attribute ID and OnlyUsed flag that CustomAttributeHierarchyActivity wrote into the
 * fragment's arguments, exposing them as the properties ICustomAttributeHierarchyView requires.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Configuration;

namespace Fenrovo.Taltedex.Configuration
{
    public class CustomAttributeHierarchyFragment : HierarchyFragment<CustomAttributeHierarchyPresenter>, ICustomAttributeHierarchyView
    {
        /// <summary>
        /// The activity writes with this same constant, while "OnlyUsed" is a literal on both sides
        /// and must be kept in step by hand.
        /// </summary>
        internal const string AttributeIDKey = "AttributeID";

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // Missing keys yield 0 and false, which is what arrives when the activity was opened
            // by another proxy type.
            AttributeID = args.GetInt(AttributeIDKey, 0);
            OnlyUsed = args.GetBoolean("OnlyUsed", false);
        }

        public int AttributeID { get; set; }

        public bool OnlyUsed { get; set; }
    }
}
