/*
 * Holds a management unit, with its ID, name and the depot it belongs to, read from the
 * _ManagementUnits table. GetByID loads it through the shared base loader, and Initialize fills
 * the fields by column position from GetSelectQuery. The ID and Name setters discard any value
 * given, so those two values come only from the loaded record.
 */
namespace Fenrovo.Taltedex.Business.Model.Prices
{
   using System.Data;

   using Fenrovo.CompactFramework;
   using Fenrovo.CompactFramework.BusinessObjects;

   public class ManagementUnitInfo : NamedBusinessObject<ManagementUnitInfo>
   {
      #region Class members

      public const string DepotIDProperty = "DepotID";

      private int _depotID;

      protected ManagementUnitInfo()
      {
      }

      /// <summary>
      /// The setter does nothing, so an assigned ID is discarded and the value set by Initialize is
      /// kept.
      /// </summary>
      public override int ID
      {
         get
         {
            return base.ID;
         }
         set
         {
         }
      }

      public override string Name
      {
         get
         {
            return base.Name;
         }
         set
         {
         }
      }

      public int DepotID
      {
         get
         {
            return _depotID;
         }
         protected set
         {
            if ( _depotID != value )
            {
               _depotID = value;
               OnPropertyChanged( DepotIDProperty );
            }
         }
      }

      #endregion

      public static ManagementUnitInfo GetByID(int id)
      {
         return TaltedexBusinessObject<ManagementUnitInfo>.GetByID(id,
                                                            () => new ManagementUnitInfo(),
                                                            GetSelectQuery, true);

      }

      /// <summary>
      /// Ordinals match GetSelectQuery: 0 _Dirty, 1 ID, 2 Name, 3 DepotID, all read as non-null.
      /// </summary>
      protected override void Initialize(IDataRecord record)
      {
         _dirty = record.GetBoolean( 0 );
         _id = record.GetInt32( 1 );
         _name = record.GetString( 2 );
         _depotID = record.GetInt32( 3 );
      }

      private static string GetSelectQuery()
      {
         const string selectQuery = "SELECT [_Dirty], "
                                    + "[ID], "
                                    + "[Name], "
                                    + "[DepotID] "
                                    + "FROM [_ManagementUnits]";

         return selectQuery;
      }
   }
}
