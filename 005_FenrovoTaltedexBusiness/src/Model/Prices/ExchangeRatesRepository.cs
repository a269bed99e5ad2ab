/*
 * Gives exchange rates for one bank and converts prices in other currencies into the default
 * currency. A rate is picked in one of two modes. LastAvailable asks the price manager for each
 * currency's latest rate and keeps the result per currency. ByProvidedDate loads all of the bank's
 * rates for the repository's date at once and searches that list. GetExchangeRate and ConvertPrice
 * build on GetExchangeRateValue, and the default currency always converts at a rate of 1.
 */
namespace Fenrovo.Taltedex.Business.Model.Prices
{
   using System;
   using System.Collections.Generic;

   using Fenrovo.Taltedex.Business.Common;
   using Fenrovo.Taltedex.Business.Interfaces;

   using MathHelper = Fenrovo.CompactFramework.Utils.MathHelper;

   public class ExchangeRatesRepository : IDisposable
   {
      public enum ExchangeRatePickMode
      {
         LastAvailable = 1,
         ByProvidedDate = 2
      }

      private readonly IPriceManager _priceManager;
      private readonly int _bankID;
      private readonly DateTime _date;
      /// <summary>
      /// Per-currency cache for LastAvailable, created on first use; it also stores null results.
      /// </summary>
      private Dictionary<int, decimal?> _lastExchangeRates;
      /// <summary>
      /// All rates for _date and _bankID, loaded on the first ByProvidedDate request and not
      /// reloaded.
      /// </summary>
      private List<ExchangeRateInfo> _exchangeRates;

      public ExchangeRatesRepository( IPriceManager priceManager, int bankID )
         : this( priceManager, bankID, null )
      {
      }

      public ExchangeRatesRepository( IPriceManager priceManager, int bankID, DateTime? date )
      {
         _priceManager = priceManager;
         _bankID = bankID;
         // The time of day is dropped so that the date filter matches whole days; when no date is
         // given, today's date is used.
         _date = date.GetValueOrDefault( DateTime.Today ).Date;

         DefaultPickMode = ExchangeRatePickMode.LastAvailable;
      }

      public ExchangeRatePickMode DefaultPickMode
      {
         get;
         set;
      }

      public decimal? GetExchangeRateValue(int currencyID)
      {
         return GetExchangeRateValue(currencyID, DefaultPickMode);
      }

      public decimal? GetExchangeRateValue(int currencyID, ExchangeRatePickMode pickMode)
      {
         switch (pickMode)
         {
            case ExchangeRatePickMode.LastAvailable:
            {
               if (_lastExchangeRates == null)
               {
                  _lastExchangeRates = new Dictionary<int, decimal?>();
               }

               // Because a null result is stored too, a currency without a rate is asked for only
               // once.
               if (!_lastExchangeRates.ContainsKey(currencyID))
               {
                  _lastExchangeRates.Add(currencyID, _priceManager.GetLastExchangeRateValue(currencyID, _bankID));
               }

               return _lastExchangeRates[currencyID];
            }
            case ExchangeRatePickMode.ByProvidedDate:
            {
               if (_exchangeRates == null)
               {
                  _exchangeRates = ExchangeRateInfo.GetList(ExchangeRateInfo.PropertyEquals(ExchangeRateInfo.DateProperty, _date)
                        .And(ExchangeRateInfo.PropertyEquals(ExchangeRateInfo.BankIDProperty, _bankID)));
               }

               // Returns null when the loaded list has no row for the currency.
               return _exchangeRates.Find(rate => rate.CurrencyID == currencyID)?.Value;
            }
         }

         // Reached only for enum values that match neither case.
         return default(decimal?);
      }

      public decimal GetExchangeRate(int currencyID)
      {
         return GetExchangeRate(currencyID, DefaultPickMode);
      }

      /// <summary>
      /// The default currency returns 1 without any lookup. A missing rate becomes 0 through
      /// GetValueOrDefault and is then rounded to the ExchangeRatePrecision setting.
      /// </summary>
      public decimal GetExchangeRate(int currencyID, ExchangeRatePickMode pickMode)
      {
         if (currencyID == ApplicationContext.Current.DefaultCurrency.ID)
         {
            return Decimal.One;
         }

         var exchangeRate = GetExchangeRateValue(currencyID, pickMode).GetValueOrDefault();
         var exchangeRatePrecision = ApplicationContext.Current.GetSetting<byte>("ExchangeRatePrecision", false);

         return MathHelper.Round(exchangeRate, exchangeRatePrecision);
      }

      public decimal ConvertPrice(decimal currencyPrice, int currencyID)
      {
         return ConvertPrice(currencyPrice, currencyID, DefaultPickMode);
      }

      /// <summary>
      /// A zero price or a price already in the default currency is returned unchanged without a
      /// lookup. Otherwise, for example, 10 at rate 1.5 gives 15, rounded to the default currency's
      /// precision. A missing rate gives 0, so callers can use HasValidExchangeRate to tell the two
      /// apart.
      /// </summary>
      public decimal ConvertPrice(decimal currencyPrice, int currencyID, ExchangeRatePickMode pickMode)
      {
         if ( currencyID == ApplicationContext.Current.DefaultCurrency.ID || currencyPrice == Decimal.Zero )
         {
            return currencyPrice;
         }

         return MathHelper.Round( currencyPrice*GetExchangeRate( currencyID, pickMode ), ApplicationContext.Current.DefaultCurrency.Precision );
      }

      public bool HasValidExchangeRate(int currencyID)
      {
         return HasValidExchangeRate(currencyID, DefaultPickMode);
      }

      public bool HasValidExchangeRate(int currencyID, ExchangeRatePickMode pickMode)
      {
         return currencyID == ApplicationContext.Current.DefaultCurrency.ID
         || GetExchangeRateValue(currencyID, pickMode).HasValue;
      }


      /// <summary>
      /// Only the LastAvailable cache is emptied; the date-based list is left as is.
      /// </summary>
      public void Dispose()
      {
         _lastExchangeRates?.Clear();
      }
   }
}
