/*
 * Lists pictures for a picture context through PicturesPresenter, and forwards row taps and the
 * Upload and Delete row actions to it. The title and context come in as arguments from
 * PicturesActivity. The context is also saved to and restored from instance state as a JsonHelper
 * string. The action list depends on the context's AllowTakePicture and the presenter's
 * AllowPictureUpload. Both click handlers run their awaited presenter call under the fragment's
 * lock.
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
    public class PicturesFragment : ListFragment<PicturesPresenter>, IPicturesView
    {
        public const string PictureContextInfoKey = "PictureContextInfo";

        protected override void InitializeFromArguments(Bundle args)
        {
            // GetString returns null when the key is absent, which leaves Title null.
            Title = args.GetString("Title");
            // The string is read back with the same JsonHelper custom-object format the activity
            // used to write it.
            PictureContextInfo = JsonHelper.DeserializeCustomObject<IPictureContextInfo>(args.GetString(PictureContextInfoKey, null));
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only a present context is saved; without one the key is absent and restore leaves
            // the property as it was.
            if (PictureContextInfo != null)
            {
                outState.PutString(PictureContextInfoKey, JsonHelper.SerializeCustomObject(PictureContextInfo));
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            var pictureContextInfoData = savedInstanceState.GetString(PictureContextInfoKey, null);
            // A missing or empty string keeps the context that came from the arguments.
            if (!string.IsNullOrEmpty(pictureContextInfoData))
            {
                PictureContextInfo = JsonHelper.DeserializeCustomObject<IPictureContextInfo>(pictureContextInfoData);
            }
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.RowClick += OnListRowClick;
            ListView.RowActionClick += OnListRowActionClick;
            // The activity title is set from the argument value each time the widgets are
            // initialized.
            Activity.Title = Title;
        }

        public override void OnDestroyView()
        {
            // Guarded against a null list before the subscriptions made in InitializeWidgets are
            // removed.
            if (ListView != null)
            {
                ListView.RowClick -= OnListRowClick;
                ListView.RowActionClick -= OnListRowActionClick;
            }

            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Uses the IRPictureInfoRowItem layout with PictureInfoRowItemHolder, whose
            // constructor takes no presenter.
            return new[]
                   {
                       new TabularDataRowInfo(Resource.Layout.IRPictureInfoRowItem, typeof(PictureInfoRowItemHolder), itemView => new PictureInfoRowItemHolder(itemView))
                   };
        }

        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            var uploadAction = new TabularDataRowAction("Upload", Properties.Resources.CommonTexts_Choose) { ImageName = "ActionShowImageLink", BackgroundColor = UIHelper.TernaryColor };
            // No context, or AllowTakePicture off, gives null. Otherwise Delete is offered, and
            // Upload comes first when the presenter allows uploads.
            if (PictureContextInfo != null && PictureContextInfo.AllowTakePicture)
            {
                return Presenter.AllowPictureUpload 
                       ? new[] { uploadAction, TabularDataRowAction.CreateDeleteAction() }
                       : new[] { TabularDataRowAction.CreateDeleteAction() };
            }

            return null;
        }

        public IPictureContextInfo PictureContextInfo { get; set; }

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

            if (!AquireLock(true))
            {
                return;
            }

            try
            {
                // A null row item leaves nothing to do, and the finally block still releases the
                // lock.
                var rowItem = GetRowItem<PictureInfoRowItem>(e.RowIndex);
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
            // The action name is checked before the lock is taken, so an unhandled action returns
            // without touching the lock.
            if (!(e.Action.Name == "Delete" || e.Action.Name == "Upload") || !AquireLock(true))
            {
                return;
            }

            try
            {
                var pictureInfoItem = GetRowItem<PictureInfoRowItem>(e.RowIndex);
                if (pictureInfoItem != null)
                {
                    if (e.Action.Name == "Delete")
                    {
                        await Presenter.DeletePictureAsync(pictureInfoItem);
                    }

                    if (e.Action.Name == "Upload")
                    {
                        await Presenter.UploadPictureAsync(pictureInfoItem);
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
