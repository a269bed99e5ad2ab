/*
 * Lists multimedia documents for a customer read from JSON arguments, and passes row taps and the
 * reset row action to the presenter. Opening a document builds a view intent on a FileProvider
 * content URI, with a MIME type looked up from the file extension. In wait mode the launch uses
 * StartActivityForResult and awaits a TaskCompletionSource that OnActivityResult completes with
 * the result code, so the task ends only when the viewer returns. Otherwise the viewer starts in a
 * new task and the method returns at once. Row handlers are attached in InitializeWidgets and
 * detached in OnDestroyView.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Support.V4.Content;
using Android.Webkit;
using Java.IO;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Properties;
using FenrovoResources = Fenrovo.Taltedex.Properties.Resources;
using Fenrovo.CompactFramework.Serialization;
using Android.Content;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Documents
{
    public class MultimediaDocumentsFragment : Fenrovo.CompactFramework.UI.ListFragment<MultimediaDocumentsPresenter>, IMultimediaDocumentsView
    {
        /// <summary>
        /// Pending wait-mode open. It is set just before StartActivityForResult and nulled after
        /// the await, so OnActivityResult only completes it while such an open is outstanding.
        /// </summary>
        private TaskCompletionSource<int> _taskCompletionOpenDocument;

        #region internal members

        /// <summary>
        /// Argument key holding the JSON-serialized CustomerRowItem read in
        /// InitializeFromArguments.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";

        #endregion

        #region IMultimediaDocumentsFragmentView members

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// Errors are reported here rather than thrown to the caller. No installed viewer gives an
        /// info message; any other exception goes to HandleExceptionAsync.
        /// </summary>
        public async Task OpenDocumentAsync(MultimediaDocumentRowItem documentItem, bool waitMode)
        {
            try
            {
                // create Intent to view file
                var file = new File(documentItem.BusinessObject.Path);
                // The authority is the package name plus ".fileprovider". It must match a
                // FileProvider the app declares, otherwise GetUriForFile throws and the general
                // catch reports it.
                var uri = FileProvider.GetUriForFile(Context, Context.PackageName + ".fileprovider", file);

                // MimeTypeMap returns null for an unknown extension, in which case the intent
                // carries a null type.
                var mime = MimeTypeMap.Singleton.GetMimeTypeFromExtension(documentItem.BusinessObject.Extension);
                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, mime);

                if (waitMode)
                {
                    // The file is exposed only through the content URI, so the handling app needs
                    // this read grant to open it.
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                    // The source is created before the launch so that a result arriving in
                    // OnActivityResult finds it.
                    _taskCompletionOpenDocument = new TaskCompletionSource<int>();
                    this.StartActivityForResult(intent, OpenDocumentRequestCode);

                    // demander le resultat de l'ouverture du document
                    var result = await _taskCompletionOpenDocument.Task;
                    // Nulled so that a later result with the same request code hits the
                    // null-conditional call in OnActivityResult and is dropped.
                    _taskCompletionOpenDocument = null;
                }
                else
                {
                    // Without waiting, the viewer is started in a new task and no result is
                    // requested.
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                    this.StartActivity(intent);
                }
            }
            catch (ActivityNotFoundException)
            {
                // ActivityNotFoundException means no installed app handles this URI and MIME type.
                await ShowInfoAsync(FenrovoResources.MultimediaDocumentsView_CannotOpenDocument, null);
            }
            catch (Exception exc)
            {
                await HandleExceptionAsync(exc);
            }
        }

        /// <summary>
        /// On converti l'indice de le liste en un objet row item
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public MultimediaDocumentRowItem GetRowItem(int index)
        {
            return GetRowItem<MultimediaDocumentRowItem>(index);
        }

        #endregion //IMultimediaDocumentsFragmentView members

        #region methods

        /// <summary>
        /// Does not call the base implementation. Title and selected customer each fall back to
        /// null when their key is absent.
        /// </summary>
        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            base.Title = args.GetString(nameof(Title), null);
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(SelectedCustomerKey, null));
        }

        protected override void InitializeWidgets(Android.Views.View view)
        {
            base.InitializeWidgets(view);

            // Subscribed here and removed in OnDestroyView, so handlers do not stack up when the
            // view is recreated.
            ListView.RowClick += OnListViewRowClick;
            ListView.RowActionClick += OnListRowActionClick;

            // Update the activity title
            Activity.Title = Title;
        }

        #endregion

        #region internal constants

        /// <summary>
        /// Request code that OnActivityResult matches to recognise results coming back from the
        /// document viewer.
        /// </summary>
        internal const int OpenDocumentRequestCode = 21155;

        #endregion

        #region Overrides

        /// <summary>
        /// Completes the pending wait-mode open with the result code cast to int, then passes every
        /// result, matched or not, to the base class.
        /// </summary>
        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // TrySetResult, unlike SetResult, does not throw if the source was already completed.
            if (requestCode == OpenDocumentRequestCode)
                _taskCompletionOpenDocument?.TrySetResult((int)resultCode);

            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnDestroyView()
        {
            ListView.RowClick -= OnListViewRowClick;
            ListView.RowActionClick -= OnListRowActionClick;

            base.OnDestroyView();
        }

        /// <summary>
        /// A single row layout, ListRowItemSummary, bound through MultimediaDocumentsRowItemHolder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[] { new TabularDataRowInfo(Resource.Layout.ListRowItemSummary,
                                                  typeof(MultimediaDocumentsRowItemHolder),
                                                  il => new MultimediaDocumentsRowItemHolder(il)) };
        }

        /// <summary>
        /// Only the summary layout gets the reset action. It is built as a delete-style action
        /// named ActionReset, so the click handler and the holder's visibility toggle find it by
        /// that name. Other layouts get null.
        /// </summary>
        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            if (rowInfo.RowLayoutId == Resource.Layout.ListRowItemSummary)
                return new[] { TabularDataRowAction.CreateDeleteAction(MultimediaDocumentsRowItemHolder.ActionReset,
                                                                       Properties.Resources.CommonTexts_Reset) };
            else
                return null;
        }


        #endregion

        #region Events handlers

        private async void OnListViewRowClick(object sender, RowClickEventArgs e)
        {
            // Maps the row index back to its item; a null item is ignored.
            var item = GetRowItem<MultimediaDocumentRowItem>(e.RowIndex);
            if (item != null)
                await Presenter.HandleDocumentAsync(item);
        }

        private async void OnListRowActionClick(object sender, RowActionClickEventArgs e)
        {
            // Any other action name is ignored; only reset is handled here.
            if (e.Action.Name != MultimediaDocumentsRowItemHolder.ActionReset)
                return;

            // Empêcher la concurrence
            if (IsClosing || !AquireLock(true))
                return;

            // The lock taken above is released in finally whether the presenter call succeeds or
            // throws.
            try
            {
                var documentItem = GetRowItem<MultimediaDocumentRowItem>(e.RowIndex);
                if (documentItem != null)
                    await Presenter.ResetPresentationAsync(documentItem);
            }
            catch (Exception exc)
            {
                await HandleExceptionAsync(exc);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion
    }
}
