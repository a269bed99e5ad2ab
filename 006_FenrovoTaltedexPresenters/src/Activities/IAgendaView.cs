/*
 * Extends the base operation view with a single read-write current Visit property.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public interface IAgendaView: IBaseOperationView
    {
        Visit CurrentVisit { get; set; }
    }
}
