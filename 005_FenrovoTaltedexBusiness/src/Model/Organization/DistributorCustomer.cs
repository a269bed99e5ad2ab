/*
 * Exposes rows of [_DistributorCustomers] as mostly read-only objects, with the owner's and the
 * linked customer's names resolved through joins. CustomerID is the only publicly settable
 * property, which matches the UPDATE statement that writes just the dirty flag and CustomerID for
 * a given ID. Save hands the object to the database layer through the IDatabaseObject members,
 * which supply the SQL text, the updateable property names and their values, and then reloads the
 * row by the returned ID. Initialize reads the joined SELECT by column position.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class DistributorCustomer : NamedBusinessObject<DistributorCustomer>, IDatabaseObject
    {
        public const string DistributorIDProperty = "DistributorID";
        public const string LinkIDProperty = "LinkID";
        public const string OwnerIDProperty = "OwnerID";
        public const string OwnerNameProperty = "OwnerName";	
        public const string AddressProperty = "Address";
        public const string CityProperty = "City";
        public const string CustomerIDProperty = "CustomerID";
        public const string CustomerNameProperty = "CustomerName";

        private int _distributorID;
        private string _linkID;
        private int? _ownerID;        
        private string _ownerName;
        private string _address;
        private string _city;
        private int? _customerID;
        private string _customerName;

        #region Constructors

        protected DistributorCustomer() { }

        #endregion

        #region Properties

        public int DistributorID { get { return _distributorID; } }
        public string LinkID { get { return _linkID; } }
        public int? OwnerID { get { return _ownerID; } }
        public string OwnerName { get { return _ownerName; } } 
        public string Address { get { return _address; } }
        public string City { get { return _city; } }

        /// <summary>
        /// Raises a change notification only when the new value differs; null is a valid value and
        /// means no linked customer.
        /// </summary>
        public int? CustomerID
        {
            get
            {
                return _customerID;
            }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }
        
        public string CustomerName { get { return _customerName; } } 
        #endregion

        #region Public Methods

        public static DistributorCustomer GetByID(int id)
        {
            // Reads at most one row, because the query filters on the key; an unknown ID yields
            // null, and the reader is disposed on both paths.
            using (var reader = DataContext.Database.ExecuteReader(GetSelectByIDQuery(), DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
            {
                if (reader.Read())
                {
                    var instance = new DistributorCustomer();
                    instance.Initialize(reader);
                    return instance;
                }
                return null;
            }
        }

        public static BindingList<DistributorCustomer> GetByFilter(IFilterSpecification<DistributorCustomer> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new DistributorCustomer(), GetSelectQuery);
        }

        public static int GetCount()
        {
            // Counts every row of the table without the joins, so rows that the joined SELECT
            // leaves out are still counted.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT([ID]) FROM [_DistributorCustomers]");
        }

        /// <summary>
        /// There is no null check, so a null argument fails when State is read.
        /// </summary>
        public static DistributorCustomer Save(DistributorCustomer instance)
        {
            if (instance.State == ObjectState.Saved)
                return instance;
                
            // A missing ID from the database layer is passed on to the caller as a null result;
            // otherwise the stored row is reloaded.
            var id = DataContext.Database.SaveBusinessObject(instance, null);
            if (!id.HasValue)
                return null;

            return GetByID(id.Value);
        }

        #endregion

        #region Overrides

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _distributorID = record.GetInt32(2);
            _linkID = record.GetString(3);
            // OwnerID and CustomerID are nullable columns, so they are checked for DBNull before
            // they are read.
            _ownerID = record.IsDBNull(4) ? null : (int?)record.GetInt32(4);
            _name = record.GetString(5);
            _address = record.GetString(6);
            _city = record.GetString(7);
            _customerID = record.IsDBNull(8) ? null : (int?)record.GetInt32(8);

            // OwnerName comes from the inner join and is read without a null check, while
            // CustomerName comes from the left join and is null when no customer is linked.
            _ownerName = record.GetString(9);
            _customerName = record.IsDBNull(10) ? null : record.GetString(10);
        }

        #endregion

        #region Non-Public Methods

        public static string GetSelectQuery()
        {
            // The owners alias joins the table to itself, so an owner is another distributor
            // customer row; because of the INNER JOIN, rows whose OwnerID is NULL or has no
            // matching row are not returned.
            return
                @"SELECT [_DistributorCustomers].[_Dirty], [_DistributorCustomers].[ID], [_DistributorCustomers].[DistributorID], 
                   [_DistributorCustomers].[LinkID], [_DistributorCustomers].[OwnerID], [_DistributorCustomers].[Name], 
                   [_DistributorCustomers].[Address], [_DistributorCustomers].[City], [_DistributorCustomers].[CustomerID],
                   owners.[Name] AS [OwnerName], customers.[Name] as [CustomerName] FROM [_DistributorCustomers]
                   INNER JOIN [_DistributorCustomers] owners ON [_DistributorCustomers].[OwnerID] = owners.[ID]
                   LEFT JOIN [_Customers] customers ON [_DistributorCustomers].[CustomerID] = customers.[ID]";
        }

        public static string GetSelectByIDQuery()
        {
            // Appends the key filter to the joined query; the WHERE clause names the table
            // explicitly because the joined tables also have an [ID] column.
            return GetSelectQuery() + " WHERE [_DistributorCustomers].[ID] = @ID";
        }

        static string GetInsertQuery()
        {
            return string.Empty;
        }
            
        static string GetUpdateQuery()
        {
            return @"UPDATE [_DistributorCustomers] SET [_Dirty] = @Dirty, [CustomerID] = @CustomerID WHERE [_DistributorCustomers].[ID] = @ID";
        }
        
        static string GetDeleteQuery()
        {
            return string.Empty;
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Names the three values that the update statement binds: the key, the dirty flag and
        /// CustomerID.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[] { "ID", DirtyProperty, CustomerIDProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Serves those three names directly and passes any other name to the base property
            // lookup.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case CustomerIDProperty:
                    return CustomerID;
                case "ID":
                    return ID;
            }

            return base.GetPropertyValue(propertyName);
        }
        #endregion
    }
}
