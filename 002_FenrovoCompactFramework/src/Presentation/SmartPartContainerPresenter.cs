/*
 * Presenter for a view that hosts switchable parts; it navigates between them and records which
 * ones were visited. TryNavigateToAsync asks the subclass whether navigation is allowed, performs
 * it, records the item name once and asks the device to reclaim memory. Any exception goes to the
 * view's handler rather than to the caller. Unloading data clears the history, so HasNavigatedTo
 * starts over.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Runtime;

namespace Fenrovo.CompactFramework.Presentation
{
    public abstract class SmartPartContainerPresenter<V> : ViewPresenter<V>, ISmartPartContainerPresenter
        where V : class, ISmartPartContainerView
    {
        private readonly List<string> _navigationHistory = new List<string>();

        protected SmartPartContainerPresenter()
        {
        }

        #region Methods
        protected abstract Task<bool> CanNavigateToAsync(NavigationItem item);
        protected abstract Task NavigateToAsync(NavigationItem item);

        public async Task TryNavigateToAsync(NavigationItem item)
        {
            try
            {
                if (await CanNavigateToAsync(item))
                {
                    await NavigateToAsync(item);

                    // A name is recorded only after NavigateToAsync completes, and each name is
                    // stored once.
                    if (!_navigationHistory.Contains(item.Name))
                    {
                        _navigationHistory.Add(item.Name);
                    }

                    Device.Current.ReclaimMemory(false);
                }
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }
        }

        public bool HasNavigatedTo(string itemName)
        {
            return this._navigationHistory.Contains(itemName);
        }

        public override void RebindData()
        { }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            _navigationHistory.Clear(); 
        }


        #endregion
    }
}
