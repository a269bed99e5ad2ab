/*
 * Wraps one AssetInventory as a list row and turns its fields into display strings for the
 * inventory list. The constants hold the property names used for sorting and filtering, and
 * GetCustomSortValue makes the formatted date sort by time instead of by text.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement {
   public class AssetInventoryRowItem : RowItem<AssetInventoryRowItem, AssetInventory> {
      public const string IsSynchronizedProperty = nameof (IsSynchronized);
      public const string CustomerNameProperty = "CustomerName";
      public const string InventoryDateProperty = nameof (InventoryDate);
      public const string FormattedInventoryDateProperty = nameof (FormattedInventoryDate);
      public const string CommentProperty = nameof (Comment);
      public const string FormattedDetailsCountProperty = nameof (FormattedDetailsCount);

      public AssetInventoryRowItem() {}
      public AssetInventoryRowItem(AssetInventory document) : base(document) {}
      public bool IsSynchronized {
         get {
            return BusinessObject.IsSynchronized;
         }
      }
      public string CustomerName {
         get {
            // The customer is looked up by ID on every read of this property.
            return CustomerInfo.GetByID(BusinessObject.CustomerID).Name;
         }
      }
      public string FormattedInventoryDate {
         get {
            // An inventory from today shows only its time; any other day shows date and time.
            return BusinessObject.InventoryDate.Date == DateTime.Today.Date
                      ? Utilities.FormatShortTime(BusinessObject.InventoryDate)
                      : Utilities.FormatShortDateAndTime(BusinessObject.InventoryDate);
         }
      }
      public string Comment {
         get {
            return BusinessObject.Comment;
         }
      }
      public DateTime InventoryDate {
         get {
            // The time is dropped so that the Today and History filters compare whole days.
            return BusinessObject.InventoryDate.Date;
         }
      }
      public string FormattedDetailsCount {
         get {
            var detailsCount = BusinessObject.Details.Count;
            // For example, 0 details gives the without-details text, 1 gives "1" and the singular
            // word, and 3 gives "3" and the plural word.
            if (detailsCount == 0) {
               return Resources.CommonTexts_WithoutDetails;
            }
            return $"{detailsCount} {(detailsCount == 1 ? Resources.CommonTexts_Detail : Resources.CommonTexts_DetailPlural)}";
         }
      }
      public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor) {
         // The shown date sorts by the inventory's date and time rather than by its text.
         if (descriptor.Name == FormattedInventoryDateProperty)
            return BusinessObject.InventoryDate;
         // Every other column keeps the base sort value.
         return base.GetCustomSortValue(descriptor);
      }
   }
}
