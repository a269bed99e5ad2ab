/*
 * ContactCollection holds a customer's contacts and keeps each Position equal to its place in the
 * list, counted from 1, after every add or delete. Items are saved through Contact.Save.
 * GetContactInfo builds a summary of at most 50 characters from contacts not marked Deleted.
 */
using System;
using System.ComponentModel;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class ContactCollection :
        TaltedexBusinessObjectCollection<Customer, Contact>,
        IDeepCloneable<ContactCollection>
    {
        public ContactCollection(Customer customer)
            : base(customer)
        {
            // Left empty.
        }

        public ContactCollection(Customer customer, BindingList<Contact> contactPersons)
            : base(customer, contactPersons)
        {
            // Left empty.
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Renumber the items after an item was added or deleted.
            if (e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted)
            {
                for (int i = 0; i < Count; i++)
                {
                    // For example, deleting the second of three contacts leaves positions 1 and 3,
                    // which become 1 and 2. Only positions that differ are assigned, and
                    // Convert.ToByte throws OverflowException past 255 items.
                    if (this[i].Position != i + 1)
                        this[i].Position = Convert.ToByte(i + 1);
                }
            }

            base.OnListChanged(e);
        }

        protected override Contact SaveItem(Contact item)
        {
            return Contact.Save(item);
        }

        #region Public interface

        public string GetContactInfo()
        {
            var builder = new StringBuilder();
            foreach (var c in this)
            {
                // Contacts marked Deleted stay in the list but are skipped here.
                if (c.State != ObjectState.Deleted)
                {
                    if (builder.Length > 0)
                        builder.Append(", ");
                    builder.Append(c.GetInfo());
                }
            }

            // The contact info is limited to 50 characters.
            return builder.ToString(0, Math.Min(50, builder.Length));
        }

        #endregion

        #region IDeepCloneable<ContactCollection> Members

        public ContactCollection DeepClone()
        {
            // Wraps the cloned inner list with the same _parent Customer.
            return new ContactCollection(_parent, (this.InnerList.DeepClone() as BindingList<Contact>));
        }

        #endregion
    }
}
