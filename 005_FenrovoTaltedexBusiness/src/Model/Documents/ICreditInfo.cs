/*
 * Settable decimal totals for a credit position: the credit value beside unpaid, unconfirmed,
 * order, proforma, sales and advance-receipt amounts, the advances split by effects.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Documents {
    public interface ICreditInfo : IBusinessObject {
        decimal CreditValue { get; set; }
        decimal Unpaid { get; set; }
        decimal Unconfirmed { get; set; }
        decimal Orders { get; set; }
        decimal ProformaInvoices { get; set; }
        decimal Sales { get; set; }
        decimal AdvanceReceiptsEffects { get; set; }
        decimal AdvanceReceiptsNoEffects { get; set; }
    }
}
