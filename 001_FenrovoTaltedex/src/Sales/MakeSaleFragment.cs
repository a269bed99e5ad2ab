/*
 * Sale-operation fragment that adds an IsReturn flag to the shared operation behaviour, filling it
 * from the arguments Bundle that MakeSaleActivity builds.
 */
using Android.OS;
using Android.Views;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   public class MakeSaleFragment : OperationFragment<MakeSalePresenter>, IMakeSaleView
   {
      #region Overrides of OperationFragment

      protected override void InitializeFromArguments(Bundle args)
      {
         base.InitializeFromArguments(args);
         // A missing key yields false, so a sale counts as a non-return unless the flag was
         // written.
         this.IsReturn = args.GetBoolean("IsReturn", false);
      }

      #endregion

      #region Implementation of IMakeSaleView

      public bool IsReturn { get; set; }

      #endregion
   }
}
