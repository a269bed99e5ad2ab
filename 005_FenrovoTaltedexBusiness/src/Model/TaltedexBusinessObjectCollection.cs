/*
 * A child collection of a parent business object. It assigns the parent to every item it holds or
 * later receives, keeps removed items, and on Save processes deletions first, then passes every
 * remaining item through SaveItem.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model
{
    public abstract class TaltedexBusinessObjectCollection<P, T> : BusinessObjectCollection<T>
        where P : TaltedexBusinessObject<P>
        where T : TaltedexBusinessObject<T>, IChildBusinessObject<P>
    {
        protected P _parent;

        protected TaltedexBusinessObjectCollection(P parent)
            : this(parent, new BindingList<T>())
        {
        }

        protected TaltedexBusinessObjectCollection(P parent, BindingList<T> items)
            : base(items)
        {
            // Items already in the supplied list get their parent here; items added later get it
            // in OnListChanged.
            this.SetParent(parent);
            this.TrackDeletedItems = true;
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                this[e.NewIndex].SetParent(this._parent);
            }

            base.OnListChanged(e);
        }

        public void SetParent(P parent)
        {
            this._parent = parent;

            foreach (T item in this)
            {
                item.SetParent(this._parent);
            }
        }

        protected abstract T SaveItem(T item);

        public void Save()
        {
            foreach (T item in this.DeletedItems)
            {
                // Items still in the New state were never stored, so they are dropped. Other
                // removed items are marked deleted and passed to SaveItem.
                if (item.State != ObjectState.New)
                {
                    item.SetDeleted();
                    this.SaveItem(item);
                }
            }

            this.ClearDeletedItems();

            for (int i = 0; i < this.Count; i++)
            {
                // The slot receives SaveItem's return value, so a derived SaveItem can hand back a
                // different instance.
                this[i] = this.SaveItem(this[i]);
            }
        }
    }
}
