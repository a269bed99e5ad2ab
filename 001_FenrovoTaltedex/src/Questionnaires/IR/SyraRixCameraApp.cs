/*
 * Runs an external image-recognition camera app for one customer visit and mirrors the photos it
 * returns into that visit's picture folder. TakeIRPictures registers for the session-completed
 * broadcast, creates two completion sources and then launches the camera through LaunchCamera. It
 * awaits the activity result and, if that result is still in progress, waits briefly for the
 * broadcast payload instead. A completed or empty result then has its photos numbered, its JSON
 * saved and is passed to CreatePhotos. CreatePhotos copies new or changed images, deletes stale
 * ones and persists a file-name-to-content-id map for the next run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;

using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils.Extensions;

using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Properties;


namespace Fenrovo.Taltedex.Questionnaires.IR
{
    /// <summary>
    /// The base class supplies the fragment and the completion sources. This subclass adds the
    /// intent contract, the session flow and the photo sync.
    /// </summary>
    public class SyraRixCameraApp : IRCameraApp
    {
        #region Constants

        public const string IR_ACTION_VISIT = "com.ssbs.sw.ircamera.START";
        public const string PACKAGE_NAME = "com.ssbs.sw.ircamera";
        public const string ACTIVITY_NAME = "com.ssbs.sw.ircamera.presentation.activity.IRActivity";

        public const string PIN_CODE = "<PIN_CODE>";
        public const string USER_HASH = "<USER_HASH>";

        public const string BROADCAST_SESSION_COMPLETED = "com.ssbs.sw.ircamera.BROADCAST_SESSION_COMPLETED";

        #endregion

        #region Constructors

        public SyraRixCameraApp(Android.Support.V4.App.Fragment fragment)
            : base(fragment) { }

        #endregion

        #region Properties

        public override string CAMERA_RESULT { get { return "IRCameraResult"; } }
        /// <summary>
        /// This code is passed to StartActivityForResult, so the returning activity result can be
        /// matched to this camera launch.
        /// </summary>
        public override int REQUESTCODE { get { return 25931; } }

        #endregion

        #region Methods

        #region Camera

        public override void LaunchCamera(IRPictureContextInfo contextInfo, int? number = null)
        {
            String outletId = contextInfo.Customer.ID.ToString();
            // The visit id is the visit date in yyyyMMdd joined to the customer id by '#'. For
            // example, customer 17 gives "yyyyMMdd#17" with the date digits filled in.
            String visitId = String.Format("{0}#{1}",
                contextInfo.Date.ToString("yyyyMMdd"),
                    outletId);
            String outletName = contextInfo.Customer.CustomerName;

            Intent intent = new Intent();
            intent.SetComponent(new ComponentName(PACKAGE_NAME, ACTIVITY_NAME));
            intent.SetAction(IR_ACTION_VISIT);

            intent.PutExtra("AI_CAMERA_VISIT_ID", visitId);

            intent.PutExtra("AI_CAMERA_OUTLET_ID", outletId);
            // The session id reuses the visit id, so one customer on one date always maps to the
            // same camera session.
            intent.PutExtra("AI_CAMERA_SESSION_ID", visitId);

            intent.PutExtra("AI_CAMERA_PIN_CODE", PIN_CODE);
            intent.PutExtra("AI_CAMERA_USER_HASH", USER_HASH);
            intent.PutExtra("AI_CAMERA_SHELF_TYPE_ORIENTATION", "Vertical");

            intent.PutExtra("AI_CAMERA_SESSION_TITLE", "Taltedex");
            intent.PutExtra("AI_CAMERA_SESSION_SUBTITLE", outletName);

            // The result comes back to the fragment's hosting activity under REQUESTCODE, not to
            // this object directly.
            _fragment.Activity.StartActivityForResult(intent, REQUESTCODE);
        }

        public async Task<IRSessionResult> TakeIRPictures(IRPictureContextInfo contextInfo)
        {
            IRSessionResult sessionResult = null;
            try
            {
                RegisterBroadcastReceiver(BROADCAST_SESSION_COMPLETED);

                // The completion sources are created before the camera starts so a result or
                // broadcast that arrives early still has a task to complete.
                _irCameraCompletionSource = new TaskCompletionSource<string>();
                _irBroadcastCompletionSource = new TaskCompletionSource<string>();
                this._jsonResult = null;
                LaunchCamera(contextInfo);

                // This method never completes this task itself. The await resumes only when other
                // code sets the activity's JSON result.
                string irJsonResult = await _irCameraCompletionSource.Task;
                // The source is cleared once consumed, so a later result cannot complete a
                // finished session.
                _irCameraCompletionSource = null;

                sessionResult = JsonHelper.DeserializeObject<IRSessionResult>(irJsonResult);

                // An in-progress result means the final data is expected by broadcast. Any other
                // state is used as it stands.
                if (sessionResult != null && sessionResult.IsResultInProgress)
                {
                    Trace.WriteLine("IsResultInProgress");

                    var view = _fragment as IPresentationView;
                    try
                    {
                        view.ShowOverlayView(Resources.IRPictures_WaitingResponse);

                        // The overlay stays up for at most five seconds. A non-null broadcast
                        // payload replaces the earlier result, otherwise the activity result is
                        // kept.
                        irJsonResult = await _irBroadcastCompletionSource.Task.TimeoutAfter(TimeSpan.FromSeconds(5));
                        if(irJsonResult != null)
                        {
                            sessionResult = JsonHelper.DeserializeObject<IRSessionResult>(irJsonResult);
                        }
                    }
                    finally
                    {
                        await view.HideOverlayViewAsync();
                    }
                }

                // This is reached only when nothing above threw.
                UnregisterBroadcastReceiver();
                if (sessionResult != null && (sessionResult.IsResultCompleted || sessionResult.IsResultEmpty))
                {
                    sessionResult.BuildPhotoNoAndOrder();
                    // This saves whichever JSON was read last: the broadcast payload if one
                    // replaced the result, otherwise the activity result.
                    contextInfo.SaveJsonResult(irJsonResult);
                    CreatePhotos(sessionResult, contextInfo);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only traced. The caller gets whatever sessionResult held at that
                // point, which may be null.
                Trace.WriteLine(ex.Message);
            }
            return sessionResult;
        }

        public void CreatePhotos(IRSessionResult result, IRPictureContextInfo contextInfo)
        {
            var photoMap = new IRPhotoMap(contextInfo.Customer.ID, contextInfo.Date);
            // The previous run's map is the reference for deciding which files are unchanged and
            // can be kept.
            var oldPhotoMap = IRPhotoMap.LoadFromJsonFile(contextInfo.Customer.ID, contextInfo.Date);
            IRPhotoResult photoResult;
            string photoFileName;
            string photoFilePath;
            string contentFileId;

            for (int i = 0; i < result.PhotoResults.Count; i++)
            {
                photoResult = result.PhotoResults[i];
                photoFileName = contextInfo.GetPictureFileName(photoResult.LineNo, photoResult.ColumnNo, photoResult.PhotoNo);
                photoFilePath = Path.Combine(contextInfo.FolderPath, photoFileName);
                bool needToCopyFile = true;

                // A matching name is removed from the old map, so the names left afterwards are
                // exactly the photos that were dropped. The file is kept only when its content id
                // is unchanged.
                if(oldPhotoMap.Maps.TryGetValue(photoFileName, out contentFileId))
                {
                    oldPhotoMap.Maps.Remove(photoFileName);
                    if (contentFileId != photoResult.ContentFileId)
                    {
                        FileHelper.SafeDelete(photoFilePath);
                    }
                    else
                    {
                        needToCopyFile = false;
                    }
                }
                else
                {
                    FileHelper.SafeDelete(photoFilePath);
                }

                // An unchanged entry is still recopied if its file has gone missing from disk.
                if (needToCopyFile || !File.Exists(photoFilePath))
                {
                    try
                    {
                        ImageHelper.SaveMediaImage(photoResult.ImagePath, photoFilePath);
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is logged and skipped. The photo is still recorded in the
                        // new map below.
                        Log.Error(ex, "IR SaveMediaImage ");
                    }
                }

                photoMap.Maps.Add(photoFileName, photoResult.ContentFileId);
            }

            // Whatever remains here had no counterpart in the new result, so its file is deleted.
            foreach(var key in oldPhotoMap.Maps.Keys)
            {
                var oldPhotoFilePath = Path.Combine(contextInfo.FolderPath, key);
                if(File.Exists(oldPhotoFilePath))
                {
                    FileHelper.SafeDelete(oldPhotoFilePath);
                }
            }

            var dir = new DirectoryInfo(contextInfo.FolderPath);
            // This is a final sweep. Any file matching the picture pattern that is not named in
            // the new map is deleted, including files the old map never tracked.
            var jpgFiles = dir.EnumerateFiles(contextInfo.PictureSearchPattern);
            foreach(var file in jpgFiles)
            {
                var pictureFileName = file.Name;
                if(!photoMap.Maps.ContainsKey(pictureFileName))
                {
                    FileHelper.SafeDelete(file.FullName);
                }
            }


            // The map is written last, so it describes the folder after all copies and deletions
            // are done.
            IRPhotoMap.SaveToJsonFile(photoMap);
        }

        #endregion

        #endregion
    }
}
