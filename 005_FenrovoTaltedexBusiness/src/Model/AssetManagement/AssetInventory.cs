/*
 * Holds one inventory header for a customer visit, stored in the _AssetInventory table, with a
 * collection of detail rows that loads on first use. Reads pass GetSelectQuery and a factory of
 * empty instances to the base GetList/GetByID, and Initialize then fills each instance by column
 * position. Save writes the header through SaveBusinessObject and reloads it by the returned ID.
 * SaveComplete saves the header and its details in one transaction, with details saved after the
 * header so they can take its ID as their parent. The IDatabaseObject members give the database
 * layer its SQL text and parameter values.
 */
namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.ComponentModel;
    using Fenrovo.CompactFramework.Serialization;
    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.Taltedex.Business.Data;
    using Fenrovo.Taltedex.Business.Properties;

    public class AssetInventory : TaltedexBusinessObject<AssetInventory>, IDatabaseObject
    {
        #region Construction

        protected AssetInventory()
        {

        }

        /// <summary>
        /// Copy constructor used by CreateClone. Details are deep-cloned only if they were already
        /// loaded; otherwise the clone loads its own from the database by ID when Details is first
        /// read.
        /// </summary>
        protected AssetInventory(AssetInventory instance) : base(instance)
        {
            _visitID = instance._visitID;
            _customerID = instance._customerID;
            _inventoryDate = instance._inventoryDate;
            _comment = instance._comment;

            if (instance._details != null)
                _details = instance._details.DeepClone();
        }

        /// <summary>
        /// Marking the instance Created and Dirty keeps Save from returning early as Clean. No ID
        /// is assigned here; Save passes SaveBusinessObject a callback that draws the next
        /// DbCounter value. InventoryDate is the device's local time.
        /// </summary>
        public static AssetInventory CreateNew(int customerID, int visitID)
        {
            return new AssetInventory
            {
                OriginalState = ObjectState.Created,
                Dirty = true,
                _customerID = customerID,
                _visitID = visitID,
                _inventoryDate = DateTime.Now
            };
        }

        #endregion

        public const string VisitIDProperty = "VisitID";
        public const string CustomerIDProperty = "CustomerID";
        public const string InventoryDateProperty = "InventoryDate";
        public const string CommentProperty = "Comment";
        /// <summary>
        /// A longer Comment is still stored; the setter only records a property error against it.
        /// </summary>
        public const int CommentMaxLength = 255;

        #region Properties

        private int _visitID;
        public int VisitID
        {
            get { return _visitID; }
            set
            {
                // Notification is raised only on a real change, so assigning the current value
                // again does not mark anything.
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }

        private int _customerID;
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        private DateTime _inventoryDate;
        public DateTime InventoryDate
        {
            get { return _inventoryDate; }
            set
            {
                if (_inventoryDate != value)
                {
                    _inventoryDate = value;
                    OnPropertyChanged(InventoryDateProperty);
                }
            }
        }

        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    // Example: a 300-character comment is kept but gets a length error; a later
                    // null, empty or 255-character value clears the error by setting it to an
                    // empty string.
                    if (!string.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength)
                        SetPropertyError(CommentProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength));
                    else
                        SetPropertyError(CommentProperty, string.Empty);

                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        private AssetInventoryDetailCollection _details;
        public AssetInventoryDetailCollection Details
        {
            // The first read queries the database with the current ID and caches the result, so
            // rows changed elsewhere afterwards are not seen through this instance.
            get { return _details ?? (_details = GetOrCreateDetails()); }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Rows found are wrapped in a BindingList; when none are found an empty collection is
        /// still bound to this parent, so Details never yields null.
        /// </summary>
        private AssetInventoryDetailCollection GetOrCreateDetails()
        {
            List<AssetInventoryDetail> list = AssetInventoryDetail.GetByInventoryID(ID);
            if (list.Count > 0)
                return new AssetInventoryDetailCollection(this, new BindingList<AssetInventoryDetail>(list));

            return new AssetInventoryDetailCollection(this);
        }

        public static AssetInventory GetByID(int id)
        {
            return GetByID(id, 
            () =>
            {
                   return new AssetInventory();
            },
            GetSelectQuery, false);

        }

        public static List<AssetInventory> GetByCustomerID(int customerID)
        {
            return GetList(PropertyEquals(CustomerIDProperty, customerID));
        }

        /// <summary>
        /// Returns null when the visit has no inventory. The select has no ORDER BY, so if several
        /// match, which one comes first depends on the database.
        /// </summary>
        public static AssetInventory GetCurrentByVisit(int visitID)
        {
            return GetList(PropertyEquals(VisitIDProperty, visitID)).FirstOrDefault();
        }

        public static List<AssetInventory> GetAll()
        {
            return GetList(null);
        }

        public static List<AssetInventory> GetList(IFilterSpecification<AssetInventory> filterSpecification)
        {
            return GetList(filterSpecification,
            () =>
            {
                return new AssetInventory();
            },
            GetSelectQuery);
        }

        /// <summary>
        /// A Clean instance is returned unchanged with no database call. Otherwise the caller gets
        /// null when no ID comes back, or a fresh copy reloaded by ID, so callers must use the
        /// returned object and not the one they passed in.
        /// </summary>
        public static AssetInventory Save(AssetInventory instance)
        {
            if (instance.State == ObjectState.Clean)
                return instance;

            int? id = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue());
            if (!id.HasValue)
                return null;

            return GetByID(id.Value);
        }

        public static AssetInventory SaveComplete(AssetInventory instance)
        {
            try
            {
                DataContext.Database.BeginTransaction();

                // In the Physical state, the details are cleared and the emptied collection is
                // saved before the header itself is saved.
                if (instance.State == ObjectState.Physical)
                {
                    instance.Details.Clear();
                    instance.Details.Save();
                    instance = Save(instance);
                }
                else
                {
                    // The collection is captured before Save because Save returns a new instance
                    // whose details are not loaded; the captured collection still holds the
                    // pending edits.
                    AssetInventoryDetailCollection mapping = instance.Details;
                    instance = Save(instance);
                    if (mapping.HasChanges())
                    {
                        // Re-points every detail at the saved header's ID before saving. This
                        // matters for a new header, whose ID exists only after Save.
                        mapping.SetParent(instance);
                        mapping.Save();
                    }

                    // Reattaches the in-memory collection to the returned instance so the caller
                    // sees the same details without another query.
                    instance._details = mapping;
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // Any failure in header or detail saving undoes both, then rethrows the original
                // exception.
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally
            {
                // Runs after commit and after rollback alike.
                DataContext.Database.ClearCachedCommands();
            }

            return instance;
        }

        /// <summary>
        /// Ordinals follow the column order in GetSelectQuery; a NULL Comment is read as an empty
        /// string.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _visitID = record.GetInt32(1);
            _customerID = record.GetInt32(2);
            _inventoryDate = record.GetDateTime(3);
            _comment = record.IsDBNull(4) ? string.Empty : record.GetString(4);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [VisitID], [CustomerID], [InventoryDate], [Comment] FROM [_AssetInventory]";
        }

        protected static string GetUpdateQuery()
        {
            // Only Comment is written on update; changes to VisitID, CustomerID or InventoryDate
            // after the first insert do not reach the table through this query.
            return "UPDATE [_AssetInventory] SET [_DIRTY] = 1, [Comment] = @Comment WHERE [ID] = @ID";
        }

        protected static string GetInsertQuery()
        {
            return "INSERT INTO [_AssetInventory] ([_DIRTY], [ID], [VisitID], [CustomerID], [InventoryDate], [Comment]) VALUES (1, @ID, @VisitID, @CustomerID, @InventoryDate, @Comment)";
        }

        protected static string GetDeleteQuery()
        {
            return "DELETE FROM [_AssetInventory] WHERE [ID] = @ID";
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
        /// Each name here must also be resolved by GetParameterValue; "ID" is a literal because no
        /// constant is declared for it.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[]
            {
                "ID",
                VisitIDProperty,
                CustomerIDProperty,
                InventoryDateProperty,
                CommentProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case "ID":
                    return ID;
                case VisitIDProperty:
                    return VisitID;
                case CustomerIDProperty:
                    return CustomerID;
                case InventoryDateProperty:
                    return InventoryDate;
                case CommentProperty:
                    return Comment;
                default:
                    // Names not listed above fall through to the base GetPropertyValue.
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion

        protected override AssetInventory CreateClone()
        {
            return new AssetInventory(this);
        }
    }
}
