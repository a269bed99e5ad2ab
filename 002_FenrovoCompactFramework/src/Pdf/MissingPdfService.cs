/*
 * Implements IPdfService as a no-op: IsAvailable is false, both CreateDocument overloads return
 * null and the other members do nothing, so callers must check IsAvailable or expect a null
 * document.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Pdf
{
	public class MissingPdfService : IPdfService
	{
		#region IPdfService implementation
		public bool IsAvailable { get { return false; } }

		public void SetDefaultPath( string defaultPath ) { }
		public void SetOutputPath( string outputPath ) { }
		public IPdfDocument CreateDocument( string fileName ) { return null; }
		public void PrepareDocument( IPdfDocument document ) { }
		public void SaveDocument( IPdfDocument document ) { }
		public void OpenDocument( IPdfDocument document, IView view ) { }
		public IPdfDocument CreateDocument( string fileName, string headerFilePath, string footerFilePath ) { return null; }
		#endregion
	}
}
