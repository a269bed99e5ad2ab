/*
 * Describes how text is drawn: font size, padding, bold, underline, colours and alignment. The
 * four built-in styles are created lazily on first access and then shared by every document, so
 * changing one of their properties changes all later output.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Pdf
{
	public class PdfTextStyle
	{
		/// <summary>
		/// Copies every setting except the name from style, which must not be null.
		/// </summary>
		public PdfTextStyle( string name, PdfTextStyle style ) : this( name )
		{
			Guard.ArgumentNull( style, "style" );

			FontSize = style.FontSize;
			Padding = style.Padding;
			IsBold = style.IsBold;
			IsUnderlined = style.IsUnderlined;
			TextColor = style.TextColor;
			BackColor = style.BackColor;
			Alignment = style.Alignment;
		}

		protected PdfTextStyle( string name )
		{
			Name = name;
			// An Empty BackColor means DrawText paints no background.
			BackColor = UXColor.Empty;
		}

		public string Name { get; private set; }

		public float FontSize { get; set; }

		public float Padding { get; set; }

		public bool IsBold { get; set; }

		public bool IsUnderlined { get; set; }

		public UXColor TextColor { get; set; }

		public UXColor BackColor { get; set; }

		public HorizontalAlignment Alignment { get; set; }

		/// <summary>
		/// Font size plus padding above and below: Normal 9, Cell 17, Header 19 and Title 30.
		/// </summary>
		internal float RecommendedLineHeight { get { return FontSize + 2 * Padding; } }

		public static PdfTextStyle Normal
		{
			get
			{
				if( _normalStyle == null )
				{
					_normalStyle = new PdfTextStyle( "Normal" )
								   {
									   FontSize = 9,
									   TextColor = UXColor.Black,
									   Alignment = HorizontalAlignment.Left
								   };
				}

				return _normalStyle;
			}
		}

		public static PdfTextStyle Title
		{
			get
			{
				if( _titleStyle == null )
				{
					_titleStyle = new PdfTextStyle( "Title" )
								  {
									  FontSize = 14,
									  TextColor = UXColor.Black,
									  Alignment = HorizontalAlignment.Center,
									  Padding = 8,
									  IsBold = true,
								  };
				}

				return _titleStyle;
			}
		}

		public static PdfTextStyle Cell
		{
			get
			{
				if( _cellStyle == null )
				{
					// Cell and Header copy Normal when first read, so later changes to Normal do
					// not reach them.
					_cellStyle = new PdfTextStyle( "Cell", Normal )
								 {
									 Padding = 4,
								 };
				}

				return _cellStyle;
			}
		}

		public static PdfTextStyle Header
		{
			get
			{
				if( _headerStyle == null )
				{
					_headerStyle = new PdfTextStyle( "Header", Normal )
								   {
									   Padding = 4,
									   FontSize = 11,
									   BackColor = UXColor.LightGray
								   };
				}

				return _headerStyle;
			}
		}

		private static PdfTextStyle _normalStyle;
		private static PdfTextStyle _titleStyle;
		private static PdfTextStyle _cellStyle;
		private static PdfTextStyle _headerStyle;
	}
}
