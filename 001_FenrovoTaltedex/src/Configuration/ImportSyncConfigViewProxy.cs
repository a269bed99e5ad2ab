#region Using directives

#endregion

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Representa un proxy de la vista del presentador ImportSyncConfigPresenter.
/// </summary>
public class ImportSyncConfigViewProxy : Fenrovo.CompactFramework.UI.PresentationViewProxy, Fenrovo.Taltedex.Presenters.Configuration.IImportSyncConfigView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase ImportSyncConfigViewProxy.
	/// </summary>
	public ImportSyncConfigViewProxy()
		: base(typeof(Fenrovo.Taltedex.Configuration.ImportSyncConfigActivity))
	{
	}

	#endregion // Constructors
}
} // Fenrovo.Taltedex.Configuration
