using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;

namespace Fenrovo.Taltedex.Presenters.Expressions
{
	public class ExpressionElementRowItem : RowItem<ExpressionElementRowItem, ExpressionElement>
	{
		public const string NameProperty = "Name";
		public const string ColorProperty = "Color";

		public ExpressionElementRowItem()
		{
		}

		public ExpressionElementRowItem(ExpressionElement element)
			: base(element)
		{
		}

		public string Name
		{
			get { return BusinessObject.Name; }
		}

		public string Details
		{
			get { return BusinessObject.Details; }
		}

		public string ImagePath { get; set; }

		public UXColor? Color { get; set; }
	}
}
