/*
 * Wraps one product as a selectable list row for collecting products by QR code. The row exposes
 * read-only text from the product, such as its code, names, filter names, measure unit and weight.
 * It adds a Selected flag with vetoable change notification. Product links become dynamic string
 * properties named "PLink" plus the link ID, and TryGetLinkID maps such a name back to the ID.
 * Through ILazyObject, values for custom-attribute properties are built and formatted only when
 * first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
	public class ProductCollectQRRowItem : RowItem<ProductCollectQRRowItem, ProductInfo>, ILazyObject
	{
		private bool _selected;
		
		public const string SelectedProperty = "Selected";
		public const string CodeProperty = "Code";
		public const string NameProperty = "Name";
		public const string ShortNameProperty = "ShortName";
		public const string DisplayNameProperty = "DisplayName";
		public const string Filter1Property = "Filter1";
		public const string Filter2Property = "Filter2";
		public const string Filter3Property = "Filter3";
		public const string MeasureUnitProperty = "MeasureUnit";
		public const string FormattedWeightProperty = "FormattedWeight";
		public const string ImageLinkProperty = "ImageLink";

		public ProductCollectQRRowItem()
		{ }

		public ProductCollectQRRowItem(ProductInfo productInfo)
			: base(productInfo)
		{ }

		public bool Selected
		{
			get { return _selected; }
			set
			{
				// The equality check keeps a repeated assignment from raising change
				// notifications.
				if (_selected != value)
				{
					// OnPropertyChanging gets the value by ref and can reject it; if it returns
					// false, the field keeps its old value and no changed event is raised.
					if (OnPropertyChanging(SelectedProperty, ref value))
					{
						_selected = value;
						OnPropertyChanged(SelectedProperty);
					}
				}
			}
		}

		public string Code
		{
			get { return BusinessObject.Code; }
		}

		public string DisplayName
		{
			get { return BusinessObject.DisplayName; }
		}

		public string Name
		{
			get { return BusinessObject.Name; }
		}

		public string ShortName
		{
			get { return BusinessObject.ShortName; }
		}

		public string Filter1
		{
			// Yields null when the filter is absent or is not a named filter item; the same holds
			// for Filter2 and Filter3.
			get { return (BusinessObject.Filter1 as NamedBusinessObject<ProductFilterItem>)?.Name; }
		}

		public string Filter2
		{
			get { return (BusinessObject.Filter2 as NamedBusinessObject<ProductFilterItem>)?.Name; }
		}

		public string Filter3
		{
			get { return (BusinessObject.Filter3 as NamedBusinessObject<ProductFilterItem>)?.Name; }
		}

		public string MeasureUnit
		{
			// The unit is looked up by the product's MeasureUnitID on every read; a lookup result
			// that is not a named measure unit gives null.
			get { return (MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID) as NamedBusinessObject<MeasureUnitInfo>)?.Name; }
		}

		public string FormattedWeight
		{
			// A Weight of 250 gives "250g"; no unit conversion or rounding is done here.
			get { return string.Format("{0}g", BusinessObject.Weight); }
		}

		public string ImageLink
		{
			get { return BusinessObject.ImageLink; }
		}

		public static string GetLinkPropertyName(int linkID)
		{
			// For linkID 7 this gives "PLink7", which is the name that AddLinkProperties registers
			// and TryGetLinkID parses.
			return "PLink" + linkID;
		}

		public static bool TryGetLinkID(string propertyName, out int id)
		{
			// int.MinValue is what callers see in id when the name is not a link property.
			id = int.MinValue;

			// Every "PLink" is removed, so "PLink12" leaves "12" and parses to 12, while a name
			// like "Code" stays unchanged and fails the numeric check.
			string idText = propertyName.Replace("PLink", string.Empty);
			if (TypeHelper.IsNumeric(idText))
			{
				id = Convert.ToInt32(TypeHelper.ConvertValue(idText, typeof(int)));
				return true;
			}

			return false;
		}

		public void AddLinkProperties(IEnumerable<ProductLinkInfo> links)
		{
			foreach (ProductLinkInfo linkInfo in links)
			{
				// Each link gets a string property with a null initial value, and the link's Name
				// is passed along with it.
				AddDynamicProperty<string>(GetLinkPropertyName(linkInfo.ID), null, linkInfo.Name);
			}
		}

		object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
		{
			// Only properties that have a matching custom attribute get a value; any other name
			// returns null.
			CustomAttributeInfo ca = CustomAttributeInfo.GetByPropertyName(propertyName);

			if (ca != null)
			{
				ICustomAttributeValue value = BusinessObject.GetPropertyValue(propertyName) as ICustomAttributeValue;
				// The raw attribute value is formatted with the application's default currency and
				// the product's measure unit.
				return ca.GetFormattedValue(value, ApplicationContext.Current.DefaultCurrency, (IMeasureUnitBO)MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID));
			}

			return null;
		}

		object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue)
		{
			// Proposed values are accepted unchanged.
			return proposedValue;
		}
	}
}
