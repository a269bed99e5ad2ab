/*
 * Lists pictures for a picture context, each row drawn by an IRPictureInfoRowItemHolder bound to
 * IRPicturesPresenter. Row taps and row actions are forwarded to the presenter. The context and
 * questionnaire IDs arrive as JSON strings in the arguments written by IRPicturesActivity. Which
 * actions a row offers depends on the context's AllowTakePicture and the presenter's
 * AllowPictureUpload. Both click handlers take the fragment's lock around the awaited presenter
 * call and return early when the lock cannot be taken.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Newtonsoft.Json;

using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Pictures
{
    public class IRPicturesFragment : ListFragment<IRPicturesPresenter>, IIRPicturesView
    {
        public const string PictureContextInfoKey = "PictureContextInfo";
        public const string IRQuestionnaireIDsKey = "IRQuestionnaireIDs";
        public const string SelectedQuestionnaireIDsKey = "SelectedQuestionnaireIDs";

        protected override void InitializeFromArguments(Bundle args)
        {
            // The context key may be absent, in which case null is handed to the deserializer as
            // the stored string.
            PictureContextInfo = JsonHelper.DeserializeCustomObject<IRPictureContextInfo>(args.GetString(PictureContextInfoKey, null));
            // A list key is present only when the activity had a non-empty list; without it the
            // property keeps its current value.
            if (args.ContainsKey(IRQuestionnaireIDsKey))
            {
                IRQuestionnaireIDs = JsonConvert.DeserializeObject<IList<int>>(args.GetString(IRQuestionnaireIDsKey));
            }

            if (args.ContainsKey(SelectedQuestionnaireIDsKey))
            {
                SelectedQuestionnaireIDs = JsonConvert.DeserializeObject<IList<int>>(args.GetString(SelectedQuestionnaireIDsKey));
            }
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // Taps go to the picture handler and actions to the per-row commands; both handlers
            // are lock-guarded, and OnDestroyView undoes these subscriptions.
            ListView.RowClick += OnListRowClick;
            ListView.RowActionClick += OnListRowActionClick;
        }

        public override void OnDestroyView()
        {
            // Guarded against a null list before the subscriptions are removed.
            if (ListView != null)
            {
                ListView.RowClick -= OnListRowClick;
                ListView.RowActionClick -= OnListRowActionClick;
            }

            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is a single row type: every item uses the IRPictureInfoRowItem layout and a
            // holder that is given the presenter.
            return new[]
                   {
                       new TabularDataRowInfo(Resource.Layout.IRPictureInfoRowItem, typeof(IRPictureInfoRowItemHolder), itemView => new IRPictureInfoRowItemHolder(itemView, Presenter))
                   };
        }

        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            // OnListRowActionClick matches these action names, not their labels, so each name here
            // must stay in step with the checks there.
            var uploadAction = new TabularDataRowAction("Upload", Properties.Resources.CommonTexts_Choose) { ImageName = "ActionShowImageLink", BackgroundColor = UIHelper.TernaryColor };
            var viewJsonAction = new TabularDataRowAction("Send", Properties.Resources.CommonTexts_Send) { ImageName = "ActionSyncOnline", BackgroundColor = UIHelper.SecondaryColorLight };
            var responseAction = new TabularDataRowAction("Json", Properties.Resources.CommonTexts_Response) { ImageName = "ActionDownload", BackgroundColor = UIHelper.SecondaryColorLight };
            // Without a context, or with AllowTakePicture off, rows get null instead of an action
            // list. With AllowTakePicture on and AllowPictureUpload off, the actions are Send,
            // Json and Delete.
            if (PictureContextInfo != null && PictureContextInfo.AllowTakePicture)
            {
                return Presenter.AllowPictureUpload 
                       ? new[] { uploadAction, viewJsonAction, responseAction, TabularDataRowAction.CreateDeleteAction() }
                       : new[] { viewJsonAction, responseAction, TabularDataRowAction.CreateDeleteAction() };
            }

            return null;
        }

        public IRPictureContextInfo PictureContextInfo { get; set; }
        
        public IList<int> IRQuestionnaireIDs { get; set; }

        public IList<int> SelectedQuestionnaireIDs { get; set; }

        private async void OnListRowClick(object sender, RowClickEventArgs e)
        {
            var activity = Activity as BaseActivity;
            // allowStart is null when the host is not a BaseActivity, and GetValueOrDefault(true)
            // then lets the tap through. Only an explicit false stops it.
            var allowStart = activity?.CanStartActivity();
            if (!allowStart.GetValueOrDefault(true))
            {
                return;
            }

            // When the lock cannot be taken, the tap is ignored rather than queued.
            if (!AquireLock(true))
            {
                return;
            }

            try
            {
                // A null row item means nothing is done, and the finally block still releases the
                // lock.
                var rowItem = GetRowItem<IRPictureInfoRowItem>(e.RowIndex);
                if (rowItem != null)
                {
                    await Presenter.HandlePictureAsync(rowItem);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handled here because this async void handler has no caller that
                // could await and catch them.
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        private async void OnListRowActionClick(object sender, RowActionClickEventArgs e)
        {
            // Only the four action names created in GetRowActions are acted on.
            if (!AquireLock(true) ||
                !(e.Action.Name == "Delete" || e.Action.Name == "Upload" || e.Action.Name == "Send" || e.Action.Name == "Json"))
            {
                return;
            }

            try
            {
                var pictureInfoItem = GetRowItem<IRPictureInfoRowItem>(e.RowIndex);
                if (pictureInfoItem != null)
                {
                    // These are separate ifs, but an action has one name, so at most one presenter
                    // call runs per tap.
                    if (e.Action.Name == "Delete")
                    {
                        await Presenter.DeletePictureAsync(pictureInfoItem);
                    }

                    if (e.Action.Name == "Upload")
                    {
                        await Presenter.UploadPictureAsync(pictureInfoItem);
                    }

                    if (e.Action.Name == "Send")
                    {
                        await Presenter.SendImageAsync(pictureInfoItem);
                    }

                    if (e.Action.Name == "Json")
                    {
                        await Presenter.ProvideJsonAsync(pictureInfoItem);
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }
    }
}
