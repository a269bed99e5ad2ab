/*
 * Sale promotions fragment pairing the shared promotions view with MakeSalePromotionsPresenter; it
 * adds no members of its own.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   public class MakeSalePromotionsFragment : OperationPromotionsFragment<MakeSalePromotionsPresenter>, IMakeSalePromotionsView
   {
   }
}
