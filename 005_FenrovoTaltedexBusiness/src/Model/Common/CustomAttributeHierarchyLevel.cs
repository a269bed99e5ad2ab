using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Common
{
	/// <summary>
	/// Represents a level in a custom attribute of type hierarchy.
	/// </summary>
	public class CustomAttributeHierarchyLevel : NamedBusinessObject<CustomAttributeHierarchyLevel>
	{
		#region Ctor

		/// <summary>
		/// Instances are created only by the loading methods, which fill the fields through
		/// Initialize.
		/// </summary>
		protected CustomAttributeHierarchyLevel() { }

		#endregion Ctor

		#region Properties

		private int _attributeID;
		/// <summary>
		/// Gets the custom attribute ID.
		/// </summary>
		public int AttributeID
		{
			get { return _attributeID; }
		}

		private byte _levelNo;
		/// <summary>
		/// Gets the hierarchy level number.
		/// </summary>
		public byte LevelNo
		{
			get { return _levelNo; }
		}

		private string _nameSg;
		/// <summary>
		/// Gets the name in singular form.
		/// </summary>
		public string NameSg
		{
			get { return _nameSg; }
		}

		#endregion Properties

		#region Static
		public const string AttributeIDProperty = "AttributeID",
			LevelNoProperty = "LevelNo",
			NameSgProperty = "NameSg";

		public static List<CustomAttributeHierarchyLevel> GetLevels(int attributeID)
		{
			// Returns every level of the attribute in whatever order the query yields; callers
			// search by LevelNo.
			return GetList(PropertyEquals(AttributeIDProperty, attributeID), () => new CustomAttributeHierarchyLevel(), GetSelectQuery);
		}

		public static string GetSelectQuery()
		{
			// Initialize reads the columns by position, so this order must match it.
			return "SELECT [_Dirty], [AttributeID], [LevelNo], [Name], [NameSg] FROM [_HierarchyLevels]";
		}
		#endregion Static

		/// <summary>
		/// Initializes this instance from a record loaded by reader.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_attributeID = record.GetInt32(1);
			_levelNo = record.GetByte(2);
			_name = record.GetString(3);
			_nameSg = record.GetString(4);
		}
	}
}
