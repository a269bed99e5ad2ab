/*
 * Maps a row of the _ControlResults table to a change-tracked result that ties a Control to a
 * visit, a customer and an employee, with a date and a 16-bit ControlMask. Lookups build filter
 * specifications and let the base class create instances through the protected constructor.
 * Initialize then fills them by column position, in GetSelectQuery's order. Save and the explicit
 * IDatabaseObject members follow the same path as Control: the object supplies SQL text and
 * parameter values, and a successful save is reloaded by ID. The link to the parent Control is
 * made by copying the parent's ID into ControlID.
 */
using System;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Serialization;
using Taltedex = Fenrovo.Taltedex.Business.Model;
using Newtonsoft.Json;
namespace Fenrovo.Taltedex.Business.Model.Supervisors
{    
    /// <summary>
    /// Besides IDatabaseObject, this implements IChildBusinessObject&lt;Control&gt;, whose
    /// SetParent fills ControlID from a Control.
    /// </summary>
    public class ControlResult : TaltedexBusinessObject<ControlResult>, IDatabaseObject, IChildBusinessObject<Control>
    {
        #region Fields
        
        public const string ControlIDProperty = "ControlID";
        public const string VisitIDProperty = "VisitID";
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string ControlDateProperty = "ControlDate";
        public const string ControlMaskProperty = "ControlMask";

        private int _controlID;
        private int _visitID;
        private int _customerID;
        private int _employeeID;
        private DateTime _controlDate;
        /// <summary>
        /// Held as short and read with GetInt16, so the ControlMask column must hold 16-bit values.
        /// This class gives its bits no meaning.
        /// </summary>
        private short _controlMask;
        #endregion

        #region Constructors

