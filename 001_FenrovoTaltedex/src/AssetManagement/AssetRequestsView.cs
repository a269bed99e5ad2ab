/*
 * Renders asset requests as list rows and hosts them in a fragment and activity.
 * AssetRequestRowItemHolder picks an icon from the request type and shows the customer, the type
 * with number and date, decoration and product counts, and the status. It places the fridge type
 * and serial number differently on phones and tablets and adds caption and value properties below.
 * Menu actions go to AssetRequestsPresenter.PerformActionAsync. AssetRequestsFragment turns off
 * opening a document on row click and builds every row holder itself with its presenter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Environment = System.Environment;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.AssetManagement
{
	class AssetRequestRowItemHolder : DocumentRowItemHolder<AssetRequestRowItem, AssetRequestsPresenter>
	{
		public AssetRequestRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public AssetRequestRowItemHolder(View itemView, AssetRequestsPresenter presenter)
			: base(itemView, presenter)
		{
			this.PropertySeparator = " ";
		}

		public override void InitializeViews()
		{
			base.InitializeViews();
			this.Info1Widget.SetVisible(true, changeLayout: false);
			// Info2 holds the serial number on tablets only; on phones the serial number is folded
			// into Info1.
			this.Info2Widget.SetVisible(!this.IsRenderedOnPhone, changeLayout: true);
			this.Info3Widget.SetVisible(true, changeLayout: false);
			this.SpaceRightWidget.SetVisible(false, changeLayout: true);
			this.CreatePropertiesPanel(0, 1, -1);
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			// Each name here must match a case in GetDisplayPropertyInfo, which returns an empty
			// caption and info for names it does not know.
			return new string[] { "Warehouse","OtherInfo","Detail", "ExtraDetail", "ExtraDetail2", "RelocationInfo" };
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(AssetRequestRowItem item, string dataMember)
		{
			string caption = null, info = null;
			Color color = UIHelper.TextColor;

			switch (dataMember)
			{
				case "Warehouse":
					caption = Properties.Resources.Assets_Warehouse;
					info = item.Warehouse;
					// A null warehouse also nulls the caption, so both parts come back empty;
					// Detail and the ExtraDetail entries keep their caption even when their info
					// is null.
					caption = (info == null) ? null : caption;
					break;
				case "OtherInfo":
					caption = Properties.Resources.CommonTexts_Comment;
					info = item.OtherInfo;
					break;
				case "Detail":
					// These captions come from the row item itself rather than from the resources.
					caption = item.DetailCaption;
					info = item.Detail;
					break;
				case "ExtraDetail":
					caption = item.ExtraDetailCaption;
					info = item.ExtraDetail;
					break;
				case "ExtraDetail2":
					caption = item.ExtraDetail2Caption;
					info = item.ExtraDetail2;
					break;
				case "RelocationInfo":
					caption = item.RelocationInfoCaption;
					info = item.RelocationInfo;
					caption = (info == null) ? null : caption;
					break;
				case "Comment":
					caption = Properties.Resources.CommonTexts_Comment;
					info = item.Comment;
					break;
			}
 
			return (caption, info, color);
		}

		protected override async Task OnPerformMenuActionAsync(NavigationAction action, AssetRequestRowItem item)
		{
			await this.Presenter.PerformActionAsync(action, item);
		}

		protected override void OnUpdate(AssetRequestRowItem item, bool isExpanded, string highlightedText)
		{
			// populate properties from his item
			string iconName = string.Empty;
			// The icon follows the business object's request type; any type not listed falls back
			// to "Fridge".
			switch (item.BusinessObject.RequestType)
			{
				case AssetRequestType.FridgeInstall:
					iconName = "FridgeInstallRequest";
					break;
				case AssetRequestType.DecorationInstall:
					iconName = "DecorInstallRequest";
					break;
				case AssetRequestType.Service:
					iconName = "FridgeServiceRequest";
					break;
				case AssetRequestType.Uninstall:
					iconName = "FridgeUninstallRequest";
					break;
				default:
					iconName = "Fridge";
					break;
			}
			this.SetIcon(iconName);

			this.IconWidget.SetVisible();

			this.IconSmallWidget.SetVisible(item.IsSynchronized);

			this.Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);

			// Example: type "Install", number "42" gives "Install (42)", a line break, then the
			// request date; a null type starts the text with " (42)", or with just the line break
			// when there is no number.
			string requestTypeText = item.RequestType ?? string.Empty;

			if (!string.IsNullOrEmpty(item.Number))
				requestTypeText += " (" + item.Number + ")";

			requestTypeText += Environment.NewLine + item.FormattedRequestDate;

			this.Text2Widget.SetHighlightedText(requestTypeText, highlightedText);

			// The line break goes between the two counts only when the item has both decorations
			// and products; with neither, the text is empty.
			this.InfoSmallWidget.Text = (item.HasDecorations || item.HasProducts) ?
				(item.FormattedDecorationsCount + ((item.HasDecorations && item.HasProducts) ? Environment.NewLine : string.Empty) + item.FormattedProductsCount)
				:
				string.Empty;

			// The status is always drawn in the disabled text colour, whatever its value.
			Color statusColor = UIHelper.TextColorDisabled;
			this.SetStatus(item.RequestStatus, statusColor);

			// on phones it's too crowded with a separate line for fridge serial number
			if (this.IsRenderedOnPhone)
			{
				// Example: type "T1" with serial "123" shows "T1", a line break, then "(123)"; an
				// empty serial shows only the type.
				SetInfo(this.Info1Widget, Properties.Resources.CommonTexts_Type,
					string.IsNullOrEmpty(item.FridgeSerialNumber) ? item.FridgeType : (item.FridgeType + Environment.NewLine + "(" + item.FridgeSerialNumber + ")"),
					textColor: UIHelper.PrimaryColor
				);
			}
			else // while tablets have enough space 
			{
				SetInfo(this.Info1Widget, Properties.Resources.CommonTexts_Type, item.FridgeType, textColor: UIHelper.PrimaryColor);
				// Info2 is cleared when there is no serial, so text from an earlier item bound to
				// this holder does not stay.
				if (!string.IsNullOrEmpty(item.FridgeSerialNumber))
					SetInfo(this.Info2Widget, Properties.Resources.CommonTexts_Series, item.FridgeSerialNumber, textColor: UIHelper.PrimaryColor);
				else
					this.Info2Widget.Text = string.Empty;
			}

			// set info on the right side panel
			this._documentActions = this.Presenter?.ProvideDocumentActions(item);

			// Hides the options button when there is no action list (no presenter) or it is
			// empty.
			this.ButtonOptionsWidget.SetVisible((this._documentActions?.Items.Count > 0), changeLayout: true);

			// The more button appears only when there are decorations or products to show.
			this.ButtonMoreWidget.SetVisible((item.HasDecorations || item.HasProducts), changeLayout: true);

			this.UpdatePropertiesPanel(item);
		}
	}

	public class AssetRequestsFragment : DocumentsFragment<AssetRequestsPresenter>, IAssetRequestsView
	{
		public AssetRequestsFragment()
			: base()
		{
			// Clicking a row does not open the document.
			this.ShowDocumentOnRowClick = false;
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new[]
			{
				new TabularDataRowInfo(Resource.Layout.inventory_RowItem, typeof(AssetRequestRowItemHolder))
			};
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			// The row info registered above has no factory, so every holder is built here with the
			// fragment's presenter, whatever rowInfo is passed.
			return new AssetRequestRowItemHolder(rowView, this.Presenter);
		}
	}

	[Activity(WindowSoftInputMode = Platform.UI.Constants.DefaultSoftInputMode, ScreenOrientation = Platform.UI.Constants.DefaultOrientation)]
	public class AssetRequestsActivity : DocumentsActivity<AssetRequestsFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			return base.CreateFragmentArguments(viewProxy);
		}
	}
}
