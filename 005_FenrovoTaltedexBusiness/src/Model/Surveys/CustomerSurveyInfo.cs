/*
 * Holds one customer survey read from the _VCustomerSurveys view: its importance plus a bit mask
 * of survey operations, from which the flags, image name and description are derived. Lists are
 * loaded through the inherited GetList and GetByFilter helpers, which get a constructor lambda and
 * GetSelectQuery, and each row is filled by Initialize in the query's column order.
 * CreateAllSurveys merges a list of surveys into one synthetic entry, keeping only the operations
 * that are both enabled in the application settings and present in at least one survey. JSON
 * serialization stores the mask and importance as bytes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Newtonsoft.Json;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
	/// <summary>
	/// Información sobre una encuesta de cliente [_CustomerSurveys]
	/// </summary>
	public class CustomerSurveyInfo : NamedBusinessObject<CustomerSurveyInfo>
	{
		#region Attributes & Properties

		/// <summary>
		/// Null when the view's ProductExpressionID column is DB null.
		/// </summary>
		private int? _productExpressionID;
		private MerchandisingImportance _importance;
		/// <summary>
		/// Bit flags; the Is…Survey properties below test single bits of it with a bitwise and.
		/// </summary>
		private SurveyOperations _propertiesMask;

		public const string ProductExpressionIDProperty = "ProductExpressionID";
		public const string ImportanceProperty = "Importance";
		public const string PropertiesMaskProperty = "PropertiesMask";

		public const string CaptionProperty = "Caption";
		public const string DescriptionProperty = "Description";
		public const string ImageNameProperty = "ImageName";

		protected CustomerSurveyInfo()
		{
		}

		/// <summary>
		/// Read-only alias of Name, so there is no separate field to keep in step.
		/// </summary>
		public string Caption { get { return Name; } }

		public int? ProductExpressionID
        {
			get { return _productExpressionID; }
			set
            {
				// Change notification is raised only when the value really changes, and the same
				// holds for Importance and PropertiesMask.
				if (_productExpressionID != value)
                {
					_productExpressionID = value;
					OnPropertyChanged(ProductExpressionIDProperty);
				}
			}
		}

		/// <summary>
		/// Initialize never fills this or IsReunion; only CreateAllSurveys sets them, on the merged
		/// entry.
		/// </summary>
		public int? PackProductExpressionID
        {
			get;
			private set;
		}
		
		public bool IsReunion
		{
			get;
			private set;
		}

		public MerchandisingImportance Importance
        {
			get { return _importance; }
			set
            {
				if (_importance != value)
                {
					_importance = value;
					OnPropertyChanged(ImportanceProperty);
				}
			}
		}

		public SurveyOperations PropertiesMask
		{
			get { return _propertiesMask; }
			set
			{
				if (_propertiesMask != value)
				{
					_propertiesMask = value;
					OnPropertyChanged(PropertiesMaskProperty);
				}
			}
		}

		public bool IsOptional { get { return _importance == MerchandisingImportance.Optional; } }

		public bool IsMandatory { get { return _importance == MerchandisingImportance.Mandatory; } }

		public bool IsPrioritary { get { return _importance == MerchandisingImportance.Prioritary; } }

		public bool IsStockSurvey { get { return (_propertiesMask & SurveyOperations.Stock) == SurveyOperations.Stock; } }

		public bool IsPriceSurvey { get { return (_propertiesMask & SurveyOperations.Price) == SurveyOperations.Price; } }

		/// <summary>
		/// Unlike IsStockSurvey, which needs the whole Stock flag, this is true when any bit of
		/// StockAndPrice is set.
		/// </summary>
		public bool IsStockOrPriceSurvey { get { return (_propertiesMask & SurveyOperations.StockAndPrice) != 0; } }

		public bool IsPackagingSurvey { get { return (_propertiesMask & SurveyOperations.Packaging) == SurveyOperations.Packaging; } }

		public PackagingSurveyTypes PackagingSurvey
        {
			get
			{
				// The type comes from the integer "PackagingSurveys" setting, cast to the enum,
				// but only when this survey has the Packaging bit; otherwise the result is None.
				if ((_propertiesMask & SurveyOperations.Packaging) == SurveyOperations.Packaging)
					return (PackagingSurveyTypes)ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false);
				return PackagingSurveyTypes.None;
			}
		}
		public bool IsGeneralSurvey { get { return (_propertiesMask & SurveyOperations.General) == SurveyOperations.General; } }

		public string ImageName
        {
			get
            {
                // Prioritary gives the priority image, Mandatory or Visit the mandatory image, and
                // every other importance the plain one.
                switch (_importance)
                {
                    case MerchandisingImportance.Prioritary:
                        return "SurveyPriorityPlaceHolder";
                    default:
                        return (IsMandatory || Importance == MerchandisingImportance.Visit ? "SurveyMandatoryPlaceHolder" : "SurveyPlaceHolder");
                }
            }
		}

		public string Description
        {
			get 
			{
				// Localized names for Stock, Price and Packaging are added in that order and
				// joined with ", ". General is never listed, and with none of those three bits the
				// result is an empty string.
				List<string> surveyTypes = new List<string>();
				if (IsStockSurvey) surveyTypes.Add(Business.Properties.Resources.SurveyOperations_Stock);
				if (IsPriceSurvey) surveyTypes.Add(Business.Properties.Resources.SurveyOperations_Price);
				if (IsPackagingSurvey) surveyTypes.Add(Business.Properties.Resources.SurveyOperations_Packaging);
				return String.Join(", ", surveyTypes);
			}
		}

        public SurveyOperations GetAvailableOperations()
        {
			// Each bit is kept only if the survey has it and its setting is on. For example, with
			// mask Stock|Price, StockSurveys true and PriceSurveys false, the result is Stock.
			// Packaging goes through PackagingSurvey, so it reads the integer setting rather than
			// a boolean one.
			SurveyOperations operations = SurveyOperations.None;
            if (IsGeneralSurvey && ApplicationContext.Current.GetSetting<bool>("GeneralSurveys", false))
                operations |= SurveyOperations.General;
            if (IsStockSurvey && ApplicationContext.Current.GetSetting<bool>("StockSurveys", false))
                operations |= SurveyOperations.Stock;
            if (IsPriceSurvey && ApplicationContext.Current.GetSetting<bool>("PriceSurveys", false))
                operations |= SurveyOperations.Price;
            if (PackagingSurvey != PackagingSurveyTypes.None)
                operations |= SurveyOperations.Packaging;

			return operations;
        }

        /// <summary>
        /// Crear la lista de todas las encuestas (Información de encuesta con expresión y secciones)
        /// </summary>
        /// <param name="surveyInfoList"></param>
        /// <returns></returns>
        public static CustomerSurveyInfo CreateAllSurveys(IList<CustomerSurveyInfo> surveyInfoList)
		{
			var surveyOperations = SurveyOperations.None;
			IEnumerable<CustomerSurveyInfo> surveyList = null;
			// A null or empty list leaves both IDs at 0 and the mask at None. A non-empty list
			// resets them to null below, so for a real list null means no combined expression was
			// built.
			int? productExpressionID = 0;
			int? packProductExpressionID = 0;

			if (surveyInfoList != null && surveyInfoList.Count > 0)
            {
				productExpressionID = null;
				packProductExpressionID = null;

				// An operation enters the merged mask only when its setting is on and at least one
				// survey in the list has the bit.
				if (ApplicationContext.Current.GetSetting<bool>("StockSurveys", false) && surveyInfoList.FirstOrDefault(p => p.IsStockSurvey) != null)
					surveyOperations |= SurveyOperations.Stock;

				if (ApplicationContext.Current.GetSetting<bool>("PriceSurveys", false) && surveyInfoList.FirstOrDefault(p => p.IsPriceSurvey) != null)
					surveyOperations |= SurveyOperations.Price;

				if (ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false) != 0 && surveyInfoList.FirstOrDefault(p => p.IsPackagingSurvey) != null)
					surveyOperations |= SurveyOperations.Packaging;

				// The combined expression is built over the stock-or-price surveys only when every
				// one of them has a usable ID. A single null or -1 leaves productExpressionID
				// null. That check is what keeps the later .Value from throwing.
				if ((surveyOperations & SurveyOperations.StockAndPrice) != 0)
                {
					// This selects by the survey's own bits and does not check the settings again,
					// so a price survey is included even when only stock is enabled.
					surveyList = surveyInfoList.Where(p => p.IsStockOrPriceSurvey);
					if (surveyList.FirstOrDefault(p => p.ProductExpressionID == null || p.ProductExpressionID == -1) == null)
						productExpressionID = ExpressionManager.PrepareReunionExpression(surveyList.Select(p => p.ProductExpressionID.Value));
				}

				if ((surveyOperations & SurveyOperations.Packaging) == SurveyOperations.Packaging)
                {
					// The surveyList variable is reused for packaging surveys. Where is lazy, so
					// the list is enumerated again at each FirstOrDefault and Select.
					surveyList = surveyInfoList.Where(p => p.IsPackagingSurvey);

					if (surveyList.FirstOrDefault(p => p.ProductExpressionID == null || p.ProductExpressionID == -1) == null)
						packProductExpressionID = ExpressionManager.PrepareReunionExpression(surveyList.Select(p => p.ProductExpressionID.Value));
				}
			}

			// The merged entry has ID 0 and is set to Dirty false and Unchanged before its
			// properties are filled.
			CustomerSurveyInfo info = new CustomerSurveyInfo() { Name = Business.Properties.Resources.Survey_All };
			info.ID = 0;
			info.Dirty = false;
			info.State = ObjectState.Unchanged;

			info.PropertiesMask = surveyOperations;
			info.IsReunion = true;
			info.ProductExpressionID = productExpressionID;
			info.PackProductExpressionID = packProductExpressionID;

			return info;
		}

		#endregion

		/// <summary>
		/// Recuperar todos los registros
		/// </summary>
		/// <returns></returns>
		public static BindingList<CustomerSurveyInfo> GetAll()
        {
			// A null filter loads every row of the view.
			return CustomerSurveyInfo.GetByFilter(null);
        }

        public static List<CustomerSurveyInfo> GetListAll()
        {
            return GetList(null, () => new CustomerSurveyInfo(), GetSelectQuery);
        }

        /// <summary>
        /// Obtener la lista de encuestas que cumplen el filtro especificado
        /// </summary>
        /// <param name="filterSpecification"></param>
        /// <param name="sortDescriptors"></param>
        /// <returns></returns>
        public static List<CustomerSurveyInfo> GetList(IFilterSpecification<CustomerSurveyInfo> filterSpecification, IEnumerable<PropertySortDescriptor> sortDescriptors = null)
        {
            return CustomerSurveyInfo.GetList(filterSpecification, () => new CustomerSurveyInfo(), GetSelectQuery, sortDescriptors);
        }

        /// <summary>
        /// Obtener la lista de encuestas que cumple el filtro especificado
        /// </summary>
        /// <param name="filterSpecification"></param>
        /// <returns></returns>
        public static BindingList<CustomerSurveyInfo> GetByFilter(IFilterSpecification<CustomerSurveyInfo> filterSpecification)
        {
			return CustomerSurveyInfo.GetByFilter(filterSpecification, () => new CustomerSurveyInfo(), GetSelectQuery);
        }

		/// <summary>
		/// Crear una instancia a partir de un registro de base de datos
		/// </summary>
		/// <param name="record"></param>
		/// <returns></returns>
		public static CustomerSurveyInfo CreateFromRecord(IDataRecord record)
        {
			CustomerSurveyInfo instance = new CustomerSurveyInfo();
			instance.Initialize(record);
			return instance;
        }

        /// <summary>
        /// Initialize the current instance
        /// </summary>
        /// <param name="record">The <see cref="IDataRecord"/> object to initialize the current instance with</param>
        protected override void Initialize(IDataRecord record)
        {
			// The ordinals must match the column order in GetSelectQuery. Name is read without a
			// DB null check, and Importance and PropertiesMask are read as bytes before the cast
			// to their enums.
			_id = record.GetInt32(0);
			_name = record.GetString(1);
			_productExpressionID = (record.IsDBNull(2) ? default(int?) : record.GetInt32(2));
			_importance = (MerchandisingImportance)record.GetByte(3);
			_propertiesMask = (SurveyOperations)record.GetByte(4); ;
		}

		internal static string GetSelectQuery()
        {
			// The column order here is what Initialize depends on.
			return "SELECT [ID], [Name], [ProductExpressionID], [Importance], [PropertiesMask] FROM [_VCustomerSurveys]";
        }

        #region Serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
			base.OnWriteJson(writer);
			writer.WritePropertyValue(ProductExpressionIDProperty, _productExpressionID, default(int?));
			// The mask and importance are written as bytes with 0 as the default argument,
			// matching OnReadJson, which reads bytes and casts them back.
			writer.WritePropertyValue(PropertiesMaskProperty, (byte)_propertiesMask, (byte)0);
			writer.WritePropertyValue(ImportanceProperty, (byte)_importance, (byte)0);
		}

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Properties this class does not handle are passed to the base reader unchanged.
            switch (currentProperty)
            {
                case ProductExpressionIDProperty:
					reader.ReadPropertyValue(ref _productExpressionID);
                    break;
				case PropertiesMaskProperty:
					// The local starts at 0, so if the reader leaves it untouched the mask becomes
					// the value 0 cast to SurveyOperations. Importance below follows the same
					// pattern.
					byte propertiesMask = (byte)0;
					reader.ReadPropertyValue(ref propertiesMask);
					_propertiesMask = (SurveyOperations)propertiesMask; 
					break;
				case ImportanceProperty:
					byte importance = (byte)0;
					reader.ReadPropertyValue(ref importance);
					_importance = (MerchandisingImportance)importance; 
					break;
				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
        }

        #endregion
    }
}
