/*
 * Holds table columns keyed 0, 1, 2 and so on in insertion order, which is the order DrawTable
 * iterates them.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.CompactFramework.Pdf
{
	public class PdfTableDescription
	{
		public PdfTableDescription()
		{
			_key = 0;
		}

		public void AddColumnDescription( PdfColumnDescription columnDescription )
		{
			_columnDescriptions.Add( _key++, columnDescription );
		}

		public IEnumerable<PdfColumnDescription> Columns { get { return _columnDescriptions.Values; } }

		/// <summary>
		/// Sums column widths from start to end inclusive: widths 100, 50 and 80 give 150 for 0 to
		/// 1. An index never added throws KeyNotFoundException.
		/// </summary>
		public float GetTotalWidth( int startColIndex, int endColIndex )
		{
			float w = 0;
			for( int i = startColIndex; i <= endColIndex; i++ )
			{
				w += _columnDescriptions[i].Width;
			}
			return w;
		}

		#region Private members

		private int _key;
		private readonly SortedList<int, PdfColumnDescription> _columnDescriptions = new SortedList<int, PdfColumnDescription>();

		#endregion
	}
}
