/*
 * Holds the free-text comment of one order detail and maps it to the _OrderDetailComments table,
 * keyed by the detail's ID with no key of its own. GenerateFrom builds a new, dirty instance in
 * memory and leaves OrderDetailID at 0, so the key has to be assigned through ID or the internal
 * setter. GetByOrderDetailID reads at most one row through the inherited filter loader, using
 * GetSelectQuery and Initialize. Save hands the object to DataContext.Database.SaveBusinessObject,
 * which gets its SQL and values through the explicit IDatabaseObject members at the end of the
 * class.
 */
using System.Linq;
using System.Data;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Documents;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OrderDetailComment : TaltedexBusinessObject<OrderDetailComment>, IDatabaseObject
    {
        #region Fields

        private int _orderDetailID;
        private string _comment;

        #endregion

        #region Constructors

        /// <summary>
        /// Protected, so outside code obtains instances through GenerateFrom or GetByOrderDetailID.
        /// </summary>
        protected OrderDetailComment()
        {
        }

        #endregion

        #region Properties

        public const string OrderDetailIDProperty = "OrderDetailID";
        [JsonProperty]
        public int OrderDetailID
        {
            get { return _orderDetailID; }
            internal set
            {
                // OnPropertyChanging receives the value by ref. The field is set only when it
                // returns true, and it takes whatever value is left in value.
                if (_orderDetailID != value && OnPropertyChanging(OrderDetailIDProperty, ref value))
                {
                    _orderDetailID = value;
                    OnPropertyChanged(OrderDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// ID and OrderDetailID are the same key here, so setting ID goes through the OrderDetailID
        /// setter and its change notifications.
        /// </summary>
        public override int ID
        {
            get { return OrderDetailID; }
            set { OrderDetailID = value; }
        }

        public const string CommentProperty = "Comment";
        [JsonProperty]
        public string Comment
        {
            get { return _comment; }
            set
            {
                // Unlike OrderDetailID, Comment raises no OnPropertyChanging, so a change cannot
                // be vetoed. The comparison is ordinal, so going from null to an empty string
                // counts as a change.
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        #endregion

        #region Methods

        public static OrderDetailComment GenerateFrom(string comment)
        {
            Guard.ArgumentNullOrEmpty(comment, nameof(comment));

            // OriginalState New together with Dirty true marks the object for insertion on the
            // next Save. Comment is set through its property, so the new object raises a change
            // notification.
            return new OrderDetailComment
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                Comment = comment
            };
        }

        public static OrderDetailComment GetByOrderDetailID(int orderDetailID)
        {
            // FirstOrDefault gives null when no row matches and ignores any rows after the first.
            return GetByFilter(
                PropertyEquals(OrderDetailIDProperty, orderDetailID),
                () => new OrderDetailComment(),
                GetSelectQuery
                ).FirstOrDefault();
        }

        public static OrderDetailComment Save(OrderDetailComment instance)
        {
            // The state is captured before the database call so the return value reflects the
            // state the object had going in.
            ObjectState originalState = instance.State;

            // Unmodified objects skip the database entirely and come back as they are.
            if (originalState == ObjectState.Unmodified) return instance;

            DataContext.Database.SaveBusinessObject(instance, null, OrderDetailIDProperty);

            // Null tells the caller that a deleted comment no longer exists; every other state
            // returns the same instance.
            return originalState == ObjectState.Deleted ? null : instance;
        }

        private static string GetSelectQuery()
        {
            // Column order must match the ordinals read by Initialize: 0 is _Dirty, 1 is
            // OrderDetailID, 2 is Comment.
            return "SELECT [_Dirty], [OrderDetailID], [Comment] FROM [_OrderDetailComments]";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_OrderDetailComments] " +
                   "SET [_Dirty] = @Dirty, " +
                   "[Comment] = @Comment " +
                   "WHERE [OrderDetailID] = @OrderDetailID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_OrderDetailComments] ([_Dirty], [OrderDetailID], [Comment]) " +
                   "VALUES (@Dirty, @OrderDetailID, @Comment)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_OrderDetailComments] " +
                   "WHERE [OrderDetailID] = @OrderDetailID";
        }

        #endregion Methods

        #region TaltedexBusinessObject<OrderDetailComment> Members

        protected override void Initialize(IDataRecord record)
        {
            // Fields are assigned directly, bypassing the setters, so loading a row raises no
            // change notifications.
            _dirty = record.GetBoolean(0);
            _orderDetailID = record.GetInt32(1);
            _comment = record.GetString(2);
        }
        #endregion
    
        #region IDatabaseObject Explicit Members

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

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // Every name listed here has a matching case in GetParameterValue below.
            return new string[]
                {
                    DirtyProperty,
                    OrderDetailIDProperty,
                    CommentProperty
                };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case OrderDetailIDProperty:
                    return OrderDetailID;
                case CommentProperty:
                    return Comment;
                default:
                    // Names not handled by this class fall through to the base GetPropertyValue.
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
