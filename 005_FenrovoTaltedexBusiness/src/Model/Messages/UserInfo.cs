/*
 * Read-only user record with an ID, a name and a one-byte property mask, loaded from the _Users
 * table. Message uses GetByID to resolve its sender and receiver. GetMessageReceivers lists only
 * the users whose mask matches bit value 1, sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Messages
{
	
	#region Business Object

    public class UserInfo : NamedBusinessObject<UserInfo>
    {
		/// <summary>
		/// Bit value matched against PropertiesMask by GetMessageReceivers.
		/// </summary>
		private const int IsMessageReceiver = 1;

		private Byte _propertiesMask;

        #region Constructors

        protected UserInfo() { }

        #endregion

        #region Public Properties

		public const String PropertiesMaskProperty = "PropertiesMask";

		public Byte PropertiesMask
		{
			get { return _propertiesMask; }
		}

		public const Int32 NameMaxLength = 51;

        #endregion

        #region Retrieve Methods

        public new static UserInfo GetByID(int id)
        {
            return GetByID(id, () => new UserInfo(), GetSelectQuery, true);
        }

		public static List<UserInfo> GetMessageReceivers()
		{
			// Filters with PropertyMatchMask on PropertiesMask and bit 1, and sorts by name in
			// ascending order.
			return GetList(PropertyMatchMask(PropertiesMaskProperty, IsMessageReceiver), () => new UserInfo(), GetSelectQuery, new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) });
		}

        #endregion

        #region Query Commands

        /// <summary>
        /// Positions 0–3 follow GetSelectQuery. PropertiesMask is read as a single byte.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _propertiesMask = record.GetByte(3);
        }
	
        private static String GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [PropertiesMask] FROM [_Users]";
        }

		public override string ToString()
		{
			// Lets lists and bound controls show the friendly name instead of the type name.
			return GetFriendlyName();
		}
	
        #endregion
    }

	#endregion
}
