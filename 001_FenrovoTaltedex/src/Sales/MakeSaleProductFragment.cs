/*
 * Sale product fragment pairing the shared product view with MakeSaleProductPresenter; all
 * behaviour comes from its base.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;


namespace Fenrovo.Taltedex.Sales
{
   public class MakeSaleProductFragment : OperationProductFragment<MakeSaleProductPresenter>, IMakeSaleProductView
   {
   }
}
