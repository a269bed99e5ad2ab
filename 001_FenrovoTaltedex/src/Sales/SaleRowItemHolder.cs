/*
 * Row view holder for one sale in the sales list, bound to a SalesPresenter. InitializeViews sets
 * up the fixed widgets and the properties panel once. OnUpdate then refills them for each
 * SaleRowItem it is given. The properties panel takes its rows from ProvideDisplayProperties,
 * which lists property names, and GetDisplayPropertyInfo turns each name into a label, value and
 * colour. Menu actions picked on the row are passed to the presenter together with the row's item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Business.Model.Sales;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Sales
{
  internal class SaleRowItemHolder : DocumentRowItemHolder<SaleRowItem, SalesPresenter>
	{
		#region constructors

    public SaleRowItemHolder(View itemView, SalesPresenter presenter) : base(itemView, presenter)
    {
    }

		public SaleRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : 
			base(javaReference, transfer)
		{
		}

    #endregion

    public override void InitializeViews()
    {
      base.InitializeViews();

      // All three info widgets are made visible; OnUpdate fills only Info1Widget and Info2Widget.
      Info1Widget.SetVisible(true, false);
      Info2Widget.SetVisible(true, false);
      Info3Widget.SetVisible(true, false);
      // The right-hand spacer shows only when the row is not rendered on a phone.
      SpaceRightWidget.SetVisible(!IsRenderedOnPhone, true);

      CreatePropertiesPanel(0, 0, -1);
    }

    #region methods

    /// <summary>
    /// The order of this list is the order of the panel rows: depot, then bank if the presenter
    /// displays banks, then payment type, value and VAT value.
    /// </summary>
    protected override IList<string> ProvideDisplayProperties()
    {
      IList<string> list = new List<string>() { nameof(SaleRowItem.Depot) };
      if (Presenter.ShouldDisplayBanks)
      {
        list.Add(nameof(SaleRowItem.Bank));
      }
      list.Add(nameof(SaleRowItem.PaymentType));
      list.Add(nameof(SaleRowItem.FormattedValue));
      list.Add(nameof(SaleRowItem.FormattedVATValue));

      return list;
    }

    /// <summary>
    /// Each name from ProvideDisplayProperties maps to a resource label and the matching item text.
    /// Any other name falls through and returns null name and value. The colour is always the
    /// default text colour.
    /// </summary>
    protected override (string, string, Color) GetDisplayPropertyInfo(SaleRowItem item,string dataMember)
    {
      string name = null;
      string value = null;
      Color valueColor = UIHelper.TextColor;

      switch (dataMember)
      {
        case nameof(SaleRowItem.Depot):
          name = Resources.CommonTexts_Depot;
          value = item.Depot;
          break;
        case nameof(SaleRowItem.Bank):
          name = Resources.CommonTexts_Bank;
          value = item.Bank;
          break;
        case nameof(SaleRowItem.PaymentType):
          name = Resources.CommonTexts_PaymentType;
          value = item.PaymentType;
          break;
        case nameof(SaleRowItem.FormattedValue):
          name = Resources.CommonTexts_Value;
          value = item.FormattedValue;
          break;
        case nameof(SaleRowItem.FormattedVATValue):
          name = Resources.CommonTexts_VATValue;
          value = item.FormattedVATValue;
          break;
      }

      return (name, value, valueColor);
    }

		/// <summary>
		/// The row holder performs no action itself and awaits the presenter so that errors surface
		/// to the caller.
		/// </summary>
		protected override async Task OnPerformMenuActionAsync(NavigationAction action, SaleRowItem item)
		{
      await Presenter.PerformActionAsync(action, item);
    }

    protected override void OnUpdate(SaleRowItem item, bool isExpanded, string highlightedText)
    {
      // The selection state is refreshed first, using whether the underlying business object is
      // active.
      UpdateSelection(item, item.BusinessObject.IsActive);
      // Return sales get their own icon; all other sales use the standard sale icon.
      IconWidget.SetImageResource(item.IsReturn ? Resource.Drawable.sale_return : Resource.Drawable.sale);
      // The small icon appears only for sales that are synchronized.
      IconSmallWidget.SetVisible(item.IsSynchronized, true);

      Text1Widget.Text = item.Customer;

      var sb = new System.Text.StringBuilder();
      sb.AppendFormat("{0} {1}",item.SaleType, item.Series);
      // On a phone, type and series sit on one line and the date on the next; on larger screens
      // they share one line, separated by " / ".
      sb.Append(IsRenderedOnPhone ? Environment.NewLine : " / ");
      // The Today category shows only the time, other categories the full date and time.
      sb.Append(Presenter.View.SelectedCategory == DocumentsCategory.Today ? item.FormattedSaleTime : item.FormattedSaleDateTime);
      // The employee is added only for sales made by another employee. It goes on a new line on a
      // phone, or after ten spaces otherwise.
      if (item.IsMadeByOtherEmployee)
      {
        if (IsRenderedOnPhone)
        {
          sb.AppendLine();
        }
        else
        {
          sb.Append(' ',10);
        }
        sb.Append(item.Employee);
      }
      Text2Widget.Text = sb.ToString();

      SetDetailsCount(item.FormattedProductsCount);

      // The checks run in order, so an unfinished sale gets the primary colour even if it is also
      // printed. A sale that is printed but not unfinished gets the secondary colour, an
      // invalidated one the warning colour, and any other sale stays disabled grey.
      Color statusColor = UIHelper.TextColorDisabled;
      if (item.IsUnfinished)
      {
        statusColor = UIHelper.PrimaryColor;
      }
      else if (item.IsPrinted)
      {
        statusColor = UIHelper.SecondaryColor;
      }
      else if (item.IsInvalidated)
      {
        statusColor = UIHelper.WarningColor;
      }
      SetStatus(item.Status, statusColor);
      SetInfo(Info1Widget, Resources.CommonTexts_TotalValue, item.FormattedTotalValue, UIHelper.PrimaryColor);
      SetInfo(Info2Widget, Resources.CommonTexts_Weight, item.FormattedWeight, UIHelper.PrimaryColor);

      // The actions are kept in a field so the options button can use them later.
      _documentActions = Presenter?.ProvideDocumentActions(item);
      // If there is no presenter or no action list, the lifted comparison gives false and the
      // options button is hidden.
      ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0, true);
      UpdatePropertiesPanel(item);
    }
		#endregion
	}
}
