/*
 * Maps rows of the _ProductInfoResults table: a recorded answer for a ProductInfoID, tied to a
 * customer, a result date, a Details value and an optional visit and employee. Loading goes
 * through GetSelectQuery and Initialize, which read columns by position. Save hands the object to
 * SaveBusinessObject, which works with it through the IDatabaseObject members: the query strings,
 * GetUpdateableProperties and GetParameterValue. The related QuestionProductInfo is loaded on
 * demand, and CreateProductResult builds child ProductResult objects linked by this object's ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Orders;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
	public class ProductInfoResult : TaltedexBusinessObject<ProductInfoResult>, IDatabaseObject
	{
		#region [ Properties ]

		private int? _visitID;
		private int _customerID;
		private int? _employeeID;
		private DateTime _resultDate;
		private int _productInfoID;
		private int _details;

        private QuestionProductInfo _questionProductInfo;


        public const string VisitIDProperty = "VisitID";
		public const string CustomerIDProperty = "CustomerID";
		public const string EmployeeIDProperty = "EmployeeID";
		public const string ResultDateProperty = "ResultDate";
		public const string ProductInfoIDProperty = "ProductInfoID";
		public const string DetailsProperty = "Details";





		public int? VisitID
		{
			get { return _visitID;}
			// For int?, two nulls count as equal, and null compared with a number counts as
			// different. So the setter fires when the value goes from null to a number or back.
			set {if (_visitID != value && OnPropertyChanging(VisitIDProperty, ref value)) {_visitID = value; OnPropertyChanged(VisitIDProperty); }}
		}

		public int CustomerID
		{
			get { return _customerID;}
			set {if (_customerID != value && OnPropertyChanging(CustomerIDProperty, ref value)) {_customerID = value; OnPropertyChanged(CustomerIDProperty); }}
		}

		public int? EmployeeID
		{
			get { return _employeeID;}
			set {if (_employeeID != value && OnPropertyChanging(EmployeeIDProperty, ref value)) {_employeeID = value; OnPropertyChanged(EmployeeIDProperty); }}
		}

		public DateTime ResultDate
		{
			get { return _resultDate;}
			set {if (_resultDate != value && OnPropertyChanging(ResultDateProperty, ref value)) {_resultDate = value; OnPropertyChanged(ResultDateProperty); }}
		}

		public int ProductInfoID
		{
			get { return _productInfoID;}
			set {if (_productInfoID != value && OnPropertyChanging(ProductInfoIDProperty, ref value)) {_productInfoID = value; OnPropertyChanged(ProductInfoIDProperty); }}
		}

		public int Details
		{
			get { return _details;}
			set {if (_details != value && OnPropertyChanging(DetailsProperty, ref value)) {_details = value; OnPropertyChanged(DetailsProperty); }}
		}



        public QuestionProductInfo QuestionProductInfo
        {
            get
            {
                // Loaded by ProductInfoID on first access and cached in the field. If GetByID
                // returns null, nothing is cached, so every later access queries again.
                return _questionProductInfo ?? (_questionProductInfo = QuestionProductInfo.GetByID(ProductInfoID));
            }
        }

		#endregion [ Properties ]
        

		#region [ Business Methods ]

		protected ProductInfoResult()
		{
		}


		/// <summary>
		/// Copies this object's current ID into the new child. The child is therefore only properly
		/// linked if this object already has its stored ID. The returned ProductResult is new and
		/// is not saved here.
		/// </summary>
		public ProductResult CreateProductResult(int productID)
		{
			ProductResult result = ProductResult.CreateNew();
			result.ProductID = productID;
            result.ProductInfoResultID = ID;
			result.Response = string.Empty;
			result.Delete = false;
			return result;
		}

        public static ProductInfoResult CreateNew()
        {
            return new ProductInfoResult() { OriginalState = ObjectState.New, Dirty = true };
        }
		public static ProductInfoResult GetByID(int id)
		{
			return GetByID(id, () => new ProductInfoResult(), GetSelectQuery, true);
		}


		/// <summary>
		/// Filters by visit and product info and returns only the first matching row, or null if no
		/// row matches.
		/// </summary>
		public static ProductInfoResult GetByVisitAndQuestion(int visitID, int qproductInfoID)
        {
            ProductInfoResult result = null;
            string sqlCommand = GetSelectQuery() + " WHERE VisitID = @visitID AND ProductInfoID = @productInfoID";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(sqlCommand, DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID), DataContext.Database.CreateParameter("productInfoID", DbType.Int32, qproductInfoID)))
            {
                if (reader.Read())
                {
                    result = new ProductInfoResult();
                    result.Initialize(reader);
                }
            }
            return result;
        }
		public static BindingList<ProductInfoResult> GetByFilter(IFilterSpecification<ProductInfoResult> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new ProductInfoResult(), GetSelectQuery);
		}

		public static BindingList<ProductInfoResult> GetAll()
		{
			return GetByFilter(null, () => new ProductInfoResult(), GetSelectQuery);
		}

		public static List<ProductInfoResult> GetList(IFilterSpecification<ProductInfoResult> filterSpecification, IEnumerable<PropertySortDescriptor> sortDescriptors)
		{
			return GetList(filterSpecification, () => new ProductInfoResult(), GetSelectQuery, sortDescriptors);
		}

		public static List<ProductInfoResult> GetListAll()
		{
			return GetList(null, () => new ProductInfoResult(), GetSelectQuery);
		}


		public static PropertySortDescriptor[] SortByCustomerIDAndResultDate()
		{
			// Sorts ascending by customer first, then by result date within each customer.
			return new[]{new PropertySortDescriptor(CustomerIDProperty, SortDirection.Ascending), new PropertySortDescriptor(ResultDateProperty, SortDirection.Ascending)};
		}




        /// <summary>
        /// Diese Methode muss die Antwort in die Datenbank schreiben und gibt dann die gespeicherte Antwort zurück.
        /// Ist der Return-Wer null, dann ist ein Fehler beim Schreiben aufgetreten
        /// </summary>
        public static ProductInfoResult Save(ProductInfoResult instance)
        {
            // An instance in the None state is returned without touching the database.
            if (instance.State == ObjectState.None)
                return instance;

            // GetNextValue is passed as a method, not as a value, so SaveBusinessObject decides
            // whether a new ID is drawn. A null result means nothing was saved.
            int? savedId = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            if (!savedId.HasValue)
                return null; // entweder wurde nichts geändert oder es liegt ein Fehler vor
            // Reloads the stored row so the caller gets the database state.
            return GetByID(savedId.Value);
        }

		#endregion [ Business Methods ]
        

		#region [ SqlCommands ]

		private static string GetSelectQuery()
		{
			return "SELECT [_DIRTY], [ID], [VisitID], [CustomerID], [EmployeeID], [ResultDate], [ProductInfoID], [Details] FROM [_ProductInfoResults]";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_ProductInfoResults] SET [_DIRTY] = @Dirty, [ID] = @ID, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [EmployeeID] = @EmployeeID, [ResultDate] = @ResultDate, [ProductInfoID] = @ProductInfoID, [Details] = @Details WHERE [ID] = @ID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_ProductInfoResults] ([_DIRTY], [ID], [VisitID], [CustomerID], [EmployeeID], [ResultDate], [ProductInfoID], [Details]) VALUES (@Dirty, @ID, @VisitID, @CustomerID, @EmployeeID, @ResultDate, @ProductInfoID, @Details)";
		}

		#endregion [ SqlCommands ]


		#region [ DataAccess Members ]

		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);

            // VisitID and EmployeeID are the only columns checked for DBNull. The other columns
            // are read directly and must contain values.
            _visitID = record.IsDBNull(2) ? (int?)null : record.GetInt32(2);
			_customerID=record.GetInt32(3);
            _employeeID = record.IsDBNull(4) ? (int?)null : record.GetInt32(4);
			_resultDate=record.GetDateTime(5);
			_productInfoID=record.GetInt32(6);
			_details=record.GetInt32(7);
		}



		/// <summary>
		/// Explicit interface implementations that expose the private query builders to the generic
		/// save code.
		/// </summary>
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
		public string GetDeleteQuery()
		{
			return "DELETE FROM [_ProductInfoResults] WHERE [ID] = @ID";
		}
		/// <summary>
		/// Returns the raw field for each name listed in GetUpdateableProperties. An empty int? is
		/// boxed to a null reference. Any other name is passed to GetPropertyValue.
		/// </summary>
		public object GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty         : return _dirty;
				case IDProperty            : return _id;
				case VisitIDProperty       : return _visitID;
				case CustomerIDProperty    : return _customerID;
				case EmployeeIDProperty    : return _employeeID;
				case ResultDateProperty    : return _resultDate;
				case ProductInfoIDProperty : return _productInfoID;
				case DetailsProperty       : return _details;
				default                    : return GetPropertyValue(propertyName);
			}
		}
		public string[] GetUpdateableProperties()
		{
			// These names must match the @ placeholders in the insert and update queries, because
			// each one is resolved through GetParameterValue.
			return new[]{DirtyProperty, IDProperty, VisitIDProperty, CustomerIDProperty, EmployeeIDProperty, ResultDateProperty, ProductInfoIDProperty, DetailsProperty};
		}

		#endregion [ DataAccess Members ]
	}
}
