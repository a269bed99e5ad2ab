using System.IO;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Presentation;
using static Android.App.Application;
using static System.IO.Path;

namespace Fenrovo.CompactFramework.Pdf
{
	/// <summary>
	/// Provides all functionalities for managing PDF Files.
	/// </summary>
	public class PdfService : IPdfService
	{
		#region IPdfService implementation

		/// <summary>
		/// Only available once a default path is set and the font has been copied there by
		/// PrepareDocument.
		/// </summary>
		public bool IsAvailable { get { return !string.IsNullOrEmpty( _defaultPath ) && File.Exists( Path.Combine( _defaultPath, FontFileName ) ); } }

		public void SetDefaultPath( string defaultPath )
		{
			_defaultPath = defaultPath;
		}

		public void SetOutputPath( string outputPath )
		{
			if( string.IsNullOrEmpty( outputPath ) )
			{
				_outputPath = null;
				return;
			}

			// For a rooted path, only its directory is kept, so a full file path can be passed. A
			// relative path is placed under the default path.
			_outputPath = IsPathRooted( outputPath ) ? GetDirectoryName( outputPath ) : Combine( _defaultPath, outputPath );
			FileHelper.EnsureDirectoryExists( _outputPath );
		}

		public IPdfDocument CreateDocument( string fileName )
		{
			return new PdfDocument( GetDocumentOutput( fileName ) );
		}

		public IPdfDocument CreateDocument( string fileName, string headerFilePath, string footerFilePath )
		{
			return new PdfDocument( GetDocumentOutput( fileName ), headerFilePath, footerFilePath );
		}

		/// <summary>
		/// Performs all required actions before the specified document is usable.
		/// </summary>
		/// <param name="document">The document to be prepared. This instance must have been created with <c>IPdfService.CreateDocument</c>.</param>
		public void PrepareDocument( IPdfDocument document )
		{
			FileHelper.EnsureDirectoryExists( _defaultPath );

			// The font is copied from the app assets only once; later calls reuse the copy.
			if( !File.Exists( Path.Combine( _defaultPath, FontFileName ) ) )
			{
				// Copies font file from assets folder to files folder:
				using( var assetFontFile = Context.Assets.Open( FontFileName, Android.Content.Res.Access.Buffer ) )
				using( var fileFontFile = new FileStream( Combine( _defaultPath, FontFileName ), FileMode.Create, FileAccess.Write ) )
				{
					assetFontFile.CopyTo( fileFontFile );
				}
			}

			( document as PdfDocument )?.InitializeFonts( Combine( _defaultPath, FontFileName ) );
		}

		/// <summary>
		/// Saves the received document to the file path specified with <c>IPdfDocument.FilePath</c>.
		/// </summary>
		/// <param name="document">The document to be saved.</param>
		public void SaveDocument( IPdfDocument document )
		{
			( document as PdfDocument )?.Save();
		}

		/// <summary>
		/// Asks the current Android intent system to open the received document as long as it's file exists and its file path is valid.
		/// </summary>
		/// <param name="document">The document to be opened. This instance must be previously saved with <c>IPdfService.SaveDocument</c>.</param>
		public void OpenDocument( IPdfDocument document, IView view )
		{
			// Opening only works from a support-library Fragment; any other view does nothing.
			var fragment = view as Android.Support.V4.App.Fragment;
			if( fragment != null )
			{
				Android.Content.Intent i = new Android.Content.Intent( Android.Content.Intent.ActionView );
				Java.IO.File file = new Java.IO.File( document.FilePath );
				// Makes the file readable by all users, in addition to the content URI permission
				// granted below.
				file.SetReadable( true, false );

				i.SetDataAndType( Android.Support.V4.Content.FileProvider.GetUriForFile(
									fragment.Context, fragment.Context.PackageName + ".fileprovider", file ), "application/pdf" );
				i.SetFlags( Android.Content.ActivityFlags.GrantReadUriPermission | Android.Content.ActivityFlags.NewDocument | Android.Content.ActivityFlags.ClearTop );

				try
				{
					fragment.StartActivity( i );
				}
				catch( Android.Content.ActivityNotFoundException )
				{
					// No installed app can view PDFs, so the user is told instead of the app
					// crashing.
					Android.Widget.Toast.MakeText( fragment.Context, Properties.Resources.PdfService_NoPdfViewer, Android.Widget.ToastLength.Long ).Show();
				}
			}
		}

		#endregion

		private string GetDocumentOutput( string fileName )
		{
			if( IsPathRooted( fileName ) )
			{
				// A rooted file name ignores both the output path and the default path.
				return fileName;
			}

			return string.IsNullOrEmpty( _outputPath ) ? Combine( _defaultPath, fileName ) : Combine( _outputPath, fileName );
		}

		#region Private members

		private string _defaultPath;
		private string _outputPath;

		internal const string FontFileName = "BOOKOS.ttf";

		#endregion
	}
}
