/*
 * Android detail row that hosts a DocumentSeriesEditor as its editor and keeps it in step with the
 * owning item. InitializeWidgets finds the child views by resource id, and ConfigureWidgets copies
 * every series setting from the owner at once. UpdateWidgets later copies one setting by property
 * name. The editor's error text flows back up to the owner's ErrorMessage through a handler that
 * RegisterEvents attaches and UnregisterEvents removes. DestroyWidgets disposes the child views.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Receipts {
   public class DetailDocumentSeriesItemView : DetailItemView {
      public DocumentSeriesEditor DocumentSeriesWidget { get; protected set; }
      /// <summary>
      /// Returns the series editor as the generic editor view declared by the base class.
      /// </summary>
      protected override View EditorWidget {
         get { return DocumentSeriesWidget; }
      }

      #region WidgetÄ√tˆrv√©nykezelÈs

      /// <summary>
      /// Constructor the Xamarin.Android runtime uses to wrap an existing Java peer object.
      /// </summary>
      public DetailDocumentSeriesItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) {
      }

      public DetailDocumentSeriesItemView(Context context) : base(context) {
		}
#pragma warning disable 0672 // Type or member is obsolete
		public DetailDocumentSeriesItemView(Context context, IAttributeSet attrs) : base(context, attrs) {}
		public DetailDocumentSeriesItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) {}
		public DetailDocumentSeriesItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) {}
#pragma warning restore

		protected override void InitializeWidgets() {
         IconWidget = FindViewById<ImageView>(Resource.Id.detailItemIcon);
         CaptionWidget = FindViewById<TextView>(Resource.Id.detailItemCaption);
         // The editor must be found before ConfigureWidgets and RegisterEvents run, because they
         // use it without a null check.
         DocumentSeriesWidget = this.FindViewById<DocumentSeriesEditor>(Resource.Id.detailItemInput);
         ErrorWidget = FindViewById<TextView>(Resource.Id.detailItemError);
      }

      /// <summary>
      /// Each view is null-checked and then cleared, so a second call skips work that is already
      /// done.
      /// </summary>
      protected override void DestroyWidgets() {
         if (IconWidget != null) {
            // The image is cleared from the view before the view is disposed.
            UIHelper.ClearImageView(IconWidget);
            IconWidget.Dispose();
            IconWidget = null;
         }
         if (CaptionWidget != null) {
            CaptionWidget.Dispose();
            CaptionWidget = null;
         }
         if (DocumentSeriesWidget != null) {
				DocumentSeriesWidget.Dispose();
            DocumentSeriesWidget = null;
         }
         if (ErrorWidget != null) {
            ErrorWidget.Dispose();
            ErrorWidget = null;
         }
      }

      protected override void ConfigureWidgets() {
         base.ConfigureWidgets();
         // Enabled is copied for any owner, but the series settings are copied only when the owner
         // is a DetailDocumentSeriesItem.
         DocumentSeriesWidget.Enabled = _owner.Enabled;
         DetailDocumentSeriesItem detailItem = _owner as DetailDocumentSeriesItem;
         if (detailItem != null) {
            DocumentSeriesWidget.FixedLength = detailItem.FixedLength;
            DocumentSeriesWidget.MaximumValue = detailItem.MaximumValue;
            DocumentSeriesWidget.MinimumValue = detailItem.MinimumValue;
            DocumentSeriesWidget.PrefixProperties = detailItem.PrefixProperties;
            DocumentSeriesWidget.SuffixProperties = detailItem.SuffixProperties;
            DocumentSeriesWidget.Prefix = detailItem.Prefix;
            DocumentSeriesWidget.Suffix = detailItem.Suffix;
         }
      }

      protected override void RegisterEvents() {
         base.RegisterEvents();
         // UnregisterEvents removes this same handler, so a register and unregister pair leaves no
         // duplicate subscription.
         DocumentSeriesWidget.ErrorChanged += OnSeriesWidgetErrorChanged;
      }

      private void OnSeriesWidgetErrorChanged(object sender, EventArgs eventArgs) {
         // Copies the editor's current error text to the owner whenever the editor reports a
         // change.
         _owner.ErrorMessage = DocumentSeriesWidget.Error;
      }

      protected override void UnregisterEvents() {
         base.UnregisterEvents();
         DocumentSeriesWidget.ErrorChanged -= OnSeriesWidgetErrorChanged;
      }

      /// <summary>
      /// Names match case-sensitively. An unknown name, or an owner that is not a
      /// DetailDocumentSeriesItem, leaves the editor as the base update left it. For example,
      /// "MaximumValue" copies only that one value.
      /// </summary>
      public override void UpdateWidgets(string propertyName) {
         base.UpdateWidgets(propertyName);
         DetailDocumentSeriesItem detailItem = _owner as DetailDocumentSeriesItem;
         if (detailItem != null)
			switch (propertyName) {
				// Unlike ConfigureWidgets, this branch updates Enabled only for a series-item
				// owner.
				case "Enabled":
					DocumentSeriesWidget.Enabled = detailItem.Enabled;
					break;
				case "Prefix":
					DocumentSeriesWidget.Prefix = detailItem.Prefix;
					break;
				case "PrefixProperties":
					DocumentSeriesWidget.PrefixProperties = detailItem.PrefixProperties;
					break;
				case "MinimumValue":
					DocumentSeriesWidget.MinimumValue = detailItem.MinimumValue;
					break;
				case "MaximumValue":
					DocumentSeriesWidget.MaximumValue = detailItem.MaximumValue;
					break;
				case "Suffix":
					DocumentSeriesWidget.Suffix = detailItem.Suffix;
					break;
				case "SuffixProperties":
					DocumentSeriesWidget.SuffixProperties = detailItem.SuffixProperties;
					break;
				case "FixedLength":
					DocumentSeriesWidget.FixedLength = detailItem.FixedLength;
					break;
			}
      }
      #endregion

   }
}
