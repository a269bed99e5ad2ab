/*
 * Represents one exchange rate row from _ExchangeRates: the rate Value for a Date, bank and
 * currency. Rows are loaded through filter specifications built from the property-name constants.
 * Initialize fills the fields by column position, matching the order in GetSelectQuery. No ID
 * column is read, so a row is identified only by its Date, BankID and CurrencyID.
 */
namespace Fenrovo.Taltedex.Business.Model.Prices
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Linq;

   using Fenrovo.CompactFramework.BusinessObjects;
   using Fenrovo.CompactFramework.ComponentModel;

   public class ExchangeRateInfo : TaltedexBusinessObject<ExchangeRateInfo>
   {
      public const string DateProperty = "Date";
      public const string BankIDProperty = "BankID";
      public const string CurrencyIDProperty = "CurrencyID";
      public const string ValueProperty = "Value";

      private DateTime _date;
      private int _bankID;
      private int _currencyID;
      private decimal _value;

      protected ExchangeRateInfo()
      {
      }

      public DateTime Date
      {
         get
         {
            return _date;
         }
         protected set
         {
            if ( _date != value )
            {
               _date = value;
               OnPropertyChanged( DateProperty );
            }
         }
      }

      public int BankID
      {
         get
         {
            return _bankID;
         }
         protected set
         {
            if ( _bankID != value )
            {
               _bankID = value;
               OnPropertyChanged( BankIDProperty );
            }
         }
      }

      public int CurrencyID
      {
         get
         {
            return _currencyID;
         }
         protected set
         {
            if ( _currencyID != value )
            {
               _currencyID = value;
               OnPropertyChanged( CurrencyIDProperty );
            }
         }
      }

      public decimal Value
      {
         get
         {
            return _value;
         }
         protected set
         {
            if ( _value != value )
            {
               _value = value;
               OnPropertyChanged( ValueProperty );
            }
         }
      }


      /// <summary>
      /// Combines three equality conditions and takes the first match, so it returns null when no
      /// rate exists for that exact date, bank and currency.
      /// </summary>
      public static ExchangeRateInfo GetCurrent(DateTime date, int currencyID, int bankID)
      {
         return GetByFilter(PropertyEquals(DateProperty, date).And(PropertyEquals(BankIDProperty, bankID))
            .And(PropertyEquals(CurrencyIDProperty, currencyID)), () => new ExchangeRateInfo(), GetSelectQuery).FirstOrDefault();
      }

      /// <summary>
      /// The date is compared for equality, so a value carrying a time of day matches only rows
      /// stored with that same time.
      /// </summary>
      public static List<ExchangeRateInfo> GetByDateAndBank( DateTime date, int bankID )
      {
         return GetList(PropertyEquals(DateProperty, date).And(PropertyEquals(BankIDProperty, bankID)));
      }

      public static List<ExchangeRateInfo> GetByDateAndCurrency( DateTime date, int currencyID )
      {
         return GetList(PropertyEquals(DateProperty, date).And(PropertyEquals(CurrencyIDProperty, currencyID)));
      }

      /// <summary>
      /// Every list query shares the same factory and select query, so each returned row goes
      /// through Initialize.
      /// </summary>
      public static List<ExchangeRateInfo> GetList( IFilterSpecification<ExchangeRateInfo> filterSpecification )
      {
         return GetList(filterSpecification, () => new ExchangeRateInfo(), GetSelectQuery);
      }


      /// <summary>
      /// Ordinals follow GetSelectQuery: 0 _Dirty, 1 Date, 2 BankID, 3 CurrencyID, 4 Value. All
      /// columns are read as non-null.
      /// </summary>
      protected override void Initialize( IDataRecord record )
      {
         _dirty = record.GetBoolean( 0 );
         _date = record.GetDateTime( 1 );
         _bankID = record.GetInt32( 2 );
         _currencyID = record.GetInt32( 3 );
         _value = record.GetDecimal( 4 );
      }


      private static string GetSelectQuery()
      {
         const string selectQuery = "SELECT [_Dirty], "
         + "[Date], "
         + "[BankID], "
         + "[CurrencyID], "
         + "[Value] "
         + "FROM [_ExchangeRates]";

         return selectQuery;
      }
   }
}
