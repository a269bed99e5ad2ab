/*
 * Lists orders as document rows, keeps selection totals in a footer, and opens an order's attached
 * file in an external app. Filter flags arrive through the fragment arguments. Each row selection
 * in multiple mode asks the presenter to recompute the totals, which come back through
 * UpdateTotals into the operations footer. Clicking a row does not open the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Support.V4.Content;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Orders;
using ResourcesStrings = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Orders
{
	public class OrdersFragment : DocumentsFragment<OrdersPresenter>, IOrdersView
	{
		public bool ShowSynchronizedOrders { get; set; }
		public bool ShowOnlyUnconfirmedOrders { get; set; }
		public bool ShowMainOrders { get; set; }
		public bool ShowRetailOrders { get; set; }
		public bool ExcludeDerogationRelatedOrders { get; set; }

		public OrdersFragment()
		{
			ShowDocumentOnRowClick = false;
		}

		protected override void InitializeFromArguments(Bundle args)
		{
			base.InitializeFromArguments(args);

			// Keys are the property names, the same as the constants in OrdersViewProxy. A missing
			// key reads as false.
			ShowSynchronizedOrders = args.GetBoolean(nameof(ShowSynchronizedOrders));
			ShowOnlyUnconfirmedOrders = args.GetBoolean(nameof(ShowOnlyUnconfirmedOrders));
			ShowMainOrders = args.GetBoolean(nameof(ShowMainOrders));
			ShowRetailOrders = args.GetBoolean(nameof(ShowRetailOrders));
			ExcludeDerogationRelatedOrders = args.GetBoolean(nameof(ExcludeDerogationRelatedOrders));
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			// UpdateTotals casts the footer to DocumentsOperationFooter, so it depends on this
			// layout being set here.
			ListView.SetFooterLayoutId(Resource.Layout.DocumentsOperationFooter, false);
			ListView.RowSelected += OnListViewRowSelected;
		}

		public override void OnDestroyView()
		{
			ListView.RowSelected -= OnListViewRowSelected;

			base.OnDestroyView();
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new[]
			{
				new TabularDataRowInfo(
					Resource.Layout.DocumentRow,
					typeof(OrderRowItemHolder),
					default
				)
			};
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			return new OrderRowItemHolder(rowView, Presenter);
		}

		public void UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight)
		{
			((DocumentsOperationFooter) ListView.Footer).SetTotals(selectedCount, count, formattedCount, formattedTotalValue, formattedTotalWeight);
		}

		public async Task OpenDocumentAsync(string documentFullName)
		{
			try
			{
				if (File.Exists(documentFullName))
				{
					Java.IO.File file = new Java.IO.File(documentFullName);

					// Passing false as the second argument makes the file readable beyond its
					// owner, so the receiving app can read it.
					file.SetReadable(true, false);

					// The authority is the package name plus ".fileprovider" and must match the
					// FileProvider declared in the app manifest.
					Android.Net.Uri uri = FileProvider.GetUriForFile(
						Context,
						Context.PackageName + ".fileprovider",
						file
					);

					// The extension is the text after the last dot, lower-cased, so "Order.PDF"
					// gives "pdf". A longer result, such as the whole path when the name has no
					// dot, becomes empty.
					string ext = documentFullName.Substring(documentFullName.LastIndexOf('.') + 1).ToLower();

					if (ext.Length > 4)
						ext = "";

					string mime = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(ext);

					Intent intent = new Intent(Intent.ActionView);

					intent.SetDataAndType(uri, mime);
					// Grants the viewing app read access to the content URI.
					intent.SetFlags(
						ActivityFlags.GrantReadUriPermission
							| ActivityFlags.ClearWhenTaskReset
							| ActivityFlags.ClearTop
					);

					StartActivity(intent);
				}
				else
				{
					await ShowInfoAsync(ResourcesStrings.MultimediaDocumentsView_CannotOpenDocument);
				}
			}
			catch (Android.Content.ActivityNotFoundException)
			{
				await ShowInfoAsync(ResourcesStrings.MultimediaDocumentsView_CannotOpenDocument);
			}
			catch (Exception ex)
			{
				await HandleExceptionAsync(ex);
			}
		}

		private void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
		{
			// Totals are recomputed only in multiple selection mode.
			if (SelectionMode == SelectionMode.Multiple)
				Presenter.UpdateTotals();
		}
	}
}
