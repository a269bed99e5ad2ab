/*
 * An ordered, observable list of text styles that can also be looked up by name, returning the
 * first match or null.
 */
using Fenrovo.CompactFramework.Collections;
using System.Linq;

namespace Fenrovo.CompactFramework.Pdf
{
	public class PdfTextStyleCollection : ObservableCollection<PdfTextStyle>
	{
		public PdfTextStyle this[string name]
		{
			get
			{
				return this.FirstOrDefault( ( style ) => style.Name == name );
			}
		}

		public PdfTextStyleCollection(){}
	}
}
