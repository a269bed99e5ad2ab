#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa un proxy de la vista del presentador VisitDaysPresenter.
/// </summary>
public class VisitDaysViewProxy : Fenrovo.CompactFramework.UI.DetailViewProxy,
	Fenrovo.Taltedex.Presenters.Customers.IVisitDaysView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase VisitDaysViewProxy.
	/// </summary>
	public VisitDaysViewProxy()
		: base(typeof(Fenrovo.Taltedex.Customers.VisitDaysActivity))
	{
	}

	#endregion // Constructors

	#region IVisitDaysView Members

	/// <summary>
	/// Obtiene o establece los dias y horarios en los que se visita al cliente.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.DaysMaskList DaysMaskList { get; set; }

	#endregion // IVisitDaysView Members
}
} // Fenrovo.Taltedex.Customers
