/*
 * Lets the user view, annotate, retake, upload or download one picture that belongs to a picture
 * set (the item's SinglePictureInfo), keeping an editable copy of its PictureData until the
 * presenter is saved. ConfigureView registers four navigation actions, OnBeginLoadViewDataAsync
 * decides which are visible from PictureContextInfo, and OnLoadDataAsync takes the working copy
 * that the info dialog later replaces. PerformActionAsync routes each action by name; retake and
 * upload hand the new media to the picture manager, swap it into the business object, and then
 * reopen the info dialog. IsDataChanged and SaveDataAsync compare the working copy with the stored
 * data, and only a difference is written back.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.IO;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
   public class EditIRPicturePresenter : ViewPresenter<IEditIRPictureView>
   {
      #region Fields

      readonly IPictureManager _pictureManager;
      readonly IMediaService _mediaService;
      readonly IDownloadService _downloadService;

      /// <summary>
      /// Working copy of the picture's metadata, created in OnLoadDataAsync and replaced only when
      /// the info dialog closes with ViewResult.Yes; SaveDataAsync persists it.
      /// </summary>
      PictureData _pictureData;
      /// <summary>
      /// Set by a successful retake or upload and cleared on every load, so IsDataChanged reports
      /// true even when the metadata copy still equals the stored data.
      /// </summary>
      bool _isRetaken;

      /// <summary>
      /// These names are both the keys registered in ConfigureView and the case labels in
      /// PerformActionAsync, so any rename has to keep the two in step.
      /// </summary>
      public const string NavigationActionPictureInfo = "PictureInfo";
      public const string NavigationActionRetakePicture = "RetakePicture";
      public const string NavigationActionUploadPicture = "UploadPicture";
      public const string NavigationActionPictureDownload = "PictureDownload";

      #endregion

      #region Constructors

      public EditIRPicturePresenter(IPictureManager pictureManager, IMediaService mediaService, IDownloadService downloadService)
      {
         _pictureManager = pictureManager;
         _mediaService = mediaService;
         _downloadService = downloadService;
      }

      #endregion

      #region Methods

      public override void ConfigureView()
      {
         View.AddNavigationActions(new[]
         {
            new NavigationAction(NavigationActionPictureInfo, null, null, "ActionInfo")
            {
               AlwaysShown = true
            },
            new NavigationAction(NavigationActionRetakePicture, Resources.Pictures_RetakePicture, null, "ActionTakePicture")
            {
               AlwaysShown = false
            },
            new NavigationAction(NavigationActionUploadPicture, Resources.Pictures_UploadPicture, null, "ActionShowImageLink")
            {
               AlwaysShown = false
            },
            new NavigationAction(NavigationActionPictureDownload, null, null, "ActionDownload")
            {
               AlwaysShown = true
            }
         });
      }

      protected override Task OnBeginLoadViewDataAsync()
      {
         View.Title = View.PictureItem.Name;
         View.NeedsSavingConfirmation = false;
         // Change notifications stay off while the four Visible flags are set and are switched
         // back on once all of them are assigned.
         View.SuppressNavigationActionsChangeNotifications = true;

         // A null PictureContextInfo makes every '?.Allow... == true' test false, which hides
         // info, retake and upload.
         View.GetNavigationAction(NavigationActionPictureInfo).Visible = View.PictureContextInfo?.AllowPictureInfo == true;
         // Retaking is offered only while the picture set's Result is still PictureResult.None;
         // once a result exists, the picture can no longer be replaced from here.
         View.GetNavigationAction(NavigationActionRetakePicture).Visible = View.PictureContextInfo?.AllowTakePicture == true && View.PictureItem.BusinessObject.Result == PictureResult.None;
         // Upload needs the same conditions as retake plus the "UploadPictures" setting, which
         // defaults to false; with AllowTakePicture true, the setting off and Result None, retake
         // is shown and upload is hidden.
         View.GetNavigationAction(NavigationActionUploadPicture).Visible = View.PictureContextInfo?.AllowTakePicture == true && ApplicationContext.Current.GetSetting("UploadPictures", false) && View.PictureItem.BusinessObject.Result == PictureResult.None;
         // Download is shown exactly when there is no picture context, which is also the only case
         // in which the three actions above are all hidden.
         View.GetNavigationAction(NavigationActionPictureDownload).Visible = View.PictureContextInfo == null;

         View.SuppressNavigationActionsChangeNotifications = false;

         return Task.CompletedTask;
      }

      protected override Task OnLoadDataAsync()
      {
         _isRetaken = false;
         // A null SinglePictureInfo passes null into the PictureData constructor instead of
         // throwing here.
         _pictureData = new PictureData(View.PictureItem.SinglePictureInfo?.Data);
         View.LoadImage();

         return Task.CompletedTask;
      }

      protected override async Task OnEndLoadViewDataAsync()
      {
         // Opens the info dialog automatically once loading ends, but only when the context allows
         // picture info.
         if (View.AutoDisplayInfo)
         {
            if (View.PictureContextInfo?.AllowPictureInfo == true)
            {
               await PerformActionAsync(View.GetNavigationAction(NavigationActionPictureInfo));
            }
         }
      }

      public override void RebindData()
      {
         View.LoadImage();
      }

      public override bool IsDataChanged()
      {
         return IsPictureDataChanged || _isRetaken;
      }

      public override Task<bool> SaveDataAsync()
      {
         // A retake or upload alone does not reach this branch; SavePicture already received the
         // new media when the action ran.
         if (IsPictureDataChanged)
         {
            _pictureManager.SetPictureSetData(View.PictureItem.BusinessObject, _pictureData, View.PictureContextInfo);
         }

         return Task.FromResult(true);
      }

      public override async Task PerformActionAsync(NavigationAction action)
      {
         switch (action.Name)
         {
            case NavigationActionPictureInfo:
               if (View.PictureContextInfo?.AllowPictureInfo == true)
               {
                  using (var pictureInfoView = GetView<IPictureInfoView>())
                  {
                     // Edits in the dialog follow the same rule as retaking: they need
                     // AllowTakePicture and a Result of PictureResult.None.
                     pictureInfoView.AllowUpdate = View.PictureContextInfo?.AllowTakePicture == true && View.PictureItem.BusinessObject.Result == PictureResult.None;
                     pictureInfoView.AllowComment = View.PictureContextInfo?.AllowPictureComment == true;
                     pictureInfoView.AvailableTags = View.PictureContextInfo?.AvailablePictureTags;
                     pictureInfoView.PictureData = _pictureData;

                     await View.DisplayPresentationViewAsync(pictureInfoView);

                     // Any other result throws away the dialog's edits, and the earlier working
                     // copy stays in place.
                     if (pictureInfoView.SavingResult == ViewResult.Yes)
                     {
                        _pictureData = pictureInfoView.PictureData;
                     }
                  }
               }
               break;

            case NavigationActionRetakePicture:
               {
                  // Storage options are derived from the current file name, so the new photo is
                  // stored according to the existing picture's entry.
                  var options = _pictureManager.GetStorageOptions(View.PictureItem.SinglePictureInfo.FileName, View.PictureContextInfo);
                  var mediaFile = await _mediaService.TakePhotoAsync(options);

                  // A null media file, such as a cancelled capture, leaves the picture, the flag
                  // and the view unchanged.
                  if (mediaFile != null)
                  {
                     _isRetaken = true;
                     // The new picture info that SavePicture returns, built using the item's
                     // Number, is swapped into the picture set before the image is redrawn.
                     View.PictureItem.BusinessObject.ReplacePicture(_pictureManager.SavePicture(View.PictureItem.SinglePictureInfo, mediaFile, View.PictureContextInfo, View.PictureItem.Number));
                     View.LoadImage();

                     // The recursive call reopens the info dialog so the user can describe the new
                     // photo; it re-checks AllowPictureInfo itself.
                     if (View.PictureContextInfo?.AllowPictureInfo == true)
                     {
                        await PerformActionAsync(View.GetNavigationAction(NavigationActionPictureInfo));
                     }
                  }
               }
               break;

            case NavigationActionUploadPicture:
               {
                  var options = _pictureManager.GetStorageOptions(View.PictureItem.SinglePictureInfo.FileName, View.PictureContextInfo);
                  // Identical to the retake branch except that the media comes from
                  // UploadPhotoAsync instead of the camera.
                  var mediaFile = await _mediaService.UploadPhotoAsync(options);

                  if (mediaFile != null)
                  {
                     _isRetaken = true;
                     View.PictureItem.BusinessObject.ReplacePicture(_pictureManager.SavePicture(View.PictureItem.SinglePictureInfo, mediaFile, View.PictureContextInfo, View.PictureItem.Number));
                     View.LoadImage();

                     if (View.PictureContextInfo?.AllowPictureInfo == true)
                     {
                        await PerformActionAsync(View.GetNavigationAction(NavigationActionPictureInfo));
                     }
                  }
               }
               break;

            case NavigationActionPictureDownload:
               var url = View.PictureItem.SinglePictureInfo.Url;

               if (!String.IsNullOrEmpty(url))
               {
                  // The overlay is hidden even when the download returns nothing or throws.
                  View.ShowOverlayView(Resources.Pictures_DownloadingImage);

                  try
                  {
                     var data = await _downloadService.DownloadDataAsync(url);

                     if (!data.IsNullOrEmpty())
                     {
                        // This SavePicture overload takes the view's StorageOptions rather than
                        // the context, and _isRetaken is left unset, so a download by itself does
                        // not mark the presenter as changed.
                        View.PictureItem.BusinessObject.ReplacePicture(_pictureManager.SavePicture(View.PictureItem.SinglePictureInfo, data, View.StorageOptions));
                        View.LoadImage();
                     }
                  }
                  finally
                  {
                     await View.HideOverlayViewAsync();
                  }
               }
               break;

            default:
               await base.PerformActionAsync(action);
               break;
         }
      }

      #endregion
      
      #region Properties

      bool IsPictureDataChanged
      {
         get
         {
            // object.Equals returns true for the same reference or for two nulls and otherwise
            // defers to PictureData's own Equals, which decides what counts as a change.
            return !Equals(_pictureData, View.PictureItem.SinglePictureInfo?.Data);
         }
      }

      #endregion
   }
}
