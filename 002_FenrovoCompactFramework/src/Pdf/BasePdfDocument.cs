using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Pdf
{
	/// <summary>
	/// Shared layout logic. Content flows left to right from the cursor (_x, _y), and each logical
	/// line's height is recorded by index so borders can be drawn around a range of lines later.
	/// </summary>
	public abstract class BasePdfDocument : IPdfDocument, IDisposable
	{
		
		#region IPdfDocument implementation

		public string FilePath { get; protected set; }
		public string HeaderImageFilePath { get; protected set; }
		public string FooterImageFilePath { get; protected set; }
		public abstract UXSizeF PageSize { get; }

		public PdfTextStyleCollection Styles
		{
			// Created on first access with the four built-in styles. A document's fonts are built
			// from this collection, so custom styles have to be added before PrepareDocument runs.
			get { return _styles ?? ( _styles = new PdfTextStyleCollection { PdfTextStyle.Normal, PdfTextStyle.Title, PdfTextStyle.Cell, PdfTextStyle.Header } ); }
		}

		public void DrawTitle( string title )
		{
			DrawText( title, -1, -1, true, HorizontalAlignment.Default, PdfTextStyle.Title );
		}

		public void DrawEmptyLine()
		{
			// An empty line keeps the first height recorded for its index and does not replace it.
			var height = PdfTextStyle.Normal.RecommendedLineHeight;
			_x = HorizontalMargin;
			_y += height;

			if( !_linesHeight.ContainsKey( _currentLineIndex ) )
			{
				_linesHeight.Add( _currentLineIndex, height );
			}

			_currentLineIndex++;
		}

		/// <summary>
		/// Draws a table inside the document.
		/// </summary>
		public void DrawTable( PdfTableDescription tableDescription, IBindingListView dataSource, Func<IBusinessObject, string> styleNameResolver, bool hasBorder, bool drawCaption )
		{
			if( drawCaption )
			{
				// When there is no data, the captions use the Normal style without a header
				// background.
				var style = dataSource == null ? PdfTextStyle.Normal : PdfTextStyle.Header;
				var height = style.RecommendedLineHeight;

				foreach( var columnDescription in tableDescription.Columns )
				{
					// The captions share one row height, the tallest of all of them, so every cell
					// in the row lines up. Padding is added again on top of what GetTextHeight
					// returns.
					height = Math.Max( Math.Max( style.RecommendedLineHeight, GetTextHeight( columnDescription.Caption, Convert.ToInt32( columnDescription.Width ), style ) + 2 * style.Padding ), height );
				}

				foreach( var columnDescription in tableDescription.Columns )
				{
					DrawText( columnDescription.Caption, columnDescription.Width, height, hasBorder, columnDescription.IsNumeric ? HorizontalAlignment.Right : HorizontalAlignment.Left, style );
				}

				// A last column of width -1 has already ended the line.
				if( _x != HorizontalMargin )
				{
					_x = HorizontalMargin;
					_y += height;
					_currentLineIndex++;
				}
			}

			if( dataSource != null )
			{
				var dataMemberValueMap = new Dictionary<string, string>();

				// Items that are not IBusinessObject are skipped without drawing anything.
				foreach( var item in dataSource )
				{
					var dynamicItem = item as IBusinessObject;
					if( dynamicItem != null )
					{
						var style = PdfTextStyle.Cell;
						var styleName = styleNameResolver?.Invoke( dynamicItem );

						if( !string.IsNullOrEmpty( styleName ) )
						{
							// The style name is looked up among the document's Styles. An unknown
							// name makes the style null, and the next line then throws.
							style = Styles[styleName];
						}

						var height = style.RecommendedLineHeight;

						dataMemberValueMap.Clear();

						foreach( var columnDescription in tableDescription.Columns )
						{
							var value = Convert.ToString( dynamicItem.GetPropertyValue( columnDescription.DataMember ) );
							// A DataMember used by two columns throws here, because Add does not
							// allow a repeated key.
							dataMemberValueMap.Add( columnDescription.DataMember, value );

							// Every cell in the row is measured first, so that the whole row
							// shares the tallest height and page breaks happen by row instead of
							// by cell.
							var h = Math.Max( style.RecommendedLineHeight, GetTextHeight( value, columnDescription.Width, style ) + 2 * style.Padding );
							height = Math.Max( height, h );
						}

						if( _y + height > PageSize.Height - (VerticalMargin + FooterHeight) )
						{
							// When a row does not fit above the footer, a new page starts and the
							// captions are repeated at its top.
							CreateNewPage();

							if( drawCaption )
							{
								var style2 = dataSource == null ? PdfTextStyle.Normal : PdfTextStyle.Header;
								var height2 = style2.RecommendedLineHeight;

								foreach( var columnDescription in tableDescription.Columns )
								{
									var h = GetTextHeight( columnDescription.Caption, Convert.ToInt32( columnDescription.Width ), style2 );
									height2 = Math.Max( Math.Max( style2.RecommendedLineHeight, h + 2 * style2.Padding ), height2 );
								}

								foreach( var columnDescription in tableDescription.Columns )
								{
									DrawText( columnDescription.Caption, columnDescription.Width, height2, hasBorder, columnDescription.IsNumeric ? HorizontalAlignment.Right : HorizontalAlignment.Left, style2 );
								}

								if( _x != HorizontalMargin )
								{
									_x = HorizontalMargin;
									_y += height2;
									_currentLineIndex++;
								}
							}
						}

						foreach( var columnDescription in tableDescription.Columns )
						{
							DrawText( dataMemberValueMap[columnDescription.DataMember], columnDescription.Width, height, hasBorder, columnDescription.IsNumeric ? HorizontalAlignment.Right : HorizontalAlignment.Left, style );
						}

						if( _x != HorizontalMargin )
						{
							_x = HorizontalMargin;
							_y += height;
							_currentLineIndex++;
						}
					}
				}

				// Each row moves the cursor to a new line; one more increment of the line index
				// follows the whole table.
				_currentLineIndex++;
			}
		}

		/// <summary>
		/// Draws a table inside the document. A border and caption will be drawn automatically.
		/// </summary>
		public void DrawTable( PdfTableDescription tableDescription, IBindingListView dataSource, Func<IBusinessObject, string> styleNameResolver )
		{
			DrawTable( tableDescription, dataSource, styleNameResolver, true, true );
		}

		/// <summary>
		/// Draws a single value in the specified sizes.
		/// </summary>
		/// <param name="text">The text to be drawn.</param>
		/// <param name="width">Width of the value space. Set it to -1 to extend it till the right margin.</param>
		/// <param name="height">Height of the value space. Set it to -1 to fit the text.</param>
		/// <param name="hasBorder">Specify if the space will be outlined by a border or not.</param>
		/// <param name="alignment">Specifies the value is to be aligned to the left, center or right.</param>
		/// <param name="style">Specifies the text style of the value.</param>
		public void DrawText( string text, float width, float height, bool hasBorder, HorizontalAlignment alignment, PdfTextStyle style )
		{
			var wrapText = false;
			EnsureCurrentPageExists();

			var pageSize = PageSize;
			var moveToNewLine = false;

			if( width < 0 )
			{
				width = pageSize.Width - HorizontalMargin - _x;

				moveToNewLine = true; // Stupid but useful
			}

			if( height < 0 )
			{
				var textHeight = GetTextHeight( text, Convert.ToInt32( width ), style );
				// Wrapping is enabled only when the measured text is taller than one line of this
				// style.
				wrapText = textHeight > style.RecommendedLineHeight;
				height = Math.Max( style.RecommendedLineHeight, textHeight + 2 * style.Padding );
			}

			// The cell is not split across pages; if it does not fit above the footer, it moves
			// whole onto a new page.
			if( _y + height > pageSize.Height - (VerticalMargin + FooterHeight) )
			{
				CreateNewPage();
			}

			if( style.BackColor != UXColor.Empty )
			{
				FillRectangle( _x, _y, width, height, style.BackColor );
			}
			DrawText( _x + style.Padding, _y + style.Padding, width - 2 * style.Padding, height - 2 * style.Padding, text, alignment, style, wrapText );
			if( hasBorder )
			{
				DrawBorder( _x, _y, width, height );
			}

			// The line's recorded height becomes the tallest cell drawn on it, which GetLineY and
			// GetHeight rely on.
			UpdateCurrentLineHeight( height );

			if( moveToNewLine )
			{
				_x = HorizontalMargin;
				_y += height;

				_currentLineIndex++;
			}
			else
			{
				_x += width;
			}
		}

		/// <summary>
		/// Draws a border around the received lines.
		/// </summary>
		/// <param name="startLine">The first line to be considered for the border.</param>
		/// <param name="endLine">The last line to be considered for the border.</param>
		public void DrawBorder( int startLine, int endLine )
		{
			// The border spans the full width between the margins. Its top comes from the recorded
			// line heights, not from where the lines were actually drawn.
			DrawBorder( HorizontalMargin, GetLineY( startLine ), PageSize.Width - 2 * HorizontalMargin, GetHeight( startLine, endLine ) );
		}

		/// <summary>
		/// Draws a line in the specified size.
		/// </summary>
		/// <param name="width">Width of the line space. Set it to -1 to extend it till the right margin.</param>
		public void DrawLine( float width )
		{
			var moveToNewLine = false;

			if( width < 0 )
			{
				width = PageSize.Width - HorizontalMargin - _x;

				moveToNewLine = true; // Stupid but useful
			}

			DrawLine( _x, _y, _x + width, _y );

			if( moveToNewLine )
			{
				_x = HorizontalMargin;
				// A full-width line advances the cursor by one Normal line height, but no height
				// is recorded for that line index.
				_y += PdfTextStyle.Normal.RecommendedLineHeight;

				_currentLineIndex++;
			}
			else
			{
				_x += width;
			}
		}

		/// <summary>
		/// Draws an image and then deletes the image file. If no width is specified, the full page space is occupied.
		/// If no height is specified, proportions are preserved.
		/// </summary>
		/// <param name="imagePath">The file path of the image to be drawn.</param>
		/// <param name="width">The width of the image space or zero to consider the image's width.</param>
		/// <param name="height">The height of the image space or zero to consider the image's height.</param>
		/// <param name="alignment">Specifies the image is to be aligned to the left, center or right. This parameter will be overriden if <c>width</c> is negative.</param>
		public virtual void DrawImage( string imagePath, float width, float height, HorizontalAlignment alignment )
		{
			DrawImage( imagePath, width, height, alignment, true, false );
		}

		/// <summary>
		/// Draws an image into the document. If no width is specified, the full page space is occupied.
		/// If no height is specified, proportions are preserved. In case none of both parameters are required,
		/// The borders of the image space may be overriden by the image itself.
		/// </summary>
		/// <param name="imagePath">The file path of the image to be drawn.</param>
		/// <param name="width">The width of the image space or zero to consider the image's pixel width. If negative, the image space will extend till the right margin.</param>
		/// <param name="height">The height of the image space or zero to consider the image's pixel height.</param>
		/// <param name="alignment">Specifies the image is to be aligned to the left, center or right. This parameter will be overriden if <c>width</c> is negative.</param>
		/// <param name="deleteAfter">Specifies whether the image file will be deleted after drawing it or not.</param>
		/// <param name="moveToNewLine">Specifies whether the current position after drawing the image will be at the left margin of a new line or on the same line.</param>
		public virtual void DrawImage( string imagePath, float width, float height, HorizontalAlignment alignment, bool deleteAfter, bool moveToNewLine )
		{
		}

		public virtual void DrawHeaderImage()
		{
		}

		public virtual void DrawFooterImage()
		{
		}

		#endregion

		#region Methods to be implemented by inheritors

		protected abstract void EnsureCurrentPageExists();

		protected abstract void CreateNewPage();

		protected abstract float GetTextHeight( string text, float maxWidth, PdfTextStyle style );

		protected abstract void DrawText( float x, float y, float width, float height, string text, HorizontalAlignment alignment, PdfTextStyle style, bool wrapText );

		protected abstract void DrawBorder( float x, float y, float width, float height );

		protected abstract void DrawLine( float x1, float y1, float x2, float y2 );

		protected abstract void FillRectangle( float x, float y, float width, float height, UXColor color );

		#endregion
		
		#region Private members

		private readonly Dictionary<int, float> _linesHeight = new Dictionary<int, float>();

		private PdfTextStyleCollection _styles;

		protected float _x;
		protected float _y;

		protected int _currentLineIndex;

		#endregion

		#region Other private code

		protected BasePdfDocument( string filePath )
		{
			FilePath = filePath;
		}

		protected BasePdfDocument( string filePath, string headerFilePath, string footerFilePath ) : this( filePath )
		{
			HeaderImageFilePath = headerFilePath;
			FooterImageFilePath = footerFilePath;
		}

		/// <summary>
		/// The horizontal space sufficient for an A4 page, for drawing contents.
		/// </summary>
		public static float HorizontalMargin = 10;

		/// <summary>
		/// The vertical space sufficient for an A4 page, for drawing contents.
		/// </summary>
		public static float VerticalMargin = 30;

		public static float HeaderHeight = 0;

		public static float FooterHeight = 0;

		protected float GetLineY( int lineIndex )
		{
			var y = VerticalMargin + HeaderHeight;
			var pageHeight = PageSize.Height;

			// Adds up the recorded heights and starts over at the top whenever a line would cross
			// the footer, imitating page breaks. Line indices with no recorded height are skipped.
			for( int i = 0; i < lineIndex; i++ )
			{
				if( _linesHeight.ContainsKey( i ) )
				{
					var height = _linesHeight[i];

					if( y + height <= pageHeight - (VerticalMargin + FooterHeight) )
					{
						y += height;
					}
					else
					{
						y = VerticalMargin + HeaderHeight + height;
					}
				}
			}

			return y;
		}

		protected float GetHeight( int startLineIndex, int endLineIndex )
		{
			float height = 0;

			// Both ends of the range are included. Lines with no recorded height add nothing.
			for( int i = startLineIndex; i <= endLineIndex; i++ )
			{
				if( _linesHeight.ContainsKey( i ) )
				{
					height += _linesHeight[i];
				}
			}

			return height;
		}

		protected void UpdateCurrentLineHeight( float newHeight )
		{
			if( _linesHeight.ContainsKey( _currentLineIndex ) )
			{
				if( _linesHeight[_currentLineIndex] < newHeight )
				{
					_linesHeight[_currentLineIndex] = newHeight;
				}
			}
			else
			{
				_linesHeight.Add( _currentLineIndex, newHeight );
			}
		}

		public void Dispose()
		{
			OnDispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void OnDispose( bool disposing ) { }

		#endregion
	}
}
