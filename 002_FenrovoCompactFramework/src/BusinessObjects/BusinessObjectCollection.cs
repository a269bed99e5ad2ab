/*
 * A filterable bound list of business objects that adds ID and specification lookups, text
 * filtering and collection-wide change tracking on top of the base list view. Change queries and
 * commits walk every item in the inner list, and also consult the base's deleted-item store when
 * deletion tracking is on. RejectChanges removes Added items without recording them as deletions,
 * reverts the remaining items, reverts each tracked deleted item, then calls the base rollback.
 * Items in the Added state are never tracked as deletions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.BusinessObjects
{
	public class BusinessObjectCollection<T> : BindingListView<T>, IBusinessObjectCollection, IDeepCloneable<BusinessObjectCollection<T>> where T : BusinessObject<T>
	{
		public BusinessObjectCollection(IList<T> list)
			: base(list)
		{
		}

		public T GetByID(int id)
		{
			// Matches on the property named "ID" and returns the first match in the inner list, or
			// the default when nothing matches.
			IFilterSpecification<T> filterSpecification = BusinessObjectBase<T>.PropertyEquals("ID", id);
			return InnerList.FirstOrDefault(filterSpecification.IsSatisfiedBy);
		}

		public IEnumerable<T> GetByFilter(IFilterSpecification<T> filterSpecification = null)
		{
			if (filterSpecification != null)
			{
				return InnerList.Where(filterSpecification.IsSatisfiedBy);
			}
			// With no specification, every item in the inner list is returned.
			return InnerList.AsEnumerable();
		}

		public void ApplyTextFilter(string propertyName, string filter, bool strictMode = false, bool ignoreDiacritics = true)
		{
			// A null or empty filter clears any active filter instead of applying one.
			if (!string.IsNullOrEmpty(filter))
			{
				IFilterSpecification<T> filterSpecification = BusinessObjectBase<T>.PropertyFilteredBy(propertyName, filter, strictMode, ignoreDiacritics);
				ApplyFilter(filterSpecification);
			}
			else
			{
				RemoveFilter();
			}
		}

		public bool HasChanges()
		{
			foreach (T item in InnerList)
			{
				if (item.State != ObjectState.Unchanged)
				{
					return true;
				}
			}
			if (TrackDeletedItems && _deletedItems.Count > 0)
			{
				return true;
			}
			return false;
		}

		public void AcceptChanges()
		{
			foreach (T item in InnerList)
			{
				item.AcceptChanges();
			}
			if (TrackDeletedItems && _deletedItems.Count > 0)
			{
				ClearDeletedItems();
			}
		}

		public void RejectChanges()
		{
			// ToList takes a snapshot because Remove changes the inner list during the loop, and
			// trackDelete false keeps these items out of the deleted store.
			foreach (T item in InnerList.Where((T o) => o.State == ObjectState.Added).ToList())
			{
				Remove(item, trackDelete: false);
			}
			foreach (T item2 in InnerList)
			{
				((BusinessObjectBase<T>)item2).RejectChanges();
			}
			if (TrackDeletedItems && _deletedItems.Count > 0)
			{
				foreach (KeyValuePair<int, T> deletedItem in _deletedItems)
				{
					((BusinessObjectBase<T>)deletedItem.Value).RejectChanges();
				}
				RollbackDeletedItems();
			}
		}

		public void SetAdded()
		{
			foreach (T item in InnerList)
			{
				item.SetAdded();
			}
		}

		public void SetModified()
		{
			foreach (T item in InnerList)
			{
				item.SetModified();
			}
		}

		public void BeginEdit()
		{
			foreach (T item in InnerList)
			{
				item.BeginEdit();
			}
		}

		public void CancelEdit()
		{
			foreach (T item in InnerList)
			{
				item.CancelEdit();
			}
		}

		public void EndEdit()
		{
			foreach (T item in InnerList)
			{
				item.EndEdit();
			}
		}

		protected override void TrackDeletedItem(int originalIndex, T deletedItem)
		{
			// Skipping Added items means deleting an unsaved object leaves no deletion to restore
			// or report through HasChanges.
			if (deletedItem.State != ObjectState.Added)
			{
				base.TrackDeletedItem(originalIndex, deletedItem);
			}
		}

		IBusinessObject IBusinessObjectCollection.GetByID(int id)
		{
			return GetByID(id);
		}

		IBusinessObject IBusinessObjectCollection.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (T)value;
			}
		}

		public virtual BusinessObjectCollection<T> DeepClone()
		{
			// Wraps a deep clone of the inner list in a new collection.
			return new BusinessObjectCollection<T>(InnerList.DeepClone());
		}

		object IDeepCloneable.DeepClone()
		{
			return DeepClone();
		}

		public static BusinessObjectCollection<T> CreateNew()
		{
			return new BusinessObjectCollection<T>(new BindingList<T>());
		}
	}
}
