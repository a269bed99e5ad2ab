using System;
using System.ComponentModel;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// The values a filters dialog edits. A list compares GetFilterKey with the key it last
    /// loaded with, so it reloads only when the filters really changed; 0 means no filter.
    /// </summary>
    public interface IFilterDataObject : IDynamicObject
    {
        /// <summary>
        /// Raised after a filter value changed; once after ResetFilters.
        /// </summary>
        event PropertyChangedEventHandler FilterChanged;

        int GetFilterKey();

        void ResetFilters();
    }

    /// <summary>
    /// Base of the filters records: each property change is passed on as FilterChanged, except
    /// while change notifications are suppressed.
    /// </summary>
    [Serializable]
    public abstract class FilterDataObject<T> : BusinessObject<T>, IFilterDataObject
        where T : FilterDataObject<T>
    {
        [NonSerialized]
        private PropertyChangedEventHandler _filterChanged;
        private bool _isResetting;
        private bool _changedWhileResetting;

        protected FilterDataObject()
        {
        }

        protected FilterDataObject(T instance)
            : base(instance)
        {
        }

        public event PropertyChangedEventHandler FilterChanged
        {
            add { _filterChanged += value; }
            remove { _filterChanged -= value; }
        }

        /// <summary>
        /// The base has no filter values, so its key is 0.
        /// </summary>
        public virtual int GetFilterKey()
        {
            return 0;
        }

        /// <summary>
        /// True while the list that uses these filters reloads. It is a plain flag and raises no
        /// FilterChanged.
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// Puts every filter back to its default; listeners hear one FilterChanged at the end,
        /// and only if a value changed.
        /// </summary>
        public void ResetFilters()
        {
            Reset(true);
        }

        /// <summary>
        /// Puts every filter back to its default. With notify, listeners hear one FilterChanged at
        /// the end when a value changed; without, they hear nothing.
        /// </summary>
        public void Reset(bool notify)
        {
            _isResetting = true;
            _changedWhileResetting = false;
            try
            {
                OnResetFilters();
            }
            finally
            {
                _isResetting = false;
            }

            if (notify && _changedWhileResetting)
            {
                OnFilterChanged(string.Empty);
            }
        }

        protected virtual void OnResetFilters()
        {
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (_isResetting)
            {
                _changedWhileResetting = true;
            }
            else if (!SuppressChangeNotifications)
            {
                OnFilterChanged(propertyName);
            }
        }

        protected virtual void OnFilterChanged(string propertyName)
        {
            _filterChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A filters record with no filters, for lists that only sort.
    /// </summary>
    [Serializable]
    public class EmptyFilterDataObject : FilterDataObject<EmptyFilterDataObject>
    {
        public EmptyFilterDataObject()
        {
        }

        protected EmptyFilterDataObject(EmptyFilterDataObject instance)
            : base(instance)
        {
        }

        protected override EmptyFilterDataObject CreateClone()
        {
            return new EmptyFilterDataObject(this);
        }
    }
}
