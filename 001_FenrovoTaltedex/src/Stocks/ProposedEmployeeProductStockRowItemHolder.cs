/*
 * Binds one employee product stock row in a stock proposal: a checkbox, the product name and code,
 * an editable request quantity and a read-only estimate. The editors are told apart by an integer
 * tag taken from QuantityEditorType, which GetEditor and GetEditorInfo look up. OnUpdate fills the
 * editors from the bound item, and a change to the request is sent to the presenter.
 * InitializeViews must run before OnUpdate, since it creates and tags the editors.
 */
using Android.Views;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Stocks;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Android.Graphics;
using Fenrovo.Taltedex.Properties;
namespace Fenrovo.Taltedex.Stocks
{
	class ProposedEmployeeProductStockRowItemHolder : CustomizableRowItemViewHolder<EmployeeProductStockRowItem, StockProposalPresenter>
	{
		/// <summary>
		/// Request is 1 and Estimate is 2, and these integers are the editor tags.
		/// </summary>
		private enum QuantityEditorType { Request=1,Estimate}

		#region Fields
		/// <summary>
		/// Number of editors created, kept so Dispose detaches the handler from the same count.
		/// </summary>
		private int _editorsCount;
		#endregion

		#region Constructors
		public ProposedEmployeeProductStockRowItemHolder(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public ProposedEmployeeProductStockRowItemHolder(View itemView, StockProposalPresenter presenter) : base(itemView, presenter)
		{
			// Phones stack properties on separate lines, while larger screens keep them on one
			// line.
			PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
		}
		#endregion

		#region Methods

		public override void InitializeViews()
		{
			base.InitializeViews();
			CheckBoxWidget.SetVisible(true);
			Info1Widget.SetVisible(false);
			Info2Widget.SetVisible(false);
			Info3Widget.SetVisible(false);
			SpaceRightWidget.SetVisible(false);
			IconSmallWidget.SetVisible(false);
			ButtonOptionsWidget.SetVisible(false);
			ButtonMoreWidget.SetVisible(false);

			// Phones get two editor slots and other devices get three, with the third hidden
			// below.
			_editorsCount = IsRenderedOnPhone ? 2 : 3;
			CreateEditorsPanel(_editorsCount, _editorsCount);

			NumberEditText editorRequest = EditorsPanel.GetEditor(0);
			editorRequest.SetKeyboardHandler(KeyboardHandler);
			editorRequest.Tag = Convert.ToInt32(QuantityEditorType.Request);
			EditorsPanel.SetEditorCaption(0, Resources.StocksView_Request);
			editorRequest.SetRange(0, int.MaxValue);
			editorRequest.Focusable = editorRequest.FocusableInTouchMode = true;

			editorRequest.ValueChanged += OnNumberEditorValueChanged;

			NumberEditText editorEstimate = EditorsPanel.GetEditor(1);
			editorEstimate.SetKeyboardHandler(KeyboardHandler);
			editorEstimate.Tag = Convert.ToInt32(QuantityEditorType.Estimate);
			EditorsPanel.SetEditorCaption(1, Resources.StocksView_Estimate);
			editorEstimate.Enabled=true;
			editorEstimate.SetRange(0, int.MaxValue);
			editorEstimate.Focusable = editorEstimate.FocusableInTouchMode = true;
			editorEstimate.ValueChanged += OnNumberEditorValueChanged;

			if (_editorsCount > 2)
			{
				// The spare third slot is hidden so that only the request and estimate editors
				// show.
				EditorsPanel.GetEditor(2).SetVisible(false, false);
			}

			EditorsPanel.SetEditorsInfoVisible(true);

			EditorsPanel.LastEditorHasRightMargin = true;
			SetPropertiesPanelVisible(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				for (int i = 0; i < _editorsCount; i++)
				{
					EditorsPanel.GetEditor(i).ValueChanged -= OnNumberEditorValueChanged;
				}
			}

			base.Dispose(disposing);
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(EmployeeProductStockRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		protected override void OnUpdate(EmployeeProductStockRowItem item, bool isExpanded, string highlightedText)
		{
			UpdateSelection(item, item.BusinessObject.IsActive);
			SetIcon(item.ImagePath, Resource.Drawable.ic_product_16);
			Text1Widget.SetHighlightedText(item.ProductName, highlightedText);

			// The code line is written only when a code exists; otherwise Text2 keeps whatever
			// text it already had.
			if(!string.IsNullOrEmpty(item.ProductCode))
			{
				Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.ProductCode, " ", highlightedText));
			}

			// Decimal places and display format both come from the product's measure unit, so both
			// editors show quantities the same way.
			int prec = item.BusinessObject.MeasureUnit.Precision;
			string format = Business.Common.Utilities.GetQuantityStringFormat(item.BusinessObject.MeasureUnit);
			NumberEditText editor;

			editor = GetEditor(QuantityEditorType.Request);
			if(editor!=null)
			{
				editor.SetValue(item.RQuantity);
				editor.Enabled = true;
				editor.DecimalPlaces = prec;
				editor.DisplayFormat = format;

				TextView editorInfo = GetEditorInfo(QuantityEditorType.Request);
				if(editorInfo!=null)
				{
					// The stock figure is colored by comparing the request to it. With Quantity 5,
					// a request of 7 is shown in the primary color and a request of 3 in the
					// secondary color. With Quantity 0 the figure stays disabled.
					editorInfo.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Stock,
																UIHelper.TextColorDisabled,
																item.FormattedQuantity,
																(item.Quantity > 0) ? ((item.RQuantity > item.Quantity) ? UIHelper.PrimaryColor :
																UIHelper.SecondaryColor) : UIHelper.TextColorDisabled, " "));
				}
			}

			editor = GetEditor(QuantityEditorType.Estimate);
			if (editor != null)
			{
				editor.SetValue(item.RDamaged);
				// The estimate shows RDamaged and is disabled here, even though InitializeViews
				// enabled it.
				editor.Enabled = false;
				editor.DecimalPlaces = prec;
				editor.DisplayFormat = format;
			}
		}

		
		protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		private NumberEditText GetEditor(QuantityEditorType editorType)
		{
			return EditorsPanel.GetEditorByTag<int>(Convert.ToInt32(editorType));
		}

		private TextView GetEditorInfo(QuantityEditorType editorType)
		{
			return EditorsPanel.GetEditorInfoByTag<int>(Convert.ToInt32(editorType));
		}

		private void OnNumberEditorValueChanged(object sender, EventArgs e)
		{
			// Only tagged number editors are handled, and the tag maps back to QuantityEditorType.
			if (sender is NumberEditText editor && editor.Tag != null)
			{
				QuantityEditorType editorType = (QuantityEditorType)Convert.ToInt32(editor.Tag);

				EmployeeProductStockRowItem item;
				// Nothing is sent when no item of the expected type is bound.
				if ((item = BindedItem as EmployeeProductStockRowItem) == null)
				{
					return;
				}

				// Estimate changes match no case and are ignored.
				switch (editorType)
				{
					case QuantityEditorType.Request:
						// A cleared editor counts as 0, and that value is written back so the
						// field shows it before the presenter is told.
						decimal value = editor.Value ?? 0;
						editor.SetValue(value);

						Presenter.UpdateRequestProduct(item, value);
						break;
				}
			}
		}

		#endregion
	}
}
