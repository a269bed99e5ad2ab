/*
 * Binds one stock document row in the documents list. The row shows an icon from the document
 * type, a synchronized marker, the type, series and date, the detail count, a status colored by
 * state and optional extra details. Menu actions go to the presenter, and the options button
 * appears only when the presenter offers actions for the row.
 */
using Fenrovo.Taltedex.Documents;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;
using System;
using Fenrovo.Taltedex.Common;
using System.Collections.Generic;
using Android.Graphics;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Business.Model.Stocks;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Stocks
{
	internal class StockDocumentRowItemHolder : DocumentRowItemHolder<StockDocumentRowItem,StockDocumentsPresenter>
	{
		#region Constructors
		public StockDocumentRowItemHolder(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{

		}

		public StockDocumentRowItemHolder(View itemView, StockDocumentsPresenter presenter) : base(itemView, presenter)
		{
			
		}
		#endregion

		#region Methods

		public override void InitializeViews()
		{
			base.InitializeViews();

			Info1Widget.SetVisible(false);
			Info2Widget.SetVisible(false);
			Info3Widget.SetVisible(true, false);

			SpaceRightWidget.SetVisible(true);
			ButtonOptionsWidget.SetVisible(false);
			
			SetPropertiesPanelVisible(false);
		}

		protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(StockDocumentRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}
		protected override async Task OnPerformMenuActionAsync(NavigationAction action, StockDocumentRowItem item)
		{
			// Menu actions for the bound item are awaited through the presenter.
			await Presenter.PerformActionAsync(action, item);
		}

		protected override void OnUpdate(StockDocumentRowItem item, bool isExpanded, string highlightedText)
		{
			SetIcon(item.BusinessObject.DocumentType.ToString(), 1, false);
			IconSmallWidget.SetVisible(item.IsSynchronized);
			
			Text1Widget.Text = item.DocumentType;
			// With series "A" this reads "A / date"; with no series it shows just the date.
			Text2Widget.Text = item.Series + (string.IsNullOrEmpty(item.Series) ? string.Empty : " / ") + item.FormattedDate;
			SetDetailsCount(item.FormattedDetailsCount);

			// The checks run in order, so a waiting document shows the primary color even if it is
			// also printed or invalidated. With no flag set, the status stays disabled.
			Android.Graphics.Color statusColor=UIHelper.TextColorDisabled;
			if(item.IsWaiting)
			{
				statusColor = UIHelper.PrimaryColor;
			}
			else if(item.IsPrinted)
			{
				statusColor = UIHelper.SecondaryColor;
			}
			else if(item.IsInvalidated)
			{
				statusColor = UIHelper.WarningColor;
			}
			SetStatus(item.DocumentStatus, statusColor);
			
			// The status widget is hidden when there is no status text.
			Info3Widget.SetVisible(!string.IsNullOrEmpty(item.DocumentStatus),false);

			if(!string.IsNullOrEmpty(item.Details))
			{
				SetInfo(Info1Widget, Resources.StocksView_OtherDetails, item.Details, UIHelper.TextColor);
				Info1Widget.SetVisible(true);
			}
			else
			{
				Info1Widget.SetVisible(false);
			}

			// A null presenter or a null action list makes the count comparison false, which hides
			// the options button.
			_documentActions = Presenter?.ProvideDocumentActions(item);
			ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0);
		}
		
		#endregion
	}
}
