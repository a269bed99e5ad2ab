/*
 * Keeps the device's picture files and their thumbnails in step with the counters and metadata
 * held by a picture context. It lists picture slots from files on disk, supplies camera storage
 * options and records saved pictures. Deleting a picture or picture set shifts every later slot
 * down one index so numbering stays contiguous. Plain pictures are matched by a context-supplied
 * name pattern, while picture sets group several files per slot and carry questionnaire IDs and a
 * result. The context owns the counters and persisted tags, and methods that rename files call
 * back into it afterwards so its records follow the new indexes. Product and customer thumbnails
 * are rebuilt from the database by merging sorted query rows with the sorted list of existing
 * files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Holds no instance state; everything lives in the file system under the documents Pictures
    /// folder or in the context objects passed to each call.
    /// </summary>
    internal class PictureManager : TaltedexManager, IPictureManager
    {
        #region Constants
        /// <summary>
        /// Subfolder names under the pictures folder; ProductsFolder is where per-type product
        /// thumbnails are kept.
        /// </summary>
        internal const string ProductsFolder = "Products";
        internal const string QuestionnairesFolder = "Questionnaires";
        internal const string MessagesFolder = "Messages";
        #endregion

        #region Constructor
        #endregion

        #region IPictureManager
        /// <summary>
        /// Builds one entry per slot from 1 to MaxCounter. Only slots up to CurrentCounter are
        /// filled from disk; the rest stay empty so the caller can bind a fixed number of places.
        /// Returns null, not an empty list, when the pictures folder cannot be ensured.
        /// </summary>
        public BindingList<PictureInfo> GetPictures(IPictureContextInfo context)
        {
            Guard.ArgumentNull(context, "context");

            string picturesFolder = PictureManager.GetPicturesFolder();
            if (!FileHelper.EnsureDirectoryExists(picturesFolder))
            {
                return null;
            }

            // Both folders are scanned once with the same prefix pattern and then searched in
            // memory for each slot.
            string searchPattern = context.NamePattern + "*";
            FileInfo[] arrFiles = (new DirectoryInfo(picturesFolder)).GetFiles(searchPattern);

            string thumbnailsFolder = PictureManager.GetPicturesFolder(true);
            // A missing thumbnails folder is not an error; the empty array simply leaves every
            // slot without a thumbnail.
            FileInfo[] arrThumbnailFiles = FileHelper.EnsureDirectoryExists(thumbnailsFolder)
                ? (new DirectoryInfo(thumbnailsFolder)).GetFiles(searchPattern)
                : new FileInfo[0];

            List<PictureInfo> info = new List<PictureInfo>(context.MaxCounter);
            for (byte i = 1; i <= context.MaxCounter; i++)
            {
                var picture = PictureInfo.CreatePictureInfo(i);
                if (i <= context.CurrentCounter)
                {
                    // The exact file name comes from the context; a slot inside the counter whose
                    // file is gone gets a null file.
                    var fileName = context.GetPictureFileName(i);
                    var file = arrFiles.FirstOrDefault(f => f.Name == fileName);

                    // Thumbnails are matched by prefix on the picture's base name, so a thumbnail
                    // with any suffix or extension after that base belongs to the slot.
                    var thumbnailFileInfo = arrThumbnailFiles.FirstOrDefault(f => 
                        f.Name.StartsWith(Path.GetFileNameWithoutExtension(fileName) ?? string.Empty));
                    if (thumbnailFileInfo != null)
                    {
                        Log.Info("Found a thumbnail for picture {0} (size {1})", i, Utilities.FormatFileSize(thumbnailFileInfo.Length));
                    }

                    picture.SetFileInfo(file, thumbnailFileInfo?.FullName ?? string.Empty);
                    // A slot whose picture file is absent is flagged as synchronized, while a
                    // present file leaves it unsynchronized.
                    picture.IsSynchronized = file == null;
                }
                info.Add(picture);
            }

            return new BindingList<PictureInfo>(info);
        }

        /// <summary>
        /// Directs the camera to write straight into the pictures folder under the slot's file
        /// name, overwriting any earlier capture for that slot. Pictures are compressed at 0.8
        /// quality up to the context's size limit, and a 100 by 100 thumbnail is generated without
        /// keeping the aspect ratio.
        /// </summary>
        public CameraMediaStorageOptions GetStorageOptions(PictureInfo picture, IPictureContextInfo context)
        {
            Guard.ArgumentNull(picture, "picture");
            Guard.ArgumentNull(context, "context");

            return new CameraMediaStorageOptions
            {
                Directory = PictureManager.GetPicturesFolder(),
                Name = context.GetPictureFileName(picture.Number),
                CompressionQuality = 0.8f,
                MaxBytesLength = context.MaxPictureSize,
                OverwriteIfExists = true,
                GenerateThumbnail = true,
                ThumbnailSize = new System.Drawing.SizeF(100, 100),
                KeepThumbnailAspectRatio = false
            };
        }

        /// <summary>
        /// Links the captured file and its thumbnail (found in Thumbs by base-name prefix, or null)
        /// to the picture. The counter only grows: with CurrentCounter 2, saving number 4 raises it
        /// to 4, while saving number 1 leaves it at 2. A null number means the picture's own Number
        /// is used.
        /// </summary>
        public PictureInfo SavePicture(PictureInfo picture, MediaFile mediaFile, IPictureContextInfo context, byte? number = null)
        {
            picture.SetFileInfo(new FileInfo(mediaFile.Path), GetThumbnailPath(mediaFile.Path));
            if (context.CurrentCounter < (number ?? picture.Number)) context.UpdateCurrentCounter(number ?? picture.Number);

            return picture;
        }

        /// <summary>
        /// Writes raw bytes into the options' Directory resolved under the pictures folder;
        /// Path.Combine returns the second path when it is rooted, so an absolute Directory is used
        /// as is. If the folder cannot be ensured nothing is written and the picture comes back
        /// unchanged. No thumbnail is linked and the counter is untouched.
        /// </summary>
        public PictureInfo SavePicture(PictureInfo picture, byte[] data, MediaStorageOptions storageOptions)
        {
            var picturesFolder = PictureManager.GetPicturesFolder();
            var path = Path.Combine(picturesFolder, storageOptions.Directory);
            if (FileHelper.EnsureDirectoryExists(path))
            {
                var mediaFilePath = Path.Combine(path, storageOptions.Name);
                File.WriteAllBytes(mediaFilePath, data);
                picture.SetFileInfo(new FileInfo(mediaFilePath));
            }

            return picture;
        }

        /// <summary>
        /// Removes the picture, its .pd companion and its thumbnail, then closes the gap by moving
        /// every later slot down one place. Example: with CurrentCounter 4, deleting picture 2
        /// moves 3 into 2's names and 4 into 3's, then the counter drops to 3.
        /// </summary>
        public void DeletePicture(PictureInfo picture, IPictureContextInfo context)
        {
            var picFileName = picture.Path;
            var thumbnailFileName = picture.ThumbnailPath;

            FileHelper.SafeDelete(picFileName);
            FileHelper.SafeDelete(Path.ChangeExtension(picFileName, ".pd"));
            FileHelper.SafeDelete(thumbnailFileName);
            // Clears the in-memory file references so the object no longer points at deleted
            // files.
            picture.SetFileInfo();

            // Convert.ToByte throws OverflowException if Number + 1 exceeds 255.
            for (var i = Convert.ToByte(picture.Number + 1); i <= context.CurrentCounter; i++)
            {
                // Later slots are looked up in the same directory as the deleted file, under the
                // context's name for index i.
                var nextFileName = Path.Combine(Path.GetDirectoryName(picFileName) ?? string.Empty, context.GetPictureFileName(i));
                var nextThumbnailFileName = GetThumbnailPath(nextFileName);
                // Each target is the name just vacated by the previous step, so the moves must run
                // in ascending order; the two variables then advance to the names now free.
                FileHelper.SafeMove(nextFileName, picFileName);
                FileHelper.SafeMove(Path.ChangeExtension(nextFileName, ".pd"), Path.ChangeExtension(picFileName, ".pd"));
                FileHelper.SafeMove(nextThumbnailFileName, thumbnailFileName);
                picFileName = nextFileName;
                thumbnailFileName = nextThumbnailFileName;
            }

            // The context is told only after the files are renamed so its tags shift the same way;
            // a CurrentCounter of 0 would make Convert.ToByte throw on -1.
            context.UpdatePicturesTagsAfterDelete(picture.Number);
            context.UpdateCurrentCounter(Convert.ToByte(context.CurrentCounter - 1));
        }

        /// <summary>
        /// The object is updated first because the context persists tags read from the updated
        /// picture.
        /// </summary>
        public void SetPictureData(PictureInfo picture, PictureData data, IPictureContextInfo context)
        {
            picture.SetPictureData(data);
            context.UpdatePictureTags(picture);
        }

        #region IRPictureManager
        /// <summary>
        /// Builds one picture set per slot from 1 to MaxCounter. Slots within CurrentCounter are
        /// read from disk: each set collects every file matching the slot's set pattern, and its
        /// result comes from the matching entry in resultInfos, or None when there is none. Slots
        /// beyond the counter become empty sets open for data entry. Returns null if the pictures
        /// folder cannot be ensured.
        /// </summary>
        public BindingList<IRPictureSetInfo> GetPictureSets(IRPictureContextInfo context, IEnumerable<PictureResultInfo> resultInfos)
        {
            Guard.ArgumentNull(context, "context");

            string picturesFolder = PictureManager.GetPicturesFolder();
            if (!FileHelper.EnsureDirectoryExists(picturesFolder))
            {
                return null;
            }
            (new DirectoryInfo(picturesFolder)).EnumerateFiles(context.JsonSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);

            // The thumbnail enumeration is not cached, so each FirstOrDefault below reads the
            // folder again.
            string thumbnailsFolder = PictureManager.GetPicturesFolder(true);
            IEnumerable<FileInfo> thumbnailFiles = FileHelper.EnsureDirectoryExists(thumbnailsFolder)
                 ? (new DirectoryInfo(thumbnailsFolder)).EnumerateFiles(context.PictureSearchPattern, SearchOption.TopDirectoryOnly)
                 : new FileInfo[0];

            List<int> questionnaireIDs = null;
            List<IRPictureSetInfo> info = new List<IRPictureSetInfo>(context.MaxCounter);
            for (byte i = 1; i <= context.MaxCounter; i++)
            {
                // Reset per slot so one set's IDs never carry into the next.
                questionnaireIDs = null;

                if (i <= context.CurrentCounter)
                {
                    // A null pattern becomes an empty one; ordering by name fixes the order of
                    // pictures inside the set.
                    var setSearchPattern = context.GetSetSearchPattern(i) ?? "";
                    // The ordered query is lazy: Count, First and the foreach each enumerate the
                    // directory again.
                    var pictureFiles = (new DirectoryInfo(picturesFolder)).EnumerateFiles(setSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);

                    // Result info is paired by slot number; a null resultInfos yields null here
                    // and later the None result.
                    var resultInfo = resultInfos?.Where(info_ => info_.PictureNo == i).FirstOrDefault();

                    if (pictureFiles.Count() > 0)
                    {
                        var pictures = new List<PictureInfo>(pictureFiles.Count());
                        // Pictures inside a set are numbered from 1 by their sorted position,
                        // independent of the slot number.
                        byte pictureCounter = 0;

                        string fileName = Path.GetFileNameWithoutExtension(pictureFiles.First().Name);
                        // Questionnaire IDs are parsed from the first file's base name only; every
                        // file in the set shares them.
                        questionnaireIDs = context.ExtractQuestionnaireIds(fileName);

                        foreach (var file in pictureFiles)
                        {
                            Log.Info("Found picture {0} (size {1})", file.Name, Utilities.FormatFileSize(file.Length));

                            pictureCounter++;
                            var picture = PictureInfo.CreatePictureInfo(pictureCounter);

                            var thumbnailFileInfo = thumbnailFiles.FirstOrDefault(f =>
                                f.Name.StartsWith(Path.GetFileNameWithoutExtension(file.Name) ?? string.Empty));
                            if (thumbnailFileInfo != null)
                            {
                                Log.Info("Found a thumbnail for picture {0} (size {1})", file.Name, Utilities.FormatFileSize(thumbnailFileInfo.Length));
                            }

                            picture.SetFileInfo(file, thumbnailFileInfo?.FullName ?? string.Empty, string.Empty);
                            picture.IsSynchronized = file == null;
                            pictures.Add(picture);
                        }

                        var irPictureSet = IRPictureSetInfo.CreateIRPictureSetInfo(i, pictures, questionnaireIDs, resultInfo?.Result ?? PictureResult.None);
                        info.Add(irPictureSet);
                    }
                    else // picture files not found in ./Pictures folder
                    {
                        // With no picture files left, the slot is rebuilt from its thumbnail: a
                        // single placeholder numbered with the slot, marked synchronized, pointing
                        // at the first thumbnail matching the set pattern by name.
                        var picture = PictureInfo.CreatePictureInfo(i);
                        picture.IsSynchronized = true; // already synchronized - no longer available for synchronization (so there is nothing to do with it)

                        var thumbnailFileInfo = (new DirectoryInfo(thumbnailsFolder)).EnumerateFiles(setSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name).FirstOrDefault();

                        picture.SetFileInfo(null, thumbnailFileInfo?.FullName ?? string.Empty, string.Empty);

                        // IDs are parsed from the thumbnail path when one exists; otherwise the
                        // context supplies them for the slot.
                        questionnaireIDs = !string.IsNullOrEmpty(picture.ThumbnailPath)
                            ? context.ExtractQuestionnaireIds(picture.ThumbnailPath)
                            : context.GetQuestinnaireIDs(i);

                        var irPictureSet = IRPictureSetInfo.CreateIRPictureSetInfo(i, new List<PictureInfo>() { picture }, questionnaireIDs, resultInfo?.Result ?? PictureResult.None);
                        info.Add(irPictureSet);
                    }
                }
                else // here is a free form - set the result value null to get possibility for data entry
                {
                    var irPictureSet = IRPictureSetInfo.CreateIRPictureSetInfo(i);
                    info.Add(irPictureSet);
                }
            }

            return new BindingList<IRPictureSetInfo>(info);
        }

        /// <summary>
        /// Single-slot form of GetPictureSets with the same disk rules, taking resultInfo directly.
        /// In the no-files branch the placeholder picture is numbered 1 rather than with the slot
        /// number.
        /// </summary>
        public IRPictureSetInfo GetPictureSet(IRPictureContextInfo context, byte pictureNo, PictureResultInfo resultInfo)
        {
            Guard.ArgumentNull(context, "context");

            string picturesFolder = PictureManager.GetPicturesFolder();
            if (!FileHelper.EnsureDirectoryExists(picturesFolder))
            {
                return null;
            }
            (new DirectoryInfo(picturesFolder)).EnumerateFiles(context.JsonSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);

            string thumbnailsFolder = PictureManager.GetPicturesFolder(true);
            IEnumerable<FileInfo> thumbnailFiles = FileHelper.EnsureDirectoryExists(thumbnailsFolder)
                 ? (new DirectoryInfo(thumbnailsFolder)).EnumerateFiles(context.PictureSearchPattern, SearchOption.TopDirectoryOnly)
                 : new FileInfo[0];

            List<int> questionnaireIDs = null;
            // Any pictureNo above CurrentCounter yields an empty set, whether or not it lies
            // within MaxCounter.
            if (pictureNo <= context.CurrentCounter)
            {
                var setSearchPattern = context.GetSetSearchPattern(pictureNo) ?? "";
                var pictureFiles = (new DirectoryInfo(picturesFolder)).EnumerateFiles(setSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);
                if (pictureFiles.Count() > 0)
                {
                    var pictures = new List<PictureInfo>(pictureFiles.Count());
                    byte pictureCounter = 0;

                    string fileName = Path.GetFileNameWithoutExtension(pictureFiles.First().Name);
                    questionnaireIDs = context.ExtractQuestionnaireIds(fileName);

                    foreach (var file in pictureFiles)
                    {
                        Log.Info("Found picture {0} (size {1})", file.Name, Utilities.FormatFileSize(file.Length));

                        pictureCounter++;
                        var picture = PictureInfo.CreatePictureInfo(pictureCounter);

                        var thumbnailFileInfo = thumbnailFiles.FirstOrDefault(f =>
                            f.Name.StartsWith(Path.GetFileNameWithoutExtension(file.Name) ?? string.Empty));
                        if (thumbnailFileInfo != null)
                        {
                            Log.Info("Found a thumbnail for picture {0} (size {1})", file.Name, Utilities.FormatFileSize(thumbnailFileInfo.Length));
                        }

                        picture.SetFileInfo(file, thumbnailFileInfo?.FullName ?? string.Empty, string.Empty);
                        picture.IsSynchronized = file == null;
                        pictures.Add(picture);
                    }

                    return IRPictureSetInfo.CreateIRPictureSetInfo(pictureNo, pictures, questionnaireIDs, resultInfo?.Result ?? PictureResult.None);
                }
                else // picture files not found in ./Pictures folder
                {
                    var picture = PictureInfo.CreatePictureInfo(1);
                    picture.IsSynchronized = true; // already synchronized - no longer available for synchronization (so there is nothing to do with it)

                    var thumbnailFileInfo = (new DirectoryInfo(thumbnailsFolder)).EnumerateFiles(setSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name).FirstOrDefault();

                    picture.SetFileInfo(null, thumbnailFileInfo?.FullName ?? string.Empty, string.Empty);

                    questionnaireIDs = !string.IsNullOrEmpty(picture.ThumbnailPath)
                        ? context.ExtractQuestionnaireIds(picture.ThumbnailPath)
                        : context.GetQuestinnaireIDs(pictureNo);

                    return IRPictureSetInfo.CreateIRPictureSetInfo(pictureNo, new List<PictureInfo>() { picture }, questionnaireIDs, resultInfo?.Result ?? PictureResult.None);
                }
            }
            else // here is a free form - set the result value null to get possibility for data entry
            {
                return IRPictureSetInfo.CreateIRPictureSetInfo(pictureNo);
            }
        }

        /// <summary>
        /// Same camera settings as the single-picture overload, with the file name taken from the
        /// context for the given set number.
        /// </summary>
        public CameraMediaStorageOptions GetStorageOptions(byte number, IRPictureContextInfo context)
        {
            Guard.ArgumentNull(context, "context");

            return new CameraMediaStorageOptions
            {
                Directory = PictureManager.GetPicturesFolder(),
                Name = context.GetPictureFileName(number),
                CompressionQuality = 0.8f,
                MaxBytesLength = context.MaxPictureSize,
                OverwriteIfExists = true,
                GenerateThumbnail = true,
                ThumbnailSize = new System.Drawing.SizeF(100, 100),
                KeepThumbnailAspectRatio = false
            };
        }

        /// <summary>
        /// Uses the caller's file name as given; the context only supplies the size limit.
        /// </summary>
        public CameraMediaStorageOptions GetStorageOptions(string fileName, IRPictureContextInfo context)
        {
            Guard.ArgumentNull(context, "context");

            return new CameraMediaStorageOptions
            {
                Directory = PictureManager.GetPicturesFolder(),
                Name = fileName,
                CompressionQuality = 0.8f,
                MaxBytesLength = context.MaxPictureSize,
                OverwriteIfExists = true,
                GenerateThumbnail = true,
                ThumbnailSize = new System.Drawing.SizeF(100, 100),
                KeepThumbnailAspectRatio = false
            };
        }

        /// <summary>
        /// Every picture in the set receives the same data object before the context stores the
        /// set's tags once.
        /// </summary>
        public void SetPictureSetData(IRPictureSetInfo pictureSet, PictureData data, IRPictureContextInfo context)
        {
            foreach (var picture in pictureSet.PictureSet)
            {
                picture.SetPictureData(data);
            }

            context.UpdatePictureSetTags(pictureSet);
        }

        public void SetPictureSetQuestionnaireLinks(IRPictureSetInfo pictureSet, IRPictureContextInfo context)
        {
            context.SavePictureSetQuestionnaireLinks(pictureSet);
        }

        /// <summary>
        /// Persists through the context before updating the in-memory set, so if saving throws the
        /// object keeps its previous result.
        /// </summary>
        public void SetPictureSetResult(IRPictureSetInfo pictureSet, IRPictureContextInfo context, PictureResult result = PictureResult.None)
        {
            context.SavePictureSetResult(pictureSet, result);
            pictureSet.SetResult(result);
        }

        /// <summary>
        /// Deletes a whole set and renumbers every later set down by one. Example: with
        /// CurrentCounter 4, deleting set 2 removes its files and JSON, then set 3's JSON,
        /// pictures, .pd files and thumbnails take index 2 and set 4's take index 3. The context's
        /// tags, links and results then shift, and the counter becomes 3.
        /// </summary>
        public void DeletePictureSet(IRPictureSetInfo pictureSet, IRPictureContextInfo context)
        {
            // Captured before the files are touched; Convert.ToByte throws if Number is 255.
            var i = Convert.ToByte(pictureSet.Number + 1);

            foreach (var picture in pictureSet.PictureSet)
            {
                var picFileName = picture.Path;
                var thumbnailFileName = picture.ThumbnailPath;

                FileHelper.SafeDelete(picFileName);
                FileHelper.SafeDelete(Path.ChangeExtension(picFileName, ".pd"));
                FileHelper.SafeDelete(thumbnailFileName);
                picture.SetFileInfo();
            }

            // The deleted set's JSON name becomes the first move target.
            var jsonFileName = context.GetJsonFileName(pictureSet.Number);
            FileHelper.SafeDelete(jsonFileName);
            pictureSet.ClearPictureSet();

            var picturesFolder = GetPicturesFolder();
            var thumbnailsFolder = GetPicturesFolder(true);

            // Thumbnails of later sets are looked up in this listing, which is read afresh on each
            // search.
            IEnumerable<FileInfo> thumbnailFiles = FileHelper.EnsureDirectoryExists(thumbnailsFolder)
                 ? (new DirectoryInfo(thumbnailsFolder)).EnumerateFiles(context.PictureSearchPattern, SearchOption.TopDirectoryOnly)
                 : new FileInfo[0];

            for (; i <= context.CurrentCounter; i++)
            {
                // ChangeFileIndex turns the current name into slot i's name; slot i's JSON moves
                // into the vacated name, which then serves as the target for slot i + 1.
                var nextJsonFileName = context.ChangeFileIndex(jsonFileName, i);
                FileHelper.SafeMove(nextJsonFileName, jsonFileName);
                jsonFileName = nextJsonFileName;

                string setSearchPattern = context.GetSetSearchPattern(i) ?? "";
                var pictureFiles = (new DirectoryInfo(picturesFolder)).EnumerateFiles(setSearchPattern, SearchOption.TopDirectoryOnly).OrderBy(f => f.Name);
                foreach (var file in pictureFiles)
                {
                    Log.Info("Found picture {0} (size {1})", file.Name, Utilities.FormatFileSize(file.Length));

                    // Each file is renamed in place to index i - 1, which is already free because
                    // that slot was deleted or moved in an earlier step.
                    FileHelper.SafeMove(file.FullName, context.ChangeFileIndex(file.FullName, Convert.ToByte(i - 1)));
                    // The .pd companion follows its picture to the same new base name.
                    FileHelper.SafeMove(Path.ChangeExtension(file.FullName, ".pd"), Path.ChangeExtension(context.ChangeFileIndex(file.FullName, Convert.ToByte(i - 1)), ".pd"));

                    // Matched by prefix on the file's old base name, so this lookup must happen
                    // before the thumbnail itself is renamed.
                    var thumbnailFileInfo = thumbnailFiles.FirstOrDefault(f => f.Name.StartsWith(Path.GetFileNameWithoutExtension(file.Name) ?? string.Empty));
                    if (thumbnailFileInfo != null)
                    {
                        Log.Info("Found a thumbnail for picture {0} (size {1})", file.Name, Utilities.FormatFileSize(thumbnailFileInfo.Length));
                        FileHelper.SafeMove(thumbnailFileInfo.FullName, context.ChangeFileIndex(thumbnailFileInfo.FullName, Convert.ToByte(i - 1)));
                    }
                }
            }

            // Context records are shifted only after every file is renamed, and the counter is
            // lowered last.
            context.UpdatePicturesTagsAfterDelete(pictureSet.Number);
            context.UpdatePictureSetQuestionnaireLinksAfterDelete(pictureSet.Number);
            context.UpdatePictureSetResultAfterDelete(pictureSet.Number);
            context.UpdateJsonResultAfterDelete(pictureSet.Number);
            context.UpdateCurrentCounter(Convert.ToByte(context.CurrentCounter - 1));
        }

        /// <summary>
        /// Passes the limit straight to the context, which owns the stored results.
        /// </summary>
        public void DeleteOverMaxPhotoNoPictureResults(IRPictureContextInfo context, byte maxPhotoNo)
        {
            context.DeleteOverMaxPhotoNoPictureResults(maxPhotoNo);
        }

        /// <summary>
        /// Writes the JSON into the Pictures documents folder, named after pictureFile with its
        /// extension replaced by .json (Path.ChangeExtension supplies the dot). File.CreateText
        /// overwrites an existing file.
        /// </summary>
        public void SavePictureJson(string pictureFile, string jsonContent)
        {
            var filePath = Path.ChangeExtension(Path.Combine(LocalSettings.GetDocumentsFolder("Pictures", false), pictureFile), "json");
            using (StreamWriter jsonFile = File.CreateText(filePath))
            {
                jsonFile.Write(jsonContent);
            }
        }
        #endregion

        #region Thumbnails

        /// <summary>
        /// Product thumbnails always use source type 0 and the product ID.
        /// </summary>
        public string GetThumbnailPath(IProductBO product)
        {
            return GetThumbnailPath(ThumbnailType.Product, 0, product.ID);
        }

        /// <summary>
        /// Reads the CustomerImages setting, where 0 disables customer thumbnails and yields null.
        /// Otherwise for 1234, 1234 % 10000000 / 10 gives attribute 123 and 1234 % 10 gives kind 4.
        /// The attribute's value on the customer is the source ID; kind 0 selects the address
        /// entity type and any other kind the customer entity type.
        /// </summary>
        public string GetThumbnailPath(Customer customer)
        {
            int customerImagesSetting = ApplicationContext.Current.GetSetting<int>("CustomerImages", false);
            if (customerImagesSetting == 0)
            {
                return null;
            }

            int attributeID = customerImagesSetting % 10000000 / 10;
            byte attributeKind = Convert.ToByte(customerImagesSetting % 10);
            int sourceID = customer.GetPropertyValue<int>(CustomAttributeInfo.GetName(attributeID));
            var customerAttributeType = attributeKind == 0
                ? (byte)EntityType.Address
                : (byte)EntityType.Customer;
            
            return GetThumbnailPath(ThumbnailType.Customer, customerAttributeType, sourceID);
        }

        /// <summary>
        /// Looks in the per-type thumbnails folder for any file of this type, source type and ID,
        /// whatever its date stamp; null when none exists.
        /// </summary>
        public string GetThumbnailPath(ThumbnailType thumbnailType, byte sourceType, int sourceID)
        {
            return GetThumbnailPath(GetThumbnailsFolder(thumbnailType), thumbnailType, sourceType, sourceID);
        }

        #endregion

        #region Misc
        /// <summary>
        /// Checks only the top level of the pictures folder for .jpg files and does not create the
        /// folder when it is missing.
        /// </summary>
        public bool HasPhotosToSend()
        {
            var picturesFolder = GetPicturesFolder();
            if (!Directory.Exists(picturesFolder))
            {
                return false;
            }

            return !Directory.EnumerateFiles(picturesFolder, "*.jpg").IsNullOrEmpty();
        }

        /// <summary>
        /// Thumbnails are cleared first, then the pictures folder itself.
        /// </summary>
        public void EmptyPicturesFolder()
        {
            var thumbnailsFolder = GetPicturesFolder(true);
            DeletePictures(thumbnailsFolder);

            var picturesFolder = GetPicturesFolder();
            DeletePictures(picturesFolder);
        }
        #endregion

        #endregion

        #region Internal helper

        /// <summary>
        /// Returns the first file in the Thumbs folder whose name starts with the picture's base
        /// name, whatever its extension, or null when none does.
        /// </summary>
        static string GetThumbnailPath(string picturePath)
        {
            var searchPattern = (Path.GetFileNameWithoutExtension(picturePath) ?? string.Empty) + "*";
            var fileNames = Directory.GetFiles(GetPicturesFolder(true), searchPattern);
            return fileNames.Length > 0 ? fileNames[0] : null;
        }

        /// <summary>
        /// The documents Pictures folder, or its Thumbs subfolder for thumbnails generated
        /// alongside captured pictures.
        /// </summary>
        internal static string GetPicturesFolder(bool forThumbnails = false)
        {
            var picturesFolder = LocalSettings.GetDocumentsFolder("Pictures");
            return forThumbnails
                ? Path.Combine(picturesFolder, "Thumbs")
                : picturesFolder;
        }

        /// <summary>
        /// Keeps only thumbnails whose name contains today's date as ddMMyyyy in braces, compared
        /// case-insensitively, and deletes every other file listed in the Thumbs folder.
        /// </summary>
        internal static void DeleteObsoleteThumbnails()
        {
            var thumbnailFolder = GetPicturesFolder(true);
            if (!FileHelper.EnsureDirectoryExists(thumbnailFolder)) return;

            var fileNames = FileHelper.GetFiles(thumbnailFolder).ToArray();
            if (fileNames.Length == 0) return;

            var datePattern = "{" + DateTime.Today.ToString("ddMMyyyy") + "}";
            foreach (var fileName in fileNames)
            {
                if (fileName.IndexOf(datePattern, StringComparison.OrdinalIgnoreCase) != -1) continue;
                FileHelper.SafeDelete(fileName);
            }
        }

        /// <summary>
        /// Deletes each file that FileHelper.GetFiles lists for the folder; a folder that cannot be
        /// ensured or is empty is left alone.
        /// </summary>
        internal void DeletePictures(string folder)
        {
            if (!FileHelper.EnsureDirectoryExists(folder)) return;
            var fileNames = FileHelper.GetFiles(folder).ToArray();
            if (fileNames.Length == 0) return;
            foreach (var fileName in fileNames)
            {
                FileHelper.SafeDelete(fileName);
            }
        }

        /// <summary>
        /// Same deletion as DeletePictures, fixed to the pictures folder and callable without an
        /// instance.
        /// </summary>
        internal static void DeletePicturesOnlyForDevUse()
        {
            var picturesFolder = GetPicturesFolder();
            if (!FileHelper.EnsureDirectoryExists(picturesFolder)) return;
            var fileNames = FileHelper.GetFiles(picturesFolder).ToArray();
            if (fileNames.Length == 0) return;
            foreach (var fileName in fileNames)
            {
                FileHelper.SafeDelete(fileName);
            }
        }

        /// <summary>
        /// Rebuilds product thumbnails, then customer thumbnails.
        /// </summary>
        internal static void UpdateThumbnails()
        {
            UpdateThumbnails(ThumbnailType.Product);
            UpdateThumbnails(ThumbnailType.Customer);
        }

        /// <summary>
        /// Synchronizes a per-type thumbnails folder with its _ProductThumbnails or
        /// _CustomerThumbnails table in one pass, like merging two sorted lists: sorted existing
        /// file names against rows ordered by SourceType then SourceID. Files sorting before a
        /// row's expected name are stale and deleted, an exact match is kept, and a missing name is
        /// written from the row's image.
        /// </summary>
        static void UpdateThumbnails(ThumbnailType thumbnailType)
        {
            new ExecutionWatcher(LogManager.GetLogger(typeof(PictureManager)));
            var thumbnailsFolder = GetThumbnailsFolder(thumbnailType, true);
            var obsoleteThumbnailFileNames =
                FileHelper.GetFiles(thumbnailsFolder)
                .Select(Path.GetFileName)
                .OrderBy(p => p)
                .ToList();
            // The sentinel sorts ordinally after every Product or Customer name, so the delete
            // loop always stops inside the list and never indexes past its end.
            obsoleteThumbnailFileNames.Add("ZZZ.ZZZ");

            // Images are copied in 16000-byte chunks through this reused buffer.
            byte[] data = new byte[16000];
            int updatedCount = 0;
            using (var reader = DataContext.Database.ExecuteReader(string.Format("SELECT [SourceID], [SourceType], [Image], [UpdateDate] FROM [_{0}Thumbnails] ORDER BY [SourceType], [SourceID]", thumbnailType)))
            {
                int counter = 0;
                while (reader.Read())
                {
                    int sourceID = reader.GetInt32(0);
                    byte sourceType = reader.GetByte(1);
                    // GetBytes with a null buffer returns the field length; NULL images count as
                    // length 0 and such rows are skipped, so a file named for that row is not kept
                    // and later goes as obsolete.
                    long imageLength = reader.IsDBNull(2) ? 0 : reader.GetBytes(2, 0, null, 0, 0);
                    DateTime updateDate = reader.GetDateTime(3);

                    // The name embeds the update date, so a changed row produces a new name and
                    // its older file is deleted as obsolete.
                    string fileName = GetThumbnailName(thumbnailType, sourceType, sourceID, updateDate);

                    if (imageLength > 0)
                    {
                        // Delete files in thumb dir
                        for (; string.Compare(obsoleteThumbnailFileNames[counter], fileName, StringComparison.Ordinal) < 0; counter++)
                        {
                            FileHelper.SafeDelete(Path.Combine(thumbnailsFolder, obsoleteThumbnailFileNames[counter]));
                        }
                        if (string.Compare(obsoleteThumbnailFileNames[counter], fileName, StringComparison.Ordinal) == 0)
                        {
                            counter++;
                        }
                        else
                        {
                            updatedCount ++;
                            using (var outStream = File.OpenWrite(Path.Combine(thumbnailsFolder, fileName)))
                            {
                                long bytesRead = 0;
                                // Reads until the full length is copied, writing only the count
                                // each chunk actually returned.
                                while (bytesRead < imageLength)
                                {
                                    long read = reader.GetBytes(2, bytesRead, data, 0, data.Length);
                                    outStream.Write(data, 0, (int)read);
                                    bytesRead += read;
                                }
                                outStream.Close();
                            }
                        }
                    }
                }

            // Last item in list is just a filler - get rid of it
            obsoleteThumbnailFileNames.RemoveAt(obsoleteThumbnailFileNames.Count - 1);
            // Delete remaining obsolete files
            for (; counter < obsoleteThumbnailFileNames.Count; counter ++)
            {
                // Files left after the last row matched no row and are removed; the sentinel was
                // dropped just before, so it is never passed to SafeDelete.
                FileHelper.SafeDelete(Path.Combine(thumbnailsFolder, obsoleteThumbnailFileNames[counter]));
            }
            }
        }

        /// <summary>
        /// Maps a type to Pictures/Products/Thumbs or Pictures/Customers/Thumbs; any other type
        /// leaves folder null, on which Path.Combine throws ArgumentNullException.
        /// </summary>
        static string GetThumbnailsFolder(ThumbnailType thumbnailType, bool ensureExists = false)
        {
            string folder = null;
            switch (thumbnailType)
            {
                case ThumbnailType.Product:
                    folder = ProductsFolder;
                    break;
                case ThumbnailType.Customer:
                    folder = "Customers";
                    break;
            }
            string path = Path.Combine(GetPicturesFolder(), folder, "Thumbs");
            if (ensureExists)
            {
                FileHelper.EnsureDirectoryExists(path);
            }
            return path;
        }

        static string GetThumbnailPath(string thumbnailsFolder, ThumbnailType thumbnailType, byte sourceType, int sourceID)
        {
            // Example: Product, source type 0 and ID 255 search for Product_00_000000ff_*.png.
            var fileNames = Directory.GetFiles(thumbnailsFolder, string.Format("{0}_{1:x2}_{2:x8}_*.png", thumbnailType, sourceType, sourceID));
            return fileNames.Length > 0 ? fileNames[0] : null;
        }

        /// <summary>
        /// Names are type, two-digit hex source type, eight-digit hex source ID and the update time
        /// as yyyyMMddHHmmss. The fixed-width hex keeps ordinal name order aligned with the query's
        /// SourceType, SourceID order for non-negative IDs, which the merge in UpdateThumbnails
        /// relies on.
        /// </summary>
        static string GetThumbnailName(ThumbnailType thumbnailType, byte sourceType, int sourceID, DateTime updateDate)
        {
            return string.Format("{0}_{1:x2}_{2:x8}_{3:yyyyMMddHHmmss}.png",
                thumbnailType, sourceType, sourceID, updateDate);
        }
        #endregion
    }
}
