/*
 * Maps rows of the _SyncTable table to an editable object with Name, MainValue and Number, each
 * raising a change notification only when its value changes. The explicit IDatabaseObject members
 * give the persistence layer the SQL text and a property-name-to-value lookup. Save passes the
 * object to DataContext.Database.SaveBusinessObject and then re-reads it by the returned ID.
 * CreateNew yields a new, dirty object with int.MinValue as its ID. Two static helpers read and
 * upsert rows in _VisitSyncTableLinks, keyed by visit ID and sync table ID, independent of any
 * instance.
 */
using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;
using System.Data.Common;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model
{
   public class TestTable : TaltedexBusinessObject<TestTable>, IDatabaseObject
   {
      private string _name;
      private decimal _mainValue;
      private int _number;

      #region Public Properties
      public const string NameProperty = "Name";
      public const Int32 NameMaxLength = 100;
      public string Name
      {
         get { return _name; }
         // The new value is kept even when it is too long; the length only sets or clears the Name
         // property error. A 101-character name is stored and reports an error naming the limit of
         // 100, while null or empty clears the error.
         set
         {
            if (_name != value)
            {
               _name = value;
               if (!string.IsNullOrEmpty(_name) && _name.Length > NameMaxLength)
               {
                  SetPropertyError(NameProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(NameProperty), NameMaxLength));
               }
               else
               {
                  SetPropertyError(NameProperty, string.Empty);
               }

               OnPropertyChanged(NameProperty);
            }
         }
      }

      /// <summary>
      /// Returns the link row's Verified, VisitValue and Info as a three-item tuple in that column
      /// order.
      /// </summary>
      public static Tuple<bool, decimal?, string> GetVisitInfo(int visitID, int syncTableID)
      {
         return DataContext.Database.ExecuteTuple<bool, decimal?, string>("SELECT Verified, VisitValue, [Info] FROM _VisitSyncTableLinks WHERE VisitID = @VisitID AND SyncTableID = @SyncTableID ",
                                                                          DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID),
                                                                          DataContext.Database.CreateParameter("SyncTableID", DbType.Int32, syncTableID));
      }

      /// <summary>
      /// Tries the update first and inserts only when the update touched no rows, so calling it
      /// twice for the same visit and sync table leaves one row. Both paths mark the row dirty and
      /// stamp LinkDate with the local DateTime.Now.
      /// </summary>
      public static void UpdateVisitLinks(int visitID, int syncTableID, bool verified, decimal? visitValue, string info)
      {
         string insertQuery = "INSERT INTO  _VisitSyncTableLinks ( _Dirty, VisitID, SyncTableID, LinkDate, Verified, VisitValue, [Info]) " +
                              " VALUES(@Dirty, @VisitID, @SyncTableID, @LinkDate, @Verified, @VisitValue, @Info)";

         string updateQuery = "UPDATE _VisitSyncTableLinks SET _Dirty = @Dirty, LinkDate = @LinkDate, Verified = @Verified, VisitValue = @VisitValue, [Info] = @Info " +
                              " WHERE VisitID = @VisitID AND SyncTableID = @SyncTableID ";

         if (DataContext.Database.ExecuteNonQuery(updateQuery,
                                                  DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                                                  DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID),
                                                  DataContext.Database.CreateParameter("SyncTableID", DbType.Int32, syncTableID),
                                                  DataContext.Database.CreateParameter("LinkDate", DbType.DateTime, DateTime.Now),
                                                  DataContext.Database.CreateParameter("Verified", DbType.Boolean, verified),
                                                  DataContext.Database.CreateParameter("VisitValue", DbType.Decimal, visitValue),
                                                  DataContext.Database.CreateParameter("Info", DbType.String, info)) == 0)
         {

            DataContext.Database.ExecuteNonQuery(insertQuery,
                                                 DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                                                 DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID),
                                                 DataContext.Database.CreateParameter("SyncTableID", DbType.Int32, syncTableID),
                                                 DataContext.Database.CreateParameter("LinkDate", DbType.DateTime, DateTime.Now),
                                                 DataContext.Database.CreateParameter("Verified", DbType.Boolean, verified),
                                                 DataContext.Database.CreateParameter("VisitValue", DbType.Decimal, visitValue),
                                                 DataContext.Database.CreateParameter("Info", DbType.String, info));
         }
      }

      public const string NumberProperty = "Number";
      public int Number
      {
         get { return _number; }
         set
         {
            if (_number != value)
            {
               _number = value;
               OnPropertyChanged(NumberProperty);
            }
         }
      }

      public const string MainValueProperty = "MainValue";
      public decimal MainValue
      {
         get { return _mainValue; }
         set
         {
            if (_mainValue != value)
            {
               _mainValue = value;
               OnPropertyChanged(MainValueProperty);
            }
         }
      }

      string IDatabaseObject.GetDeleteQuery()
      {
         return GetDeleteQuery();
      }

      string IDatabaseObject.GetInsertQuery()
      {
         return GetInsertQuery();
      }

      object IDatabaseObject.GetParameterValue(string propertyName)
      {
         // Supplies values for the names returned by GetUpdateableProperties. An unrecognised name
         // yields an empty string, not null.
         switch (propertyName)
         {
            case DirtyProperty:
               return Dirty;
            case "ID":
               return ID;
            case NameProperty:
               return Name;
            case MainValueProperty:
               return MainValue;
            case NumberProperty:
               return Number;
            default:
               return string.Empty;
         }
      }

      string IDatabaseObject.GetSelectQuery()
      {
         return GetSelectQuery();
      }

      string[] IDatabaseObject.GetUpdateableProperties()
      {
         // Each name here has a case in GetParameterValue and a parameter of the same name in the
         // insert and update queries, so keep all three in step when adding a column.
         string[] result = { DirtyProperty, "ID", NameProperty, MainValueProperty, NumberProperty };
         return result;
      }

      string IDatabaseObject.GetUpdateQuery()
      {
         return GetUpdateQuery();
      }
      #endregion

      #region Database Access Methods
      internal static string GetDeleteQuery()
      {
         return "DELETE FROM [_SyncTable] WHERE [ID] = @ID";
      }

      internal static string GetSelectQuery()
      {
         return "SELECT [_Dirty], ID, Name, [MainValue], [Number] FROM _SyncTable";
      }

      internal static string GetUpdateQuery()
      {
         return "UPDATE [_SyncTable] SET [_Dirty] = @Dirty, [Name] = @Name, [MainValue] = @MainValue, [Number] = @Number WHERE [ID] = @ID";
      }

      internal static string GetInsertQuery()
      {
         return "INSERT INTO [_SyncTable] ( [_Dirty], [ID], [Name], [MainValue], [Number]) VALUES (@Dirty, @ID, @Name, @MainValue, @Number)";
      }

      public static TestTable CreateNew()
      {
         TestTable instance = new TestTable();
         instance.OriginalState = ObjectState.New;
         instance.Dirty = true;
         // No ID until it is saved (the presenter writes no visit link for a row that has none).
         instance._id = int.MinValue;

         return instance;
      }

      public static TestTable GetByID( int id)
      {
         return GetByID(id, () => new TestTable(), GetSelectQuery, false);
      }

      public static BindingList<TestTable> GetByFilter(IFilterSpecification<TestTable> filterSpecification)
      {
         return GetByFilter(filterSpecification, () => new TestTable(), GetSelectQuery);
      }

      public static BindingList<TestTable> GetAll()
      {
         return GetByFilter(null);
      }

      /// <summary>
      /// Returns the argument untouched, with no database call, when its State is None. Otherwise
      /// SaveBusinessObject receives DbCounter.Current.GetNextValue as a delegate and returns an ID
      /// or null. When it returns an ID, the object is read back through GetByID, so callers should
      /// keep the returned instance rather than the one they passed in.
      /// </summary>
      public static TestTable Save(TestTable instance)
      {
         if (instance.State == ObjectState.None)
            return instance;

         int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
         return id == null ? null : GetByID(id.Value);
      }
      #endregion

      protected override void Initialize(IDataRecord record)
      {
         _dirty = record.GetBoolean(0);
         _id = record.GetInt32(1);

         _name = record.GetString(2);
         // MainValue is the only column tested for NULL and reads as 0 when NULL. Name and Number
         // are read as non-null, by ordinal in the order of GetSelectQuery's column list.
         _mainValue = record.IsDBNull(3) ? 0 : record.GetDecimal(3);
         _number = record.GetInt32(4);
      }
   }
}
