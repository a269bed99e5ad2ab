/*
 * Binds one editable row of a sync test table. OnUpdate copies the bound item's values into a
 * label, five text fields and a check box. Each text field writes back to the item when it loses
 * focus, while the check box writes on every change. Numeric fields parse their text, keep the old
 * value when parsing fails, and then show the item's formatted value again, so invalid input is
 * replaced by the last accepted value.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Synchronization
{
	public class TestSyncTableRowItemHolder : RowItemViewHolder<TestTableRowItem>
    {
		private TextView _idView;
		private Android.Support.V7.Widget.AppCompatEditText _nameEditText;
		private Android.Support.V7.Widget.AppCompatEditText _mainValueEditText;
		private Android.Support.V7.Widget.AppCompatEditText _visitValueEditText;
		private Android.Support.V7.Widget.AppCompatCheckBox _verifiedEditText;
		private Android.Support.V7.Widget.AppCompatEditText _numberEditText;
		private Android.Support.V7.Widget.AppCompatEditText _infoEditText;
		private readonly WeakReference<EditSyncTablePresenter> _presenterRef;
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java object. It sets no presenter
        /// reference.
        /// </summary>
        public TestSyncTableRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : 
            base (javaReference, transfer)
        {
        }

        public TestSyncTableRowItemHolder(View itemView, EditSyncTablePresenter presenter) : 
            base(itemView)
        {
			_presenterRef = new System.WeakReference<EditSyncTablePresenter>(presenter);
        }

        /// <summary>
        /// Finds the child views by id and attaches their handlers. This must run before OnUpdate,
        /// which writes to these fields.
        /// </summary>
        public override void InitializeViews()
        {
			_idView = ItemView.FindViewById<TextView>(Resource.Id.tvProductId);
			_nameEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatEditText>(Resource.Id.etProductInfo);
			_nameEditText.FocusChange += _nameEditText_FocusChange;
			_mainValueEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatEditText>(Resource.Id.etMultiplier);
			_mainValueEditText.SetInputType(CompactFramework.Presentation.TextInputType.Number, false, false);
			_mainValueEditText.SetNumericInput(true, false);
			_mainValueEditText.FocusChange += _mainValueText_FocusChange;
			_mainValueEditText.Gravity = (GravityFlags.Right | GravityFlags.CenterVertical);

			_numberEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatEditText>(Resource.Id.tvAmount);
			// The amount field takes whole numbers, matching the int.TryParse in its focus
			// handler.
			_numberEditText.SetInputType(CompactFramework.Presentation.TextInputType.Integer, false, false);
			_numberEditText.SetNumericInput(false, false);
			_numberEditText.Gravity = (GravityFlags.Right | GravityFlags.CenterVertical);
			_numberEditText.FocusChange += _numberEditText_FocusChange;

			_visitValueEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatEditText>(Resource.Id.etPackDose);
			_visitValueEditText.SetInputType(CompactFramework.Presentation.TextInputType.Number, false, false);
			_visitValueEditText.SetNumericInput(true, false);
			_visitValueEditText.FocusChange += _visitValueText_FocusChange;
			_visitValueEditText.Gravity = (GravityFlags.Right | GravityFlags.CenterVertical);

			_infoEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatEditText>(Resource.Id.tvInfo);
			_infoEditText.SetInputType(CompactFramework.Presentation.TextInputType.Text, false, false);
			_infoEditText.FocusChange += _infoEditText_FocusChange;

			// This is a check box; its state maps to the item's Verified flag.
			_verifiedEditText = ItemView.FindViewById<Android.Support.V7.Widget.AppCompatCheckBox>(Resource.Id.ivPackIndicator);
			_verifiedEditText.CheckedChange += _verifiedEditText_CheckedChange;
		}

		private void _verifiedEditText_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// BindedItem may be null or of another type, so every handler checks it before
			// writing.
			TestTableRowItem rowItem = BindedItem as TestTableRowItem;
			if (rowItem != null)
			{
				rowItem.Verified = e.IsChecked;
			}
		}

		private void _nameEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Text fields commit only when they lose focus, so an edit still in a focused field
			// has not yet reached the item.
			if (!e.HasFocus)
			{
				TestTableRowItem rowItem = BindedItem as TestTableRowItem;
				if (rowItem != null)
				{
					rowItem.Name = _nameEditText.Text;
				}
			}
		}

		private void _mainValueText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
			{
				TestTableRowItem rowItem = BindedItem as TestTableRowItem;
				if (rowItem != null)
				{
					decimal value;
					// Parses with the current culture. If the text is "abc", MainValue keeps its
					// old value and the field is reset to MainValueFormated.
					if(decimal.TryParse(_mainValueEditText.Text, out value))
					{
						rowItem.MainValue = value;
					}
					_mainValueEditText.Text = rowItem.MainValueFormated;
				}
			}
		}

		private void _visitValueText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
			{
				TestTableRowItem rowItem = BindedItem as TestTableRowItem;
				if (rowItem != null)
				{
					decimal value;
					if (decimal.TryParse(_visitValueEditText.Text, out value))
					{
						rowItem.VisitValue = value;
					}
					// Shows the formatted value again whether or not parsing succeeded, which
					// normalizes valid input and discards invalid input.
					_visitValueEditText.Text = rowItem.VisitValueFormated;
				}
			}
		}

		private void _numberEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
			{
				TestTableRowItem rowItem = BindedItem as TestTableRowItem;
				if (rowItem != null)
				{
					int value;
					// Integer parsing rejects decimals and out-of-range values. For example, "3.5"
					// fails and leaves Number unchanged.
					if (int.TryParse(_numberEditText.Text, out value))
					{
						rowItem.Number = value;
					}
					_numberEditText.Text = rowItem.NumberFormated;
				}
			}
		}

		private void _infoEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
			{
				TestTableRowItem rowItem = BindedItem as TestTableRowItem;
				if (rowItem != null)
				{
					// Free text is stored as typed, with no parsing or formatting.
					rowItem.Info = _infoEditText.Text;
				}
			}
		}

		/// <summary>
		/// Reloads every control from item; isExpanded and highlightedText are not used for this
		/// row.
		/// </summary>
		protected override void OnUpdate(TestTableRowItem item, bool isExpanded, string highlightedText)
		{
			_idView.Text = item.IDFormatText;
			_nameEditText.Text = item.Name;
			_mainValueEditText.Text = item.MainValueFormated;
			_numberEditText.Text = item.NumberFormated;
			_verifiedEditText.Checked = item.Verified;
			_visitValueEditText.Text = item.VisitValueFormated;
			_infoEditText.Text = item.Info;

		}
	}
}
