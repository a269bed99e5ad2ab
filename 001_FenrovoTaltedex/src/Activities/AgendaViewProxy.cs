/*
 * Stands in for the agenda screen, opening AgendaActivity through its base and carrying the
 * current visit as a settable property.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    internal class AgendaViewProxy : OperationViewProxy, IAgendaView
    {
        public AgendaViewProxy()
            : base(typeof(AgendaActivity))
        {

        }

        public Visit CurrentVisit { get; set; }
    }
}
