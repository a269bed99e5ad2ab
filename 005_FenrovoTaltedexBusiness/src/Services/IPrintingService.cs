using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Business.Services
{
	/// <summary>
	/// Provides interface to perform document printing operations.
	/// </summary>
	public interface IPrintingService : System.IDisposable
	{
		#region Methods

		/// <summary>
		/// Initialize must be called before TestPage or Print; this overload does not set a print
		/// mode.
		/// </summary>
		void Initialize(string connectionString);

		void Initialize(string connectionString, PrintMode printMode);

		/// <summary>
		/// Tests the page.
		/// </summary>
		/// <returns>System.Boolean</returns>
		bool TestPage(int mobilePrinterID);

		/// <summary>
		/// Prints the specified document.
		/// </summary>
		/// <param name="document">The print document</param>
		/// <param name="numberCopies">The number of copies</param>
		/// <returns>bool</returns>
		bool Print(IPrintDocument document, byte numberCopies = 1);

		/// <summary>
		/// Returns the service to its state before Initialize.
		/// </summary>
		void Reset();

		#endregion
	}
}
