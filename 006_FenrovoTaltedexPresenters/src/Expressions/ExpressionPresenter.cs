using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Presenters.Properties;
using ExpressionInfo = Fenrovo.Taltedex.Business.Model.Expressions.ExpressionInfo;
using ExpressionElement = Fenrovo.Taltedex.Business.Model.Expressions.ExpressionElement;
using Utilities = Fenrovo.Taltedex.Business.Common.Utilities;

namespace Fenrovo.Taltedex.Presenters.Expressions
{
	public class ExpressionPresenter : Fenrovo.CompactFramework.Presentation.ListPresenter<ExpressionElement, ExpressionElementRowItem, IExpressionView>
	{
		private readonly IExpressionManager _expressionManager;
		private readonly IPictureManager _pictureManager;

		private ThumbnailType _thumbnailType;

		public ExpressionPresenter(IExpressionManager expressionManager, IPictureManager pictureManager)
		{
			_expressionManager = expressionManager;
			_pictureManager = pictureManager;
		}

		public override void ConfigureView()
		{
			switch (View.CurrentExpression?.Type)
			{
				case ExpressionType.Products:
					View.Title = Resources.Expressions_ProductsSet;
					_thumbnailType = ThumbnailType.Product;
					break;
				case ExpressionType.Customers:
					View.Title = Resources.Expressions_CustomersSet;
					_thumbnailType = ThumbnailType.Customer;
					break;
				case ExpressionType.Users:
					View.Title = Resources.Expressions_UsersSet;
					break;
			}

			View.Subtitle = View.CurrentExpression?.Name;
			View.DelayLoad = true;
			View.SetSearchMode(Fenrovo.CompactFramework.Presentation.SearchMode.Simple);
		}

		protected override BusinessObjectConnector<ExpressionElement> CreateConnector()
		{
			return _expressionManager.GetElements(View.CurrentExpression, View.SearchBarText);
		}

		protected override ExpressionElementRowItem CreateRowItem(ExpressionElement current)
		{
			var item = base.CreateRowItem(current);
			
			UpdateImagePath(item);
			return item;
		}

		protected override string FormatFooter(long count)
		{
			switch (View.CurrentExpression.Type)
			{
				case ExpressionType.Products:
					return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
				case ExpressionType.Customers:
					return Utilities.FormatCount(count, Resources.CommonTexts_Customer, Resources.CommonTexts_CustomerPlural);
				case ExpressionType.Users:
					return Utilities.FormatCount(count, Resources.CommonTexts_User, Resources.CommonTexts_UserPlural);

				default:
					return base.FormatFooter(count);
			}
		}

		public Func<ExpressionElementRowItem, UXColor> ElementColorResolver { get; set; }

		#region Image paths resolver

		private void UpdateImagePath(ExpressionElementRowItem item)
		{
			int id = 0;
			byte type = byte.MaxValue;
			switch (_thumbnailType)
			{
				case ThumbnailType.Product:
					id = item.ID;
					type = 0;
					break;
				case ThumbnailType.Customer:
					break;
			}

			if (type != byte.MaxValue)
			{
				item.ImagePath = _pictureManager.GetThumbnailPath(_thumbnailType, type, id);
			}
		}

		#endregion
	}
}
