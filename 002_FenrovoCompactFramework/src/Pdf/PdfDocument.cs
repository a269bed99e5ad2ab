/*
 * Draws the layout calls of BasePdfDocument onto pages of an Xfinium PdfFixedDocument. The base
 * class moves the cursor and calls the hooks here, each of which draws on the current page's
 * graphics. CreateNewPage closes the old page, adds a new one, draws the header and footer images
 * and resets the cursor. InitializeFonts must run before any text is measured or drawn, and Save
 * closes the last page and writes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.UI;
using Xfinium.Pdf;
using Xfinium.Pdf.Graphics;
using Xfinium.Pdf.Graphics.Text;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Pdf
{
	public class PdfDocument : BasePdfDocument
	{
		public PdfDocument( string filePath ) : base( filePath )
		{
			_pdfDocument = new PdfFixedDocument();
			_pdfDocument.PdfVersion = PdfVersion.Version_1_7;

			// HorizontalMargin is a static field of BasePdfDocument, so this value applies to
			// every document and to all of the base class's margin math.
			HorizontalMargin = 30;

		}

		public PdfDocument( string filePath, string headerFilePath, string footerFilePath ) : base( filePath, headerFilePath, footerFilePath )
		{
			_pdfDocument = new PdfFixedDocument();
			_pdfDocument.PdfVersion = PdfVersion.Version_1_7;

			HorizontalMargin = 30;

		}

		#region BasePdfDocument overrides

		protected override void OnDispose( bool disposing )
		{
			base.OnDispose( disposing );
		}

		public override UXSizeF PageSize { get { return _currentPage == null ? UXSizeF.Empty : new UXSizeF( (float)_currentPage.Width, (float)_currentPage.Height ); } }

		protected override void EnsureCurrentPageExists()
		{
			if( _currentPage == null )
			{
				CreateNewPage();
			}
		}

		protected override void CreateNewPage()
		{
			// The first call has no page yet and skips closing one.
			_currentPage?.Graphics.CompressAndClose();
			// The page is set before the header and footer are drawn, so their
			// EnsureCurrentPageExists calls do nothing instead of recursing.
			_currentPage = _pdfDocument.Pages.Add();

			DrawHeaderImage();
			DrawFooterImage();

			_x = HorizontalMargin;
			// This runs after DrawHeaderImage, so content starts below a header whose height was
			// just read from its image.
			_y = VerticalMargin + HeaderHeight;
			// A new page starts a new line index, so line heights recorded by the base class are
			// not merged across pages.
			_currentLineIndex++;
		}

		protected override float GetTextHeight( string text, float maxWidth, PdfTextStyle style )
		{
			// A negative width reaches from the cursor to the right margin. Padding is removed for
			// measuring and added back afterwards: with width 200 and padding 4, the text is
			// measured at 192.
			if( maxWidth < 0 )
			{
				maxWidth = (float)_currentPage.Width - HorizontalMargin - _x;
			}

			maxWidth -= 2 * style.Padding;

			// The lookup throws KeyNotFoundException if InitializeFonts loaded no font for this
			// style name. Null text is measured as empty.
			return (float)PdfTextEngine.GetStringHeight( text ?? string.Empty, _fonts[style.Name], Convert.ToDouble( maxWidth ) ) + 2 * style.Padding;
		}

		protected override void DrawText( float x, float y, float width, float height, string text, HorizontalAlignment alignment, PdfTextStyle style, bool wrapText )
		{
			// Default alignment falls back to the style's own. Wrapped text is anchored at the
			// top, and single lines are centred vertically.
			var layoutOptions = new PdfStringLayoutOptions
								{
									X = x,
									Y = y,
									Width = width,
									Height = height,
									HorizontalAlign = GetPdfHorizontalAlign( alignment == HorizontalAlignment.Default ? style.Alignment : alignment ),
									VerticalAlign = wrapText
										? PdfStringVerticalAlign.Top
										: PdfStringVerticalAlign.Middle
								};

			var appearanceOptions = GetPdfAppearanceOptions( style );

			_currentPage.Graphics.DrawString( text ?? string.Empty, appearanceOptions, layoutOptions );
		}

		protected override void DrawBorder( float x, float y, float width, float height )
		{
			_currentPage.Graphics.DrawRectangle( _borderPen, x, y, width, height );
		}

		protected override void DrawLine( float x1, float y1, float x2, float y2 )
		{
			_currentPage.Graphics.DrawLine( _borderPen, x1, y1, x2, y2 );
		}

		protected override void FillRectangle( float x, float y, float width, float height, UXColor color )
		{
			_currentPage.Graphics.DrawRectangle( new PdfBrush( GetPdfColor( color ) ), x, y, width, height );
		}

		#endregion

		#region IPdfDocument implementation

		/// <summary>
		/// Draws the header image placed at the top of the page. If no image file has been specified, <c>IPdfDocument.HeaderHeight</c> will not be modified.
		/// </summary>
		public override void DrawHeaderImage()
		{
			EnsureCurrentPageExists();

			// With no image file, HeaderHeight keeps its earlier value, which is static and shared
			// by all documents.
			if( string.IsNullOrEmpty( HeaderImageFilePath ) || !File.Exists( HeaderImageFilePath ) )
			{
				// Ther's no image to draw. Leave HeaderHeight unaltered so the current page can be properly formatted.
				return;
			}

			var headerImage = new PdfPngImage( HeaderImageFilePath );
			var pageSize = new System.Drawing.SizeF( PageSize.Width, PageSize.Height );
			var targetWidth = pageSize.Width - 2 * BasePdfDocument.HorizontalMargin;
			// The image keeps its own height but is stretched to the width between the margins.
			HeaderHeight = headerImage.Height;
			_currentPage.Graphics.DrawImage( headerImage, HorizontalMargin, VerticalMargin, targetWidth, HeaderHeight );
		}

		/// <summary>
		/// Draws the footer image placed at the bottom of the page. If no image file has been specified, <c>IPdfDocument.FooterHeight</c> will not be modified.
		/// </summary>
		public override void DrawFooterImage()
		{
			EnsureCurrentPageExists();

			if( string.IsNullOrEmpty( FooterImageFilePath ) || !File.Exists( FooterImageFilePath ) )
			{
				// Ther's no image to draw. Leave FooterHeight unaltered so the current page can be properly formatted.
				return;
			}

			var footerImage = new PdfPngImage( FooterImageFilePath );
			var pageSize = new System.Drawing.SizeF( PageSize.Width, PageSize.Height );
			var targetWidth = pageSize.Width - 2 * BasePdfDocument.HorizontalMargin;
			FooterHeight = footerImage.Height;
			// Places the footer's bottom edge on the bottom margin: a page height of 842, margin
			// 30 and footer 50 give y 762.
			var footerPosY = pageSize.Height - BasePdfDocument.VerticalMargin - FooterHeight;
			_currentPage.Graphics.DrawImage( footerImage, HorizontalMargin, footerPosY, targetWidth, FooterHeight );
		}

		public override void DrawImage( string filePath, float width, float height, HorizontalAlignment alignment, bool deleteAfter, bool moveToNewLine )
		{
			EnsureCurrentPageExists();

			// A missing file still advances the cursor by one empty line.
			if( !File.Exists( filePath ) )
			{
				DrawEmptyLine();
				return;
			}

			PdfImage image = new PdfPngImage( filePath );

			if( width == 0 )
			{
				width = image.Width;
			}
			if( height == 0 )
			{
				height = image.Height;
			}

			var pageSize = new System.Drawing.SizeF( PageSize.Width, PageSize.Height );

			if( width < 0 )
			{
				width = pageSize.Width - BasePdfDocument.HorizontalMargin - _x;
				moveToNewLine = true; // Stupid but useful
			}

			// Filling the rest of the page down to the footer means this case never triggers the
			// page break below.
			if( height < 0 )
			{
				height = pageSize.Height - _y - (BasePdfDocument.VerticalMargin + FooterHeight);
			}

			if( _y + height > (PageSize.Height - (BasePdfDocument.VerticalMargin + FooterHeight)) )
			{
				CreateNewPage();
			}

			var x = _x;
			// Center uses the whole page width: a page of 595 and an image of 200 give x 197.5.
			// Right with margin 30 gives 365.
			switch( alignment )
			{
				case HorizontalAlignment.Default:
					break;
				case HorizontalAlignment.Left:
					x = BasePdfDocument.HorizontalMargin;
					break;
				case HorizontalAlignment.Right:
					x = PageSize.Width - BasePdfDocument.HorizontalMargin - width;
					break;
				case HorizontalAlignment.Center:
					x = (PageSize.Width - width) / 2;
					break;
			}

			// Unlike DrawText, this records no line height, so DrawBorder over a range of lines
			// leaves out the image.
			_currentPage.Graphics.DrawImage( image, x, _y, width, height );

			if( deleteAfter )
			{
				FileHelper.SafeDelete( filePath );
			}

			if( moveToNewLine )
			{
				_x = HorizontalMargin;
				_y += height;
				_currentLineIndex++;
			}
			else
			{
				// The cursor continues after the image at its aligned x.
				_x = x + width;
			}
		}

		#endregion

		#region PdfDocument internal implementation

		/// <summary>
		/// Builds one font per style in Styles, keyed by style name. A style added later has no
		/// font until this runs again, and a repeated name makes Add throw.
		/// </summary>
		internal void InitializeFonts( string fontFilePath )
		{
			_fonts.Clear();

			using( var fs = new FileStream( fontFilePath, FileMode.Open, FileAccess.Read ) )
			{
				foreach( var style in this.Styles )
				{
					var font = new PdfUnicodeTrueTypeFont( fs, style.FontSize, true )
								{
									Bold = style.IsBold,
									Underline = style.IsUnderlined
								};

					_fonts.Add( style.Name, font );
					// Rewinds the stream so the next font reads the file from its start.
					fs.Position = 0;
				}
			}
		}

		internal void Save()
		{
			_currentPage?.Graphics.CompressAndClose();
			_pdfDocument.Save( FilePath );
		}

		#endregion

		#region Private code

		protected PdfStringHorizontalAlign GetPdfHorizontalAlign( HorizontalAlignment alignment )
		{
			switch( alignment )
			{
				case HorizontalAlignment.Center:
					return PdfStringHorizontalAlign.Center;
				case HorizontalAlignment.Right:
					return PdfStringHorizontalAlign.Right;
				default:
					return PdfStringHorizontalAlign.Left;
			}
		}

		protected PdfStringAppearanceOptions GetPdfAppearanceOptions( PdfTextStyle style )
		{
			return new PdfStringAppearanceOptions( _fonts[style.Name], new PdfPen( GetPdfColor( style.TextColor ), 0.5 ), new PdfBrush( GetPdfColor( style.TextColor ) ) );
		}

		protected PdfRgbColor GetPdfColor( UXColor uxColor )
		{
			return new PdfRgbColor( uxColor.R, uxColor.G, uxColor.B );
		}

		#endregion

		#region Private members

		private readonly PdfFixedDocument _pdfDocument;

		private PdfPage _currentPage;

		private readonly Dictionary<string, PdfUnicodeTrueTypeFont> _fonts = new Dictionary<string, PdfUnicodeTrueTypeFont>();

		private readonly PdfPen _borderPen = new PdfPen( PdfRgbColor.DarkGray, 1 );

		#endregion
	}
}
