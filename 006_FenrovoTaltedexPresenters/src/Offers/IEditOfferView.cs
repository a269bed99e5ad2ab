/*
 * Base operation view extended with an offer ID and an AllowEdit flag.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Offers
{
    public interface IEditOfferView : IBaseOperationView
    {
        Int32 OfferID { get; set; }
        Boolean AllowEdit { get; set; }
    }
}
