/*
 * Binds one employee product stock row to a list row with two number editors, used on a stock
 * document being made through MakeStockDocumentPresenter. InitializeViews hides the info, icon and
 * option widgets, builds a two-editor panel and tags each editor with a QuantityEditorType value;
 * OnUpdate and both event handlers then find the editors by that tag rather than by position.
 * OnUpdate loads the item's RQuantity and RDamaged into the editors. Each change goes through
 * OnNumberEditorValueChanged to Presenter.SaveStockQuantityAsync, and the validated value is
 * written back when it differs. When the presenter reports batches for the item, the editors
 * cannot take focus, and a click opens the batch list instead.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	internal class EditableEmployeeProductStockRowItemHolder : CustomizableRowItemViewHolder<EmployeeProductStockRowItem, MakeStockDocumentPresenter>
	{
		public EditableEmployeeProductStockRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public EditableEmployeeProductStockRowItemHolder(Android.Views.View itemView, MakeStockDocumentPresenter presenter) : base(itemView, presenter)
		{
			// A phone render puts a line break between properties, and any other render puts a
			// space.
			PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
		}

		#region Public methods

		public override void InitializeViews()
		{
			base.InitializeViews();

			Info1Widget.SetVisible(false);
			Info2Widget.SetVisible(false);
			Info3Widget.SetVisible(false);
			SpaceRightWidget.SetVisible(false);
			IconSmallWidget.SetVisible(false);
			IconWidget.SetImageResource(Resource.Drawable.stock_small);
			ButtonOptionsWidget.SetVisible(false);
			ButtonMoreWidget.SetVisible(false);

			// Two editors are laid out in two columns on a phone and three otherwise.
			CreateEditorsPanel(editorsCount: 2, columnsCount: IsRenderedOnPhone ? 2 : 3);
			NumberEditText quantityEditor = EditorsPanel.GetEditor(0);
			quantityEditor.SetKeyboardHandler(KeyboardHandler);
			// The enum is stored as an int tag (Quantity gives 1). GetEditor, GetEditorInfo and
			// OnNumberEditorValueChanged all read this tag back, so it must stay an int.
			quantityEditor.Tag = Convert.ToInt32(QuantityEditorType.Quantity);
			// On a stock request the two editors mean request and estimate instead of quantity
			// and damaged.
			EditorsPanel.SetEditorCaption(0, Presenter.View.DocumentType != StockDocumentTypes.StockRequest ?
				Properties.Resources.CommonTexts_Quantity : Properties.Resources.StocksView_Request);
			// The lower bound of 0 keeps negative quantities out of the editor.
			quantityEditor.SetRange(0, int.MaxValue);
			// Both handlers attached here are detached again in Dispose.
			quantityEditor.ValueChanged += OnNumberEditorValueChanged;
			quantityEditor.Click += OnNumberEditorClick;

			NumberEditText damagedEditor = EditorsPanel.GetEditor(1);
			damagedEditor.SetKeyboardHandler(KeyboardHandler);
			damagedEditor.Tag = Convert.ToInt32(QuantityEditorType.Damaged);
			EditorsPanel.SetEditorCaption(1, Presenter.View.DocumentType != StockDocumentTypes.StockRequest ?
				Properties.Resources.CommonTexts_Damaged : Properties.Resources.StocksView_Estimate);
			damagedEditor.SetRange(0, int.MaxValue);
			damagedEditor.ValueChanged += OnNumberEditorValueChanged;
			damagedEditor.Click += OnNumberEditorClick;

			// The info lines under the editors show the stock and damaged figures that OnUpdate
			// writes.
			EditorsPanel.SetEditorsInfoVisible(true);
			EditorsPanel.LastEditorHasRightMargin = true;

			SetPropertiesPanelVisible(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The bound of 2 must match editorsCount in InitializeViews, or handlers are left
				// attached or a missing editor is asked for.
				for (int i = 0; i < 2; i++)
				{
					NumberEditText editor = EditorsPanel.GetEditor(i);
					editor.ValueChanged -= OnNumberEditorValueChanged;
					editor.Click -= OnNumberEditorClick;
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// The properties panel is hidden and ProvideDisplayProperties returns null, so no caption
		/// or value is supplied here.
		/// </summary>
		protected override (string, string, Color) GetDisplayPropertyInfo(EmployeeProductStockRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		protected override void OnUpdate(EmployeeProductStockRowItem item, bool isExpanded, string highlightedText)
		{
			SetIcon(item.ImagePath, Resource.Drawable.stock_small, 1f, false);
			Text1Widget.SetHighlightedText(item.ProductName, highlightedText);

			if (!string.IsNullOrEmpty(item.ProductCode))
			{
				Text2Widget.SetText(
					UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.ProductCode, " ", highlightedText),
					true);
			}
			else
			{
				Text2Widget.Text = string.Empty;
			}

			// Both editors get the same precision and format from the product's measure unit, so
			// quantity and damaged show the same number of decimals.
			int decimalPlaces = item.BusinessObject.MeasureUnit.Precision;
			string format = Utilities.GetQuantityStringFormat(item.BusinessObject.MeasureUnit);
			bool hasBatches = Presenter.HasBatches(item);

			NumberEditText quantityEditor = GetEditor(QuantityEditorType.Quantity);
			if (quantityEditor != null)
			{
				quantityEditor.SetValue(item.RQuantity, true);
				quantityEditor.Enabled = Presenter.AllowQuantityEdit;
				quantityEditor.DecimalPlaces = decimalPlaces;
				quantityEditor.DisplayFormat = format;
				// When batches exist, an arrow drawable is placed at the left edge, and 0 leaves
				// the other sides without a drawable.
				quantityEditor.SetCompoundDrawablesWithIntrinsicBounds(hasBatches ? Resource.Drawable.browser_right_small : 0, 0, 0, 0);
				// With batches the editor cannot take focus, so no typing is possible, and being
				// clickable sends taps to OnNumberEditorClick.
				quantityEditor.Focusable = quantityEditor.FocusableInTouchMode = !hasBatches;
				quantityEditor.Clickable = hasBatches;

				Android.Widget.TextView quantityEditorInfo = GetEditorInfo(QuantityEditorType.Quantity);
				if (quantityEditorInfo != null)
				{
					// The caption is grey, and the value uses the secondary color only when stock
					// is above zero. For example, a quantity of 0 shows entirely in the disabled
					// color.
					var stockInfo = UIHelper.BuildLabelText(
						Properties.Resources.CommonTexts_Stock, UIHelper.TextColorDisabled,
						item.FormattedQuantity, item.Quantity > 0 ? UIHelper.SecondaryColor : UIHelper.TextColorDisabled,
						" ");
					quantityEditorInfo.SetText(stockInfo, true);
				}
			}

			NumberEditText damagedEditor = GetEditor(QuantityEditorType.Damaged);
			if (damagedEditor != null)
			{
				damagedEditor.SetValue(item.RDamaged, true);
				damagedEditor.Enabled = Presenter.AllowDamagedEdit;
				damagedEditor.DecimalPlaces = decimalPlaces;
				damagedEditor.DisplayFormat = format;
				damagedEditor.SetCompoundDrawablesWithIntrinsicBounds(hasBatches ? Resource.Drawable.browser_right_small : 0, 0, 0, 0);
				damagedEditor.Focusable = damagedEditor.FocusableInTouchMode = !hasBatches;
				damagedEditor.Clickable = hasBatches;

				Android.Widget.TextView damagedEditorInfo = GetEditorInfo(QuantityEditorType.Damaged);
				if (damagedEditorInfo != null)
				{
					// A stock request has no damaged stock to show, so that info line is
					// hidden.
					damagedEditorInfo.SetVisible(Presenter.View.DocumentType != StockDocumentTypes.StockRequest);
					// The damaged value is drawn in the warning color only when Damaged is above
					// zero.
					var damagedInfo = UIHelper.BuildLabelText(
						Properties.Resources.CommonTexts_Damaged, UIHelper.TextColorDisabled, 
						item.FormattedDamaged, item.Damaged > 0 ? UIHelper.WarningColor : UIHelper.TextColorDisabled,
						" ");
					damagedEditorInfo.SetText(damagedInfo, true);
				}
			}
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		#endregion

		#region Private types

		/// <summary>
		/// These int values are what the editors carry as tags, so GetEditor looks editors up by
		/// them.
		/// </summary>
		private enum QuantityEditorType
		{
			Quantity = 1,
			Damaged = 2
		}

		#endregion

		#region Private methods

		private NumberEditText GetEditor(QuantityEditorType editorType)
		{
			return EditorsPanel.GetEditorByTag<int>(Convert.ToInt32(editorType));
		}

		private Android.Widget.TextView GetEditorInfo(QuantityEditorType editorType)
		{
			return EditorsPanel.GetEditorInfoByTag<int>(Convert.ToInt32(editorType));
		}

		/// <summary>
		/// Batches are checked again at click time against the item currently bound, because the
		/// holder is reused for other rows.
		/// </summary>
		private async void OnNumberEditorClick(object sender, EventArgs e)
		{
			NumberEditText editor = sender as NumberEditText;
			if (editor != null && BindedItem is EmployeeProductStockRowItem item && Presenter.HasBatches(item))
			{
				await Presenter.ShowProductBatches(item);
			}
		}

		private async void OnNumberEditorValueChanged(object sender, EventArgs e)
		{
			NumberEditText editor = sender as NumberEditText;
			if (editor?.Tag != null)
			{
				// The tag set in InitializeViews is cast back to the editor type.
				QuantityEditorType editorType = (QuantityEditorType)Convert.ToInt32(editor.Tag);
				if (BindedItem is EmployeeProductStockRowItem item)
				{
					switch (editorType)
					{
						case QuantityEditorType.Quantity:
						case QuantityEditorType.Damaged:
							// An empty editor is saved as 0.
							decimal proposedQuantity = editor.Value.GetValueOrDefault();
							// The last argument is true only for the damaged editor, so one
							// presenter call serves both fields.
							ValidatedValue result = await Presenter.SaveStockQuantityAsync(item.BusinessObject,
								proposedQuantity, editorType == QuantityEditorType.Damaged);
							// The presenter may return a different value from the proposed one.
							// For example, if 12 is proposed and 10 comes back, the editor is set
							// to 10. Equal values cause no write.
							if (Convert.ToDecimal(result.Value) != proposedQuantity)
							{
								editor.SetValue(Convert.ToDecimal(result.Value), true);
							}
							break;
					}
				}
			}
		}

		#endregion
	}
}
