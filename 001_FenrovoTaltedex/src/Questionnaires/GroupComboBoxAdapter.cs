/*
 * Adapts a list of group rows for a spinner. The closed spinner shows the selected position as a
 * centred "current/total" counter, and the open drop-down list shows each group's name. Item ids
 * come from the group ID. The drop-down theme is kept in a ThemedSpinnerAdapterHelper that the
 * context constructor creates.
 */
using System;
using System.Collections.Generic;

using AViewGroup = Android.Views.ViewGroup;
using AView = Android.Views.View;
using AContext = Android.Content.Context;
using AGravityFlags = Android.Views.GravityFlags;

using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
	class GroupComboBoxAdapter :
		Android.Widget.ArrayAdapter<GroupRowItem>, Android.Support.V7.Widget.IThemedSpinnerAdapter
	{
		/// <summary>
		/// Backs the DropDownViewTheme property so the themed spinner can style drop-down rows with
		/// the context's theme.
		/// </summary>
		private readonly Android.Support.V7.Widget.ThemedSpinnerAdapterHelper _dropDownHelper;

		/// <summary>
		/// Runtime constructor that wraps an existing Java peer from its JNI handle; it creates no
		/// drop-down helper.
		/// </summary>
		public GroupComboBoxAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		 : base(handle, transfer)
		{
		}

		public GroupComboBoxAdapter(AContext context, IList<GroupRowItem> list)
			: base(context, Resource.Layout.todo_ComboBoxItem, list)
		{
			this.SetDropDownViewResource(Resource.Layout.todo_ComboBoxDropDownItem);
			_dropDownHelper = new Android.Support.V7.Widget.ThemedSpinnerAdapterHelper(context);
		}

		public override AView GetView(int position, AView convertView, AViewGroup parent)
		{
			var view = base.GetView(position, convertView, parent);
			var textView = view as Android.Widget.TextView;
			if (textView != null)
			{
				// Position is zero-based, so the third of five items shows "3/5".
				textView.Text = $"{position + 1}/{this.Count}";
				textView.Gravity = AGravityFlags.Center;
				textView.TextAlignment = Android.Views.TextAlignment.Center;
			}
			return view;
		}

		public override AView GetDropDownView(int position, AView convertView, AViewGroup parent)
		{
			var view = base.GetView(position, convertView, parent);
			var textView = view as Android.Widget.TextView;
			var item = GetItem(position);
			if (textView != null)
			{
				textView.Text = GetItem(position).Name;
			}
			return view;
		}

		public override long GetItemId(int position)
		{
			// Uses the group's ID instead of the position, so a selected item id maps straight
			// back to a group.
			return GetItem(position).ID;
		}

		#region IThemedSpinnerAdapter

		public override Android.Content.Res.Resources.Theme DropDownViewTheme
		{
			get
			{
				return _dropDownHelper.DropDownViewTheme;
			}
			set
			{
				_dropDownHelper.DropDownViewTheme = value;
			}
		}

		#endregion IThemedSpinnerAdapter
	}

}
