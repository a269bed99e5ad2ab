/*
 * Edits the synchronization profiles and servers stored in LocalSettings through deep-cloned
 * working copies of the current profile and its server. OnBeginLoadViewDataAsync fills those
 * copies, and OnLoadDataAsync shows them in the view. IsDataChanged compares them with the view's
 * edited objects. SaveDataAsync writes the edited objects back into LocalSettings, persists them
 * with SaveJson and clones them again. The add and edit flags are changed only through
 * UpdateEditMode, which also decides which navigation actions are visible, and PerformActionAsync
 * and CommitEditAsync move between browsing, adding and editing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public class SyncProfilesPresenter : ViewPresenter<ISyncProfilesView>
    {
        private IConfigurationService _configurationService;
        /// <summary>
        /// Deep clone of the current profile, kept apart from LocalSettings so view edits can be
        /// compared against it; null when no profile is current or the last one was deleted.
        /// </summary>
        private SyncProfileInfo _currentSyncProfile;
        /// <summary>
        /// Deep clone of the server named by the current profile, or of a server no profile uses
        /// yet when there is no current profile.
        /// </summary>
        private SyncServerInfo _currentSyncServer;
        private bool _addModeActivated;
        /// <summary>
        /// Edit mode also gates the AddUrl and ArrangeUrls actions.
        /// </summary>
        private bool _editModeActivated;

        private const string NavigationActionAddProfile = "AddProfile";
        private const string NavigationActionEditProfile = "EditProfile";
        private const string NavigationActionDeleteProfile = "DeleteProfile";
        private const string NavigationActionAddUrl = "AddUrl";
        private const string NavigationActionArrangeUrls = "ArrangeUrls";

        /// <summary>
        /// Upper bound on URL fields in the view; AddUrl is refused and hidden once this many
        /// exist.
        /// </summary>
        private const int MaxUrlFields = 4;

        /// <summary>
        /// True only when the database manager reports no database for the working profile; adding
        /// and deleting profiles are refused otherwise.
        /// </summary>
        public bool AllowChangeProfile => !_configurationService.DatabaseManager.DatabaseExists(_currentSyncProfile, false);

        public SyncProfilesPresenter(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public override void ConfigureView()
        {
            View.Title = Properties.Resources.Synchronization_EditProfileCaption;
            // Every action starts hidden; UpdateEditMode decides which ones become visible.
            View.AddNavigationActions(new[]
            {
                new NavigationAction(NavigationActionAddProfile, null, null, "ActionAddProfile") { AlwaysShown = true, Visible = false}, 
                new NavigationAction(NavigationActionEditProfile, null, null, "ActionEditProfile") { AlwaysShown = true, Visible = false},
                new NavigationAction(NavigationActionDeleteProfile, null, null, "ActionDeleteProfile") { AlwaysShown = true, Visible = false},
                new NavigationAction(NavigationActionArrangeUrls, null, null, "ActionSort") { AlwaysShown = true, Visible = false},
                new NavigationAction(NavigationActionAddUrl, null, null, "ActionNewMessage") { AlwaysShown = true, Visible = false},
            });
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // Clonar lo de las local_settings
            _currentSyncProfile = LocalSettings.Instance.GetCurrentSyncProfile()?.DeepClone();

            // With a current profile its server is found by name; otherwise the first server that
            // no profile references is taken, so a new profile can be entered against an unused
            // server, and null results when every server is in use.
            _currentSyncServer = null;
            if (_currentSyncProfile != null)
            {
                // es proyecto actual y no es modo alta.
                _currentSyncServer = LocalSettings.Instance.SyncServers.Find(x => x.Name == _currentSyncProfile.SyncServerName)?.DeepClone();
            }
            else
            {
                // Intento localizar un servidor libre No esta asociado a ningún proyecto
                _currentSyncServer = LocalSettings.Instance.SyncServers.FirstOrDefault(s => LocalSettings.Instance.SyncProfiles.FirstOrDefault(p => p.SyncServerName == s.Name) == null)?.DeepClone();
            }
            // The view decides the starting mode: add mode when it asks for it, and edit mode when
            // it holds a single profile.
            UpdateEditMode(View.ActivateAddMode, View.SingleProfile);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloads the screen when LocalSettings no longer matches the working copies, and is
        /// skipped once more than one profile exists.
        /// </summary>
        public async Task TryLoadImportedSettings()
        {
            // Si mas de 1 proyecto finalizar
            if (LocalSettings.Instance.SyncProfiles.Count > 1)
                return;

            var changedDB = false;
            var settingProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            if (settingProfile != null)
                changedDB = !settingProfile.Equals(_currentSyncProfile);

            // Uses the same free-server rule as OnBeginLoadViewDataAsync: the first server that no
            // profile names.
            var serverSettingProfile = settingProfile != null
                ? LocalSettings.Instance.SyncServers.Find(x => x.Name == settingProfile.SyncServerName)
                : LocalSettings.Instance.SyncServers.FirstOrDefault(s => LocalSettings.Instance.SyncProfiles.All(p => p.SyncServerName != s.Name));
            
            // The server is only compared when the profile itself did not already differ.
            if (serverSettingProfile != null && !changedDB)
                changedDB = !serverSettingProfile.Equals(_currentSyncServer);
                
            if (changedDB)
            {
                // Reloading goes through the IViewPresenter interface, which rebuilds the working
                // copies from the new settings before they are shown.
                await ((IViewPresenter)this).LoadDataAsync();

                // Nuevo caso a controlar es el cambio de asignacion a proyecto
                // En el caso que no hubiese proyecto predeterminado y obtuviera un servidor de los settings
                // Establecer modo añadir pretende que operacion sea Editar (salvo que todos los servicors ya estan utilizados por otros proyectos...)
                if (settingProfile == null && serverSettingProfile != null)
                {
                    // After the reload, the free server is shown with an empty profile and the
                    // screen is switched into add mode.
                    View.ShowProfileInfo(null, serverSettingProfile);
                    UpdateEditMode(true, false);
                }
            }
        }

        protected override Task OnLoadDataAsync()
        {
            View.ShowProfileInfo(_currentSyncProfile, _currentSyncServer);
            return Task.CompletedTask;
        }

        public override void RebindData()
        {
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            // Action names that match no case are ignored.
            switch (action.Name)
            {
                case NavigationActionAddProfile:
                    if (!AllowChangeProfile)
                    {
                        await View.ShowWarningAsync(Properties.Resources.SynchronizationConfig_ErrorNewProfile);
                        return;
                    }
                    // Generar un nuevo profile
                    var newSyncServer = LocalSettings.Instance.SyncServers.FirstOrDefault(s => LocalSettings.Instance.SyncProfiles.FirstOrDefault(p => p.SyncServerName == s.Name) == null);
                    View.ShowProfileInfo(null, newSyncServer);
                    UpdateEditMode(true, false);
                    break;
                case NavigationActionEditProfile:
                    // Edit mode hides the profile actions and makes the URL actions available.
                    UpdateEditMode(false, true);
                    break;
                case NavigationActionDeleteProfile:
                    if (!AllowChangeProfile)
                    {
                        await View.ShowWarningAsync(Properties.Resources.SynchronizationConfig_ErrorDeleteProfile);
                        return;
                    }

                    // Any answer other than Yes leaves the settings untouched.
                    if (await View.ShowYesNoQuestionAsync(Properties.Resources.Synchronization_DeleteCurrentProfileConfirmation) !=
                        ViewResult.Yes)
                        return;

                    // Delete is only visible while a current profile exists, so the working
                    // profile is set here and is looked up by name.
                    var idx = LocalSettings.Instance.SyncProfiles.FindIndex(x => x.Name == _currentSyncProfile.Name);
                    LocalSettings.Instance.SyncProfiles.RemoveAt(idx);

                    // Eliminar servidor
                    if (LocalSettings.Instance.SyncProfiles.Count == 0)
                    {
                        LocalSettings.Instance.SyncServers.Clear();
                        _currentSyncProfile = null;
                        _currentSyncServer = null;
                    }
                    else
                    {
                        // The previous neighbour becomes current, or the new first entry when the
                        // first one was removed: deleting B from [A, B, C] (idx 1) selects A, and
                        // deleting A (idx 0) selects B.
                        if (idx > 0 && idx <= LocalSettings.Instance.SyncProfiles.Count)
                            idx--;
                        _currentSyncProfile = LocalSettings.Instance.SyncProfiles[idx].DeepClone();

                        // The deleted profile's server is dropped when no remaining profile uses
                        // it; this has to run before _currentSyncServer is reassigned below.
                        if (!LocalSettings.Instance.SyncProfiles.Exists(x => x.SyncServerName == _currentSyncServer.Name))
                        {
                            var idxSync = LocalSettings.Instance.SyncServers.FindIndex(x => x.Name == _currentSyncServer.Name);
                            LocalSettings.Instance.SyncServers.RemoveAt(idxSync);
                        }
                        _currentSyncServer = LocalSettings.Instance.SyncServers.Find(x => x.Name == _currentSyncProfile.SyncServerName)?.DeepClone();
                    }

                    // Stores null as the current profile name when no profile is left.
                    LocalSettings.Instance.CurrentSyncProfile = _currentSyncProfile?.Name;
                    LocalSettings.SaveJson();
                    View.ShowProfileInfo(_currentSyncProfile, _currentSyncServer);
                    // With nothing left to show, the screen goes into add mode so a new profile
                    // can be entered.
                    if (_currentSyncProfile == null)
                        UpdateEditMode(true, false);
                    break;

                case NavigationActionAddUrl:
                    // URLs can only be added while editing and while fewer than MaxUrlFields
                    // fields exist.
                    if (!_editModeActivated || View.CountUrlFields >= MaxUrlFields)
                        return;

                    View.AddNewUrlField();

                    // Notifications are suppressed while both visibilities change and are turned
                    // back on afterwards, for example going from 3 to 4 fields hides AddUrl and
                    // keeps ArrangeUrls shown.
                    View.SuppressNavigationActionsChangeNotifications = true;
                    View.GetNavigationAction(NavigationActionAddUrl).Visible = View.CountUrlFields < MaxUrlFields;
                    View.GetNavigationAction(NavigationActionArrangeUrls).Visible = View.CountUrlFields > 1;
                    View.SuppressNavigationActionsChangeNotifications = false;
                    break;

                case NavigationActionArrangeUrls:
                    if (!_editModeActivated || View.CountUrlFields <= 1)
                        return;
                    View.ArrangeUrls();
                    break;
            }
        }

        public override bool IsDataChanged()
        {
            // Outside add and edit mode nothing counts as changed, so CommitEditAsync skips
            // saving.
            if (!_addModeActivated && !_editModeActivated)
                return false;

            // The static Equals tolerates nulls, so in add mode a null working profile against an
            // edited one counts as changed.
            return !Equals(_currentSyncServer, View.EditedSyncServer) || !Equals(_currentSyncProfile, View.EditedSyncProfile);
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            // The presenter's own checks run only if the base validation passed, and the first
            // failure wins in order: user name, server name, then URL.
            var result = await base.ValidateDataAsync();
            if (result.IsValid)
            {
                var profile = View.EditedSyncProfile;
                var server = View.EditedSyncServer;
                if (string.IsNullOrEmpty(profile.UserName))
                {
                    result.IsValid = false;
                    result.Message = Properties.Resources.Synchronization_MandatoryUserName;
                }
                else if (string.IsNullOrEmpty(server.Name))
                {
                    result.IsValid = false;
                    result.Message = Properties.Resources.Synchronization_MandatoryServerName;
                }
                else if (string.IsNullOrEmpty(server.Url))
                {
                    result.IsValid = false;
                    result.Message = Properties.Resources.Synchronization_MandatoryServerUrl;
                }
            }
            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            // The view's edited objects themselves become the stored instances in LocalSettings.
            _currentSyncProfile = View.EditedSyncProfile;
            _currentSyncServer = View.EditedSyncServer;

            // In single-profile mode both lists are replaced by exactly the edited server and
            // profile.
            if (View.SingleProfile)
            {
                LocalSettings.Instance.SyncServers.Clear();
                LocalSettings.Instance.SyncServers.Add(_currentSyncServer);
                LocalSettings.Instance.SyncProfiles.Clear();
                LocalSettings.Instance.SyncProfiles.Add(_currentSyncProfile);
            }
            else
            {
                // Otherwise entries are replaced by name or appended, so a renamed server or
                // profile is added next to the entry with the old name.
                var serverIdx = LocalSettings.Instance.SyncServers.FindIndex(x => x.Name == _currentSyncServer.Name);
                if (serverIdx < 0)
                    LocalSettings.Instance.SyncServers.Add(_currentSyncServer);
                else
                    LocalSettings.Instance.SyncServers[serverIdx] = _currentSyncServer;

                var profileIdx = LocalSettings.Instance.SyncProfiles.FindIndex(x => x.Name == _currentSyncProfile.Name);
                if (profileIdx < 0)
                    LocalSettings.Instance.SyncProfiles.Add(_currentSyncProfile);
                else
                    LocalSettings.Instance.SyncProfiles[profileIdx] = _currentSyncProfile;
            }

            LocalSettings.Instance.CurrentSyncProfile = _currentSyncProfile.Name;
            LocalSettings.SaveJson();

            // The working copies are cloned again so later edits do not reach the instances now
            // held by LocalSettings.
            _currentSyncProfile = _currentSyncProfile.DeepClone();
            _currentSyncServer = _currentSyncServer.DeepClone();
            return Task.FromResult(true);
        }

        /// <summary>
        /// On a validation failure the screen stays in its current mode; otherwise it saves only
        /// when something changed and then returns to browsing.
        /// </summary>
        public async Task CommitEditAsync()
        {
            var validation = await ValidateDataAsync();
            if (!validation.IsValid)
            {
                await View.ShowWarningAsync(validation.Message);
                return;
            }

            if (IsDataChanged())
                await SaveDataAsync();

            View.ShowProfileInfo(_currentSyncProfile, _currentSyncServer);
            UpdateEditMode(false, false);
        }

        public Task CancelEditAsync()
        {
            // Showing the working copies again discards whatever was typed in the view.
            View.ShowProfileInfo(_currentSyncProfile, _currentSyncServer);
            UpdateEditMode(false, false);
            return Task.CompletedTask;
        }

        public Task SetCurrentProfileAsync(SyncProfileInfo syncProfile)
        {
            // The profile and the server are both cloned, so the stored instances stay untouched.
            _currentSyncProfile = syncProfile.DeepClone();
            _currentSyncServer = LocalSettings.Instance.SyncServers.Find(x => x.Name == _currentSyncProfile.SyncServerName)?.DeepClone();
            View.ShowProfileInfo(_currentSyncProfile, _currentSyncServer);
            // The selection is persisted at once, with no commit step.
            LocalSettings.Instance.CurrentSyncProfile = syncProfile.Name;
            LocalSettings.SaveJson();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Links the edited profile to the given server by name and redisplays both; nothing is
        /// stored until the edit is committed.
        /// </summary>
        public Task UpdateCurrentSyncServer(SyncServerInfo syncServer)
        {
            var info = View.EditedSyncProfile;
            info.SyncServerName = syncServer.Name;
            View.ShowProfileInfo(info, syncServer);
            return Task.CompletedTask;
        }

        private void UpdateEditMode(bool addMode, bool editMode)
        {
            _addModeActivated = addMode;
            _editModeActivated = editMode;
            // Profile actions appear only when several profiles are browsed outside add and edit
            // mode, and Edit and Delete also need a current profile.
            var navigationActionsVisible = !View.SingleProfile && !_addModeActivated && !_editModeActivated;
            View.SuppressNavigationActionsChangeNotifications = true;
            View.GetNavigationAction(NavigationActionAddProfile).Visible = navigationActionsVisible;
            View.GetNavigationAction(NavigationActionEditProfile).Visible = (navigationActionsVisible && _currentSyncProfile != null);
            View.GetNavigationAction(NavigationActionDeleteProfile).Visible = (navigationActionsVisible && _currentSyncProfile != null);
            // URL actions appear only in edit mode and follow the same field-count limits as
            // PerformActionAsync.
            View.GetNavigationAction(NavigationActionAddUrl).Visible = (_editModeActivated && View.CountUrlFields < MaxUrlFields);
            View.GetNavigationAction(NavigationActionArrangeUrls).Visible = (_editModeActivated && View.CountUrlFields > 1);
            View.SuppressNavigationActionsChangeNotifications = false;
            // AllowChangeProfile is evaluated here against the working profile as it stands after
            // the mode change.
            View.UpdateEditMode(_addModeActivated, _editModeActivated, AllowChangeProfile);
        }
    }
}
