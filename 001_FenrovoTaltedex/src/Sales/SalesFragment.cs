/*
 * Android fragment that shows the sales list and implements ISalesView for SalesPresenter. It
 * reads its filter flags from the arguments bundle and builds SaleRowItemHolder rows. It refreshes
 * the footer totals when rows are selected in multiple selection mode. It shows QR codes in a
 * reusable modal dialog whose returned task completes when OK is pressed, and opens document files
 * in an external app through a FileProvider URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Sales
{
  public class SalesFragment : DocumentsFragment<SalesPresenter>, ISalesView
	{
    public SalesFragment() : base()
		{
      // A row click does not open the sale document here.
      ShowDocumentOnRowClick = false;
		}

    #region fields

    /// <summary>
    /// The dialog and its inflated view are created together by CreateQRCodeDialog and released
    /// together in OnDestroyView.
    /// </summary>
    private AlertDialog _qrCodeDialog;
    private ViewGroup _qrCodeDialogView;
    /// <summary>
    /// A new source is made for each ShowQRCode call, and the OK button completes it.
    /// </summary>
    private TaskCompletionSource<ViewResult> _completionSource;
    #endregion

    #region properties

    public bool DisplayReturns { get; set; }

    public bool ShowOnlyPendingSales { get; set; }

    public bool ShowOnlyUnconfirmedSales { get; set; }

    #endregion

    #region methods

    protected override void InitializeFromArguments(Bundle args)
    {
      base.InitializeFromArguments(args);

      // Bundle.GetBoolean returns false for a missing key, so any flag that SalesActivity did not
      // add stays off.
      DisplayReturns = args.GetBoolean("DisplayReturns");
      ShowOnlyPendingSales = args.GetBoolean("ShowOnlyPendingSales");
      ShowOnlyUnconfirmedSales = args.GetBoolean("ShowOnlyUnconfirmedSales");
    }

    protected override void InitializeWidgets(View view)
    {
      base.InitializeWidgets(view);

      ListView.SetFooterLayoutId(Resource.Layout.listview_footer_sales, false);
      // This handler is removed in OnDestroyView, so the subscription lasts only as long as the
      // view.
      ListView.RowSelected += OnListViewRowSelected;
    }

    public override void OnDestroyView()
    {
      // If the dialog is still showing, it is dismissed before its view and the dialog are
      // disposed. The field is set to null so that a later ShowQRCode builds a new dialog.
      if(_qrCodeDialog != null)
      {
        if(_qrCodeDialog.IsShowing)
        {
          _qrCodeDialog.Dismiss();
        }
        DisposeHelper.DisposeAndNullify(ref _qrCodeDialogView);
        _qrCodeDialog.Dispose();
        _qrCodeDialog = null;
      }
      ListView.RowSelected -= OnListViewRowSelected;
      base.OnDestroyView();
    }

    protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
    {
      // A single row layout is registered, and CreateRowViewHolder pairs it with
      // SaleRowItemHolder.
      return new TabularDataRowInfo[] { new TabularDataRowInfo(Resource.Layout.sales_row, typeof(SaleRowItemHolder)) };
    }

    public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
    {
      return new SaleRowItemHolder(rowView,Presenter);
    }
    #endregion

    #region ISalesView implementation

    public void UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight)
    {
      (ListView.Footer as DocumentsOperationFooter).SetTotals(selectedCount, count, formattedCount, formattedTotalValue, formattedTotalWeight);
    }

    public Task ShowQRCode(string qrCode)
    {
      // The dialog is created once and reused. CreateQRCodeDialog also sets _qrCodeDialogView,
      // which the lookups below depend on.
      if (_qrCodeDialog == null)
      {
        _qrCodeDialog = CreateQRCodeDialog();
      }

      var image = ImageHelper.GenerateQRCode(qrCode);

      // The Java widget wrappers are disposed once they have been updated. The widgets stay in the
      // dialog view.
      using (var qrCodeControl = _qrCodeDialogView.FindViewById<ImageView>(Resource.Id.qrcode))
      {
        qrCodeControl.SetImageBitmap(image);
      }

      using (var contentWidget = _qrCodeDialogView.FindViewById<TextView>(Resource.Id.content))
      {
        contentWidget.SetText(qrCode, false);
      }

      // The returned task stays pending until OK is pressed, because the dialog cannot be
      // cancelled.
      _completionSource = new TaskCompletionSource<ViewResult>();
      _qrCodeDialog.Show();
      return _completionSource.Task;
    }

    /// <summary>
    /// Inflates the QR code layout into _qrCodeDialogView and builds a non-cancelable dialog whose
    /// only button is OK.
    /// </summary>
    public AlertDialog CreateQRCodeDialog()
    {
      var inflater = Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
      _qrCodeDialogView = inflater.Inflate(Resource.Layout.view_qrcode, null) as ViewGroup;

      using (var builder = new AlertDialog.Builder(Activity, UIHelper.DialogThemeResourceId))
      {
        builder.SetView(_qrCodeDialogView)
               .SetCancelable(false)
               .SetPositiveButton(Properties.Resources.CommonTexts_OK, OnClickButtonDialog)
               .SetTitle(Properties.Resources.CommonTexts_QRCode);
        return builder.Create();
      }
    }

    public async Task OpenDocumentAsync(string documentFullName)
    {
      try
      {
        if (File.Exists(documentFullName))
        {
          var file = new Java.IO.File(documentFullName);
          file.SetReadable(true,false);
          // The authority is the package name plus ".fileprovider", so it must match the provider
          // the app declares.
          var documentUri = FileProvider.GetUriForFile(Context, Context.PackageName + ".fileprovider", file);

          // For "/x/report.PDF" the extension is "pdf". A path with no dot gives LastIndexOf -1,
          // so the whole path is taken, and any result longer than four characters is replaced
          // with an empty string.
          string fileExtension = documentFullName.Substring(documentFullName.LastIndexOf('.') + 1).ToLower();
          if (fileExtension.Length > 4)
          {
            fileExtension = String.Empty;
          }
          string mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension);

          var intent = new Intent(Intent.ActionView);
          intent.SetDataAndType(documentUri, mimeType);
          // GrantReadUriPermission lets the receiving app read the content URI.
          intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewDocument | ActivityFlags.GrantReadUriPermission);
          StartActivity(intent);
        }
        else
        {
          await base.ShowInfoAsync(Properties.Resources.MultimediaDocumentsView_CannotOpenDocument);
        }
      }
      catch (ActivityNotFoundException)
      {
        await base.ShowInfoAsync(Properties.Resources.MultimediaDocumentsView_CannotOpenDocument);
      }
      catch (Exception ex)
      {
        await HandleExceptionAsync(ex);
      }
    }

    #endregion

    #region event handling

    private void OnClickButtonDialog(object sender,DialogClickEventArgs args)
    {
      // TrySetResult does not throw if the source has already completed.
      _completionSource.TrySetResult(ViewResult.OK);
    }

    private void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
    {
      // Totals are recomputed only in multiple selection mode.
      if (SelectionMode == SelectionMode.Multiple)
      {
        Presenter.UpdateTotals();
      }
    }

    #endregion
  }
}
