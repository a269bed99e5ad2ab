/*
 * Gives typed, lazily loaded access to the UI library's localized strings. A single
 * AndroidResourceManager is created on first use for this assembly, under the
 * Fenrovo.CompactFramework.UI.Properties.Resources base name. Each string property looks up its
 * own key through that manager, passing the shared Culture override, which stays null unless set.
 * The nested Names class holds the same keys as constants.
 */
namespace Fenrovo.CompactFramework.UI.Properties {
	internal class Resources {
		/// <summary>
		/// Lock object that guards the one-time creation of the resource manager.
		/// </summary>
		private static readonly object _syncObject = new object();
		
		/// <summary>
		/// Volatile, so a thread that reads it as non-null outside the lock also sees a fully
		/// constructed manager under double-checked locking.
		/// </summary>
		private static volatile global::Fenrovo.CompactFramework.Localization.AndroidResourceManager _resourceManager;
		
		/// <summary>
		/// Static, so a value set here applies to lookups made on every thread.
		/// </summary>
		private static global::System.Globalization.CultureInfo _resourceCulture;

		/// <summary>
		/// EditorBrowsable Advanced hides the member from default code-completion lists in editors
		/// that honour the attribute.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(
			global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				// Fast path: once the manager exists, readers return it without taking the lock.
				if (object.ReferenceEquals(_resourceManager, null)) {
					lock (_syncObject) {
						// Checked again inside the lock because another thread may have created
						// the manager between the first check and acquiring the lock; without this
						// second check two managers could be built.
						if(object.ReferenceEquals(_resourceManager, null)) {
							// The base name and assembly tell the manager where to find the
							// embedded string table, so lookups fail to find the strings if they
							// don't match its name.
							_resourceManager =
								new global::Fenrovo.CompactFramework.Localization.AndroidResourceManager(
									"Fenrovo.CompactFramework.UI.Properties.Resources",
									typeof(Resources).Assembly);
						}
					}
				}
				// The property is declared as ResourceManager, so callers reach the Android
				// manager only through the base-class members.
				return _resourceManager;
			}
		}
		
		/// <summary>
		///   Visszaadja az aktuális szál aktuális regionális környezetének felülírását 
		///   az összes olyan erősen tipizált keretprogram-forrás Resource.Erőforrás lekérdezés programhoz, 
		///   amelyhez ez az osztály lett létrehozva.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(
			global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return _resourceCulture;
			}
			// A new value takes effect on the next property read. Strings that callers already
			// hold are not refreshed.
			set {
				_resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Each string property follows this pattern: it passes its own key and the current culture
		/// override to GetString on every access and returns the result without caching it.
		/// </summary>
		public static string CommonTexts_Action {
			get {
				return ResourceManager.GetString("CommonTexts_Action", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Plural forms are separate keys beside their singular forms. No count is involved here,
		/// so callers decide which property to read.
		/// </summary>
		public static string CommonTexts_ActionPlural {
			get {
				return ResourceManager.GetString("CommonTexts_ActionPlural", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Back {
			get {
				return ResourceManager.GetString("CommonTexts_Back", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Cancel {
			get {
				return ResourceManager.GetString("CommonTexts_Cancel", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Close {
			get {
				return ResourceManager.GetString("CommonTexts_Close", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Confirmation {
			get {
				return ResourceManager.GetString("CommonTexts_Confirmation", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Delete {
			get {
				return ResourceManager.GetString("CommonTexts_Delete", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Details {
			get {
				return ResourceManager.GetString("CommonTexts_Details", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Error {
			get {
				return ResourceManager.GetString("CommonTexts_Error", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Filter {
			get {
				return ResourceManager.GetString("CommonTexts_Filter", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Filtering {
			get {
				return ResourceManager.GetString("CommonTexts_Filtering", _resourceCulture);
			}
		}
		
		public static string CommonTexts_FilterPlural {
			get {
				return ResourceManager.GetString("CommonTexts_FilterPlural", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Forward {
			get {
				return ResourceManager.GetString("CommonTexts_Forward", _resourceCulture);
			}
		}
		
		public static string CommonTexts_From {
			get {
				return ResourceManager.GetString("CommonTexts_From", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Information {
			get {
				return ResourceManager.GetString("CommonTexts_Information", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Item {
			get {
				return ResourceManager.GetString("CommonTexts_Item", _resourceCulture);
			}
		}
		
		public static string CommonTexts_ItemPlural {
			get {
				return ResourceManager.GetString("CommonTexts_ItemPlural", _resourceCulture);
			}
		}
		
		/// <summary>
		/// F and M suffixed keys, such as NextF and NextM, are separate entries, and choosing
		/// between them is left to the caller.
		/// </summary>
		public static string CommonTexts_NextF {
			get {
				return ResourceManager.GetString("CommonTexts_NextF", _resourceCulture);
			}
		}
		
		public static string CommonTexts_NextM {
			get {
				return ResourceManager.GetString("CommonTexts_NextM", _resourceCulture);
			}
		}
		
		public static string CommonTexts_No {
			get {
				return ResourceManager.GetString("CommonTexts_No", _resourceCulture);
			}
		}
		
		public static string CommonTexts_NoData {
			get {
				return ResourceManager.GetString("CommonTexts_NoData", _resourceCulture);
			}
		}
		
		public static string CommonTexts_NoItemF {
			get {
				return ResourceManager.GetString("CommonTexts_NoItemF", _resourceCulture);
			}
		}
		
		public static string CommonTexts_NoItemM {
			get {
				return ResourceManager.GetString("CommonTexts_NoItemM", _resourceCulture);
			}
		}
		
		public static string CommonTexts_OK {
			get {
				return ResourceManager.GetString("CommonTexts_OK", _resourceCulture);
			}
		}
		
		public static string CommonTexts_PleaseWait {
			get {
				return ResourceManager.GetString("CommonTexts_PleaseWait", _resourceCulture);
			}
		}
		
		public static string CommonTexts_PreviousF {
			get {
				return ResourceManager.GetString("CommonTexts_PreviousF", _resourceCulture);
			}
		}
		
		public static string CommonTexts_PreviousM {
			get {
				return ResourceManager.GetString("CommonTexts_PreviousM", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Like every other property, this one resolves its text at call time, so a Culture change
		/// between two reads can return different strings.
		/// </summary>
		public static string CommonTexts_ResurrectionNotification {
			get {
				return ResourceManager.GetString("CommonTexts_ResurrectionNotification", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Save {
			get {
				return ResourceManager.GetString("CommonTexts_Save", _resourceCulture);
			}
		}
		
		public static string CommonTexts_SaveDataConfirmation {
			get {
				return ResourceManager.GetString("CommonTexts_SaveDataConfirmation", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Search {
			get {
				return ResourceManager.GetString("CommonTexts_Search", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Select {
			get {
				return ResourceManager.GetString("CommonTexts_Select", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Send {
			get {
				return ResourceManager.GetString("CommonTexts_Send", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Sorting {
			get {
				return ResourceManager.GetString("CommonTexts_Sorting", _resourceCulture);
			}
		}
		
		public static string CommonTexts_To {
			get {
				return ResourceManager.GetString("CommonTexts_To", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Warning {
			get {
				return ResourceManager.GetString("CommonTexts_Warning", _resourceCulture);
			}
		}
		
		public static string CommonTexts_Yes {
			get {
				return ResourceManager.GetString("CommonTexts_Yes", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Keys from here on carry the name of an area as their prefix rather than CommonTexts.
		/// </summary>
		public static string Exceptions_InvalidDbTypeName {
			get {
				return ResourceManager.GetString("Exceptions_InvalidDbTypeName", _resourceCulture);
			}
		}
		
		public static string Filtering_AvailableFilters {
			get {
				return ResourceManager.GetString("Filtering_AvailableFilters", _resourceCulture);
			}
		}
		
		public static string Filtering_ResetFilters {
			get {
				return ResourceManager.GetString("Filtering_ResetFilters", _resourceCulture);
			}
		}
		
		public static string Geolocation_CurrentLocation {
			get {
				return ResourceManager.GetString("Geolocation_CurrentLocation", _resourceCulture);
			}
		}
		
		public static string MailService_NoMailClient {
			get {
				return ResourceManager.GetString("MailService_NoMailClient", _resourceCulture);
			}
		}
		
		public static string PdfService_NoPdfViewer {
			get {
				return ResourceManager.GetString("PdfService_NoPdfViewer", _resourceCulture);
			}
		}
		
		public static string Printing_BluetoothNotStarted {
			get {
				return ResourceManager.GetString("Printing_BluetoothNotStarted", _resourceCulture);
			}
		}
		
		public static string Printing_CannotConnect {
			get {
				return ResourceManager.GetString("Printing_CannotConnect", _resourceCulture);
			}
		}
		
		public static string Printing_DeviceNotFound {
			get {
				return ResourceManager.GetString("Printing_DeviceNotFound", _resourceCulture);
			}
		}
		
		public static string Printing_ErrorWrite {
			get {
				return ResourceManager.GetString("Printing_ErrorWrite", _resourceCulture);
			}
		}
		
		/// <summary>
		/// SelectionCounterF and SelectionCounterM follow the same F and M pairing as the
		/// CommonTexts keys above.
		/// </summary>
		public static string SelectionCounterF {
			get {
				return ResourceManager.GetString("SelectionCounterF", _resourceCulture);
			}
		}
		
		public static string SelectionCounterM {
			get {
				return ResourceManager.GetString("SelectionCounterM", _resourceCulture);
			}
		}
		
		public static string SortDirection_Ascending {
			get {
				return ResourceManager.GetString("SortDirection_Ascending", _resourceCulture);
			}
		}
		
		public static string SortDirection_Descending {
			get {
				return ResourceManager.GetString("SortDirection_Descending", _resourceCulture);
			}
		}
		
		public static string Sorting_Direction {
			get {
				return ResourceManager.GetString("Sorting_Direction", _resourceCulture);
			}
		}
		
		public static string Sorting_SortBy {
			get {
				return ResourceManager.GetString("Sorting_SortBy", _resourceCulture);
			}
		}
		
		public static string SQLiteDatabase_CannotPerformBackup {
			get {
				return ResourceManager.GetString("SQLiteDatabase_CannotPerformBackup", _resourceCulture);
			}
		}
		
		/// <summary>
		/// This value comes from the string table like the text entries, so it follows the culture
		/// the lookup resolves to rather than any CultureInfo property.
		/// </summary>
		public static string ThreeLetterISOLanguageName {
			get {
				return ResourceManager.GetString("ThreeLetterISOLanguageName", _resourceCulture);
			}
		}

		/// <summary>
		/// Each constant pairs a Resource_ prefixed name with the same key string the matching
		/// property passes to GetString. This lets code that needs the key itself, for example for
		/// a direct ResourceManager.GetString call, refer to it without a literal.
		/// </summary>
		public static class Names {
			public const string Resource_CommonTexts_Action = "CommonTexts_Action";

			public const string Resource_CommonTexts_ActionPlural = "CommonTexts_ActionPlural";

			public const string Resource_CommonTexts_Back = "CommonTexts_Back";

			public const string Resource_CommonTexts_Cancel = "CommonTexts_Cancel";

			public const string Resource_CommonTexts_Close = "CommonTexts_Close";

			public const string Resource_CommonTexts_Confirmation = "CommonTexts_Confirmation";

			public const string Resource_CommonTexts_Delete = "CommonTexts_Delete";

			public const string Resource_CommonTexts_Details = "CommonTexts_Details";

			public const string Resource_CommonTexts_Error = "CommonTexts_Error";

			public const string Resource_CommonTexts_Filter = "CommonTexts_Filter";

			public const string Resource_CommonTexts_Filtering = "CommonTexts_Filtering";

			public const string Resource_CommonTexts_FilterPlural = "CommonTexts_FilterPlural";

			public const string Resource_CommonTexts_Forward = "CommonTexts_Forward";

			public const string Resource_CommonTexts_From = "CommonTexts_From";

			public const string Resource_CommonTexts_Information = "CommonTexts_Information";

			public const string Resource_CommonTexts_Item = "CommonTexts_Item";

			public const string Resource_CommonTexts_ItemPlural = "CommonTexts_ItemPlural";

			public const string Resource_CommonTexts_NextF = "CommonTexts_NextF";

			public const string Resource_CommonTexts_NextM = "CommonTexts_NextM";

			public const string Resource_CommonTexts_No = "CommonTexts_No";

			public const string Resource_CommonTexts_NoData = "CommonTexts_NoData";

			public const string Resource_CommonTexts_NoItemF = "CommonTexts_NoItemF";

			public const string Resource_CommonTexts_NoItemM = "CommonTexts_NoItemM";

			public const string Resource_CommonTexts_OK = "CommonTexts_OK";

			public const string Resource_CommonTexts_PleaseWait = "CommonTexts_PleaseWait";

			public const string Resource_CommonTexts_PreviousF = "CommonTexts_PreviousF";

			public const string Resource_CommonTexts_PreviousM = "CommonTexts_PreviousM";

			/// <summary>
			/// The value is the complete key and matches the ResurrectionNotification property's
			/// lookup.
			/// </summary>
			public const string Resource_CommonTexts_ResurrectionNotification = 
				"CommonTexts_ResurrectionNotification";

			public const string Resource_CommonTexts_Save = "CommonTexts_Save";

			public const string Resource_CommonTexts_SaveDataConfirmation = "CommonTexts_SaveDataConfirmation";

			public const string Resource_CommonTexts_Search = "CommonTexts_Search";

			public const string Resource_CommonTexts_Select = "CommonTexts_Select";

			public const string Resource_CommonTexts_Send = "CommonTexts_Send";

			public const string Resource_CommonTexts_Sorting = "CommonTexts_Sorting";

			public const string Resource_CommonTexts_To = "CommonTexts_To";

			public const string Resource_CommonTexts_Warning = "CommonTexts_Warning";

			public const string Resource_CommonTexts_Yes = "CommonTexts_Yes";

			public const string Resource_Exceptions_InvalidDbTypeName = "Exceptions_InvalidDbTypeName";

			public const string Resource_Filtering_AvailableFilters = "Filtering_AvailableFilters";

			public const string Resource_Filtering_ResetFilters = "Filtering_ResetFilters";

			public const string Resource_Geolocation_CurrentLocation = "Geolocation_CurrentLocation";

			public const string Resource_MailService_NoMailClient = "MailService_NoMailClient";

			public const string Resource_PdfService_NoPdfViewer = "PdfService_NoPdfViewer";

			public const string Resource_Printing_BluetoothNotStarted = "Printing_BluetoothNotStarted";

			public const string Resource_Printing_CannotConnect = "Printing_CannotConnect";

			public const string Resource_Printing_DeviceNotFound = "Printing_DeviceNotFound";

			public const string Resource_Printing_ErrorWrite = "Printing_ErrorWrite";

			public const string Resource_SelectionCounterF = "SelectionCounterF";

			public const string Resource_SelectionCounterM = "SelectionCounterM";

			public const string Resource_SortDirection_Ascending = "SortDirection_Ascending";

			public const string Resource_SortDirection_Descending = "SortDirection_Descending";

			public const string Resource_Sorting_Direction = "Sorting_Direction";

			public const string Resource_Sorting_SortBy = "Sorting_SortBy";

			public const string Resource_SQLiteDatabase_CannotPerformBackup = "SQLiteDatabase_CannotPerformBackup";

			/// <summary>
			/// Key constants must stay identical to the strings in the property getters. Renaming a
			/// key in only one place makes the constant and the property point at different
			/// entries.
			/// </summary>
			public const string Resource_ThreeLetterISOLanguageName = "ThreeLetterISOLanguageName";
		}
	}
}
