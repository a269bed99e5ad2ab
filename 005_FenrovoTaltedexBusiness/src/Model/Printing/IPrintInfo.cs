/*
 * Settable print header data: delegate, vehicle, registration number, IC serial, number and
 * issuer, CNP, and a nullable print date and template ID.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Printing {
    public interface IPrintInfo : IBusinessObject {
        string Delegate { get; set; }
        string Vehicle { get; set; }
        string RegistrationNo { get; set; }
        string ICSerial { get; set; }
        string ICNumber { get; set; }
        string ICIssuedBy { get; set; }
        string CNP { get; set; }
        DateTime? PrintDate { get; set; }
        int? PrintTemplateID { get; set; }
    }
}
