/*
 * Wraps one navigation item row as a read-only object. It has no query of its own, so
 * CreateFromRecord must be handed a record whose columns already come in the order Initialize
 * expects.
 */
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Configuration
{
    public class NavigationItemInfo : NamedBusinessObject<NavigationItemInfo>
    {
        private string _caption;
        private string _description;
        private byte _groupID;
        private byte _position;

        #region ctro

        private NavigationItemInfo() { }

        #endregion

        #region properties

        public string Caption { get { return _caption; } }

        public string Description { get { return _description; } }

        public byte GroupID { get { return _groupID; } }

        public byte Position { get { return _position; } }

        #endregion

        #region Mapping

        /// <summary>
        /// Reads ID, name, caption, description, group ID and position from ordinals 0 to 5. The ID
        /// column is read as a byte, and no column is checked for DBNull.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetByte(0);
            _name = record.GetString(1);
            _caption = record.GetString(2);
            _description = record.GetString(3);
            _groupID = record.GetByte(4);
            _position = record.GetByte(5);
        }

        internal static NavigationItemInfo CreateFromRecord(IDataRecord record)
        {
            NavigationItemInfo result = new NavigationItemInfo();
            result.Initialize(record);
            return result;
        }

        #endregion
    }
}
