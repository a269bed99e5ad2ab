using System;
using System.Collections.Generic;
using System.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Little more than a simple wrapper class around some records in the _InstallationAreas table
    /// </summary>
    public class InstallationAreaInfo
            : NamedBusinessObject<InstallationAreaInfo>
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected InstallationAreaInfo()
        {
        }

        #endregion Constructors

        /// <summary>
        /// ID is read-only in practice: the setter discards the value, so only Initialize can set
        /// it from the database.
        /// </summary>
        public override Int32 ID
        {
            get { return base.ID; }
            set { }
        }

        public override String Name
        {
            get { return base.Name; }
            // Assignments are ignored, which keeps the name as loaded from the _InstallationAreas
            // table.
            set { }
        }

        #region Static members

        public static InstallationAreaInfo GetByID ( Int32 id )
        {
            return TaltedexBusinessObject<InstallationAreaInfo>.GetByID( id, delegate()
            {
                return new InstallationAreaInfo();
            }, GetSelectQuery, true );
        }

        public new static List<InstallationAreaInfo> GetList ( Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<InstallationAreaInfo> filterSpecification )
        {
            // The active-object filter is always applied; a null specification returns only active
            // areas, and any other specification is narrowed by it.
            return TaltedexBusinessObject<InstallationAreaInfo>.GetList( filterSpecification == null ? ActiveObjectFilter : filterSpecification.And( ActiveObjectFilter ), delegate()
            {
                return new InstallationAreaInfo();
            }, GetSelectQuery );
        }

        public static List<InstallationAreaInfo> GetAll ()
        {
            // Returns every active area, never inactive ones.
            return GetList( null );
        }

        #endregion Static members

        #region Abstract overrides

        /// <summary>
        /// Must be overridden by child classes. Responsible for reinitializing
        /// instance fields from a database reader.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <returns></returns>
        /// <remarks>
        /// Other framework methods (such as <see cref="BusinessObject{TBusinessObject,TIdentifier}.EndEdit" />
        /// and <see cref="BusinessObject{TBusinessObject,TIdentifier}.CancelEdit" />) may also make
        /// use of this method to restore the state of an object.
        /// </remarks>
        protected override void Initialize ( IDataRecord record )
        {
            // Column order must match GetSelectQuery: ID, Name, StatusMask.
            _id = record.GetInt32( 0 );
            _name = record.GetString( 1 );
            // StatusMask is stored as one byte, so only the low eight flag bits survive a round
            // trip.
            _statusMask = (StatusMaskFlags)record.GetByte( 2 );
        }

        #endregion Abstract overrides

        #region Private members

        private static String GetSelectQuery ()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_InstallationAreas]";
        }

        #endregion Private members
    }
}