        protected ControlResult() 
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ControlID of this instance.
        /// </summary>
        public int ControlID
        {
            get { return _controlID; }
            set
            {
                if (_controlID != value)
                {
                    _controlID = value;
                    OnPropertyChanged(ControlIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the VisitID of this instance.
        /// </summary>
        public int VisitID
        {
            get { return _visitID; }
            set
            {
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the CustomerID of this instance.
        /// </summary>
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
        /// <summary>
        /// Gets or sets the EmployeeID of this instance.
        /// </summary>
        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the ControlDate of this instance.
        /// </summary>
        public DateTime ControlDate
        {
            get { return _controlDate; }
            set
            {
                if (_controlDate != value)
                {
                    _controlDate = value;
                    OnPropertyChanged(ControlDateProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the ControlMask of this instance.
        /// </summary>
        public short ControlMask
        {
            get { return _controlMask; }
            set
            {
                if (_controlMask != value)
                {
                    _controlMask = value;
                    OnPropertyChanged(ControlMaskProperty);
                }
            }
        }
        #endregion

        #region Methods

        public static ControlResult GetByID(int id)
        {
            return GetByID(id, () => new ControlResult(), GetSelectQuery, false);
        }

        /// <summary>
        /// Returns the first result for that control and visit, or null if there is none.
        /// Uniqueness of the pair is not checked here, so with duplicates the row returned depends
        /// on GetList's order.
        /// </summary>
        public static ControlResult GetByControlIDAndVisitID(int controlID, int visitID)
        {
            return GetList(
                PropertyEquals(ControlIDProperty, controlID)
                .And(PropertyEquals(VisitIDProperty, visitID)))
                .FirstOrDefault();
        }

        public static System.Collections.Generic.List<ControlResult> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<ControlResult> filterSpecification)
        {
            return GetList(filterSpecification,  () => new ControlResult(), GetSelectQuery);
        }

        /// <summary>
        /// Same flow as Control.Save. An already Saved instance comes back unchanged, a null ID
        /// from the database layer yields null, and otherwise the caller gets the object GetByID
        /// loads instead of the one passed in.
        /// </summary>
        public static ControlResult Save(ControlResult instance)
        {
            if (instance.State == ObjectState.Saved)
                return instance;

            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            if (id == null)
                return null;

            return GetByID(id.Value);
        }
        #endregion

        /// <summary>
        /// Ordinals 0 to 8 follow GetSelectQuery: LUID, _DIRTY, ID, ControlID, VisitID, CustomerID,
        /// EmployeeID, ControlDate, ControlMask. Direct field writes skip the setters'
        /// notifications.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _controlID = record.GetInt32(3);
            _visitID = record.GetInt32(4);
            _customerID = record.GetInt32(5);
            _employeeID = record.GetInt32(6);
            _controlDate = record.GetDateTime(7);
            _controlMask = record.GetInt16(8);
        }

        /// <summary>
        /// ControlID, VisitID, CustomerID and EmployeeID stay at 0 for the caller to set, for
        /// example through SetParent. ControlMask = 0 equals the field's default, so its setter
        /// returns without a notification. ControlDate takes DateTime.Now.
        /// </summary>
        public static ControlResult CreateNew()
        {
            return new ControlResult()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                ControlDate = DateTime.Now,
                ControlMask = 0
            };
        }
        protected static string GetSelectQuery() 
        {
            return "SELECT [LUID], [_DIRTY], [ID], [ControlID], [VisitID], [CustomerID], [EmployeeID], [ControlDate], [ControlMask] FROM [_ControlResults]";
        }
        protected static string GetInsertQuery() 
        {
            return "INSERT INTO [_ControlResults] ([_DIRTY], [ID], [ControlID], [VisitID], [CustomerID], [EmployeeID], [ControlDate], [ControlMask]) VALUES (@Dirty, @ID, @ControlID, @VisitID, @CustomerID, @EmployeeID, @ControlDate, @ControlMask)";
        }
        protected static string GetUpdateQuery() 
        {
            // The update matches on @ID and writes the same value back to [ID].
            return "UPDATE [_ControlResults] SET [_DIRTY] = @Dirty, [ID] = @ID, [ControlID] = @ControlID, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [EmployeeID] = @EmployeeID, [ControlDate] = @ControlDate, [ControlMask] = @ControlMask WHERE [ID] = @ID";
        }
        protected static string GetDeleteQuery() 
        {
            return "DELETE FROM [_ControlResults] WHERE [ID] = @ID";
        }

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        /// <summary>
        /// Resolves a parameter's property name to the value to bind. "ID" is matched as a literal,
        /// and names without a case fall through to GetPropertyValue.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case "ID": return base.ID;
                case ControlIDProperty: return ControlID;
                case VisitIDProperty: return VisitID;
                case CustomerIDProperty: return CustomerID;
                case EmployeeIDProperty: return EmployeeID;
                case ControlDateProperty: return ControlDate;
                case ControlMaskProperty: return ControlMask;
                default:
                    return GetPropertyValue(propertyName);
            }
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
        /// Adding a column means changing this list, GetParameterValue, the three query strings and
        /// Initialize together. Their orders must also stay in step with each other.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[] { DirtyProperty, "ID", ControlIDProperty, VisitIDProperty, CustomerIDProperty, EmployeeIDProperty, ControlDateProperty, ControlMaskProperty };
        }
        #endregion

        #region IChildBusinessObject Members

        /// <summary>
        /// Takes whatever ID the parent holds at call time. A later change to the parent's ID does
        /// not reach ControlID.
        /// </summary>
        void IChildBusinessObject<Control>.SetParent(Control parent)
        {
            this.ControlID = parent.ID;
        }

        /// <summary>
        /// Same as the typed SetParent, for any Taltedex business object parent.
        /// </summary>
        public void SetParent(ITaltedexBusinessObject parent)
        {
            // There is no type check here, so the ID of any ITaltedexBusinessObject becomes the
            // ControlID.
            ControlID = parent.ID;
        }
        #endregion
    }
}
