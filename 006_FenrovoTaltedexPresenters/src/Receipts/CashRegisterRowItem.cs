/*
 * Adapts a CashRegisterItem for a list row: Banknote is read-only, and Number reads and writes
 * straight through to the wrapped item. The name constants give bindings the property names as
 * strings.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Receipts;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Acts as an adapter for BusinessObject.
    /// </summary>
    public class CashRegisterRowItem : RowItem<CashRegisterRowItem, CashRegisterItem>
    {
        public CashRegisterRowItem()
        {

        }

        public CashRegisterRowItem(CashRegisterItem cashRegisterItem) : base(cashRegisterItem)
        {
        }

        /// <summary>
        /// Each constant holds the exact name of the property below it, so it must be renamed along
        /// with that property.
        /// </summary>
        public const string BanknoteProperty = "Banknote";
        public BanknoteInfo Banknote
        {
            get { return BusinessObject.Banknote; }
        }

        public const string NumberProperty = "Number";
        public int Number
        {
            get { return BusinessObject.Number; }
            // The count is written straight into the wrapped business object, so editing a row
            // changes that object's own state.
            set { BusinessObject.Number = value; }
        }


    }
}
