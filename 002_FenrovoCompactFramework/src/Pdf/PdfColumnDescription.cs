namespace Fenrovo.CompactFramework.Pdf
{
	/// <summary>
	/// Describes one table column: the business-object property whose value fills it, its caption,
	/// its width in page units, and whether it holds numbers.
	/// </summary>
	public class PdfColumnDescription
	{
		public PdfColumnDescription( string dataMember, string caption, float width, bool isNumeric = false )
		{
			DataMember = dataMember;
			Caption = caption;
			Width = width;
			IsNumeric = isNumeric;
		}

		public string DataMember { get; private set; }

		public string Caption { get; private set; }

		/// <summary>
		/// Sets the width for cells within this column.
		/// </summary>
		public float Width { get; private set; }

		/// <summary>
		/// Sets the alignment for cells of this column. This property may be overriden by the base table renderer, or the renderer of other columns. 
		/// </summary>
		public bool IsNumeric { get; private set; }
	}
}
