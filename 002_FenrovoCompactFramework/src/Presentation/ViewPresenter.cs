/*
 * Base presenter that ties a view to data loading, saving, validation and named commands. The
 * view-facing LoadDataAsync marks the view busy, then runs the begin hook, the subclass load and
 * the end hook in that order. Failures go to the view's exception handler after the busy flag is
 * cleared. Save, validate and reject by default succeed or only log, and a view lock saves and
 * restores the view's busy state around exclusive work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Presentation
{
    public abstract class ViewPresenter<V> : BasePresenter<V>, IViewPresenter
        where V : class, IPresentationView
    {
        /// <summary>
        /// Commands by name; the first registration for a name is kept and later ones are ignored.
        /// </summary>
        private readonly Dictionary<string, IStandardCommand> _commands = new Dictionary<string, IStandardCommand>();

        private bool _wasBusy;

        private readonly object _lockObject = new object();

        private bool _lockAquired;

        protected ViewPresenter()
        {}

        public abstract void ConfigureView();

        public abstract void RebindData();

        protected abstract Task OnLoadDataAsync();

        public virtual bool IsDataChanged()
        {
            return false;
        }

        public virtual Task<bool> SaveDataAsync()
        {
            Log.Info(nameof(SaveDataAsync));

            return Task.FromResult(true);
        }

        public virtual void RejectDataChanges()
        {
            Log.Info(nameof(RejectDataChanges));
        }

        public virtual Task<ValidationResult> ValidateDataAsync()
        {
            Log.Info(nameof(ValidateDataAsync));

            return Task.FromResult(new ValidationResult(true, null));
        }

        public virtual Task PerformActionAsync(NavigationAction action)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether the lock was taken. On success the view's busy state is saved and, if
        /// setBusy is true, the view is marked busy; on failure the view is set back to the state
        /// saved by the last successful acquire, false if there was none.
        /// </summary>
        public bool AquireViewLock(bool setBusy = true)
        {
            _lockAquired = ExecutionHelper.AquireLock(_lockObject) ;
            if(_lockAquired)
            {
                _wasBusy = View.IsBusy;
                if(setBusy)
                    View.IsBusy = true;
            }
            else
            {
                View.IsBusy = _wasBusy;
            }

            return _lockAquired;
        }

        /// <summary>
        /// The lock object is always released, but the busy state is restored only when this
        /// presenter recorded a successful acquire, and that record is then cleared.
        /// </summary>
        public void ReleaseViewLock()
        {
            ExecutionHelper.ReleaseLock(_lockObject);

            if (_lockAquired)
            {
                View.IsBusy = _wasBusy;
                _lockAquired = false;
            }
        }

        #region IViewPresenter methods

        async Task IViewPresenter.LoadDataAsync()
        {
            Log.Info("LoadDataAsync");

            try
            {
                // Set busy before the begin hook, so the view shows busy for the whole begin, load
                // and end sequence.
                View.IsBusy = true;

                await OnBeginLoadViewDataAsync();

                await OnLoadDataAsync();

                await OnEndLoadViewDataAsync();

                View.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Cleared before the handler runs, so the view does not stay busy while the error
                // is shown.
                View.IsBusy = false;

                await View.HandleExceptionAsync(ex);
            }
        }

        protected virtual Task OnBeginLoadViewDataAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnEndLoadViewDataAsync()
        {
            return Task.CompletedTask;
        }

        void IViewPresenter.UnloadData()
        {
            Log.Info("UnloadData");

            OnUnloadData();
        }

        protected virtual void OnUnloadData()
        {
        }
        #endregion

        #region ICommandProvider methods
        /// <summary>
        /// A duplicate name is ignored without an error, so the first command registered under a
        /// name stays in use.
        /// </summary>
        protected void RegisterCommand(string name, IStandardCommand command)
        {
            if(!_commands.ContainsKey(name))
            {
                _commands.Add(name, command);
            }
        }

        protected bool IsRunningOnPhone => Device.Current.Idiom == TargetIdiom.Phone;

        public IStandardCommand GetCommand(string name)
        {
            if (_commands.TryGetValue(name, out IStandardCommand command))
            {
                return command;
            }

            // Asking for a name that was never registered is treated as a program error and
            // throws.
            throw new BugCheckException($"There is no registered command {name}!");
        }
        #endregion

        protected TView GetView<TView>() where TView : IPresentationView
        {
            return PresentationViewResolver.Default.GetView<TView>();
        }

    }
}
