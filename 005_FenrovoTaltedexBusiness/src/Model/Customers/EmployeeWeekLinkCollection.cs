using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// The week links of one customer and employee, one per week of the planning cycle. A fake
    /// collection stands for a customer the employee has no week rows for; once a day is set it
    /// is saved like any other.
    /// </summary>
    public class EmployeeWeekLinkCollection : TaltedexBusinessObjectCollection<Customer, EmployeeWeekLink>, IDeepCloneable<EmployeeWeekLinkCollection>
    {
        private bool _isFake;

        public EmployeeWeekLinkCollection(Customer customer)
            : base(customer)
        {
        }

        public EmployeeWeekLinkCollection(Customer customer, BindingList<EmployeeWeekLink> links)
            : base(customer, links)
        {
        }

        /// <summary>
        /// True while the collection holds no stored row and no day was set.
        /// </summary>
        public bool IsFake
        {
            get { return _isFake && !this.Any(link => link.DaysMask != Days.None); }
        }

        /// <summary>
        /// Sets the days of each week from the given masks; weeks not given keep their days.
        /// </summary>
        public void UpdateFrom(Dictionary<byte, Days> daysMask)
        {
            if (daysMask == null)
            {
                return;
            }

            foreach (EmployeeWeekLink link in this)
            {
                Days days;
                if (daysMask.TryGetValue(link.Week, out days))
                {
                    link.DaysMask = days;
                }
            }
        }

        protected override EmployeeWeekLink SaveItem(EmployeeWeekLink item)
        {
            return EmployeeWeekLink.Save(item);
        }

        /// <summary>
        /// A new collection with one empty link for each week of the planning cycle.
        /// </summary>
        public static EmployeeWeekLinkCollection CreateNew(Customer customer, int employeeID, Dictionary<byte, string> weeks)
        {
            var links = new BindingList<EmployeeWeekLink>((weeks ?? new Dictionary<byte, string>()).Keys
                .Select(week => EmployeeWeekLink.CreateNew(customer.ID, employeeID, week)).ToList());
            return new EmployeeWeekLinkCollection(customer, links) { _isFake = true };
        }

        /// <summary>
        /// Null when the employee has no week rows for the customer.
        /// </summary>
        public static EmployeeWeekLinkCollection GetByCustomerAndEmployee(Customer customer, int employeeID)
        {
            var links = EmployeeWeekLink.GetByCustomerAndEmployee(customer.ID, employeeID);
            return links.Count == 0 ? null : new EmployeeWeekLinkCollection(customer, new BindingList<EmployeeWeekLink>(links));
        }

        public new EmployeeWeekLinkCollection DeepClone()
        {
            return new EmployeeWeekLinkCollection(_parent, InnerList.DeepClone() as BindingList<EmployeeWeekLink>) { _isFake = _isFake };
        }
    }
}
