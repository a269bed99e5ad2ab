/*
 * Lets the user view, annotate, retake, upload or download a single picture stored directly on the
 * item's business object, keeping an editable copy of its PictureData until the presenter is
 * saved. ConfigureView registers four navigation actions, OnBeginLoadViewDataAsync sets their
 * visibility from PictureContextInfo, and OnLoadDataAsync takes the working copy that the info
 * dialog may replace. Retake and upload pass the new media to the picture manager and assign the
 * business object it returns back to the item, then redraw and reopen the info dialog.
 * SaveDataAsync writes the copy back through SetPictureData only when it differs from the business
 * object's data.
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
   public class EditPicturePresenter : ViewPresenter<IEditPictureView>
   {
      #region Fields

      readonly IPictureManager _pictureManager;
      readonly IMediaService _mediaService;
      readonly IDownloadService _downloadService;

      /// <summary>
      /// Editable copy of the business object's PictureData; the info dialog replaces it only when
      /// it returns ViewResult.Yes.
      /// </summary>
      PictureData _pictureData;
      /// <summary>
      /// Marks that a retake or upload replaced the picture since the last load, which makes
      /// IsDataChanged true on its own.
      /// </summary>
      bool _isRetaken;

      public const string NavigationActionPictureInfo = "PictureInfo";
      public const string NavigationActionRetakePicture = "RetakePicture";
      public const string NavigationActionUploadPicture = "UploadPicture";
      public const string NavigationActionPictureDownload = "PictureDownload";

      #endregion

      #region Constructors

      public EditPicturePresenter(IPictureManager pictureManager, IMediaService mediaService, IDownloadService downloadService)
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
         // The title is always the generic picture text, whatever the item is named.
         View.Title = Resources.CommonTexts_Picture;
         View.NeedsSavingConfirmation = false;
         View.SuppressNavigationActionsChangeNotifications = true;

         View.GetNavigationAction(NavigationActionPictureInfo).Visible = View.PictureContextInfo?.AllowPictureInfo == true;
         // Unlike the picture-set variant, retaking does not depend on any result state;
         // AllowTakePicture alone decides, and a null context hides it.
         View.GetNavigationAction(NavigationActionRetakePicture).Visible = View.PictureContextInfo?.AllowTakePicture == true;
         // Upload also needs the "UploadPictures" setting, which is false when it has not been
         // set.
         View.GetNavigationAction(NavigationActionUploadPicture).Visible = View.PictureContextInfo?.AllowTakePicture == true && ApplicationContext.Current.GetSetting("UploadPictures", false);
         // Download is the only action shown when there is no context, and it is hidden whenever a
         // context exists.
         View.GetNavigationAction(NavigationActionPictureDownload).Visible = View.PictureContextInfo == null;

         View.SuppressNavigationActionsChangeNotifications = false;

         return Task.CompletedTask;
      }

      protected override Task OnLoadDataAsync()
      {
         _isRetaken = false;
         // Reads Data from BusinessObject without a null check, so the business object must
         // already be assigned before loading.
         _pictureData = new PictureData(View.PictureItem.BusinessObject.Data);
         View.LoadImage();

         return Task.CompletedTask;
      }

      protected override async Task OnEndLoadViewDataAsync()
      {
         // Shows the info dialog automatically after load when the view requests it and the
         // context permits it.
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
         // Also true after a retake or upload, even if the metadata copy equals the stored data.
         return IsPictureDataChanged || _isRetaken;
      }

      public override Task<bool> SaveDataAsync()
      {
         // Only metadata edits are written here; retaken media was already given to SavePicture
         // when the action ran.
         if (IsPictureDataChanged)
         {
            _pictureManager.SetPictureData(View.PictureItem.BusinessObject, _pictureData, View.PictureContextInfo);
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
                     // Updating in the dialog follows the same permission as retaking.
                     pictureInfoView.AllowUpdate = View.PictureContextInfo?.AllowTakePicture == true;
                     pictureInfoView.AllowComment = View.PictureContextInfo?.AllowPictureComment == true;
                     pictureInfoView.AvailableTags = View.PictureContextInfo?.AvailablePictureTags;
                     pictureInfoView.PictureData = _pictureData;

                     await View.DisplayPresentationViewAsync(pictureInfoView);

                     // Any result other than Yes discards the dialog's edits.
                     if (pictureInfoView.SavingResult == ViewResult.Yes)
                     {
                        _pictureData = pictureInfoView.PictureData;
                     }
                  }
               }
               break;

            case NavigationActionRetakePicture:
               {
                  // Storage options come from the whole business object rather than from a file
                  // name.
                  var options = _pictureManager.GetStorageOptions(View.PictureItem.BusinessObject, View.PictureContextInfo);
                  var mediaFile = await _mediaService.TakePhotoAsync(options);

                  if (mediaFile != null)
                  {
                     _isRetaken = true;
                     // SavePicture returns a business object that replaces the item's; later
                     // checks of IsPictureDataChanged compare the working copy with this new
                     // object's Data.
                     View.PictureItem.BusinessObject = _pictureManager.SavePicture(View.PictureItem.BusinessObject, mediaFile, View.PictureContextInfo);
                     View.LoadImage();

                     // Reopens the info dialog for the new photo; the recursive call checks
                     // AllowPictureInfo again.
                     if (View.PictureContextInfo?.AllowPictureInfo == true)
                     {
                        await PerformActionAsync(View.GetNavigationAction(NavigationActionPictureInfo));
                     }
                  }
               }
               break;

            case NavigationActionUploadPicture:
            {
               var options = _pictureManager.GetStorageOptions(View.PictureItem.BusinessObject, View.PictureContextInfo);
               // Same flow as retaking, with the media coming from UploadPhotoAsync; a null result
               // changes nothing.
               var mediaFile = await _mediaService.UploadPhotoAsync(options);

               if (mediaFile != null)
               {
                     _isRetaken = true;
                     View.PictureItem.BusinessObject = _pictureManager.SavePicture(View.PictureItem.BusinessObject, mediaFile, View.PictureContextInfo);
                     View.LoadImage();

                     if (View.PictureContextInfo?.AllowPictureInfo == true)
                     {
                        await PerformActionAsync(View.GetNavigationAction(NavigationActionPictureInfo));
                        }
                     }
               }
               break;

            case NavigationActionPictureDownload:
               var url = View.PictureItem.BusinessObject.Url;

               if (!String.IsNullOrEmpty(url))
               {
                  // If the download fails with an exception, the overlay is still hidden in the
                  // finally block.
                  View.ShowOverlayView(Resources.Pictures_DownloadingImage);

                  try
                  {
                     var data = await _downloadService.DownloadDataAsync(url);

                     if (!data.IsNullOrEmpty())
                     {
                        // Stored with the view's StorageOptions; _isRetaken is not set, so a
                        // download alone does not register as a change.
                        View.PictureItem.BusinessObject = _pictureManager.SavePicture(View.PictureItem.BusinessObject, data, View.StorageOptions);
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
            // object.Equals treats the same reference or two nulls as equal and otherwise uses
            // PictureData's Equals.
            return !Equals(_pictureData, View.PictureItem.BusinessObject.Data);
         }
      }

      #endregion
   }
}
