/*
 * Renders fridge rows and asset inventory document rows, and opens the fridge info screen.
 * AssetInventoryDetailRowItemHolder binds each FridgeInfoRowItem for
 * MakeNewAssetInventoryPresenter: selection state, type, serial number, processing mark and three
 * info lines. Its more button hands the item to the presenter's OnShowFridgeAsync.
 * AssetInventoryRowItemHolder binds an inventory document with customer, date, details count and a
 * single Comment property, and sends menu actions to AssetInventoriesPresenter. FridgeInfoActivity
 * copies the selected fridge ID from its view proxy into the fragment's argument bundle.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Environment = System.Environment;
using Android.Views;
using Android.Graphics;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Common;

namespace Fenrovo.Taltedex.AssetManagement
{
	class AssetInventoryDetailRowItemHolder : CustomizableRowItemViewHolder<FridgeInfoRowItem, MakeNewAssetInventoryPresenter>
	{
		/// <summary>
		/// Used by the Android runtime to wrap an existing Java object; unlike the other
		/// constructor it leaves PropertySeparator unset.
		/// </summary>
		public AssetInventoryDetailRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public AssetInventoryDetailRowItemHolder(View itemView, MakeNewAssetInventoryPresenter presenter)
			: base(itemView, presenter)
		{
			this.PropertySeparator = this.IsRenderedOnPhone ? Environment.NewLine : " ";
		}

		public override void InitializeViews()
		{
			base.InitializeViews();
			this.ButtonMoreWidget.SetVisible(true);
			this.Info1Widget.SetVisible(true, changeLayout: false);
			this.Info2Widget.SetVisible(true, changeLayout: false);
			this.Info3Widget.SetVisible(true, changeLayout: false);
			this.SpaceRightWidget.SetVisible(true, changeLayout: true);
			this.IconSmallWidget.SetVisible(true, changeLayout: true);
			this.IconWidget.SetVisible();
			this.ButtonOptionsWidget.SetVisible(false, changeLayout: true); // we don't have options to edit this info on this view
			// Matches ProvideDisplayProperties returning null: this holder lists no display
			// properties, and GetDisplayPropertyInfo returns a null caption and text for any
			// member.
			this.SetPropertiesPanelVisible(false);
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(FridgeInfoRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		protected override void OnUpdate(FridgeInfoRowItem item, bool isExpanded, string highlightedText)
		{
			// populate properties from his item
			// in this view we always display installed fridges so we don't discriminate against AssetType
			this.UpdateSelection(item, item.Selected);
			this.SetIcon("Fridge");
			// The checkbox shows only while the presenter's view allows editing; this is
			// re-checked on every update.
			this.CheckBoxWidget.SetVisible(visible: this.Presenter.View.AllowEdit);
			this.Text1Widget.SetHighlightedText(item.Type, highlightedText);
			this.Text1Widget.SetTextColor(item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);
			// The localized series caption is part of the highlighted string, so a search term can
			// match the caption as well as the serial number.
			this.Text2Widget.SetHighlightedText($"{Properties.Resources.CommonTexts_Series}: {item.SerialNo}", highlightedText);

			// The hand icon is shown only while the fridge is under processing; the image is set
			// on every update anyway.
			this.IconSmallWidget.SetVisible(item.IsUnderProcessing);
			this.IconSmallWidget.SetImageResource(Resource.Drawable.hand);
			this.InfoSmallWidget.SetText(item.Status);

			// Warehouse, inventory number and formatted installation date fill the three info
			// lines, each in the primary colour.
			SetInfo(this.Info1Widget, Properties.Resources.Assets_Warehouse, item.Warehouse, textColor: UIHelper.PrimaryColor);
			SetInfo(this.Info2Widget, Properties.Resources.Assets_InventoryNo, item.InventoryNo, textColor: UIHelper.PrimaryColor);
			SetInfo(this.Info3Widget, Properties.Resources.Assets_InstallationDate, item.FormattedInstallationDate, textColor: UIHelper.PrimaryColor);
		}

		protected override async Task OnShowMoreInfoAsync(FridgeInfoRowItem item)
		{
			await Presenter.OnShowFridgeAsync(item);
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			return null;
		}
	}

	class AssetInventoryRowItemHolder : DocumentRowItemHolder<AssetInventoryRowItem, AssetInventoriesPresenter>
	{
		public AssetInventoryRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public AssetInventoryRowItemHolder(View itemView, AssetInventoriesPresenter presenter)
			: base(itemView, presenter)
		{
			// Properties share one line with a space between them on every device, unlike the
			// fridge row holder, which uses a line break on phones.
			this.PropertySeparator = " ";
		}

		public override void InitializeViews()
		{
			base.InitializeViews();
			// hide widgets we are not using
			this.Info1Widget.SetVisible(false, changeLayout: false);
			this.Info2Widget.SetVisible(false, changeLayout: false);
			this.Info3Widget.SetVisible(false, changeLayout: false);
			this.SpaceRightWidget.SetVisible(true, changeLayout: true);
			this.Divider1Widget.SetVisible(false);
			this.InfoPanel.SetVisible(false);
			this.CreatePropertiesPanel(0, 1, -1); // on phones there is not enough space to autmatically split lines of Comment field, so let's do it manually
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			// This is the only property requested, and GetDisplayPropertyInfo must match the same
			// string.
			return new string[] { "Comment" };
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(AssetInventoryRowItem item, string dataMember)
		{
			// Any member other than "Comment" yields a null caption and info with the default text
			// colour.
			string caption = null, info = null;
			Color color = UIHelper.TextColor;

			if (dataMember == "Comment")
			{
				caption = Properties.Resources.CommonTexts_Comment;
				info = item.Comment;
			}

			return (caption, info, color);
		}

		protected override async Task OnPerformMenuActionAsync(NavigationAction action, AssetInventoryRowItem item)
		{
			await this.Presenter.PerformActionAsync(action, item);
		}

		protected override void OnUpdate(AssetInventoryRowItem item, bool isExpanded, string highlightedText)
		{
			this.IconWidget.SetVisible();
			this.SetIcon("MainFridgeInventory");
			// The small icon marks documents that are already synchronized.
			this.IconSmallWidget.SetVisible(item.IsSynchronized);
			this.Text1Widget.Text = item.CustomerName;
			this.Text2Widget.Text = item.FormattedInventoryDate;

			this.SetDetailsCount(item.FormattedDetailsCount);

			// set info on the right side panel
			this._documentActions = this.Presenter?.ProvideDocumentActions(item);

			// If there is no presenter or no action list, the lifted comparison null > 0 is false,
			// so the options button is hidden.
			this.ButtonOptionsWidget.SetVisible((this._documentActions?.Items.Count > 0), changeLayout: true);

			// The more button is always shown for inventory documents.
			this.ButtonMoreWidget.SetVisible(true, changeLayout: true);

			this.UpdatePropertiesPanel(item);
		}
	}

	[Activity(WindowSoftInputMode = Platform.UI.Constants.DefaultSoftInputMode, ScreenOrientation = Platform.UI.Constants.DefaultOrientation)]
	public class FridgeInfoActivity : FragmentActivity<FridgeInfoFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// Any proxy other than FridgeInfoViewProxy yields null arguments.
			Bundle args = null;
			if (viewProxy is FridgeInfoViewProxy)
			{
				FridgeInfoViewProxy proxy = (FridgeInfoViewProxy)viewProxy;
				args = new Bundle();
				// Let's remember the selected fridge for the new fragment
				args.PutInt("SelectedFridgeID", proxy.SelectedFridgeID);
			}

			return args;
		}
	}
}
