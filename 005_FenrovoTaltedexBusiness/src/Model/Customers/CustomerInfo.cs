/*
 * Holds a customer row read from the _Customers table, optionally with the last visit date and the
 * visiting employee's name. Initialize reads columns by position, so both select queries must list
 * columns in the order it expects. GetByID and GetByOwner give the inherited lookup helpers a
 * factory and GetSelectQuery. GetByID can also build a placeholder flagged as unknown when no row
 * is found. Equality and hashing use only ID, and the ID and Name setters discard assignments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class CustomerInfo : NamedBusinessObject<CustomerInfo>, IEquatable<CustomerInfo>
    {
        #region Fields
        private string _addressInfo;
        private int _ownerID;
        private bool _isUnknown;
        private string _lastVisitBy;
        private DateTime? _lastVisitDate;

        #endregion

        #region Constructors

        protected CustomerInfo() { }

        #endregion

        #region Properties

        /// <summary>
        /// The empty setter ignores outside assignments, so the ID only comes from Initialize or
        /// the GetByID placeholder, which both write _id directly.
        /// </summary>
        public override int ID
        {
            get => base.ID;
            set { }
        }
        public override string Name
        {
            get => base.Name;
            set { }
        }

        public string AddressInfo => _addressInfo;
        public int OwnerID => _ownerID;
        public bool IsUnknown => _isUnknown;
        public string LastVisitBy => _lastVisitBy;
        public DateTime? LastVisitDate => _lastVisitDate;

        #endregion

        #region Methods

        /// <summary>
        /// Hashing on ID alone matches Equals, which compares only ID, so two instances loaded
        /// separately for one customer hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(ID);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as CustomerInfo;

            return other != null && Equals(other);
        }

        internal static CustomerInfo CreateNew(IDataRecord record)
        {
            // The instance is marked Unchanged and not dirty before Initialize runs; Initialize
            // then overwrites _dirty with column 0.
            CustomerInfo result = new CustomerInfo { OriginalState = ObjectState.Unchanged, Dirty = false };
            result.Initialize(record);
            return result;
        }
        
        public static CustomerInfo GetByID(int id, bool unknownWhenMissing = false)
        {
            CustomerInfo result = GetByID(id, () => new CustomerInfo(), GetSelectQuery, true);

            if (result == null && unknownWhenMissing)
            {
                // Placeholder for a missing row: for id 42 its name is the Unknown resource
                // formatted with 42, and OwnerID is also 42; it is then passed to AddToCache.
                result = new CustomerInfo { _id = id, _name = string.Format(Resources.BusinessObject_Unknown, id), _ownerID = id, _isUnknown = true };

                AddToCache(result);
            }

            return result;
        }

        public static IList<CustomerInfo> GetByOwner(int ownerID)
        {
            return GetList(PropertyEquals("OwnerID", ownerID), () => new CustomerInfo(), GetSelectQuery);
        }

        internal static string GetSelectQuery()
        {
            return @"SELECT [_Customers].[_Dirty], [_Customers].[ID], [_Customers].[Name], [_Customers].[AddressInfo], [_Customers].[OwnerID], [_Customers].[StatusMask] FROM [_Customers]";
        }
        internal static string GetSelectWithLastVisitInfoQuery()
        {
            return @"SELECT [_Customers].[_Dirty], [_Customers].[ID], [_Customers].[Name], [_Customers].[AddressInfo], [_Customers].[OwnerID], [_Customers].[StatusMask], [_LastVisitInfo].[Date], [_Employees].[Name] 
                    FROM [_Customers]
                    LEFT JOIN [_LastVisitInfo] ON [_LastVisitInfo].[CustomerID] = [_Customers].[ID]
                    LEFT JOIN [_Employees] ON [_Employees].[ID] = [_LastVisitInfo].[EmployeeID]";
        }
        
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            // AddressInfo is nullable in the row and maps to null, while Name is read without a
            // null check.
            _addressInfo = record.IsDBNull(3) ? null : record.GetString(3);
            _ownerID = record.GetInt32(4);
            // StatusMask is read as a single byte and cast to the flags type, so only the low
            // eight flag bits can be loaded.
            _statusMask = (StatusMaskFlags)record.GetByte(5);

            // Only GetSelectWithLastVisitInfoQuery returns more than six columns; with
            // GetSelectQuery both last-visit fields keep their default null.
            if (record.FieldCount > 6)
            {
                // The LEFT JOINs leave date and employee name null for a customer with no visit
                // record, hence the DBNull checks.
                _lastVisitDate = record.IsDBNull(6) ? (DateTime?)null : record.GetDateTime(6);
                _lastVisitBy = record.IsDBNull(7) ? null : record.GetString(7);
            }
        }

        public static void DeleteFromCache(int id)
        {
            TaltedexBusinessObject<CustomerInfo>.RemoveFromCache(id);
        }

        #endregion

        #region Operators

        public static bool operator ==(CustomerInfo left, CustomerInfo right)
        {
            // Object.Equals returns true when both sides are null and false when exactly one is,
            // and otherwise calls the Equals override.
            return Object.Equals(left, right);
        }
        public static bool operator !=(CustomerInfo left, CustomerInfo right)
        {
            return !Object.Equals(left, right);
        }
        public bool Equals(CustomerInfo other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return other.ID == this.ID;
        }

        #endregion
    }
}
