/*
 * Extends Collection<T> so every single-element edit is announced twice. A cancellable changing
 * event comes first, and then, if no handler vetoed it, a changed event follows once the list has
 * changed. Add, Insert, Remove, indexer set and Clear all reach the overridden base hooks below,
 * so they raise these events, and Move and AddRange follow the same pattern.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrovo.CompactFramework.Collections
{
    /// <summary>
    /// Clear is only used to announce a clear beforehand, and Reset only to report it afterwards.
    /// </summary>
    public enum CollectionChangeType
    {
        Add,
        Remove,
        Replace,
        Move,
        Clear,
        Reset
    }

    /// <summary>
    /// Raised before a change; setting Cancel stops it.
    /// </summary>
    public class CollectionChangingEventArgs<T> : EventArgs
    {
        public CollectionChangingEventArgs(CollectionChangeType changeType, T element, int index)
        {
            this.ChangeType = changeType;
            this.Element = element;
            this.Index = index;
        }

        public CollectionChangeType ChangeType { get; private set; }

        public T Element { get; private set; }

        public int Index { get; private set; }

        /// <summary>
        /// This starts false. All handlers share one args object, so any handler can set it true to
        /// veto the change, and a later handler can set it back.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Raised after a change. NewIndex is where the element now is, OldIndex where it was; -1 when
    /// it does not apply.
    /// </summary>
    public class CollectionChangedEventArgs<T> : EventArgs
    {
        public CollectionChangedEventArgs(CollectionChangeType changeType, T element, int newIndex, int oldIndex)
        {
            this.ChangeType = changeType;
            this.Element = element;
            this.NewIndex = newIndex;
            this.OldIndex = oldIndex;
        }

        public CollectionChangeType ChangeType { get; private set; }

        public T Element { get; private set; }

        public int NewIndex { get; private set; }

        public int OldIndex { get; private set; }
    }

    /// <summary>
    /// A list that tells before and after each change, one element at a time.
    /// </summary>
    public class ObservableCollection<T> : Collection<T>
    {
        public ObservableCollection()
        {
        }

        public ObservableCollection(IList<T> list)
            : base(list)
        {
        }

        public event EventHandler<CollectionChangingEventArgs<T>> CollectionChanging;

        public event EventHandler<CollectionChangedEventArgs<T>> CollectionChanged;

        /// <summary>
        /// Returns false only when the change was cancelled. With no handlers it returns true,
        /// since nothing sets Cancel.
        /// </summary>
        protected virtual bool OnCollectionChanging(CollectionChangingEventArgs<T> e)
        {
            this.CollectionChanging?.Invoke(this, e);
            return !e.Cancel;
        }

        protected virtual void OnCollectionChanged(CollectionChangedEventArgs<T> e)
        {
            this.CollectionChanged?.Invoke(this, e);
        }

        protected override void InsertItem(int index, T item)
        {
            // A vetoed insert returns silently, so Add appears to succeed while the count stays
            // unchanged.
            if (!this.OnCollectionChanging(new CollectionChangingEventArgs<T>(CollectionChangeType.Add, item, index)))
            {
                return;
            }

            base.InsertItem(index, item);
            this.OnCollectionChanged(new CollectionChangedEventArgs<T>(CollectionChangeType.Add, item, index, -1));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            if (!this.OnCollectionChanging(new CollectionChangingEventArgs<T>(CollectionChangeType.Remove, item, index)))
            {
                return;
            }

            base.RemoveItem(index);
            // Example: removing at 2 raises Changing with index 2, then Changed with NewIndex -1
            // and OldIndex 2.
            this.OnCollectionChanged(new CollectionChangedEventArgs<T>(CollectionChangeType.Remove, item, -1, index));
        }

        protected override void SetItem(int index, T item)
        {
            // The changing event carries the incoming element, and handlers can still read the
            // outgoing one through the indexer.
            if (!this.OnCollectionChanging(new CollectionChangingEventArgs<T>(CollectionChangeType.Replace, item, index)))
            {
                return;
            }

            base.SetItem(index, item);
            this.OnCollectionChanged(new CollectionChangedEventArgs<T>(CollectionChangeType.Replace, item, index, index));
        }

        protected override void ClearItems()
        {
            // The whole clear is one event pair with a default element and index -1, not one pair
            // per removed element.
            if (!this.OnCollectionChanging(new CollectionChangingEventArgs<T>(CollectionChangeType.Clear, default(T), -1)))
            {
                return;
            }

            base.ClearItems();
            this.OnCollectionChanged(new CollectionChangedEventArgs<T>(CollectionChangeType.Reset, default(T), -1, -1));
        }

        public void Move(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
            {
                return;
            }

            T item = this[oldIndex];
            // The changing event's Index is the target index; the old position is reported only
            // afterwards, as OldIndex.
            if (!this.OnCollectionChanging(new CollectionChangingEventArgs<T>(CollectionChangeType.Move, item, newIndex)))
            {
                return;
            }

            // Calling the base methods directly keeps the move from raising its own Remove and Add
            // events. newIndex applies to the list after removal: moving from 0 to 2 in [a, b, c,
            // d] gives [b, c, a, d].
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, item);
            this.OnCollectionChanged(new CollectionChangedEventArgs<T>(CollectionChangeType.Move, item, newIndex, oldIndex));
        }

        public void AddRange(IEnumerable<T> items)
        {
            // Each element goes through Add with its own event pair. A vetoed element is skipped,
            // and the rest are still added.
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
    }
}
