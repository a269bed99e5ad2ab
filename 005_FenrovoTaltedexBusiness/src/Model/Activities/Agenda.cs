/*
 * Loads a customer's dated agenda notes from the _Agendas table and creates new, unsaved notes.
 * GetByCustomer passes a customer filter, a factory for the private constructor and GetSelectQuery
 * to the base GetList, which fills each instance through Initialize; the result is then ordered
 * newest first. CreateNew sets only the content, and Content is the only settable property
 * declared here, raising a change notification when its value differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    public class Agenda : TaltedexBusinessObject<Agenda>
    {
        private int _customerID;
        private DateTime _date;
        private string _content;

        private string _employeeName;

        #region Property metadata.

        /// <summary>
        /// Provides metadata for the <see cref="CustomerID"/> property.
        /// </summary>
        public const string CustomerIDProperty = "CustomerID";

        /// <summary>
        /// Provides metadata for the <see cref="Date"/> property.
        /// </summary>
        public const string DateProperty = "Date";

        /// <summary>
        /// Provides metadata for the <see cref="Content"/> property.
        /// </summary>
        public const string ContentProperty = "Content";

        /// <summary>
        /// Provides metadata for the <see cref="EmployeeName"/> property.
        /// </summary>
        public const string EmployeeNameProperty = "EmployeeName";

        #endregion

        /// <summary>
        /// Prevents creating instances of this type.
        /// </summary>
        private Agenda()
        {
        }

        public int CustomerID
        {
            get
            {
                return this._customerID;
            }
        }

        public DateTime Date
        {
            get
            {
                return this._date;
            }
        }

        public string Content
        {
            get
            {
                return this._content;
            }
            set
            {
                // The equality check keeps repeated assignments quiet; for example, setting the
                // same text twice raises ContentProperty once.
                if (this._content != value)
                {
                    this._content = value;
                    OnPropertyChanged(ContentProperty);
                }
            }
        }

        public string EmployeeName
        {
            get
            {
                return this._employeeName;
            }
        }

        /// <summary>
        /// Gets a new instance.
        /// </summary>
        public static Agenda CreateNew(string content)
        {
            // The customer, date and employee name are left unset, so they stay 0,
            // DateTime.MinValue and null.
            return new Agenda
            {
                _content = content
            };
        }

        #region Access methods

        public static List<Agenda> GetByCustomer(int customerID)
        {
            // Sorting runs in memory after the query by Date descending; notes with equal dates
            // keep the order GetList returned them in.
            return TaltedexBusinessObject<Agenda>.GetList(
                PropertyEquals(CustomerIDProperty, customerID),
                () => new Agenda(),
                GetSelectQuery
            ).OrderByDescending(a => a.Date).ToList();
        }

        #endregion

        #region Instance data access methods

        internal static string GetSelectQuery()
        {
            // The column order must match the ordinals in Initialize: the Agenda column feeds
            // Content and the Employee column feeds EmployeeName.
            return @"SELECT [CustomerID], [Date], [Agenda], [Employee] FROM [_Agendas]";
        }

        protected override void Initialize(System.Data.IDataRecord record)
        {
            _customerID = record.GetInt32(0);
            _date = record.GetDateTime(1);
            // Only the agenda text turns a database NULL into null; the other three columns are
            // read without a null check.
            _content = (!record.IsDBNull(2)) ? record.GetString(2) : null;
            _employeeName = record.GetString(3);
        }
        #endregion

    }
}
