/*
 * Lists customers that are their own owner, meaning rows of _Customers whose ID equals their
 * OwnerID, as read-only objects in a BindingList. GetAll runs GetSelectQuery once and builds one
 * item per row through Initialize.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
	public class OwnerInfo : NamedBusinessObject<OwnerInfo>
	{
        private string _addressInfo;

        public const string AddressInfoProperty = "AddressInfo";

        #region ctro

        protected OwnerInfo() { }

        #endregion

        #region properties

        /// <summary>
        /// The setter is empty, so assigning ID or Name is silently ignored and the values come
        /// only from Initialize.
        /// </summary>
        public override int ID
        {
            get { return base.ID; }
            set { }
        }

        public override string Name
        {
            get { return base.Name; }
            set { }
        }

        public string AddressInfo
        {
            get { return _addressInfo; }
        }

        #endregion

        #region factory

        public static BindingList<OwnerInfo> GetAll()
        {
            BindingList<OwnerInfo> result = new BindingList<OwnerInfo>();
            // The using block disposes the reader after the last row, including when Initialize
            // throws.
            using (var dr = DataContext.Database.ExecuteReader(GetSelectQuery()))
                while (dr.Read())
                {
                    OwnerInfo item = new OwnerInfo();
                    item.Initialize(dr);
                    result.Add(item);
                }
            return result;
        }

        #endregion

        #region Mapping & Queries

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _addressInfo = record.IsDBNull(3) ? null : record.GetString(3);
            // The StatusMask byte is cast to the flags type; AddressInfo is the only column
            // checked for DBNull.
            _statusMask = (StatusMaskFlags)record.GetByte(4);
        }

        internal static String GetSelectQuery() { return "SELECT [_Dirty], [ID], [Name], [AddressInfo], [StatusMask] FROM [_Customers] WHERE [ID] = [OwnerID]"; }

        #endregion
    }
}
