/*
 * Provides the shared base for the row views of a detail list. Each subclass supplies its own
 * widgets and editor, and this class keeps the caption, icon, error text and divider in step with
 * the owning DetailItem. Initialize runs the subclass's InitializeWidgets. SetOwner then stores
 * the owner, fills the widgets from it and wires click and focus handlers that report back to the
 * owner. Later property changes arrive by name through UpdateWidgets, and Dispose detaches the
 * handlers before the subclass destroys its widgets.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public abstract class DetailItemView : RelativeLayout, IDividerView
	{
		#region IDividerView members

		public virtual int PreferredHeight
		{
			get { return LayoutParams.WrapContent; }
		}

		public ImageView IconWidget { get; protected set; }

		public TextView CaptionWidget { get; protected set; }

		public TextView ErrorWidget { get; protected set; }

		public virtual bool HasDivider
		{
			get { return true; }
		}

		/// <summary>
		/// A divider followed by a separator gets no inset. Otherwise it starts after the icon
		/// column when this row has an icon and the parent shows icons, and at the normal
		/// horizontal margin when it does not. This reads _owner, so SetOwner must have run first.
		/// </summary>
		public virtual int DividerMarginLeft
		{
			get
			{
				if (!_owner.Parent.IsFollowedBySeparator(_owner))
				{
					return (IconWidget != null && _owner.Parent.VisibleIcons)
						? UIHelper.ListRowIconDividerMargin
						: UIHelper.DetailViewHorizontalMargin;
				}
				return 0;
			}
		}

		public virtual int DividerMarginRight
		{
			get
			{
				if (!_owner.Parent.IsFollowedBySeparator(_owner))
					return UIHelper.DetailViewHorizontalMargin;
				return 0;
			}
		}

		/// <summary>
		/// The primary color is used only for the row just before a separator; ordinary rows get an
		/// empty color.
		/// </summary>
		public virtual UXColor DividerColor
		{
			get
			{
				return _owner.Parent.IsFollowedBySeparator(_owner) ? UXColor.PrimaryColor : UXColor.Empty;
			}
		}

		#endregion
		#region Fields

		/// <summary>
		/// The item this view displays; it is null until SetOwner, and the members that read it
		/// assume SetOwner has already run.
		/// </summary>
		protected DetailItem _owner;

		#endregion
		#region Ctors

		protected DetailItemView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{

		}

		protected DetailItemView(Context context)
			: this(context, null) { }

		protected DetailItemView(Context context, IAttributeSet attrs)
			: this(context, attrs, 0) { }

		protected DetailItemView(Context context, IAttributeSet attrs, int defStyleAttr)
			: this(context, attrs, defStyleAttr, 0) { }

		protected DetailItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes) { }

		#endregion
		#region Methods

		internal void Initialize(bool registerEvents = false)
		{
			InitializeWidgets();
			if (registerEvents)
				RegisterEvents();
		}

		protected abstract void InitializeWidgets();

		protected abstract void DestroyWidgets();

		protected abstract View EditorWidget { get; }

		/// <summary>
		/// Click is hooked on the editor only when IsClickEventSupported allows it, while focus
		/// changes are always hooked. UnregisterEvents repeats the same checks so that the same
		/// handlers come off.
		/// </summary>
		protected virtual void RegisterEvents()
		{
			if (CaptionWidget != null)
				CaptionWidget.Click += OnWidgetClick;
			if (EditorWidget != null)
			{
				if (EditorWidget.IsClickEventSupported())
					EditorWidget.Click += OnWidgetClick;
				EditorWidget.FocusChange += OnEditorWidgetFocusChange;
			}
		}

		protected virtual void UnregisterEvents()
		{
			if (CaptionWidget != null)
				CaptionWidget.Click -= OnWidgetClick;
			if (EditorWidget != null)
			{
				if (EditorWidget.IsClickEventSupported())
					EditorWidget.Click -= OnWidgetClick;
				EditorWidget.FocusChange -= OnEditorWidgetFocusChange;
			}
		}

		/// <summary>
		/// The order matters: _owner is set before ConfigureWidgets reads it, and handlers are
		/// attached only after the widgets hold the owner's values.
		/// </summary>
		public void SetOwner(DetailItem owner)
		{
			Guard.ArgumentNull(owner, "owner");

			_owner = owner;
			ConfigureWidgets();
			RegisterEvents();
		}

		protected virtual void ConfigureWidgets()
		{
			UpdateIcon();
			if (CaptionWidget != null)
			{
				CaptionWidget.SetText(_owner.BuildCaptionText(), false);
				UpdateCaptionTextAppearance();
			}
			UpdateErrorMessage();
		}

		/// <summary>
		/// Only the four listed DetailItem property names are handled here; any other name is
		/// ignored unless a subclass override handles it.
		/// </summary>
		public virtual void UpdateWidgets(string propertyName)
		{
			switch (propertyName)
			{
				case DetailItem.CaptionProperty:
					if (CaptionWidget != null)
						CaptionWidget.SetText(_owner.BuildCaptionText(), false);
					break;

				case DetailItem.ImageNameProperty:
					UpdateIcon();
					break;

				case DetailItem.CaptionTextAppearanceProperty:
					UpdateCaptionTextAppearance();
					break;

				case DetailItem.ErrorMessageProperty:
					UpdateErrorMessage();
					break;
			}
		}

		virtual protected void OnEditorGotFocus()
		{
			_owner.OnGotFocus();
		}

		virtual protected void OnEditorLostFocus()
		{
			_owner.OnLostFocus();
		}

		virtual protected void OnClick()
		{
			_owner.OnClick();
		}

		public bool RequestEditorWidgetFocus()
		{
			var editor = EditorWidget;

			return (editor != null) && editor.RequestFocus();
		}

		public virtual void ClearEditorWidgetFocus()
		{
			var editor = EditorWidget;

			if (editor != null)
				editor.ClearFocus();
		}

		/// <summary>
		/// A nonzero appearance on the item wins and zero falls back to the parent's; for example,
		/// item 0 with parent style S applies S.
		/// </summary>
		protected void UpdateCaptionTextAppearance()
		{
			if (CaptionWidget != null)
			{
				int captionTextAppearance = (_owner.CaptionTextAppearance != 0)
					? _owner.CaptionTextAppearance
					: _owner.Parent.CaptionTextAppearance;

				TextViewCompat.SetTextAppearance(CaptionWidget, captionTextAppearance);
			}
		}

		protected void UpdateIcon()
		{
			if (IconWidget != null)
			{
				bool iconVisible = _owner.Parent.VisibleIcons;
				IconWidget.SetVisible(iconVisible);

				if (iconVisible)
				{
					// The image is cleared first so that a row whose icon name resolves to null or
					// empty shows no stale image.
					UIHelper.ClearImageView(IconWidget);
					// The item's ImageName wins; without it, the type's DefaultIconName is used
					// only when the parent shows default icons.
					string iconName = _owner.ImageName
						?? ((_owner.Parent.ShowDefaultIcons)
							? _owner.DefaultIconName
							: null);

					if (!String.IsNullOrEmpty(iconName))
					{
						// Mandatory items get the icon with the mandatory layer drawn over it when
						// the parent asks for that mask.
						if (_owner.Mandatory && _owner.Parent.ShowMandatoryIconMask)
						{
							IconWidget.SetMaskedIcon(iconName, "DetailMandatoryLayerItem", 1.0f);
						}
						else
						{
							IconWidget.SetImageResource(Localization.ResourceHelper.GetDrawableID(iconName, Context));
						}
					}
				}
			}
		}

		protected void UpdateErrorMessage()
		{
			if (ErrorWidget != null)
			{
				// The widget is hidden when the message is null or empty, but the text is still
				// assigned so it never keeps an old message.
				ErrorWidget.SetVisible(!String.IsNullOrEmpty(_owner.ErrorMessage));
				ErrorWidget.SetText(_owner.ErrorMessage, false);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers come off before DestroyWidgets, since the null checks in
				// UnregisterEvents would skip any widgets a subclass has already nulled.
				UnregisterEvents();
				DestroyWidgets();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Event handlers

		private void OnWidgetClick(object sender, EventArgs e)
		{
			OnClick();
		}

		private void OnEditorWidgetFocusChange(object sender, FocusChangeEventArgs e)
		{
			var view = sender as View;
			// Focus changes from a disabled editor are ignored, so the owner hears only about
			// focus on enabled editors.
			if (view != null && view.Enabled)
			{
				if (e.HasFocus)
					OnEditorGotFocus();
				else
					OnEditorLostFocus();
			}
		}
		#endregion
	}
}
