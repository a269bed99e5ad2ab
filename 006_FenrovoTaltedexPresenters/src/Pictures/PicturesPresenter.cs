/*
 * Shows the pictures of the current picture context and lets the user take or upload a photo, open
 * a picture's details, delete it, or mail the taken pictures to the customer's contacts. Settings
 * read when the view starts loading decide what SaveDataAsync enforces: a visit note, a minimum
 * picture count, and an automatic mail. After the list loads, one row may be marked pending, and
 * the current visit decides which navigation actions are shown. A new photo is saved through the
 * picture manager, then the pending row and footer are updated before the details view opens.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Mailing;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    public class PicturesPresenter : ListPresenter<PictureInfo, PictureInfoRowItem, IPicturesView>
    {
        #region Private fields

        private readonly IPictureManager _pictureManager;
        private readonly IMediaService _mediaService;
        private readonly IMailService _mailService;

        /// <summary>
        /// These four are set from application settings in OnBeginLoadViewDataAsync, so
        /// IsDataChanged, SaveDataAsync and RefreshNavigationActions see their default values until
        /// that has run.
        /// </summary>
        private bool _mandatoryVisitNote;
        /// <summary>
        /// Above 0 it lets the send-mail action show when a visit exists; above 1 it also makes
        /// saving send the mail automatically and makes IsDataChanged report a change.
        /// </summary>
        private byte _mailFromPictures;
        private int _minPicturesPerVisit;
        private bool _uploadPictures;

        /// <summary>
        /// These names both create the actions in ConfigureView and look them up in
        /// PerformActionAsync and RefreshNavigationActions, so they must match.
        /// </summary>
        private const string NavigationActionVisitAgenda = "VisitAgenda";
        private const string NavigationActionSendMail = "SendMail";

        #endregion Private fields

        public PicturesPresenter(IPictureManager pictureManager,
            IMediaService mediaService,
            IMailService mailService)
        {
            _pictureManager = pictureManager;
            _mediaService = mediaService;
            _mailService = mailService;
        }

        public override void ConfigureView()
        {
            View.Title = Properties.Resources.CommonTexts_PicturePlural;
            View.NeedsSavingConfirmation = false;
            // Both actions start hidden and only become visible through RefreshNavigationActions.
            View.AddNavigationActions(new[]
            {
                new NavigationAction(NavigationActionVisitAgenda, Properties.Resources.NavigationAction_VisitAgenda) { Visible = false },
                new NavigationAction(NavigationActionSendMail, Properties.Resources.NavigationAction_SendEmail) { Visible = false },
            });
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionVisitAgenda:
                    {
                        using (var view = GetView<IAgendaView>())
                        {
                            view.CurrentVisit = ApplicationContext.Current.CurrentVisit;
                            await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Default);
                            // Visibility is refreshed after the agenda dialog returns, whichever
                            // button closed it.
                            RefreshNavigationActions();
                        }

                    }
                    break;
                case NavigationActionSendMail:
                    // A manual send passes auto as false, so the mail is composed even when no
                    // picture qualifies as an attachment.
                    SendMail();
                    break;
                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }

        protected override BusinessObjectCollection<PictureInfoRowItem> ProvideListItems()
        {
            // Each PictureInfo the manager returns for the view's context is wrapped in its own
            // row item.
            return CreateBusinessObjectCollection(
                _pictureManager.GetPictures(View.PictureContextInfo),
                x => new PictureInfoRowItem(x));
        }

        protected override BusinessObjectConnector<PictureInfo> CreateConnector()
        {
            throw new NotImplementedException();
        }

        public override void RebindData()
        {
            base.RebindData();
        }

        protected override string FormatFooter(long count)
        {
            // The count argument is not used; the text is filled with the context's CurrentCounter
            // and MaxCounter instead.
            return string.Format(Properties.Resources.Pictures_TotalTaken, View.PictureContextInfo.CurrentCounter, View.PictureContextInfo.MaxCounter);
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            // A pending row is chosen only when taking pictures is allowed, so otherwise this code
            // marks no row as pending and the navigation actions are not refreshed here.
            if (View.PictureContextInfo.AllowTakePicture)
            {
                UpdatePendingItem();
            }
            await base.OnEndLoadListDataAsync();
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            _mandatoryVisitNote = ApplicationContext.Current.GetSetting("AgendaIsMandatory", false);
            _minPicturesPerVisit = ApplicationContext.Current.GetSetting<int>("MinPicturesPerVisit", false);
            _mailFromPictures = ApplicationContext.Current.GetSetting<byte>("MailFromAgendaAndPictures", false);
            _uploadPictures = ApplicationContext.Current.GetSetting("UploadPictures", false);
            return base.OnBeginLoadViewDataAsync();
        }

        public override bool IsDataChanged()
        {
            // The result reflects whether SaveDataAsync has something to check or send, not
            // whether pictures were edited. In a visit context it is true if the note is
            // mandatory, a minimum is set, or auto-mail is on; in other contexts only auto-mail
            // counts. For example, MinPicturesPerVisit of 2 gives true with no edits.
            if (ApplicationContext.Current.CurrentVisit == null || View.PictureContextInfo == null)
                return false;
            if (!View.PictureContextInfo.AllowTakePicture)
                return false;
            if (View.PictureContextInfo is VisitPictureContextInfo)
                return _mandatoryVisitNote || _minPicturesPerVisit > 0 || _mailFromPictures > 1;
            return _mailFromPictures > 1;
        }

        public override async Task<bool> SaveDataAsync()
        {
            // Checks run in this order and the first failure shows a message and returns false, so
            // the mail below is never sent. For example, a minimum of 3 with CurrentCounter 2
            // stops here with a message naming 3.
            if (_mandatoryVisitNote && View.PictureContextInfo is VisitPictureContextInfo && string.IsNullOrEmpty(ApplicationContext.Current.CurrentVisit.Agenda))
            {
                await View.ShowInfoAsync(Properties.Resources.Visit_MandatoryNote);
                return false;
            }
            if (_minPicturesPerVisit > 0 && View.PictureContextInfo is VisitPictureContextInfo && View.PictureContextInfo.CurrentCounter < _minPicturesPerVisit)
            {
                await View.ShowInfoAsync(string.Format(Properties.Resources.Pictures_MinimumMandatoryPictures, _minPicturesPerVisit));
                return false;
            }
            if (_mailFromPictures > 1)
            {
                // The automatic mail may still send nothing, because SendMail(true) returns early
                // when no picture qualifies as an attachment.
                SendMail(true);
            }
            return true;
        }

        #region Commands

        public RelayCommand<PictureInfoRowItem> DeletePictureCommand
        {
            // A new command is built on every read of the property; it simply awaits the matching
            // async action.
            get { return new RelayCommand<PictureInfoRowItem>(async item => await DeletePictureAsync(item)); }
        }

        public RelayCommand<PictureInfoRowItem> UploadPictureCommand
        {
            get { return new RelayCommand<PictureInfoRowItem>(async item => await UploadPictureAsync(item)); }
        }

        public bool AllowPictureUpload => _uploadPictures;

        #endregion Commands

        #region Other Members
        private void UpdatePendingItem()
        {
            // The pending row is the first one whose picture is neither synchronized nor has a
            // file; if none matches, pending is null and the loop clears InPending on every row.
            var pending = Items
                .Where(x => !x.BusinessObject.IsSynchronized)
                .FirstOrDefault(x => !x.BusinessObject.IsFileAvailable);

            foreach (var item in Items)
            {
                item.InPending = item.Equals(pending);
            }

            RefreshNavigationActions();
        }

        /// <summary>
        /// The detail view shares the list's context; only when it reports Yes is the row given the
        /// edited business object and refetched, otherwise the row is left as it was.
        /// </summary>
        private async Task ShowPictureDetails(PictureInfoRowItem pictureItem, bool autoDisplayInfo)
        {
            using (var view = GetView<IEditPictureView>())
            {
                view.PictureContextInfo = View.PictureContextInfo;
                view.PictureItem = pictureItem;
                view.AutoDisplayInfo = autoDisplayInfo;
                await View.DisplayPresentationViewAsync(view);
                if (view.SavingResult == ViewResult.Yes)
                {
                    pictureItem.BusinessObject = view.PictureItem.BusinessObject;
                    pictureItem.Refetch();
                }
            }
        }

        private void SendMail(bool auto = false)
        {
            // In automatic mode nothing is sent when every row is pending or unavailable.
            if (auto && !Items.Any(item => !item.InPending && !item.IsUnavailable))
            {
                return;
            }
            // Recipients are the customer's contacts with a non-empty email, and the body is the
            // current visit's agenda, so a current visit must exist, as the send-mail action's
            // visibility requires.
            var recipients = View.PictureContextInfo.Customer.Contacts.Where(contact => !string.IsNullOrEmpty(contact.Email)).Select(contact => contact.Email).ToArray();
            var info = new MailInfo()
            {
                Recipients = recipients,
                Subject = Properties.Resources.CommonTexts_PicturePlural + @" " + View.PictureContextInfo.Customer.Name,
                Body = ApplicationContext.Current.CurrentVisit.Agenda,
                Attachment = Items
                    .Where(item => !item.InPending && !item.IsUnavailable)
                    .Select(pict => pict.BusinessObject.Path)
                    .ToList()
            };
            _mailService.SendMail(info, View, true);
        }

        private void RefreshNavigationActions()
        {
            View.SuppressNavigationActionsChangeNotifications = true;
            // Send-mail needs both a current visit and _mailFromPictures above 0, while the agenda
            // action needs only a current visit.
            View.GetNavigationAction(NavigationActionSendMail).Visible = ApplicationContext.Current.CurrentVisit != null && _mailFromPictures > 0;
            View.GetNavigationAction(NavigationActionVisitAgenda).Visible = ApplicationContext.Current.CurrentVisit != null;
            View.SuppressNavigationActionsChangeNotifications = false;
        }
        #endregion Other Members

        #region Actions

        public async Task HandlePictureAsync(PictureInfoRowItem pictureItem)
        {
            // Unavailable rows ignore taps.
            if (pictureItem.IsUnavailable) return;

            // A pending row opens the camera; any other row opens its details only if its file
            // exists, and otherwise nothing happens.
            if (pictureItem.InPending && View.PictureContextInfo.AllowTakePicture)
            {
                try
                {
                    var so = _pictureManager.GetStorageOptions(pictureItem.BusinessObject, View.PictureContextInfo);
                    var media = await _mediaService.TakePhotoAsync(so);
                    // A null result means no photo came back; it is only logged and nothing is
                    // saved.
                    if (media != null)
                    {
                        Log.Info("Picture was saved at {0}", media.Path);

                        // Saving comes first so the row has its file; UpdatePendingItem then moves
                        // the pending mark to the next qualifying row, and the footer picks up the
                        // new counter before the details open with AutoDisplayInfo set.
                        pictureItem.BusinessObject = _pictureManager.SavePicture(pictureItem.BusinessObject, media, View.PictureContextInfo);
                        UpdatePendingItem();
                        UpdateFooter();
                        await ShowPictureDetails(pictureItem, true);
                    }
                    else
                    {
                        Log.Info("No picture was made");
                    }
                }
                catch (MediaPermissionException)
                {
                    await View.ShowErrorAsync("Cannot get camera permission");
                }
            }
            else if (pictureItem.BusinessObject.IsFileAvailable)
            {
                await ShowPictureDetails(pictureItem, false);
            }
        }

        public async Task DeletePictureAsync(PictureInfoRowItem pictureItem)
        {
            // Deletion happens only on a Yes answer.
            if ((await View.ShowYesNoQuestionAsync(Properties.Resources.Pictures_DeletePictureConfirmation))
                == ViewResult.Yes)
            {
                _pictureManager.DeletePicture(pictureItem.BusinessObject, View.PictureContextInfo);
                // The whole list is reloaded, so OnEndLoadListDataAsync chooses the pending row
                // again.
                await LoadListDataAsync();
            }
        }

        public async Task UploadPictureAsync(PictureInfoRowItem pictureItem)
        {
            if (pictureItem.IsUnavailable) return;

            // Unlike taking a photo, uploading works on any available row, replacing an existing
            // picture as well as filling the pending one.
            if (View.PictureContextInfo.AllowTakePicture)
            {
                try
                {
                    var so = _pictureManager.GetStorageOptions(pictureItem.BusinessObject, View.PictureContextInfo);
                    var media = await _mediaService.UploadPhotoAsync(so);
                    if (media != null)
                    {
                        Log.Info("Picture was saved at {0}", media.Path);

                        // The flag is read before SavePicture replaces the business object, and
                        // only a row that was pending moves the pending mark and refreshes the
                        // footer.
                        var pending = pictureItem.InPending;
                        pictureItem.BusinessObject = _pictureManager.SavePicture(pictureItem.BusinessObject, media, View.PictureContextInfo);
                        if (pending)
                        {
                            UpdatePendingItem();
                            UpdateFooter();
                        }
                        await ShowPictureDetails(pictureItem, true);
                    }
                    else
                    {
                        Log.Info("No picture was made");
                    }
                }
                catch (MediaPermissionException)
                {
                    await View.ShowErrorAsync("Cannot get camera permission");
                }
            }
        }
        #endregion Actions
    }
}
