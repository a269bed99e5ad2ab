/*
 * Backs the synchronization password screen: ConfigureView sets the captions and turns off the
 * save confirmation, and CommitEditAsync validates and either shows the warning or saves through
 * the base presenter, while loading, rebinding and cancelling do nothing.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public class SyncPasswordPresenter : ViewPresenter<ISyncPasswordView>
    {
        public override void ConfigureView()
        {
            View.Title = Properties.Resources.Synchronization_Caption;
            View.Subtitle = Properties.Resources.LoginView_Title;
            View.NeedsSavingConfirmation = false;
        }

        public override void RebindData()
        {
        }

        protected override Task OnLoadDataAsync()
        {
            return Task.CompletedTask;
        }

        public override bool IsDataChanged()
        {
            // Always reports a change, so CommitEditAsync calls SaveDataAsync whenever validation
            // passes.
            return true;
        }

        public override Task<bool> SaveDataAsync()
        {
            return base.SaveDataAsync();
        }

        public Task CancelEditAsync()
        {
            return Task.CompletedTask;
        }

        public async Task CommitEditAsync()
        {
            // A failed validation only shows its message; nothing is saved and the edit is not
            // left.
            var validation = await ValidateDataAsync();
            if (!validation.IsValid)
                await View.ShowWarningAsync(validation.Message);
            else if (IsDataChanged())
                await SaveDataAsync();
        }
    }
}
