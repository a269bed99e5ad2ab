/*
 * Stores one product's answer to a questionnaire question as a single string row, and converts
 * between that string and a typed value according to the question's answer type. SetResponseValue
 * turns a typed value into the stored string and keeps a side list of detail rows.
 * GetResponseValue reverses the conversion, and GetDisplayResponse formats that value as text.
 * Long text and every checked item after the first go into those detail rows, which are loaded
 * with the result and written by SaveComplete. The parent ProductInfoResult supplies the
 * AnswerClass that drives every conversion, so it must be attached or loadable by
 * ProductInfoResultID before any conversion runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Data.Common;
using System.Text;

using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
	public class ProductResult : TaltedexBusinessObject<ProductResult>, IDatabaseObject
	{
		protected ProductResult() { }

		/// <summary>
		/// Fixed storage patterns for dates and times. Both SetResponseValue and the parsing
		/// getters use them, so the stored text stays readable across cultures.
		/// </summary>
		public const string FormatDateQuestion = @"yyyy-MM-dd";
		public const string FormatTimeQuestion = @"HH:mm";

		private int _productInfoResultID;
		public const string ProductInfoResultIDProperty = @"ProductInfoResultID";
		/// <summary>
		/// Like the other setters, this one skips unchanged values and lets OnPropertyChanging veto
		/// or rewrite the value through ref before the field is assigned and change notification
		/// fires.
		/// </summary>
		public int ProductInfoResultID
		{
			get
			{
				return _productInfoResultID;
			}
			set
			{
				if (_productInfoResultID != value && OnPropertyChanging(ProductInfoResultIDProperty, ref value))
				{
					_productInfoResultID = value;
					OnPropertyChanged(ProductInfoResultIDProperty);
				}
			}
		}

		private ProductInfoResult _productInfoResult;
		public ProductInfoResult ProductInfoResult
		{
			get
			{
				// Loaded lazily by ID on first access and then cached. The factory methods assign
				// the field directly so an already-known parent is not fetched again.
				return _productInfoResult ?? (_productInfoResult = Fenrovo.Taltedex.Business.Model.Questionnaires.ProductInfoResult.GetByID(_productInfoResultID));
			}
		}

		private int _productID;
		public const string ProductIDProperty = @"ProductID";
		public int ProductID
		{
			get
			{
				return _productID;
			}
			set
			{
				if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
				{
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
				}
			}
		}

		private string _response;
		public const string ResponseProperty = @"Response";
		public const int ResponseMaxLength = 60;
		/// <summary>
		/// Values over 60 characters are still stored, but they record a property error through
		/// SetPropertyError. A valid value clears that error with an empty message. For example, a
		/// 61-character string is kept but flagged.
		/// </summary>
		public string Response
		{
			get
			{
				return _response;
			}
			set
			{
				if (_response != value && OnPropertyChanging(ResponseProperty, ref value))
				{
					_response = value;
					if (!string.IsNullOrEmpty(_response) && _response.Length > ResponseMaxLength)
						SetPropertyError(ResponseProperty, string.Format(Fenrovo.Taltedex.Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ResponseProperty), ResponseMaxLength));
					else
						SetPropertyError(ResponseProperty, string.Empty);
					OnPropertyChanged(ResponseProperty);
				}
			}
		}

		public int? ResponseAsInt
		{
			get
			{
				int i;
				if (int.TryParse(Response, out i))
					return i;

				return null;
			}
		}

		/// <summary>
		/// Reads the stored integer as hundredths, which is how Real answers are saved: "1234"
		/// yields 12.34.
		/// </summary>
		public decimal? ResponseAsDecimal2
		{
			get
			{
				int i;
				if (int.TryParse(Response, out i))
					return i / 100M;

				return null;
			}
		}

		public DateTime? ResponseAsDate
		{
			get
			{
				DateTime date;
				if (DateTime.TryParseExact(Response, FormatDateQuestion, null, DateTimeStyles.None, out date))
					return date;

				return null;
			}
		}

		/// <summary>
		/// Only hours and minutes are parsed, so the returned DateTime carries the current date as
		/// its date part.
		/// </summary>
		public DateTime? ResponseAsTime
		{
			get
			{
				DateTime time;
				if (DateTime.TryParseExact(Response, FormatTimeQuestion, null, DateTimeStyles.None, out time))
					return time;

				return null;
			}
		}
		
		private bool _delete;
		public const string DeleteProperty = @"Delete";
		public bool Delete
		{
			get
			{
				return _delete;
			}
			set
			{
				if (_delete != value && OnPropertyChanging(DeleteProperty, ref value))
				{
					_delete = value;
					OnPropertyChanged(DeleteProperty);
				}
			}
		}

		private List<ProductResultDetail> _details;

		/// <summary>
		/// Reaching through ProductInfoResult can trigger its lazy load, so every conversion below
		/// depends on a resolvable parent.
		/// </summary>
		private AnswerTypes AnswerType
		{
			get
			{
				return ProductInfoResult.QuestionProductInfo.AnswerClass.AnswerType;
			}
		}

		private AnswerClass AnswerClass
		{
			get
			{
				return ProductInfoResult.QuestionProductInfo.AnswerClass;
			}
		}

		public static readonly decimal IntegerMaxValue = (decimal)(int.MaxValue);

		/// <summary>
		/// Sentinel response compared against _response. A stored answer equal to it counts as
		/// cleared, although the row still exists.
		/// </summary>
		internal static readonly string DeletedAnswerdDefault = new string(Encoding.ASCII.GetChars(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05 }));

		/// <summary>
		/// With display-field saving, the ID is translated to the matching item's name, or null
		/// when there are no items or none matches. Otherwise the ID's digits are stored.
		/// </summary>
		private string NameIDToResponse(int namedID)
		{
			if (AnswerClass.NeedSaveDisplayField())
			{
				var namedItems = AnswerClass.GetNamedItems();
				if (namedItems == null)
					return null;
				var namedItem = namedItems.FirstOrDefault(p => p.ID == namedID);
				return (namedItem == null ? null : namedItem.Name);
			}
			return namedID.ToString();
		}

		/// <summary>
		/// Relies on enum order: every value from Check through CheckText inclusive, plus BigText,
		/// keeps detail rows.
		/// </summary>
		private bool CanHaveDetails()
		{
			var answerType = AnswerClass.AnswerType;
			
			if ((answerType >= AnswerTypes.Check && answerType <= AnswerTypes.CheckText)
				|| answerType == AnswerTypes.BigText)
				return true;

			return false;
		}

		/// <summary>
		/// Cleared answers, whether flagged Delete, equal to the sentinel, or empty, yield null
		/// before any type-specific parsing.
		/// </summary>
		public object GetResponseValue()
		{
			if (Delete || _response == DeletedAnswerdDefault)
				return null;

			if (string.IsNullOrEmpty(_response))
				return null;
			
			// Aqui ocorre transformação de string para tipo específico
			var answerType = AnswerClass.AnswerType;

			switch (answerType)
			{
				case AnswerTypes.Text:
				case AnswerTypes.Barcode:
				case AnswerTypes.BarcodeIn:
				case AnswerTypes.BarcodeOut:
					return _response;
				case AnswerTypes.BigText:
					// A non-deleted detail holds the full long text, so it takes priority. The
					// 60-character Response serves only as the fallback.
					var _detail = _details?.FirstOrDefault(p => !p.Delete);
					var resp = _detail?.Response;
					if (string.IsNullOrEmpty(resp))
						resp = _response;
					return resp;
				case AnswerTypes.Integer:
					decimal i;
					if (decimal.TryParse(_response, NumberStyles.Integer, null, out i))
						return i;
					return null;
				case AnswerTypes.Real:
					decimal d;
					// Real answers are stored as integer hundredths: "250" becomes 2.50.
					if (decimal.TryParse(_response, NumberStyles.Integer, null, out d))
						return d / 100M;
					return null;
				case AnswerTypes.Date:
					DateTime date;
					if (DateTime.TryParseExact(_response, FormatDateQuestion, null, DateTimeStyles.None, out date))
						return date;
					return null;
				case AnswerTypes.Time:
					DateTime datetime;
					if (DateTime.TryParseExact(_response, FormatTimeQuestion, null, DateTimeStyles.None, out datetime))
						return datetime;
					return null;
				case AnswerTypes.Radio:
				case AnswerTypes.RadioTitle:
				case AnswerTypes.RadioText:
					var namedItems = AnswerClass.GetNamedItems();
					NamedItem nItem = null;
					// Which field to match depends on how SetResponseValue stored the choice,
					// either the item name or the ID digits.
					if (AnswerClass.NeedSaveDisplayField())
						nItem = namedItems?.FirstOrDefault(p => p.Name == _response);
					else
						nItem = namedItems?.FirstOrDefault(p => p.ID.ToString() == _response);
					if (nItem != null)
						return new CheckedValues(new[] { nItem.ID }, nItem.Name);
					return null;
				case AnswerTypes.Check:
				case AnswerTypes.CheckTitle:
				case AnswerTypes.CheckText:
					var NamedItems = AnswerClass.GetNamedItems();
					var nis = new List<NamedItem>();
					if (AnswerClass.NeedSaveDisplayField())
						nis = NamedItems.Where(p => p.Name == _response || (_details != null && _details.Any(d => p.Name == d.Response))).ToList();
					else
						nis = NamedItems.Where(p => p.ID.ToString() == _response || (_details != null && _details.Any(d => p.ID.ToString() == d.Response))).ToList();
					var displaytext = string.Join(", ", nis.Select(p => p.Name));
					return new CheckedValues(nis.Select(p => p.ID).ToArray(), displaytext);
				case AnswerTypes.List:
					int selectedID;
					// Only an ID that still exists among the named items is returned. A stale ID
					// yields null.
					if (int.TryParse(_response, NumberStyles.Integer, null, out selectedID))
						return AnswerClass.GetNamedItems().FirstOrDefault(p => p.ID == selectedID)?.ID;
					return null;
				default:
					return null;
			}
		}

		/// <summary>
		/// Anything that cannot be converted, including an exception thrown during conversion,
		/// becomes an empty string. An empty result then clears the answer in the block that
		/// follows the switch.
		/// </summary>
		public void SetResponseValue(object responseValue)
		{
			//_response é string, converte mesmo de algo que chega diferente
			string resp_string;
			AnswerTypes answerType;

			if (responseValue != null)
			{
				try
				{
					answerType = AnswerType;

					switch (answerType)
					{
						case AnswerTypes.Text:
						case AnswerTypes.BigText:
						case AnswerTypes.Barcode:
						case AnswerTypes.BarcodeIn:
						case AnswerTypes.BarcodeOut:
							var stringValue = Convert.ToString(responseValue).ToCRLF();
							// Response keeps at most the first 60 characters. For BigText, the
							// full text up to 500 characters is put in a detail row by the second
							// switch.
							resp_string = stringValue.Length <= ResponseMaxLength ? stringValue : stringValue.Substring(0, ResponseMaxLength);
							break;
						case AnswerTypes.Integer:
							var i = Convert.ToDecimal(responseValue);
							// Verifica se número é menor que o inteiro mais positivo
							// Não testa menor que o inteiro mais negativo, para evitar valores do tipo -0
							if (i > int.MaxValue || i < -int.MaxValue)
								resp_string = "0";
							else
								// utilizado 0. aqui para evitar p. de milhar -SOMENTE SE QUESTÃO FOR NÚMERO NATURAL-
								resp_string = i.ToString("0.");
							break;
						case AnswerTypes.Real:
							// Scaling by 100 stores two decimals as an integer: 12.34 becomes
							// "1234". Anything past 21474836.47 exceeds int.MaxValue and is stored
							// as "0".
							var d = 100 * Convert.ToDecimal(responseValue);
							// Real deve suportar um valor 2147483647 igual ao inteiro, pois é armazenado no formato de 2 decimais
							// Não testa menor que o inteiro mais negativo, para evitar valores do tipo -0
							if (d > int.MaxValue || d < -int.MaxValue)
								resp_string = "0";
							else
								// utilizado 0. aqui para evitar p. de milhar
								resp_string = d.ToString("0.");
							break;
						case AnswerTypes.Date:
							DateTime dt1 = Convert.ToDateTime(responseValue);
							resp_string = dt1.ToString(FormatDateQuestion);
							break;
						case AnswerTypes.Time:
							resp_string = Convert.ToDateTime(responseValue).ToString(FormatTimeQuestion);
							break;
						case AnswerTypes.Radio:
						case AnswerTypes.RadioTitle:
						case AnswerTypes.RadioText:
							resp_string = string.Empty;
							var v = responseValue as CheckedValues;
							if (v != null && v.Checked.Length > 0)
								resp_string = NameIDToResponse(v.Checked[0]);
							break;
						case AnswerTypes.Check:
						case AnswerTypes.CheckTitle:
						case AnswerTypes.CheckText:
							resp_string = string.Empty;
							var w = responseValue as CheckedValues;
							// Only the first checked ID goes into Response. The remaining IDs are
							// spread over the detail rows by the second switch.
							if (w != null && w.Checked.Length > 0)
								resp_string = NameIDToResponse(w.Checked[0]);
							break;
						case AnswerTypes.List:
							resp_string = responseValue.ToString();
							break;
						default:
							resp_string = string.Empty;
							break;
					}
				}
				catch
				{
					resp_string = string.Empty;
				}
			}
			else
			{
				resp_string = string.Empty;
			}
			Response = resp_string;
			// An empty answer with no default is flagged Delete. When a default exists, the
			// sentinel is stored instead, so the cleared state is kept rather than the row simply
			// vanishing.
			if (string.IsNullOrEmpty(resp_string))
			{
				if (ProductInfoResult.QuestionProductInfo.AnswerClass.DefaultAnswer == null)
					Delete = true;
				else
					Response = DeletedAnswerdDefault;
			}
			else
				Delete = false;

			answerType = AnswerType;
			switch (answerType)
			{
				case AnswerTypes.Check:
				case AnswerTypes.CheckTitle:
				case AnswerTypes.CheckText:
					CheckedValues cv = responseValue as CheckedValues;
					if (cv != null)
					{
						if (_details == null)
							_details = new List<ProductResultDetail>();
						byte i = 0;
						// Existing detail rows are reused for checked items 2..n. Surplus rows are
						// emptied and flagged Delete, and new rows are appended for any remaining
						// items. Example: Checked {5,7,9} with one existing detail gives
						// detail[0]=7 and a new detail at position 1 holding 9.
						for (; i < _details.Count && i < cv.Checked.Length - 1; i++)
						{
							_details[i].Response = NameIDToResponse(cv.Checked[i + 1]);
							_details[i].Delete = false;
						}
						for (; i < _details.Count; i++)
						{
							_details[i].Response = string.Empty;
							_details[i].Delete = true;
						}
						for (; i < cv.Checked.Length - 1; i++)
						{
							var d = ProductResultDetail.CreateNew();
							d.ProductResultID = ID;
							d.Position = i;
							d.Response = NameIDToResponse(cv.Checked[i + 1]);
							_details.Add(d);
						}
					}
					break;
				case AnswerTypes.BigText:
					if (_details == null)
						_details = new List<ProductResultDetail>();
					var detail = _details.FirstOrDefault();
					var text = Convert.ToString(responseValue).ToCRLF();
					// Text is capped at 500 characters. Only text longer than the 60-character
					// Response limit needs a detail row. Shorter text marks an existing first
					// detail as deleted.
					if (text.Length > 500)
						text = text.Substring(0,500);
					if (text.Length > ResponseMaxLength)
					{
						if (detail == null)
						{
							detail = ProductResultDetail.CreateNew();
							detail.ProductResultID = ID;
							detail.Position = 1;
							_details.Add(detail);
						}
						detail.Response = text;
						detail.Delete = false;
					}
					else
					{
						if (_details.Count > 0)
						{
							detail = _details[0];
							detail.Delete = true;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Applies the same three cleared conditions that GetResponseValue checks before parsing.
		/// </summary>
		public bool IsResponseEmptyOrDeleted()
		{
			if (Delete || _response == DeletedAnswerdDefault)
				return true;
			if (string.IsNullOrEmpty(_response))
				return true;

			return false;
		}

		/// <summary>
		/// Works from the typed value rather than the raw string. Real answers therefore show two
		/// decimals ("2.50"), and List answers show the item name for the stored ID.
		/// </summary>
		public string GetDisplayResponse()
		{
			// Aqui ocorre transformação de string para tipo específico
			var value = GetResponseValue();
			if (value == null)
				return string.Empty;

			var answerType = AnswerType;

			switch (answerType)
			{
				case AnswerTypes.Text:
				case AnswerTypes.BigText:
				case AnswerTypes.Barcode:
				case AnswerTypes.BarcodeIn:
				case AnswerTypes.BarcodeOut:
					return Convert.ToString(value);
				case AnswerTypes.Integer:
					return Convert.ToDecimal(value).ToString("0.");
				case AnswerTypes.Real:
					return Convert.ToDecimal(value).ToString("0.00");
				case AnswerTypes.Date:
					return value == null ? null : Utilities.FormatShortDate(Convert.ToDateTime(value), false, false);
				case AnswerTypes.Time:
					return value == null ? null : Utilities.FormatShortTime(Convert.ToDateTime(value));
				case AnswerTypes.Radio:
				case AnswerTypes.RadioTitle:
				case AnswerTypes.RadioText:
					return (value as CheckedValues)?.DisplayText;
				case AnswerTypes.Check:
				case AnswerTypes.CheckTitle:
				case AnswerTypes.CheckText:
					return (value as CheckedValues)?.DisplayText;
				case AnswerTypes.List:
					var keyID = Convert.ToInt32(value);
					var namedItems = AnswerClass.GetNamedItems();
					if (namedItems == null)
						return null;
					var namedItem = namedItems.FirstOrDefault(p => p.ID == keyID);
					return (namedItem == null ? null : namedItem.Name);
				default:
					return string.Empty;
			}
		}



		// Static Members

		public static ProductResult CreateNew()
		{
			var newItem = new ProductResult();
			// Marked new and dirty so that Save and SaveComplete insert the object instead of
			// skipping it as unchanged.
			newItem.OriginalState = ObjectState.New;
			newItem.Dirty = true;
			return newItem;
		}

		public static ProductResult GetByID(int id)
		{
			return GetByID(id, () => new ProductResult(), GetSelectQuery, false);
		}

		public static ProductResult GetByInfoResultAndProductID(int productInfoResultID, int productID)
		{
			return GetByInfoResultAndProductID(Fenrovo.Taltedex.Business.Model.Questionnaires.ProductInfoResult.GetByID(productInfoResultID), productID);
		}

		/// <summary>
		/// Returns null when the parent is null or no row matches both IDs. Only the first matching
		/// row is read. Detail rows are loaded afterwards, only for types that keep them.
		/// </summary>
		public static ProductResult GetByInfoResultAndProductID(ProductInfoResult productInfoResult, int productID)
		{
			if (productInfoResult == null)
				return null;

			const string filter = @" WHERE ProductInfoResultID = @productInfoResultID AND ProductID = @productID";

			ProductResult result = null;
			using (var rs = DataContext.Database.ExecuteReader(GetSelectQuery() + filter,
				DataContext.Database.CreateParameter("productInfoResultID", DbType.Int32, productInfoResult.ID)
				, DataContext.Database.CreateParameter("productID", DbType.Int32, productID)
				))
				if (rs.Read())
				{
					result = new ProductResult();
					result.Initialize(rs);

					result._productInfoResult = productInfoResult;
				}

			if (result?.CanHaveDetails() == true)
				result._details = ProductResultDetail.GetByProductResultID(result.ID);

			return result;
		}

		/// <summary>
		/// Returns null without saving when the answer class has no default. Otherwise it writes
		/// the default in stored form, then round-trips it through GetResponseValue and
		/// SetResponseValue. That normalizes the string and builds any detail rows before
		/// SaveComplete persists everything.
		/// </summary>
		public static ProductResult SaveDefaultResult(ProductInfoResult productInfoResult, int productID)
		{
			var aw = productInfoResult.QuestionProductInfo.AnswerClass;
			if (aw.DefaultAnswer == null)
				return null;

			var result = CreateProductResult(productInfoResult, productID);
			result._productInfoResult = productInfoResult;
			switch (aw.AnswerType)
			{
				case AnswerTypes.Integer:
				case AnswerTypes.Real:
				case AnswerTypes.Text:
				case AnswerTypes.Date:
				case AnswerTypes.BigText:
				case AnswerTypes.Time:
				case AnswerTypes.Barcode:
				case AnswerTypes.BarcodeIn:
				case AnswerTypes.BarcodeOut:
					result.Response = aw.DefaultAnswer.Name;
					break;
				case AnswerTypes.List:
				case AnswerTypes.Check:
				case AnswerTypes.CheckTitle:
				case AnswerTypes.CheckText:
				case AnswerTypes.Radio:
				case AnswerTypes.RadioTitle:
				case AnswerTypes.RadioText:
					// For choice types the default is stored as SetResponseValue stores an answer:
					// the name when the answer class saves display names (its items' IDs are then
					// name hashes), else the ID digits, which List answers always keep.
					result.Response = aw.AnswerType != AnswerTypes.List && aw.NeedSaveDisplayField() ? aw.DefaultAnswer.Name : aw.DefaultAnswer.ID.ToString();
					break;
			}
			result.SetResponseValue(result.GetResponseValue());

			return SaveComplete(result);
		}

		public static ProductResult CreateProductResult(ProductInfoResult productInfoResult, int productID)
		{
			var result = CreateNew();
			result.ProductID = productID;
			result.ProductInfoResultID = productInfoResult.ID;
			result.Response = string.Empty;
			result.Delete = false;
			result._productInfoResult = productInfoResult;
			return result;
		}

		/// <summary>
		/// Unchanged objects are returned as they are. Otherwise the object is written with an ID
		/// drawn from DbCounter, and a fresh copy is reloaded by that ID. The result is null if the
		/// write reports no ID.
		/// </summary>
		public static ProductResult Save(ProductResult instance)
		{
			if (instance.State == ObjectState.Unchanged)
				return instance;

			var id = DataContext.Database.SaveBusinessObject<ProductResult>(instance, DbCounter.Current.GetNextValue);
			if (id == null)
				return null;

			return GetByID(id.Value);
		}

		public static ProductResult SaveComplete(ProductResult instance)
		{
			ProductResult result = null;

			// A new answer that is already flagged Delete is never written, and the method returns
			// null for it.
			if (instance.State == ObjectState.New && instance.Delete)
			{
				result = null;
			}
			else
			{
				// A deleted answer whose ID is negative is switched to the deleted state through
				// SetDeleted before it is saved.
				if (instance.Delete && instance.ID < 0)
				{
					instance.SetDeleted();
				}

				if (instance.State != ObjectState.Unchanged)
				{
					var savedid = DataContext.Database.SaveBusinessObject<ProductResult>(instance, DbCounter.Current.GetNextValue);
					result = savedid == null ? null : GetByID(savedid.Value);
					// The reloaded copy comes from GetByID, which does not attach the parent, so
					// the instance's cached parent is copied over.
					if (result != null)
						result._productInfoResult = instance._productInfoResult;
				}
				else
				{
					result = instance;
				}
			}

			if (instance.CanHaveDetails())
			{
				var details = new List<ProductResultDetail>();
				if (result != null && result.Delete == false)
				{
					if (!instance._details.IsNullOrEmpty())
					{
						// Positions are renumbered from 1 in list order on every save, overriding
						// whatever SetResponseValue assigned.
						byte position = 1;
						foreach (var detail in instance._details)
						{
							detail.ProductResultID = result.ID;
							detail.Position = position++;
							details.Add(ProductResultDetail.Save(detail));
						}
					}
				}
				else
				{
					// Caso em que o DetailsResult foi previamente deletado, ou não possuía os Detalhes para apagar
					if (!instance._details.IsNullOrEmpty())
					{
						// When the result is gone or deleted, detail rows with a negative
						// ProductResultID are switched to the deleted state. All others are saved
						// with Delete set, and the saved copies are kept.
						foreach (var detail in instance._details)
						{
							if (detail.ProductResultID < 0)
							{
								detail.SetDeleted();
								ProductResultDetail.Save(detail);
							}
							else
							{
								detail.Delete = true;
								var saved = ProductResultDetail.Save(detail);
								if (saved != null)
									details.Add(saved);
							}
						}
					}
				}
				// The returned object carries only the details that saved successfully, replacing
				// any list it had after reloading.
				if (result != null)
					result._details = details;
			}

			return result;
		}

		private static string GetSelectQuery()
		{
			// Column order must match the ordinal reads in Initialize.
			return "SELECT [_DIRTY], [ID], [ProductInfoResultID], [ProductID], [Response], [Delete] FROM [_ProductResults]";
		}
		private static string GetUpdateQuery()
		{
			return "UPDATE [_ProductResults] SET [_DIRTY] = @Dirty, [ID] = @ID, [ProductInfoResultID] = @ProductInfoResultID, [ProductID] = @ProductID, [Response] = @Response, [Delete] = @Delete WHERE [ID] = @ID";
		}
		private static string GetInsertQuery()
		{
			return "INSERT INTO [_ProductResults] ([_DIRTY], [ID], [ProductInfoResultID], [ProductID], [Response], [Delete])" +
			" VALUES (@Dirty, @ID, @ProductInfoResultID, @ProductID, @Response, @Delete)";
		}
		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_ProductResults] WHERE ID = @id";
		}

		/// <summary>
		/// Reads by ordinal position 0 to 5, which follows the column order of GetSelectQuery.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_productInfoResultID = record.GetInt32(2);
			_productID = record.GetInt32(3);
			_response = record.GetString(4);
			_delete = record.GetBoolean(5);
		}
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
		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		/// <summary>
		/// Supplies the values for the @-parameters named in GetUpdateableProperties. Any other
		/// name falls back to the base property lookup.
		/// </summary>
		public object GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty:
					return _dirty;
				case IDProperty:
					return _id;
				case ProductInfoResultIDProperty:
					return _productInfoResultID;
				case ProductIDProperty:
					return _productID;
				case ResponseProperty:
					return _response;
				case DeleteProperty:
					return _delete;
				default:
					return base.GetPropertyValue(propertyName);
			}
		}

		public string[] GetUpdateableProperties()
		{
			return new string[] {
				DirtyProperty,
				IDProperty,
				ProductInfoResultIDProperty,
				ProductIDProperty,
				ResponseProperty,
				DeleteProperty,
};
		}
	}
}
