/*
 * Presenter whose only work is UpdateSyncConfig: it checks a server name and URL, asks the user to
 * confirm, then writes the server, the first sync profile and optional credentials into
 * LocalSettings and saves them when something changed. The view setup, rebind and load overrides
 * are empty.
 */
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class ImportSyncConfigPresenter : ViewPresenter<IImportSyncConfigView>
    {
        private readonly IDatabaseManager _databaseManager;

        public ImportSyncConfigPresenter(IDatabaseManager databaseManager)
        {
            _databaseManager = databaseManager;
        }

        public override void ConfigureView()
        {
        }

        public override void RebindData()
        {
        }

        protected override Task OnLoadDataAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Both the server name and the URL are needed, otherwise only a warning is shown. It
        /// refuses with a warning, before asking anything, when two or more profiles exist or when
        /// any profile already has a database.
        /// </summary>
        public async Task UpdateSyncConfig(string serverurl, string servername, string username = null, string password = null)
        {
            if (string.IsNullOrEmpty(servername) == false && string.IsNullOrEmpty(serverurl) == false)
            {
                if (LocalSettings.Instance.SyncProfiles.Count >= 2)
                {
                    await View.ShowWarningAsync(Properties.Resources.SynchronizationConfig_ErrorTooManyProfiles);
                    return;
                }

                if (LocalSettings.Instance.SyncProfiles.FirstOrDefault(p => _databaseManager.DatabaseExists(p, false)) != null)
                {
                    await View.ShowWarningAsync(Properties.Resources.SynchronizationConfig_ErrorExistsDatabase);
                    return;
                }
                bool needSave = false;
                var askUpdate = await View.ShowYesNoQuestionAsync(Properties.Resources.SynchronizationConfig_ComfirmUpdateSettings);
                if (ViewResult.Yes == askUpdate)
                {
                    // A server with the same name only has its URL replaced when the URL differs.
                    // Otherwise a new server entry is added, and one entry chosen by the predicate
                    // below may be removed first.
                    var existingServer = LocalSettings.Instance.SyncServers.FirstOrDefault(s => s.Name == servername);
                    if (existingServer != null)
                    {
                        if (existingServer.Url != serverurl)
                        {
                            existingServer.Url = serverurl;
                            needSave = true;
                        }
                    }
                    else
                    {
                        needSave = true;
                        var serverEntry = LocalSettings.Instance.SyncServers.FirstOrDefault(s => !LocalSettings.Instance.SyncProfiles.Any(p => p.SyncServerName != s.Name));
                        if (serverEntry != null)
                            LocalSettings.Instance.SyncServers.Remove(serverEntry);

                        LocalSettings.Instance.SyncServers.Add(new SyncServerInfo(servername) { Url = serverurl });
                    }
                    
                    // The first profile is pointed at the server and made current. Its credentials
                    // are replaced only when a username is given, and then the password is copied
                    // even if it is null.
                    var syncProfile = LocalSettings.Instance.SyncProfiles.FirstOrDefault();
                    if (syncProfile != null)
                    {
                        if (!string.IsNullOrEmpty(username))
                        {
                            syncProfile.UserName = username;
                            syncProfile.Password = password;
                        }
                        syncProfile.SyncServerName = servername;
                        LocalSettings.Instance.CurrentSyncProfile = syncProfile.Name;
                        needSave = true;
                    }

                    // Reached with an empty current profile only when no profile existed. A new
                    // profile is then created only when a username is given, and made current if
                    // GetCurrentSyncProfile still finds none.
                    if (string.IsNullOrEmpty(LocalSettings.Instance.CurrentSyncProfile) && !string.IsNullOrEmpty(username))
                    {
                        var profileInfo = new SyncProfileInfo()
                        {
                            SyncServerName = servername,
                            UserName = username,
                            Password = password                            
                        };
                        needSave = true;
                        LocalSettings.Instance.SyncProfiles.Add(profileInfo);
                        if (LocalSettings.Instance.GetCurrentSyncProfile() == null)
                            LocalSettings.Instance.CurrentSyncProfile = profileInfo.Name;
                    }
                    // Settings are written only after a change, but the "updated" message is shown
                    // after every Yes answer.
                    if (needSave)
                        LocalSettings.SaveJson();
                    await View.ShowInfoAsync(Properties.Resources.SynchronizationConfig_UpdatedSettings);
                }
            }
            else
            {
                await View.ShowWarningAsync(Properties.Resources.SynchronizationConfig_NotFoundSettings);
            }
        }
    }
}
