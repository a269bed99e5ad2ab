/*
 * Read-only product entry filled from a database record, with code, name, measure unit and the
 * recommended and focus flags. The ID and Name setters call Guard.ThrowReadOnlyProperty, and the
 * other values have getters only. Initialize is therefore the only place these values are set,
 * reading columns 0 to 5 by position. The class declares no queries or save logic of its own, so
 * whatever loads it must supply rows in the order Initialize expects.
 */
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
	public class ProductCollectQRInfo : NamedBusinessObject<ProductCollectQRInfo>, IProductBO
	{


		private string _code;
	    private int _measureUnitID;
	    private bool _isRecommended;
	    private bool _isFocus;

        public const string CodeProperty = "Code";

        protected ProductCollectQRInfo()
	    {
	    }
        #region [ Properties ]

        

		public override int ID
		{
		    get { return base.ID; }
            set { Guard.ThrowReadOnlyProperty("ID"); }
		}

        public override string Name
        {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }

        public string Code
        {
            get { return _code; }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
        }

        public bool IsRecommended
        {
            get { return _isRecommended; }
        }

        public bool IsFocus
        {
            get { return _isFocus; }
        }
        


        #endregion [ Properties ]
        

        #region [ DataAccess Members ]

        /// <summary>
        /// The column order expected is ID, Code, Name, MeasureUnitID, IsRecommended, IsFocus. Code
        /// and Name are read with GetString, so those columns must not be NULL.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _code = record.GetString(1);
            _name = record.GetString(2);
            _measureUnitID = record.GetInt32(3);
            _isRecommended = record.GetBoolean(4);
            _isFocus = record.GetBoolean(5);
        }

        #endregion [ DataAccess Members ]


    }
}
