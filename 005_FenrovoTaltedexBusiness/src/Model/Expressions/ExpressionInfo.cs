/*
 * Represents a named expression of a given type, read from the _Expressions table, together with
 * the sorted IDs of the customers or products it links to. The element IDs are loaded lazily on
 * first use, from a links table and column chosen by Type. An ID of -1 marks the shared
 * AllCustomers, AllProducts and AllUsers instances, which match every element without querying any
 * links table. Equality and hashing both use ID and Type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;
using System.Data;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Expressions
{
	public class ExpressionInfo : NamedBusinessObject<ExpressionInfo>, IEquatable<ExpressionInfo>
	{
		private ExpressionType _type;
		private ReadOnlyCollection<int> _elementIDs;
		private List<int> _innerElementIDs;
		public const string TypeProperty = "Type";
		public const int NameMaxLength = 51;
		/// <summary>
		/// ID shared by the static all-element instances; GetByID maps it to them instead of
		/// querying.
		/// </summary>
		public const int AllElementsIdentifier = -1;

		protected ExpressionInfo() { }
		protected ExpressionInfo(int id, string name, ExpressionType type)
		{
			_id = id;
			_name = name;
			_type = type;
		}

		public ExpressionType Type
		{
			get { return _type; }
			protected set
			{
				// The value is passed by reference to OnPropertyChanging, so the value stored is
				// whatever that call leaves in it; nothing is raised when the value is unchanged
				// or the change is refused.
				if (_type != value && OnPropertyChanging(TypeProperty, ref value))
				{
					_type = value;
					OnPropertyChanged(TypeProperty);
				}
			}
		}
		internal ReadOnlyCollection<int> Elements
		{
			get
			{
				// This checks _elementIDs, while ContainsElement checks _innerElementIDs;
				// LoadElements sets both together, so either check triggers at most one load.
				if (_elementIDs == null) { LoadElements(); }
				return _elementIDs;
			}
		}

		private void LoadElements()
		{
			// All-element instances keep an empty list; ContainsElement answers true for them
			// through the ID check instead.
			if (ID == AllElementsIdentifier) { _innerElementIDs = new List<int>(); }
			else
				_innerElementIDs =
					DataContext.Database.ExecuteList<int>(
						String.Format("SELECT [{0}] FROM [{1}] WHERE [ExpressionID] = @expressionID ORDER BY [{0}]",
							GetElementColumnName(), GetLinksTableName()),
						DataContext.Database.CreateParameter("expressionID", DbType.Int32, ID)) as List<int>;
			_elementIDs = new ReadOnlyCollection<int>(_innerElementIDs);
		}

		public bool ContainsElement(int elementID)
		{
			if (_innerElementIDs == null) { LoadElements(); }
			// BinarySearch depends on the ORDER BY in LoadElements; for [3, 7, 12], searching 7
			// gives 1 (found) and searching 5 gives a negative value (absent).
			return ID == AllElementsIdentifier || _innerElementIDs.BinarySearch(elementID) >= 0;
		}
		internal string GetLinksTableName()
		{
			switch (Type)
			{
				case ExpressionType.Customers:
					return "_ExpressionCustomerLinks";
				case ExpressionType.Products:
					return "_ExpressionProductLinks";
				default:
					return null;
			}
		}
		internal string GetElementColumnName()
		{
			switch (Type)
			{
				case ExpressionType.Customers:
					return "CustomerID";
				case ExpressionType.Products:
					return "ProductID";
				default:
					return null;
			}
		}


		/// <summary>
		/// Uses the same fields as Equals, so the three ID -1 instances hash apart only by Type.
		/// </summary>
		public override int GetHashCode() { return HashHelper.GetHashCode(ID, Type); }
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }
			// The exact type check makes instances of derived classes never equal through this
			// overload.
			return obj.GetType() == typeof(ExpressionInfo) && Equals((ExpressionInfo)obj);
		}

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);
			// Serialized under "_type", the name OnReadJson matches when reading it back.
			writer.WritePropertyValue("_type", _type, ExpressionType.None);
		}
		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			if (currentProperty == "_type") { reader.ReadPropertyValue(ref _type); return; }
			base.OnReadJson(reader, currentProperty);
		}

		public static ExpressionInfo GetByID(int id, ExpressionType type)
		{
			if (id == AllElementsIdentifier)
			{
				switch (type)
				{
					case ExpressionType.Products: return AllProducts;
					case ExpressionType.Customers: return AllCustomers;
					case ExpressionType.Users: return AllUsers;
				}
				// A type with no matching all-element instance yields null.
				return null;
			}
			return GetByID(id);
		}

		private static ExpressionInfo GetByID(int id)
		{
			return TaltedexBusinessObject<ExpressionInfo>.GetByID(id, () => new ExpressionInfo(), GetSelectQuery, true);
		}
		private static string GetSelectQuery() { return "SELECT [LUID], [_DIRTY], [ID], [Type], [Name] FROM [_Expressions]"; }

		protected override void Initialize(IDataRecord record)
		{
			// Ordinals follow the column order in GetSelectQuery, so the two must change together.
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			// The Type column is read as a byte and cast to the enum.
			_type = (ExpressionType)record.GetByte(3);
			_name = record.GetString(4);
		}

		/// <summary>
		/// Built in code rather than loaded, with display names from resources.
		/// </summary>
		public static readonly ExpressionInfo AllCustomers = new ExpressionInfo(-1, Resources.ExpressionInfo_AllCustomers, ExpressionType.Customers);
		public static readonly ExpressionInfo AllProducts = new ExpressionInfo(-1, Resources.ExpressionInfo_AllProducts, ExpressionType.Products);
		public static readonly ExpressionInfo AllUsers = new ExpressionInfo(-1, Resources.ExpressionInfo_AllUsers, ExpressionType.Users);


		/// <summary>
		/// Object.Equals handles null on either side before calling Equals(object).
		/// </summary>
		public static bool operator ==(ExpressionInfo left, ExpressionInfo right) { return Object.Equals(left, right); }
		public static bool operator !=(ExpressionInfo left, ExpressionInfo right) { return !Object.Equals(left, right); }

		#region IEquatable implementation

		public bool Equals(ExpressionInfo other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }
			return other.ID == ID && other.Type == Type;
		}

		#endregion
	}
}
