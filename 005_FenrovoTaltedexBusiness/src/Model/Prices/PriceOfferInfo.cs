namespace Fenrovo.Taltedex.Business.Model.Prices
{
    using Fenrovo.CompactFramework;
    using System.Data;

    using Fenrovo.CompactFramework.BusinessObjects;

    /// <summary>
    /// Price offer keyed by product ID; rows can be read and inserted, but update and delete throw.
    /// </summary>
    public class PriceOfferInfo : TaltedexBusinessObject<PriceOfferInfo>, IDatabaseObject
   {
      #region Class members

      public const string ProductIDProperty = "ProductID";
      public const string PriceProperty = "Price";
      public const string VATProperty = "VAT";
      public const string CurrencyIDProperty = "CurrencyID";
      public const string CustomListIDProperty = "CustomListID";
      public const string IsExclusiveProperty = "IsExclusive";

      private int _productID;
      private decimal _price;
      private int _currencyID;
      private decimal _vat;
      private int _customListID;
      private bool _isExclusive;

      protected PriceOfferInfo()
      {
      }

      /// <summary>
      /// ID always equals ProductID, so a product has at most one cached offer.
      /// </summary>
      public override int ID
      {
         get
         {
            return ProductID;
         }
         set
         {
            Guard.ThrowReadOnlyProperty( "ID" );
         }
      }

      public int ProductID
      {
         get
         {
            return _productID;
         }
      }

      public decimal Price
      {
         get
         {
            return _price;
         }
      }

      public decimal VAT
      {
         get
         {
            return _vat;
         }
      }

      public int CurrencyID
      {
         get
         {
            return _currencyID;
         }
      }

      public int CustomListID
      {
         get
         {
            return _customListID;
         }
      }

      public bool IsExclusive
      {
         get
         {
            return _isExclusive;
         }
      }

      #endregion

      public static PriceOfferInfo GetByID(int id)
      {
         return GetByID(id, () => new PriceOfferInfo(), GetSelectQuery, true);
      }

      #region Overrides of TaltedexBusinessObject<PriceOfferInfo>

      protected override void Initialize(IDataRecord record)
      {
         // Sets both the base ID and the product ID from column 0 to keep them equal; columns must
         // follow GetSelectQuery's order.
         _id = _productID = record.GetInt32( 0 );
         _price = record.GetDecimal( 1 );
         _vat = record.GetDecimal( 2 );
         _currencyID = record.GetInt32( 3 );
         _customListID = record.GetInt32( 4 );
         _isExclusive = record.GetBoolean(5);
      }

      #endregion

      #region Static members

      internal static PriceOfferInfo CreateFromRecord( IDataRecord record )
      {
         var priceOfferInfo = new PriceOfferInfo();
         priceOfferInfo.Initialize( record );

         return priceOfferInfo;
      }

      internal static string GetSelectQuery()
      {
         const string selectQuery = "SELECT [_VPriceOffers].[ProductID], " +
                                    "[_VPriceOffers].[Price], " +
                                    "[_VPriceOffers].[VAT], " +
                                    "[_VPriceOffers].[CurrencyID], " +
                                    "[_VPriceOffers].[CustomListID], " +
                                    "[_VPriceOffers].[Exclusive] " +
                                    "FROM [_VPriceOffers]";

         return selectQuery;
      }
      private static string GetInsertQuery()
      {
         // Each @name must be a property name that GetParameterValue resolves; the [Exclusive]
         // column is fed from the IsExclusive property.
         const string insertQuery = "INSERT INTO [_VPriceOffers]([ProductID], [Price], [VAT], [CurrencyID], [CustomListID], [Exclusive]) " 
                                    + "VALUES (@ProductID, @Price, @VAT, @CurrencyID, @CustomListID, @IsExclusive)";
      
         return insertQuery;
      }

      #endregion

      #region Implementation of IDatabaseObject

      string IDatabaseObject.GetDeleteQuery()
      {
         throw new System.NotSupportedException();
      }

      /// <summary>
      ///   Query per l'inserimento dati
      /// </summary>
      /// <returns>
      ///   La query SQL per l'inserimento del dato.
      /// </returns>
      /// <remarks>
      /// <para>
      /// I nomi dei parametri devono essere uniformati alla seguente forma:
      /// "@" + <b>propertyName</b>.
      /// E' importante che ogni parametro presente nella query sia collegato ad una proprietà
      /// attraverso il metodo <see cref="IDatabaseObject.GetParameterValue"/>.
      /// </para>
      /// </remarks>
      string IDatabaseObject.GetInsertQuery()
      {
         return GetInsertQuery();
      }

      /// <summary>
      ///   Questo metodo ritorna il valore del parametro referenziato dalla proprietà passata.
      /// </summary>
      /// <param name="propertyName">Il nome della proprietà di cui leggere il valore.</param>
      /// <returns>
      ///   Il valore associato alla proprietà passata.
      /// </returns>
      object IDatabaseObject.GetParameterValue( string propertyName )
      {
         switch ( propertyName )
         {
            case ProductIDProperty:
            {
               return ProductID;
            }
            case PriceProperty:
            {
               return Price;
            }
            case VATProperty:
            {
               return VAT;
            }
            case CurrencyIDProperty:
            {
               return CurrencyID;
            }
            case CustomListIDProperty:
            {
               return CustomListID;
            }
            case IsExclusiveProperty:
            {
               return IsExclusive;
            }
            default:
            {
               // Any other name falls back to the base property lookup.
               return GetPropertyValue( propertyName );
            }
         }
      }

      /// <summary>
      ///   Query per il recupero dei dati
      /// </summary>
      /// <returns>
      ///   La query SQL per il recupero dei dati.
      /// </returns>
      string IDatabaseObject.GetSelectQuery()
      {
         return GetSelectQuery();
      }

      string IDatabaseObject.GetUpdateQuery()
      {
         throw new System.NotSupportedException();
      }

      /// <summary>
      ///   Lista delle proprietà aggiornabili.
      /// </summary>
      /// <returns>
      ///   L'elenco dei nomi delle proprietà aggiornabili, da utilizzare ai fini della comparazione in fase di sincronizzazione.
      /// </returns>
      string[] IDatabaseObject.GetUpdateableProperties()
      {
         const string updateableProperties = ProductIDProperty + "," + PriceProperty + "," +
                                             VATProperty + "," + CurrencyIDProperty + "," + CustomListIDProperty + "," + IsExclusiveProperty;

         // Splits the joined constant back into the six property names used for comparison during
         // synchronization.
         return updateableProperties.Split( new[] { ',' } );
      }
      #endregion
   }
}
