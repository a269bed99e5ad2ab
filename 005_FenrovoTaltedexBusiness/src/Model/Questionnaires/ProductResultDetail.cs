/*
 * Holds one answer line of a product result, keyed by the pair of product result ID and position,
 * and maps it to the _ProductResultDetails table. Each property setter passes a change through
 * OnPropertyChanging, which can alter or refuse the value, before it stores the value and raises
 * OnPropertyChanged. Reads go through GetList, which fills instances with Initialize from rows
 * shaped by GetSelectQuery and sorts them by position. Save hands the instance to the shared
 * database helper with the two key properties and then reloads the stored row. GetParameterValue
 * supplies the values for the @-parameters that the insert, update and delete statements name.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class ProductResultDetail : TaltedexBusinessObject<ProductResultDetail>, IDatabaseObject
    {
        private int _productResultID;
        private byte _position;
        private string _response;
        private bool _delete;

        public const string ProductResultIDProperty = "ProductResultID";
        public const string PositionProperty = "Position";
        public const string ResponseProperty = "Response";
        public const string DeleteProperty = "Delete";

        public const int ResponseMaxLength = 500;

        protected ProductResultDetail()
        {
        }

        public int ProductResultID
        {
            get { return _productResultID; }
            set
            {
                // A change is stored only when the value differs and OnPropertyChanging accepts
                // it; because the value is passed by ref, the stored value is whatever the handler
                // leaves in it.
                if (_productResultID != value && OnPropertyChanging(ProductResultIDProperty, ref value))
                {
                    _productResultID = value;
                    OnPropertyChanged(ProductResultIDProperty);
                }
            }
        }

        public byte Position
        {
            get { return _position; }
            set
            {
                if (_position != value && OnPropertyChanging(PositionProperty, ref value))
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public string Response
        {
            get { return _response; }
            set
            {
                if (_response != value && OnPropertyChanging(ResponseProperty, ref value))
                {
                    _response = value;
                    // The value is stored even when it is too long. A response over
                    // ResponseMaxLength, for example 501 characters against the limit of 500, only
                    // records a property error, while any shorter, null or empty value clears the
                    // error with an empty message.
                    if (!string.IsNullOrEmpty(_response) && _response.Length > ResponseMaxLength)
                    {
                        SetPropertyError(ResponseProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, TaltedexBusinessObject<ProductResult>.GetFriendlyName(ResponseProperty), ResponseMaxLength));
                    }
                    else
                    {
                        SetPropertyError(ResponseProperty, string.Empty);
                    }
                    OnPropertyChanged(ResponseProperty);
                }
            }
        }

        public bool Delete
        {
            get { return _delete; }
            set
            {
                if (_delete != value && OnPropertyChanging(DeleteProperty, ref value))
                {
                    _delete = value;
                    OnPropertyChanged(DeleteProperty);
                }
            }
        }

        public static ProductResultDetail CreateNew()
        {
            // A new detail is created already marked as new and dirty, and both key fields stay at
            // zero until the caller sets them.
            var instance = new ProductResultDetail()
            {
                OriginalState = ObjectState.New,
                Dirty = true
            };
            return instance;
        }

        public static List<ProductResultDetail> GetByProductResultID(int productResultID)
        {
            return GetList(PropertyEquals(ProductResultIDProperty, productResultID));
        }

        public static List<ProductResultDetail> GetList(IFilterSpecification<ProductResultDetail> filterSpecification)
        {
            // Results come back ordered by Position ascending, so the details of one product
            // result appear in answer order.
            return GetList(filterSpecification, () => new ProductResultDetail(), GetSelectQuery, new[]
            {
                new PropertySortDescriptor(PositionProperty, SortDirection.Ascending)
            });
        }

        public static ProductResultDetail Save(ProductResultDetail instance)
        {
            // An unchanged instance is returned as it is, with no database call.
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }

            // ProductResultID and Position are passed as the key properties, matching the WHERE
            // clauses of the update and delete statements. The saved row is then read back by that
            // same pair, so the result is a fresh instance, or null if no row matches.
            DataContext.Database.SaveBusinessObject<ProductResultDetail, int>(instance, null, ProductResultIDProperty, PositionProperty);
            return GetList(
                PropertyEquals(ProductResultIDProperty, instance.ProductResultID).And(PropertyEquals(PositionProperty, instance.Position))).
                FirstOrDefault();
        }

        private static string GetSelectQuery()
        {
            return "SELECT [LUID], [_DIRTY], [ProductResultID], [Position], [Response], [Delete] FROM [_ProductResultDetails]";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_ProductResultDetails] SET [_DIRTY] = @Dirty, [Response] = @Response, [Delete] = @Delete WHERE [ProductResultID] = @ProductResultID AND [Position] = @Position ";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_ProductResultDetails] ([_DIRTY], [ProductResultID], [Position], [Response], [Delete]) VALUES (@Dirty, @ProductResultID, @Position, @Response, @Delete)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_ProductResultDetails] WHERE [ProductResultID] = @ProductResultID AND [Position] = @Position";
        }

        /// <summary>
        /// Column indexes follow the order of GetSelectQuery, and the local ID also serves as the
        /// object's ID.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = _luid;
            _productResultID = record.GetInt32(2);
            _position = record.GetByte(3);
            _response = record.GetString(4);
            _delete = record.GetBoolean(5);
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        /// <summary>
        /// Serves the values for the parameters the SQL statements name: known names read the
        /// fields directly, and any other name falls back to GetPropertyValue.
        /// </summary>
        public object GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case LUIDProperty:
                    return _luid;
                case DirtyProperty:
                    return _dirty;
                case "ID":
                    return _id;
                case ProductResultIDProperty:
                    return _productResultID;
                case PositionProperty:
                    return _position;
                case ResponseProperty:
                    return _response;
                case DeleteProperty:
                    return _delete;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        /// <summary>
        /// Lists the properties written on save, which include the key pair alongside the local ID
        /// and the dirty flag.
        /// </summary>
        public string[] GetUpdateableProperties()
        {
            return new[]
            {
                LUIDProperty, DirtyProperty, ProductResultIDProperty, PositionProperty, ResponseProperty, DeleteProperty
            };
        }
    }
}
