/*
 * Edits a synchronization profile (user name, password, server name and a growing list of server
 * URL fields) as the view driven by SyncProfilesPresenter. The presenter pushes data in through
 * ShowProfileInfo and UpdateEditMode, and reads the user's edits back through EditedSyncProfile
 * and EditedSyncServer. The button panel and the profile popup turn user actions into presenter
 * calls. Password edits are tracked separately, so the stored hashes are kept unless the password
 * text actually changes. URL fields beyond the first are created on demand, then only hidden and
 * reused, and ArrangeUrls lets the user reorder them in a dialog.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Synchronization;

using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Synchronization
{
    public class SyncProfilesFragment : BaseFragment<SyncProfilesPresenter>, ISyncProfilesView
    {
        public bool SingleProfile { get; set; }
        public bool ActivateAddMode { get; set; }

        public SyncProfileInfo EditedSyncProfile
        {
            get
            {
                // If the password was edited since the last ShowProfileInfo, the stored hash is
                // replaced by CryptEngine.GetMD5Hash of the trimmed new text and
                // Encrypted2Password is blanked. Otherwise both previously loaded values are
                // returned. Password itself is always the fixed mask, never the typed text.
                if (_passwordChanged != null)
                    return new SyncProfileInfo
                    {
                        UserName = _itemUser.Text,
                        Password = "********",
                        EncryptedPassword = CryptEngine.GetMD5Hash(_passwordChanged),
                        Encrypted2Password = string.Empty,
                        SyncServerName = _itemServerName.Text
                    };

                else
                    return new SyncProfileInfo
                    {
                        UserName = _itemUser.Text,
                        Password = "********",
                        EncryptedPassword = _prevEncryptedPassword,
                        Encrypted2Password = _prevEncrypted2Password,
                        SyncServerName = _itemServerName.Text
                    };
            }
        }

        public SyncServerInfo EditedSyncServer
        {
            get
            {
                // Reads every URL field, hidden ones included, and drops empty texts. Hidden
                // fields are emptied when they are hidden, so the result is the visible non-empty
                // URLs in field order.
                return new SyncServerInfo(_itemServerName.Text)
                {
                    Urls = (from p in _itemsServerUrl select p.Text)
                    .Where(p => !string.IsNullOrEmpty(p))
                    .ToList()
                };
            }
        }

        public int CountUrlFields
        {
            // Counts visible fields, which can include empty ones that EditedSyncServer leaves
            // out.
            get { return _itemsServerUrl.Count(p => p.Visible); }
        }

        private DetailView _detailView;

        private DetailLabelItem _itemCurrentProfile;
        private DetailTextItem _itemUser;
        private DetailTextItem _itemPassword;
        private DetailTextItem _itemServerName;
        private DetailTextItem _itemServerUrl;

        /// <summary>
        /// Null until the password text changes after ShowProfileInfo, then it holds the trimmed
        /// new text.
        /// </summary>
        private string _passwordChanged;
        private string _prevEncryptedPassword;
        private string _prevEncrypted2Password;
        /// <summary>
        /// URL fields in display order. Index 0 is always the layout's own URL field, and this
        /// class never hides it.
        /// </summary>
        List<DetailTextItem> _itemsServerUrl;

        private ButtonsPanel _buttonsPanel;

        private Android.Widget.PopupMenu _profilesPopupMenu;

        private ArrangeUrlsAdapter _arrangeUrlsAdapter;

        protected override int FragmentLayoutId
        {
            get { return Resource.Layout.fragment_SyncProfiles; }
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // The keys match those written by SyncProfilesActivity.CreateFragmentArguments; a
            // missing key reads as false.
            SingleProfile = args.GetBoolean("SingleProfile", false);
            ActivateAddMode = args.GetBoolean("ActivateAddMode", false);
        }

        protected override void InitializeWidgets(View view)
        {
            _detailView = view.FindViewById<DetailView>(Resource.Id.detView_SyncProfiles);
            _buttonsPanel = view.FindViewById<ButtonsPanel>(Resource.Id.buttonsPanel_Editor);

            _buttonsPanel.PositiveButtonClick += OnPositiveButtonClick;
            _buttonsPanel.NegativeButtonClick += OnNegativeButtonClick;

            _itemCurrentProfile = (DetailLabelItem)_detailView.Items["_itemCurrentProfile"];
            _itemCurrentProfile.Click += OnCurrentProfileClick;

            _itemUser = (DetailTextItem)_detailView.Items["_itemUser"];
            _itemPassword = (DetailTextItem)_detailView.Items["_itemPassword"];
            _itemServerName = (DetailTextItem)_detailView.Items["_itemServerName"];
            _itemServerUrl = (DetailTextItem)_detailView.Items["_itemServerUrl"];
            _itemPassword.PropertyChanged += OnItemPassword_PropertyChanged;
            // Further URL fields are appended by AddNewUrlField.
            _itemsServerUrl = new List<DetailTextItem>();
            _itemsServerUrl.Add(_itemServerUrl);
        }

        public override void OnDestroyView()
        {
            // Handlers are detached before the views are disposed, so the views no longer hold
            // references back to this fragment.
            if (_itemPassword != null)
                _itemPassword.PropertyChanged -= OnItemPassword_PropertyChanged;
            if (_itemCurrentProfile != null)
                _itemCurrentProfile.Click -= OnCurrentProfileClick;
            if(_profilesPopupMenu != null)
            {
                _profilesPopupMenu.MenuItemClick -= OnProfilesMenuItemClick;
                DisposeHelper.DisposeAndNullify(ref _profilesPopupMenu);
            }
            DisposeHelper.DisposeAndNullify(ref _detailView);
            if(_buttonsPanel != null)
            {
                _buttonsPanel.PositiveButtonClick -= OnPositiveButtonClick;
                _buttonsPanel.NegativeButtonClick -= OnNegativeButtonClick;
                DisposeHelper.DisposeAndNullify(ref _buttonsPanel);
            }
            base.OnDestroyView();
        }

        public override void EndEditing()
        {
            base.EndEditing();
            _detailView.EndEditing();
        }

        public override async void OnResume()
        {
            base.OnResume();
            await Presenter.TryLoadImportedSettings();
        }

        private async void OnNegativeButtonClick(object sender, EventArgs e)
        {
            await Presenter.CancelEditAsync();
        }

        private async void OnPositiveButtonClick(object sender, EventArgs e)
        {
            // Editing in the detail view is ended before the presenter is asked to commit.
            EndEditing();
            await Presenter.CommitEditAsync();
        }

        private async void OnCurrentProfileClick(object sender, DetailItemEventArgs e)
        {
            if (!Presenter.AllowChangeProfile)
                return;

            // The popup is built once. Its menu item ids are indices into
            // LocalSettings.Instance.SyncProfiles, which OnProfilesMenuItemClick relies on.
            if(_profilesPopupMenu == null)
            {
                _profilesPopupMenu = new Android.Widget.PopupMenu(this.Activity, ((DetailLabelItemView)_itemCurrentProfile.ItemView).TextViewWidget);
                for (int i = 0; i < LocalSettings.Instance.SyncProfiles.Count; i++)
                {
                    var syncProfile = LocalSettings.Instance.SyncProfiles[i];
                    _profilesPopupMenu.Menu.Add(0, i, i, syncProfile.Name).SetCheckable(true).SetChecked(syncProfile.Name == LocalSettings.Instance.CurrentSyncProfile);
                }
                _profilesPopupMenu.MenuItemClick += OnProfilesMenuItemClick;
                // Group 0 is made exclusively checkable, so at most one profile shows as checked.
                _profilesPopupMenu.Menu.SetGroupCheckable(0, true, true);
            }

            // Check marks are refreshed on every open because the current profile may have changed
            // since the popup was built.
            for (int i = 0; i < LocalSettings.Instance.SyncProfiles.Count; i++)
                _profilesPopupMenu.Menu.FindItem(i)?.SetChecked(LocalSettings.Instance.SyncProfiles[i].Name == LocalSettings.Instance.CurrentSyncProfile);

            _profilesPopupMenu.Show();
            await ShowNotificationAsync("Current profile click");
        }

        private async void OnProfilesMenuItemClick(object sender, Android.Widget.PopupMenu.MenuItemClickEventArgs e)
        {
            // Choosing the already checked profile, which is the current one, does nothing.
            if (!e.Item.IsChecked)
            {
                SyncProfileInfo syncProfile = LocalSettings.Instance.SyncProfiles[e.Item.ItemId];
                await Presenter.SetCurrentProfileAsync(syncProfile);
            }
        }

        private void OnItemPassword_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // nameof yields "Text", so only changes to the text itself are tracked; null text
            // stays null.
            if (e.PropertyName == nameof(_itemPassword.Text))
                _passwordChanged = _itemPassword.Text?.Trim();
        }

        public void ShowProfileInfo(SyncProfileInfo syncProfile, SyncServerInfo syncServer)
        {
            // Either argument may be null, but when both are given the profile's SyncServerName
            // must equal the server's Name.
            if (syncProfile != null && syncServer != null && syncProfile.SyncServerName != syncServer.Name)
                throw new Fenrovo.CompactFramework.BugCheckException("Profile sync server name should match provided syncServer name.");

            _itemCurrentProfile.Text = syncProfile?.Name ?? Properties.Resources.SyncProfilesView_NoProfile;
            _itemUser.Text = syncProfile?.UserName;
            _itemPassword.Text = syncProfile?.Password;
            _itemServerName.Text = syncServer?.Name;

            // Resets change tracking, so EditedSyncProfile returns the loaded hashes until the
            // password is edited again.
            _passwordChanged = null;
            _prevEncryptedPassword = syncProfile?.EncryptedPassword;
            _prevEncrypted2Password = syncProfile?.Encrypted2Password;

            // With no password, no hash and no second hash, the hash of an empty string is stored,
            // so an unchanged empty password is still returned as a hash.
            if(string.IsNullOrEmpty(syncProfile?.Password) &&
                string.IsNullOrEmpty(_prevEncryptedPassword) &&
                string.IsNullOrEmpty(_prevEncrypted2Password))
            {
                _prevEncryptedPassword = CryptEngine.GetMD5Hash(string.Empty);
            }

            if (syncServer?.Urls == null)
                _itemServerUrl.Text = string.Empty;
            else
            {
                _itemServerUrl.Text = string.Empty;
                // viditeľnosť polí s prefixom
                for(int i = 0; i < syncServer.Urls.Count; i++)
                {
                    // Existing fields are reused by index and missing ones are created. Example:
                    // three URLs with one field create fields two and three, captioned with the
                    // first field's caption plus " 2" and " 3".
                    if (_itemsServerUrl.Count <= i)
                        AddNewUrlField();
                    else
                        _itemsServerUrl[i].Visible = true;
                    // Set after AddNewUrlField, which clears the text of the field it shows.
                    _itemsServerUrl[i].Text = syncServer.Urls[i];
                    _itemsServerUrl[i].Enabled = _itemServerUrl.Enabled;
                }
                // skrytie/vyčistenie zostávajúcich polí s prefixom
                for (int i = Math.Max(syncServer.Urls.Count,1); i < _itemsServerUrl.Count; i++)
                {
                    // Starting at Math.Max(count, 1) keeps the first field visible even with zero
                    // URLs. Fields past the URL count are emptied and hidden for later reuse.
                    _itemsServerUrl[i].Text = string.Empty;
                    _itemsServerUrl[i].Visible = false;
                }
            }
        }

        public void UpdateEditMode(bool allowAdd, bool allowEdit, bool allowChangeProfile)
        {
            // Editing is allowed in add or edit mode. User and server name also need
            // allowChangeProfile, while the password and URL fields do not.
            bool allowSave = allowAdd || allowEdit;

            // vyprázdnenie fiktívneho hesla v prípade treba
            if (allowSave)
            {
                // Text made only of asterisks is the mask shown for a stored password, so it is
                // cleared to let the user type a new one.
                if (!string.IsNullOrEmpty(_itemPassword.Text) && 
                    _itemPassword.Text.All(p => p == '*'))
                {
                    _itemPassword.Text = string.Empty;
                }
            }

            _itemUser.Enabled = allowSave && allowChangeProfile;
            _itemPassword.Enabled = allowSave;
            _itemServerName.Enabled = allowSave && allowChangeProfile;
            foreach (var item in _itemsServerUrl)
                item.Enabled = allowSave;
            // SingleProfile always hides both the buttons and the profile selector. Otherwise,
            // when saving is allowed the buttons show and the selector hides, and in read-only
            // mode it is the reverse.
            if(!allowSave || this.SingleProfile)
            {
                _buttonsPanel.Visibility = ViewStates.Gone;
                _itemCurrentProfile.Visible = !SingleProfile;
            }
            else
            {
                _buttonsPanel.Visibility = ViewStates.Visible;
                _itemCurrentProfile.Visible = false;
            }
            if(allowAdd)
                _buttonsPanel.SetPositiveButtonText(Properties.Resources.SyncProfilesView_AddProfile);
            else
                _buttonsPanel.SetPositiveButtonText(Properties.Resources.CommonTexts_Save);
        }

        /// <summary>
        /// Fewer than two non-empty URLs leave nothing to reorder. The adapter works on the list
        /// built by EditedSyncServer, so the fields change only when OK is pressed.
        /// </summary>
        public void ArrangeUrls()
        {
            var urls = this.EditedSyncServer.Urls;
            if (urls.Count <= 1)
                return;
            _arrangeUrlsAdapter = new ArrangeUrlsAdapter(this.Context, urls);
            // Not cancelable, so the dialog closes only through its buttons.
            new Android.Support.V7.App.AlertDialog.Builder(this.Context)
                .SetAdapter(_arrangeUrlsAdapter, OnArrangeUrlsDialogClick)
                .SetCancelable(false)
                .SetTitle(Properties.Resources.SyncProfilesView_ArrangeUrlsTitle)
                .SetPositiveButton(Properties.Resources.CommonTexts_OK, OnArrangeUrlsDialogClick)
                .SetNegativeButton(Properties.Resources.CommonTexts_Cancel, OnArrangeUrlsDialogClick)
                .Show();
        }

        private void OnArrangeUrlsDialogClick(object obj, DialogClickEventArgs args)
        {
            // -1 is Android's positive button; other values, including Cancel's -2, are ignored.
            // Example: fields a, empty, b give two adapter items, so on OK the first two fields
            // take the new order and the third is emptied and hidden.
            if (args.Which == -1)
            {
                for (int i = 0; i < _arrangeUrlsAdapter.Count; i++)
                {
                    _itemsServerUrl[i].Text = _arrangeUrlsAdapter.GetItem(i);
                }
                for (int i = _arrangeUrlsAdapter.Count; i < _itemsServerUrl.Count; i++)
                {
                    _itemsServerUrl[i].Text = string.Empty;
                    _itemsServerUrl[i].Visible = false;
                }
            }
        }

        public void AddNewUrlField()
        {
            // The first hidden field is reused before any new one is created, so hidden fields are
            // filled back in order.
            var p = _itemsServerUrl.Find(x => !x.Visible);
            bool addItemToDetailView = false;
            if (p == null)
            {
                // The new field copies the first field's hint and enabled state and starts hidden.
                // Its caption number is its 1-based position in the list.
                var descriptor = new DetailTextItemDescriptor(_itemServerUrl.Caption + $" {_itemsServerUrl.Count + 1}", null, 512)
                {
                    Visible = false,
                    Hint = _itemServerUrl.Hint,
                    Enabled = _itemServerUrl.Enabled
                };
                p = new DetailTextItem(descriptor);
                _itemsServerUrl.Add(p);
                addItemToDetailView = true;
            }

            // Adding and showing the field inside one Begin/EndUpdateLayout pair applies both
            // changes to the layout together.
            _detailView.BeginUpdateLayout();
            // Only a newly created field is added to the detail view; reused fields are already in
            // it.
            if (addItemToDetailView)
                _detailView.Items.Add(p);
            p.Visible = true;
            p.Text = string.Empty;
            _detailView.EndUpdateLayout();
        }
    }
}
