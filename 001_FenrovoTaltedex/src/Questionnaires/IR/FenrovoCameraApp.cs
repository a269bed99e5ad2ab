/*
 * Launches an external image-recognition activity for a customer visit, waits for its JSON session
 * result, and then copies the captured photos into the visit's picture folder. TakeIRPictures
 * drives the flow: it resets the completion source, calls LaunchCamera, and suspends until that
 * source's task is completed with the JSON string. It then saves the JSON, updates the tables and
 * calls CreatePhotos or CreatePhotosSingleMode. The photo methods compare the new result against a
 * photo map loaded from JSON, keyed by file name with the photo's creation date as value.
 * Unchanged photos are kept, changed ones are rewritten, and stale files are deleted before the
 * new map is saved.
 */
using System.Threading.Tasks;
using System.IO;

using Android.Support.V4.App;

using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Media;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class FenrovoCameraApp : IRCameraApp
    {
        public FenrovoCameraApp(Fragment fragment)
            : base(fragment)
        {
        }

        #region implement base

        public override string CAMERA_RESULT { get { return "IrResult"; } }

        public override int REQUESTCODE
        {
            get { return 25932; }
        }

        /// <summary>
        /// LaunchCamera picks one action, package and activity triple from these by the
        /// trained-model setting. EXTRA_PREV_SESSION is the extra name under which a previously
        /// saved session JSON is handed back to the external activity.
        /// </summary>
        public const string IR_ACTION_VISIT_BEER = "ro.fenrovo.beer.ACTION_VISIT";
        public const string IR_ACTION_VISIT_DORLEFEN = "com.fenrovo.aqua.ACTION_VISIT";
        public const string PACKAGE_NAME_BEER = "ro.fenrovo.android.detector.beer.debug";
        public const string PACKAGE_NAME_DORLEFEN = "com.fenrovo.android.detector";
        public const string ACTIVITY_NAME_BEER = "org.tensorflow.lite.examples.detection.MainActivity";
        public const string ACTIVITY_NAME_DORLEFEN = "com.fenrovo.android.detector.ui.MainActivity";
        public const string EXTRA_PREV_SESSION = "PrevSession";
        public const string BROADCAST_SESSION_COMPLETED = "";

        /// <summary>
        /// Returns null when the JSON does not deserialize or an exception occurs before
        /// deserialization. A non-null result is returned even when it is neither completed nor
        /// empty, in which case nothing is saved. If saving throws after deserialization, the
        /// result is still returned with the exception only traced.
        /// </summary>
        public async Task<IRTaltedexSessionResult> TakeIRPictures(IRPictureContextInfo contextInfo, IRPictureInfoRowItem irPictureInfo = null)
        {
            IRTaltedexSessionResult result = null;

            try
            {
                // A fresh completion source per call ensures a result from an earlier launch
                // cannot complete this await; _jsonResult is cleared for the same reason.
                _irCameraCompletionSource = new TaskCompletionSource<string>();
                _jsonResult = null;

                LaunchCamera(contextInfo, irPictureInfo?.Number);

                string jsonResult = await _irCameraCompletionSource.Task;
                // Cleared once consumed, so a late result has no pending task to complete.
                _irCameraCompletionSource = null;

                result = JsonHelper.DeserializeObject<IRTaltedexSessionResult>(jsonResult);

                // Only completed or empty sessions are persisted; an empty one still goes through
                // the photo pass, so its stale pictures are removed.
                if (result != null && (result.IsResultCompleted || result.IsResultEmpty))
                {
                    // Numbers photos from the set number in single mode, or from 1 when no row
                    // item is given.
                    result.BuildPhotoNoAndOrder(irPictureInfo?.Number ?? 1);

                    // With a row item, the JSON, tables and photos are scoped to that numbered
                    // set; without one, the whole session replaces the visit's pictures.
                    if (irPictureInfo != null)
                    {
                        contextInfo.SaveJsonResult(jsonResult, irPictureInfo.Number);
                        contextInfo.UpdateIRTables(result, irPictureInfo.BusinessObject);
                        CreatePhotosSingleMode(result, contextInfo, irPictureInfo.BusinessObject);
                    }
                    else
                    {
                        contextInfo.SaveJsonResult(jsonResult);
                        contextInfo.UpdateIRTables(result);
                        CreatePhotos(result, contextInfo);
                    }

                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return result;

        }

        public override void LaunchCamera(IRPictureContextInfo contextInfo, int? number = null)
        {
            // The stored session for this set number is passed back to the external activity so it
            // can resume from it; it is omitted when empty.
            var prevSession = contextInfo.LoadJsonResult(number);

            string customerID = contextInfo.Customer.ID.ToString();
            // Example: customer ID 42 with questionnaire IDs [7, 9] gives "<date as
            // yyyyMMdd>#42#7_9". IrVisitID below is the same value without the questionnaire part.
            string sessionID = $"{contextInfo.Date.ToString("yyyyMMdd")}#{customerID}#{string.Join("_", contextInfo.QuestionnaireIDs)}";
            string subtitle = contextInfo.Customer.CustomerName;

            string trainedModel = Business.Common.ApplicationContext.Current.GetSetting<string>("IRTrainedModel", true);
            if (string.IsNullOrEmpty(trainedModel))
            {
                // Default to BEER
                trainedModel = "beer";
            }

            string packageName = PACKAGE_NAME_BEER;
            string activityName = ACTIVITY_NAME_BEER;
            string action = string.Format(IR_ACTION_VISIT_BEER, trainedModel);
            // Matching is case-insensitive. A value other than the two cases keeps the defaults
            // set just above, so an unrecognized model still targets the first package and
            // activity.
            switch (trainedModel.ToLower())
            {
                case "beer":
                    packageName = PACKAGE_NAME_BEER;
                    activityName = ACTIVITY_NAME_BEER;
                    action = IR_ACTION_VISIT_BEER;
                    break;
                case "aqua":
                    packageName = PACKAGE_NAME_DORLEFEN;
                    activityName = ACTIVITY_NAME_DORLEFEN;
                    action = IR_ACTION_VISIT_DORLEFEN;
                    break;
            }

            var intent = new Android.Content.Intent();
            // The explicit component is set when both the package and the activity name are known.
            if (!string.IsNullOrEmpty(packageName) && !string.IsNullOrEmpty(activityName))
            {
                intent.SetComponent(new Android.Content.ComponentName(packageName, activityName));
            }
            intent.SetAction(action);
            intent.PutExtra("IrVisitID", $"{contextInfo.Date.ToString("yyyyMMdd")}#{customerID}");
            intent.PutExtra("IrCustomerID", customerID);
            intent.PutExtra("IrSessionID", sessionID);
            intent.PutExtra("IrEmployeeID", contextInfo.Employee.ID);

            if (!string.IsNullOrEmpty(prevSession))
            {
                intent.PutExtra(EXTRA_PREV_SESSION, prevSession);
            }

            intent.PutExtra("SESSION_TITLE", "Taltedex");
            intent.PutExtra("SESSION_SUBTITLE", subtitle);

            intent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
            // The result comes back to the hosting activity tagged with REQUESTCODE, which lets it
            // be told apart from other activity results.
            _fragment.Activity.StartActivityForResult(intent, REQUESTCODE);
        }

        /// <summary>
        /// Same reconciliation as CreatePhotos, but the maps are also keyed by the first
        /// questionnaire ID. Every file left in the old map is deleted without any questionnaire
        /// check, and the new map is not written back here.
        /// </summary>
        public void CreatePhotos2(IRTaltedexSessionResult result, IRPictureContextInfo contextInfo)
        {
            IRPhotoMap newMap = new IRPhotoMap(contextInfo.Customer.ID, contextInfo.Date, contextInfo.QuestionnaireIDs[0]);
            IRPhotoMap oldMap = IRPhotoMap.LoadFromJsonFile(contextInfo.Customer.ID, contextInfo.QuestionnaireIDs[0], contextInfo.Date);

            for (byte sceneIdx = 0; sceneIdx < result.Scenes.Count; sceneIdx++)
            {
                foreach (var scenePhotoResult in result.Scenes[sceneIdx].PhotoResults)
                {
                    byte sceneNo = result.Scenes[sceneIdx].SceneNo;
                    string fileName = contextInfo.GetPictureFileName(scenePhotoResult.LineNo, scenePhotoResult.ColumnNo, sceneNo);
                    string filePath = Path.Combine(contextInfo.FolderPath, fileName);

                    bool fileJustSaved = true;
                    // A file already known with the same creation-date string is kept as is. A
                    // changed date deletes it so it is copied again.
                    if (oldMap.Maps.TryGetValue(fileName, out string oldDateTime))
                    {
                        oldMap.Maps.Remove(fileName);
                        if (oldDateTime != scenePhotoResult.FileCreationDate.ToString())
                        {
                            FileHelper.SafeDelete(filePath);
                        }
                        else
                        {
                            fileJustSaved = false;
                        }
                    }
                    else
                    {
                        // A file not in the old map is deleted before copying, so any leftover
                        // file with that name is replaced by the fresh photo.
                        FileHelper.SafeDelete(filePath);
                    }

                    // Copies even an unchanged photo when its file has gone missing from the
                    // folder.
                    if (fileJustSaved || !File.Exists(filePath))
                    {
                        try
                        {
                            ImageHelper.SaveMediaImage(scenePhotoResult.PhotoPath, filePath);
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error(ex, "IR SaveMediaImage ");
                        }
                    }

                    // Recorded whether or not the copy succeeded, because copy errors are only
                    // logged.
                    newMap.Maps.Add(fileName, scenePhotoResult.FileCreationDate.ToString());
                }
            }

            // Delete IR files that are not in the verification manifest
            foreach (string mapFile in oldMap.Maps.Keys)
            {
                string filePath = Path.Combine(contextInfo.FolderPath, mapFile);
                if (File.Exists(filePath))
                {
                    FileHelper.SafeDelete(filePath);
                }
            }
        }

        public void CreatePhotos(IRTaltedexSessionResult result, IRPictureContextInfo contextInfo)
        {
            // This map is keyed by customer and date only, so it holds pictures of every
            // questionnaire in the visit. That is why leftovers are filtered by questionnaire
            // below instead of all being deleted.
            IRPhotoMap newMap = new IRPhotoMap(contextInfo.Customer.ID, contextInfo.Date);
            IRPhotoMap oldMap = IRPhotoMap.LoadFromJsonFile(contextInfo.Customer.ID, contextInfo.Date);

            for (byte sceneIdx = 0; sceneIdx < result.Scenes.Count; sceneIdx++)
            {
                foreach (var scenePhotoResult in result.Scenes[sceneIdx].PhotoResults)
                {
                    byte sceneNo = result.Scenes[sceneIdx].SceneNo;
                    string fileName = contextInfo.GetPictureFileName(scenePhotoResult.LineNo, scenePhotoResult.ColumnNo, sceneNo);
                    string filePath = Path.Combine(contextInfo.FolderPath, fileName);

                    bool fileJustSaved = true;
                    if (oldMap.Maps.TryGetValue(fileName, out string oldDateTime))
                    {
                        oldMap.Maps.Remove(fileName);
                        if (oldDateTime != scenePhotoResult.FileCreationDate.ToString())
                        {
                            FileHelper.SafeDelete(filePath);
                        }
                        else
                        {
                            fileJustSaved = false;
                        }
                    }
                    else
                    {
                        FileHelper.SafeDelete(filePath);
                    }

                    if (fileJustSaved || !File.Exists(filePath))
                    {
                        try
                        {
                            ImageHelper.SaveMediaImage(scenePhotoResult.PhotoPath, filePath);
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error(ex, "IR SaveMediaImage ");
                        }
                    }

                    newMap.Maps.Add(fileName, scenePhotoResult.FileCreationDate.ToString());
                }
            }

            // Delete IR files of current questionnaire that are not in the verification new map, append the others
            foreach (var pair in oldMap.Maps)
            {
                string filePath = Path.Combine(contextInfo.FolderPath, pair.Key);
                if (File.Exists(filePath))
                {
                    // Only pictures whose names include the current first questionnaire ID are
                    // deleted. Other questionnaires' pictures are carried into the new map
                    // untouched.
                    if (contextInfo.ExtractQuestionnaireIds(pair.Key).Contains(contextInfo.QuestionnaireIDs[0]))
                    {
                        FileHelper.SafeDelete(filePath);
                    }
                    else
                    {
                        newMap.Maps.Add(pair.Key, pair.Value);
                    }
                }
            }

            // Delete IR files that exist physically but are not in the verification manifest
            var dirInfo = new DirectoryInfo(contextInfo.FolderPath);
            // Catches files on disk that no map entry accounts for; anything matching the picture
            // pattern but absent from the new map is removed.
            foreach (var fileInfo in dirInfo.EnumerateFiles(contextInfo.PictureSearchPattern))
            {
                if (!newMap.Maps.ContainsKey(fileInfo.Name))
                {
                    FileHelper.SafeDelete(fileInfo.FullName);
                }
            }

            // Written last, so the saved map reflects both the new photos and the carried-over
            // entries.
            IRPhotoMap.SaveToJsonFile(newMap);
        }

        /// <summary>
        /// Processes only the first scene. File names use the set number in place of the scene
        /// number, so each numbered set owns its own group of files in the shared visit folder.
        /// </summary>
        public void CreatePhotosSingleMode(IRTaltedexSessionResult result, IRPictureContextInfo contextInfo, IRPictureSetInfo irPictureInfo)
        {
            string thumbsDir = Path.Combine(contextInfo.FolderPath, "Thumbs");
            // Thumbnails go into a Thumbs subfolder that is created if absent, at a fixed 100 by
            // 100 size.
            var thumbSize = new System.Drawing.Size(100, 100);
            FileHelper.EnsureDirectoryExists(thumbsDir);

            IRPhotoMap newMap = new IRPhotoMap(contextInfo.Customer.ID, contextInfo.Date);
            IRPhotoMap oldMap = IRPhotoMap.LoadFromJsonFile(contextInfo.Customer.ID, contextInfo.Date);

            var setNo = irPictureInfo.Number;
            byte sceneIdx = 0;
            foreach (var scenePhotoResult in result.Scenes[sceneIdx].PhotoResults)
            {
                string fileName = contextInfo.GetPictureFileName(scenePhotoResult.LineNo, scenePhotoResult.ColumnNo, setNo);
                string filePath = Path.Combine(contextInfo.FolderPath, fileName);

                bool fileJustSaved = true;
                if (oldMap.Maps.TryGetValue(fileName, out string oldDateTime))
                {
                    oldMap.Maps.Remove(fileName);
                    if (oldDateTime != scenePhotoResult.FileCreationDate.ToString())
                    {
                        FileHelper.SafeDelete(filePath);
                    }
                    else
                    {
                        fileJustSaved = false;
                    }
                }
                else
                {
                    FileHelper.SafeDelete(filePath);
                }

                if (fileJustSaved || !File.Exists(filePath))
                {
                    try
                    {
                        ImageHelper.SaveMediaImage(scenePhotoResult.PhotoPath, filePath);

                        // Only diagonal cells up to 1 get a thumbnail. For example, (0,0) and
                        // (1,1) do, while (2,2) and (0,1) do not. Thumbnails are only made when
                        // the photo is copied.
                        if (scenePhotoResult.LineNo == scenePhotoResult.ColumnNo && scenePhotoResult.LineNo <= 1)
                        {
                            // Create a thumbnail from the pictures in the diagonal
                            ImageHelper.CreateThumbnail(filePath, Path.Combine(thumbsDir, fileName), thumbSize, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(ex, "IR SaveMediaImage ");
                    }
                }

                newMap.Maps.Add(fileName, scenePhotoResult.FileCreationDate.ToString());
            }

            // Delete IR files of current questionnaire that are not in the verification manifest, append the others
            foreach (var pair in oldMap.Maps)
            {
                string filePath = Path.Combine(contextInfo.FolderPath, pair.Key);
                if (File.Exists(filePath))
                {
                    // Leftovers from other sets are always kept. Within this set, only files
                    // carrying the current first questionnaire ID are deleted.
                    if (contextInfo.ExtractPictureNo(pair.Key) == setNo)
                    {
                        if (contextInfo.ExtractQuestionnaireIds(pair.Key).Contains(contextInfo.QuestionnaireIDs[0]))
                        {
                            FileHelper.SafeDelete(filePath);
                        }
                        else
                        {
                            newMap.Maps.Add(pair.Key, pair.Value);
                        }
                    }
                    else
                    {
                        newMap.Maps.Add(pair.Key, pair.Value);
                    }
                }
            }

            // Delete IR files of current set that who are not in the verification manifest
            var dirInfo = new DirectoryInfo(contextInfo.FolderPath);
            // The sweep is limited to this set's search pattern, so other sets' files are never
            // removed here.
            foreach (var fileInfo in dirInfo.EnumerateFiles(contextInfo.GetSetSearchPattern(setNo)))
            {
                if (!newMap.Maps.ContainsKey(fileInfo.Name))
                {
                    FileHelper.SafeDelete(fileInfo.FullName);
                }
            }

            // Save the "Trainer result" in attendance folder
            if (!string.IsNullOrEmpty(result.Scenes[sceneIdx].ResultPhotoPath))
            {
                // The scene's result image is stored under this set's name with fixed line and
                // column values of 100. It is written after the sweep above, so this call's sweep
                // cannot remove it. It is also not recorded in the new map.
                string imageName = contextInfo.GetPictureFileName(100, 100, setNo);
                string imagePath = Path.Combine(contextInfo.FolderPath, imageName);
                try
                {
                    // Any previous result image is deleted first, so the copy replaces it.
                    FileHelper.SafeDelete(imagePath);
                    ImageHelper.SaveMediaImage(result.Scenes[sceneIdx].ResultPhotoPath, imagePath);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "IR SaveMediaImage ");
                }
            }

            IRPhotoMap.SaveToJsonFile(newMap);
        }

        #endregion
    }
}
