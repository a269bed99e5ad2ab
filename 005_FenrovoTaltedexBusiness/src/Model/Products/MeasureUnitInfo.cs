using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Reflection;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    /// <summary>
    /// A measure unit read from the local database, read-only for callers: ID and Name setters
    /// throw.
    /// </summary>
    public class MeasureUnitInfo : NamedBusinessObject<MeasureUnitInfo>, IMeasureUnitBO
    {
        #region Fields
        #region Fields: Properties Storage

        private Byte _precision;

        #endregion

        #region Fields: Property Names
        public const String PrecisionProperty = "Precision";
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Intializes a new instance of the System.Object class.
        /// </summary>
        protected MeasureUnitInfo()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the an object unique identifier.
        /// </summary>
        public override Int32 ID
        {
            get { return base.ID; }
            set { Guard.ThrowReadOnlyProperty(("ID")); }
        }

        /// <summary>
        /// Gets the name of this instance.
        /// </summary>
        public override String Name
        {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }

        /// <summary>
        /// Gets the presition value.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">An object cannot be changed while is in a read-only state.</exception>
        /// <exception cref="System.NotSupportedException">The object does not implements IEditableObject or IChangeTrackingObject.</exception>
        public Byte Precision
        {
            get { return _precision; }
            protected set { base.SetProperty(ref _precision, value, PrecisionProperty); }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The unit id comes from an application setting; the lookup returns null if that id is not
        /// in the table.
        /// </summary>
        public static MeasureUnitInfo GetWeightMeasureUnit() => GetByID(ApplicationContext.Current.GetSetting<Int32>("WeightKGMeasureUnitID", false));

        public static MeasureUnitInfo GetVolumeMeasureUnit() => GetByID(ApplicationContext.Current.GetSetting<Int32>("VolumeLMeasureUnitID", false));

        /// <summary>
        /// Gets a measure unit by id.
        /// </summary>
        /// <param name="id">The product unique identifier.</param>
        /// <returns>Returns an object of type MeasureUnitInfo if id is found, otherwise its null.</returns>
        public static MeasureUnitInfo GetByID(Int32 id)
        {
            return GetByID(id, () => new MeasureUnitInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// Gets all measure units.
        /// </summary>
        /// <returns>An object of type BindingList&lt;MeasureUnitInfo&gt; with all available measure units.</returns>
        public static BindingList<MeasureUnitInfo> GetAll()
        {
            BindingList<MeasureUnitInfo> list = new BindingList<MeasureUnitInfo>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(GetSelectQuery()))
            {
                while (reader.Read())
                {
                    MeasureUnitInfo unitInfo = new MeasureUnitInfo();
                    unitInfo.Initialize(reader);
                    list.Add(unitInfo);
                }
            }
            return list;
        }

        #region Methods: Database
        /// <summary>
        /// Initializes this instance with the record content.
        /// </summary>
        /// <param name="record">An instance of <see cref="IDataRecord" /> which contains the object data.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Column order must match GetSelectQuery: dirty flag, id, name, precision.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            // Precision is read as a byte, so the column must hold values from 0 to 255.
            _precision = record.GetByte(3);
        }
        #endregion

        #region Methods: SQL Query
        private static String GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [Precision] FROM [_MeasureUnits]";
        }
        #endregion
        #endregion
    }
}
