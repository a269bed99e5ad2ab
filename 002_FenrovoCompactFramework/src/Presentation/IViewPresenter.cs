/*
 * The full presenter contract. It configures the view; loads, unloads, rebinds, validates, saves
 * or rejects data; performs navigation actions; and provides commands.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IViewPresenter : IPresenter, ICommandProvider {

        void ConfigureView();

        Task LoadDataAsync();
        void UnloadData();

        bool IsDataChanged();
        void RebindData();
        Task<bool> SaveDataAsync();
        void RejectDataChanges();

        Task<ValidationResult> ValidateDataAsync();

        Task PerformActionAsync(NavigationAction action);

        /// <summary>
        /// AquireViewLock returns a bool, and its setBusy flag is true when left out.
        /// ReleaseViewLock is its counterpart.
        /// </summary>
        bool AquireViewLock(bool setBusy = true);
        void ReleaseViewLock();
    }
}
