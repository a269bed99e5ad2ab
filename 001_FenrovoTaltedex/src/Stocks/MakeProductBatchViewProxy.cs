/*
 * Implements IMakeProductBatchView with no members of its own and names MakeProductBatchActivity
 * through its base constructor. That activity checks for this proxy type when building fragment
 * arguments.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Stocks
{
    public class MakeProductBatchViewProxy : DetailViewProxy, IMakeProductBatchView
    {
        public MakeProductBatchViewProxy()
            : base(typeof(MakeProductBatchActivity))
        {
        }
    }
}
