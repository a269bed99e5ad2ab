using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Interfatza ce encapsuleaza comportamentul de folosire a unor serii de descriptori legati de policy localu de discount anume.
    /// </summary>
    public interface IDiscountsHolder
    {
        /// <summary>
        /// Daca delegatul va fi folosit pentru aplicarea unei cautari anume de descriptori de policies.
        /// </summary>
        bool ShouldApplyDiscounts { get; }

        /// <summary>
        /// Delegatul va specifica daca se va permite dederogarea anume la nivelul discountului anume.
        /// Spre exemplu pentru GradeLocatedPolicy si altele similare.
        /// </summary>
        bool AllowDiscountsDerogation { get; }

        /// <summary>
        /// Metoda de a induce in DiscountItem valoarea de Percent.
        /// </summary>
        Task UpdateDiscountUsageAsync(DiscountInfoRowItem discountItem);

        /// <summary>
        /// In functie de context, o sa modifice discountul cu bonusul anume.
        /// </summary>
        /// <param name="discountItem"></param>
        /// <returns></returns>
        Task EditDiscountBonusAsync(DiscountInfoRowItem discountItem);
    }
}
