/*
 * Reads and writes application settings, application state, permissions, custom attribute values
 * and navigation items in the local database through DataContext.Database, and handles the
 * application password. Settings are kept as text and decoded by a type tag in GetSettingValue:
 * decimals are scaled by one million and date-times use a fixed-width layout, the same form
 * UpdateSetting writes. Password checks take one of two paths, chosen by the
 * PasswordBasedAuthentication setting: a login-salted MD5 in _EmployeeDetails, or a value in
 * _ApplicationState that is either a PBKDF2 string or an MD5 hex. UpdateSetting also calls
 * UpdateCachedSetting on ApplicationContext.Current, so cached reads see the new value.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Reflection;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.CompactFramework.Utils;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Configuration;

namespace Fenrovo.Taltedex.Business.Data
{
   using Fenrovo.CompactFramework;

   /// <summary>
   /// Holds no fields of its own; all state it reads or changes lives in the database,
   /// LocalSettings or ApplicationContext.
   /// </summary>
   internal class ConfigurationManager : TaltedexManager, IConfigurationManager
   {
      #region IConfigurationManager Members

      /// <summary>
      /// A missing LKey row gives 0, because GetSetting returns default(int).
      /// </summary>
      public int GetLicenseKey()
      {
         return GetSetting<int>("LKey");
      }

      public int GetDefaultLCID()
      {
         int lcid = GetSetting<int>("LanguageLCID");
         // A missing, zero or negative LanguageLCID falls back to 1033, so a stored 0 or -1 both
         // yield 1033.
         if (lcid <= 0)
            lcid = 1033;   // english

         return lcid;
      }

      public Country GetDefaultCountry()
      {
         // The stored integer is cast straight to Country without a check that it is a defined
         // member; a missing row gives (Country)0.
         return (Country)GetSetting<int>("DefaultCountryID");
      }

      /// <summary>
      /// Matches Property case-insensitively through collate nocase, reads only the first row, and
      /// converts its text Value using that row's own Type tag. A missing row returns default(T),
      /// e.g. 0 for int or false for bool, so a missing setting and a stored zero look the same.
      /// </summary>
      public T GetSetting<T>(string settingName)
      {
         Guard.ArgumentNullOrEmpty(settingName, "settingName");

         using (IDataReader reader = DataContext.Database.ExecuteReader("SELECT [Value], [Type] FROM [_hhcParameters] WHERE [Property] = @Property collate nocase",
                                                                    DataContext.Database.CreateParameter("Property", DbType.String, settingName)))
         {
            if (reader.Read())
               return (T)TypeHelper.ConvertValue(GetSettingValue(reader), typeof(T));
         }

         return default(T);
      }

      public T GetCustomSetting<T>(string settingName)
      {
         Guard.ArgumentNullOrEmpty(settingName, "settingName");

         // _CustomData has no Type column, and Property is trimmed before the compare, so a name
         // stored with padding still matches.
         string value = DataContext.Database.ExecuteScalar<string>("SELECT [Value] FROM [_CustomData] WHERE LTRIM(RTRIM([Property])) = @Property collate nocase",
                                                                   DataContext.Database.CreateParameter("Property", DbType.String, settingName));
         // A null or empty value returns default(T) without any conversion.
         if (!string.IsNullOrEmpty(value))
         {
            // The type tag comes from T rather than the row: decimal and DateTime are decoded from
            // their stored form, and every other type passes through as the raw string for
            // TypeHelper to convert.
            string type = null;
            if (typeof(T) == typeof(decimal))
               type = "decimal";
            else if (typeof(T) == typeof(DateTime))
               type = "datetime";

            return (T)TypeHelper.ConvertValue(GetSettingValue(value, type), typeof(T));
         }

         return default(T);
      }

      /// <summary>
      /// Only changes an existing row: if no _hhcParameters row has this Property, the UPDATE
      /// affects nothing, but the cache is still updated at the end.
      /// </summary>
      public void UpdateSetting<T>(string settingName, T value)
      {
         string textValue = String.Empty;

         // Values that TypeHelper.IsEmptyValue treats as empty are written as an empty string.
         if (!TypeHelper.IsEmptyValue(value))
         {
            if (typeof(T) == typeof(decimal))
               textValue = (Convert.ToDecimal(value) * 1000000).ToString(CultureInfo.InvariantCulture);
            else if (typeof(T) == typeof(DateTime))
            {
               DateTime dtValue = Convert.ToDateTime(value);
               // Zero-padded yyyy-MM-dd HH:mm:ss, so each field starts at offset 0, 5, 8, 11, 14
               // or 17, the offsets GetSettingValue reads back; fractions of a second are dropped.
               textValue = string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", 
                                         dtValue.Year, dtValue.Month, dtValue.Day,
                                         dtValue.Hour, dtValue.Minute, dtValue.Second);
            }
            else
               textValue = value.ToString();
         }

         DataContext.Database.ExecuteNonQuery("UPDATE [_hhcParameters] SET [_Dirty] = 1, [Value] = @Value WHERE [Property] = @Property",
                                              DataContext.Database.CreateParameter("Property", DbType.String, settingName),
                                              DataContext.Database.CreateParameter("Value", DbType.String, textValue));
         // The cache receives the typed value rather than the encoded text.
         ApplicationContext.Current.UpdateCachedSetting(settingName, value);
      }

      /// <summary>
      /// Collects every row whose Property starts with settingName, through LIKE with a trailing %:
      /// 'Printer' matches both 'Printer1' and 'PrinterPort'. Each row is decoded by its own Type
      /// tag, rows come in database order, and no match yields an empty list rather than null.
      /// </summary>
      public IList<T> GetSettingList<T>(string settingName)
      {
         IList<T> settingList = new List<T>();
         using (IDataReader reader = DataContext.Database.ExecuteReader("SELECT [Value], [Type] FROM [_hhcParameters] WHERE [Property] LIKE @Property", 
                                      DataContext.Database.CreateParameter("Property", DbType.String, settingName + "%")))
         {
            while (reader.Read())
               settingList.Add((T)TypeHelper.ConvertValue(GetSettingValue(reader), typeof(T)));
         }

         return settingList;
      }

      /// <summary>
      /// Converts the Value through ExecuteScalar&lt;T&gt;; unlike GetSetting, there is no type tag
      /// to guide it.
      /// </summary>
      internal static T GetApplicationStateParameter<T>(string parameterName)
      {
         return DataContext.Database.ExecuteScalar<T>("SELECT [Value] FROM [_ApplicationState] WHERE [Property] = @Property",
                                                       DataContext.Database.CreateParameter("Property", DbType.String, parameterName));
      }

      internal static void SetApplicationStateParameter<T>(string parameterName, T value)
      {
         // INSERT OR REPLACE creates the row or overwrites it, so callers need not check that it
         // exists. For an unconstrained T, Convert.ToString binds to its object overload, so a
         // null value is stored as an empty string.
         DataContext.Database.ExecuteNonQuery("INSERT OR REPLACE INTO [_ApplicationState]([Property], [Value]) VALUES (@Property, @Value)",
                                              DataContext.Database.CreateParameter("Property", DbType.String, parameterName),
                                              DataContext.Database.CreateParameter("Value", DbType.String, Convert.ToString(value)));
      }

      public IDictionary<string, short> GetPermissions()
      {
         // Reads the whole _hhcPermissions table at once, with the first column as key and the
         // second as value.
         return DataContext.Database.ExecuteDictionary<string, short>("SELECT [Permission], [Value] FROM [_hhcPermissions]");
      }

      public IList<string> GetTables()
      {
         IList<string> tables = DataContext.Database.GetTables();

         return tables;
      }

      public bool VerifyPassword(string password)
      {
         // In password-based mode the MD5 of the typed password goes to VerifyTranslatedPassword,
         // which salts it with the employee login and hashes it again.
         if (ApplicationContext.Current.GetSetting<bool>("PasswordBasedAuthentication", false))
            return VerifyTranslatedPassword(CryptEngine.GetMD5Hash(password));

         string encryptedPassword = GetApplicationStateParameter<string>("Password");
         // With no stored password, an empty entry counts as a match; once a value is stored, a
         // hash match is required.
         if (string.IsNullOrEmpty(encryptedPassword) && string.IsNullOrEmpty(password))
            return true;

         // A PBKDF2 value is rebuilt from its own salt, taken as the second ':'-separated part of
         // the stored string, and the whole rebuilt string must equal the stored one exactly.
         if (encryptedPassword != null && encryptedPassword.StartsWith(LocalPasswordHashPrefix, StringComparison.Ordinal))
            return HashLocalPassword(password, Convert.FromBase64String(encryptedPassword.Split(':')[1])) == encryptedPassword;

         // Any other stored value is treated as an MD5 hex string and compared ignoring case, so
         // upper- and lower-case hex both match.
         return String.Compare(CryptEngine.GetMD5Hash(password), encryptedPassword, StringComparison.OrdinalIgnoreCase) == 0;
      }

      public void ChangePassword(string newPassword)
      {
         // The same setting as in VerifyPassword decides where the new password goes. Otherwise a
         // fresh 16-byte random salt is drawn on each call, so setting the same password twice
         // stores different strings. A null password is stored as an empty string by
         // SetApplicationStateParameter, which VerifyPassword then accepts with an empty entry.
         if (ApplicationContext.Current.GetSetting<bool>("PasswordBasedAuthentication", false))
            UpdateTranslatedPassword(CryptEngine.GetMD5Hash(newPassword));
         else
            SetApplicationStateParameter("Password", newPassword == null ? null : HashLocalPassword(newPassword, RandomNumberGenerator.GetBytes(16)));
      }

      public void UpdateProfilePassword(SyncProfileInfo syncProfile, string syncOnlyPassword)
      {
         // Reads the flag through GetSetting from the table, not through ApplicationContext's
         // cache.
         if (GetSetting<bool>("PasswordBasedAuthentication"))
         {
            string encryptedPassword = DataContext.Database.ExecuteScalar<string>("SELECT Password FROM _EmployeeDetails");
            // When the employee hash differs from the profile's, the same-named local profile
            // takes the employee hash, its plain password is masked as ******** and its MD5 is
            // cleared, and then LocalSettings is saved.
            if (string.Compare(encryptedPassword, syncProfile.Encrypted2Password, StringComparison.OrdinalIgnoreCase) != 0)
            {
               SyncProfileInfo localSyncProfile = LocalSettings.Instance.SyncProfiles.FirstOrDefault(p => p.Name == syncProfile.Name);
               localSyncProfile.Password = "********";
               localSyncProfile.EncryptedPassword = string.Empty;
               localSyncProfile.Encrypted2Password = encryptedPassword;

               LocalSettings.SaveJson();
            }

            // In this mode the application-state password is cleared, but only when the table
            // exists and a value is present, so nothing is written when there is nothing to clear.
            if (DataContext.Database.TableExists("_ApplicationState") && !string.IsNullOrEmpty(GetApplicationStateParameter<string>("Password")))
               SetApplicationStateParameter("Password", string.Empty);
         }
         else
         {
            // Three exclusive cases are checked in order. A new sync-only password is hashed into
            // EncryptedPassword; failing that, a leftover employee hash clears all three fields;
            // failing that, an unmasked plain password is hashed and masked. Each case saves
            // LocalSettings, and when none applies nothing is saved.
            SyncProfileInfo profile = LocalSettings.Instance.SyncProfiles.FirstOrDefault(p => p.Name == syncProfile.Name);
            if (!string.IsNullOrEmpty(syncOnlyPassword))
            {
               profile.Password = "********";
               profile.EncryptedPassword = CryptEngine.GetMD5Hash(syncOnlyPassword);
               profile.Encrypted2Password = string.Empty;

               LocalSettings.SaveJson();
            }
            else if (!string.IsNullOrEmpty(profile.Encrypted2Password))
            {
               profile.Password = string.Empty;
               profile.EncryptedPassword = string.Empty;
               profile.Encrypted2Password = string.Empty;

               LocalSettings.SaveJson();
            }
            else if (!string.IsNullOrEmpty(profile.Password) && profile.Password != "********")
            {
               profile.Password = "********";
               profile.EncryptedPassword = CryptEngine.GetMD5Hash(syncProfile.Password);
               profile.Encrypted2Password = string.Empty;

               LocalSettings.SaveJson();
            }
         }
      }

      public void UpdateCustomAttributesProperties()
      {
         CustomAttributesHelper.UpdateProperties();
      }

      /// <summary>
      /// Only attribute types held in a single value column are read, and all other types return
      /// null. The query maps entity id to value as int to int, with the column and table names
      /// supplied by CustomAttributesDbHelper for the attribute's entity and type.
      /// </summary>
      public IDictionary<int, int> GetCustomAttributeValues(int attributeID)
      {
         CustomAttributeInfo attribute = CustomAttributeInfo.GetByID(attributeID);
         string[] valueColumns = CustomAttributesDbHelper.GetValueColumnNames(attribute.Type).ToArray();
         if (valueColumns.Length == 1)
         {
            string sqlScript = string.Format("SELECT {0}, {1} FROM [{2}] WHERE [AttributeID] = @attributeID",
                                             CustomAttributesDbHelper.GetEntityColumnName(attribute.Entity),
                                             string.Join(", ", valueColumns.Select(columnName => "[" + columnName + "]").ToArray()),
                                             CustomAttributesDbHelper.GetValuesTableName(attribute.Entity, attribute.Type));

            return DataContext.Database.ExecuteDictionary<int, int>(sqlScript, DataContext.Database.CreateParameter("attributeID", DbType.Int32, attributeID));
         }

         return null;
      }

      public IDictionary<int, string> GetCustomTextAttributeValues(int attributeID, int expressionID)
      {
         CustomAttributeInfo attribute = CustomAttributeInfo.GetByID(attributeID);
         // Returns null for an unknown attribute and for any type whose database type is not
         // String.
         if (attribute == null || CustomAttributesDbHelper.GetDbType(attribute.Type) != DbType.String)
            return null;

         string valueColumn = CustomAttributesDbHelper.GetValueColumnNames(attribute.Type).FirstOrDefault();
         if (!string.IsNullOrEmpty(valueColumn))
         {
            // An expressionID of -1 selects every entity that has the attribute. Any other value
            // keeps only entities linked to that expression, through a join on the entity column
            // with the links table whose name embeds attribute.Entity.
            string sqlScript = expressionID == -1
                             ? string.Format("SELECT {0}, {1} FROM [{2}] WHERE [AttributeID] = @attributeID", CustomAttributesDbHelper.GetEntityColumnName(attribute.Entity), valueColumn, CustomAttributesDbHelper.GetValuesTableName(attribute.Entity, attribute.Type))
                             : string.Format("SELECT A.[{0}], A.[{1}] FROM [{2}] A " +
                                             " INNER JOIN _Expression{3}Links E ON ExpressionID = @expressionID AND A.[{0}] = E.[{0}] " +
                                             " WHERE [AttributeID] = @attributeID", CustomAttributesDbHelper.GetEntityColumnName(attribute.Entity), valueColumn, CustomAttributesDbHelper.GetValuesTableName(attribute.Entity, attribute.Type), attribute.Entity);

            // The expressionID parameter is passed even when the -1 query never references it.
            return DataContext.Database.ExecuteDictionary<int, string>(sqlScript, DataContext.Database.CreateParameter("attributeID", DbType.Int32, attributeID),
                                                                                  DataContext.Database.CreateParameter("expressionID", DbType.Int32, expressionID));
         }

         return null;
      }

      /// <summary>
      /// Group ids are inlined into the IN list through TypeHelper.GetValuesList. Each joined row
      /// becomes one NavigationItemInfo, so an operation linked to two of the requested groups
      /// appears twice.
      /// </summary>
      public IList<NavigationItemInfo> GetNavigationItems(int[] navigationGroupIDs)
      {
         string sqlScript = string.Format(@"SELECT [_Operations].[ID], [_Operations].[Code], [_OperationGroupLinks].[Caption], [_OperationGroupLinks].[Description], 
                        [_OperationGroupLinks].[GroupID], [_OperationGroupLinks].[Position]
                  FROM [_Operations] INNER JOIN [_OperationGroupLinks] ON [_Operations].[ID] = [_OperationGroupLinks].[OperationID]
                  WHERE [_OperationGroupLinks].[GroupID] IN ({0})", TypeHelper.GetValuesList(navigationGroupIDs, -1));

         IList<NavigationItemInfo> result = new List<NavigationItemInfo>();
         using (IDataReader reader = DataContext.Database.ExecuteReader(sqlScript))
         {
            while (reader.Read())
               result.Add(NavigationItemInfo.CreateFromRecord(reader));
         }

         return result;
      }
      #endregion

      /// <summary>
      /// Maps each product field Code to its Caption for one operation code, reading the rows in
      /// Position order.
      /// </summary>
      internal static IDictionary<string, string> GetProductDisplayProperties(string operationCode)
      {
         return DataContext.Database.ExecuteDictionary<string, string>(@"SELECT [_ProductInfo].[Code], [_ProductInfo].[Caption] FROM [_ProductInfo]
                  INNER JOIN [_Operations] ON [_Operations].[ID] = [_ProductInfo].[OperationID]
                  WHERE [_Operations].[Code] = @operationCode ORDER BY [_ProductInfo].[Position]",
                                                                     DataContext.Database.CreateParameter("operationCode", DbType.String, operationCode));
      }

      #region Implementation

      /// <summary>
      /// Expects Value in column 0 and Type in column 1, the column order both settings SELECTs in
      /// this class use.
      /// </summary>
      private object GetSettingValue(IDataRecord record)
      {
         string value = record.GetString(0);
         string type = record.GetString(1);

         return GetSettingValue(value, type);
      }

      /// <summary>
      /// Type tags other than decimal and datetime, null included, return the text unchanged and
      /// leave the conversion to TypeHelper.ConvertValue.
      /// </summary>
      private object GetSettingValue(string value, string type)
      {
         // Reverses the scaling in UpdateSetting: a stored 12500000 gives 12.5.
         if (type == "decimal")
            return Convert.ToDecimal(value) / 1000000;
         // Reads the fixed offsets of yyyy-MM-dd HH:mm:ss; a string shorter than 19 characters
         // makes Substring throw.
         if (type == "datetime")
            return new DateTime(Convert.ToInt32(value.Substring(0, 4)), Convert.ToInt32(value.Substring(5, 2)), Convert.ToInt32(value.Substring(8, 2)),
                                Convert.ToInt32(value.Substring(11, 2)), Convert.ToInt32(value.Substring(14, 2)), Convert.ToInt32(value.Substring(17, 2)));

         return value;
      }

      private void UpdateTranslatedPassword(string encryptedPassword)
      {
         string translatedPassword = BuildTranslatedPassword(encryptedPassword);
         // The UPDATE has no WHERE clause, so every _EmployeeDetails row gets this password and is
         // flagged _Dirty.
         DataContext.Database.ExecuteNonQuery(@"UPDATE _EmployeeDetails SET _Dirty = 1, Password = @password", DataContext.Database.CreateParameter("password", DbType.String, translatedPassword));
      }

      private string BuildTranslatedPassword(string encryptedPassword)
      {
         string employeeLogin = DataContext.Database.ExecuteScalar<string>(@"SELECT Login FROM _EmployeeDetails");
         // The hash input is the lower-cased login, then '#', then the MD5 of the password, so
         // login 'Ann' hashes 'ann#' plus that MD5 hex. With no login the result is an empty
         // string, and that is what gets stored.
         if (!string.IsNullOrEmpty(employeeLogin))
            return CryptEngine.GetMD5Hash(String.Format("{0}#{1}", employeeLogin.ToLower(), encryptedPassword));

         return string.Empty;
      }

      private bool VerifyTranslatedPassword(string encryptedPassword)
      {
         Tuple<string, string> employeeData = DataContext.Database.ExecuteTuple<string, string>(@"SELECT [Login], [Password] FROM _EmployeeDetails");
         // No employee data means the check fails. Otherwise the login#hash recipe from
         // BuildTranslatedPassword is rebuilt and compared ignoring case.
         if (employeeData != null)
         {
            encryptedPassword = CryptEngine.GetMD5Hash(String.Format("{0}#{1}", employeeData.Item1.ToLower(), encryptedPassword));
            return string.Compare(employeeData.Item2, encryptedPassword, StringComparison.OrdinalIgnoreCase) == 0;
         }

         return false;
      }

      /// <summary>
      /// VerifyPassword checks for this prefix to tell PBKDF2 values from plain MD5 hex.
      /// </summary>
      private const string LocalPasswordHashPrefix = "PBKDF2:";

      /// <summary>
      /// The application password kept in _ApplicationState: a salted PBKDF2 hash, written as
      /// "PBKDF2:" + salt + ":" + hash in Base64. A password stored earlier as its MD5 hex is still
      /// checked as such.
      /// </summary>
      private static string HashLocalPassword(string password, byte[] salt)
      {
         // PBKDF2 with SHA-256 over 100000 iterations yields a 32-byte hash; salt and iteration
         // count must match on verify, and the salt is carried in the stored string.
         byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);
         return LocalPasswordHashPrefix + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
      }

      #endregion
   }
}
