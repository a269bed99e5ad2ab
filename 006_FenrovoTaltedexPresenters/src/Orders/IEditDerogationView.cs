using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Orders;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Detail screen for editing one Derogation, set through this property.
    /// </summary>
    public interface IEditDerogationView : IDetailView
    {
        /// <summary>
        /// Model-ul pe care il avem. 
        /// </summary>
        Derogation Derogation { get; set; }
    }
}
