/*
 * Holds the three integer selections (date item, bank, currency) that filter an exchange-rate
 * list. Each setter raises a property-change notification named by its matching constant, but only
 * when the value actually changes. The presenter also uses these constants as binding keys for its
 * header combo boxes, so renaming a property means keeping its constant in step.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public class ExchangeRatesFilterData : FilterDataObject<ExchangeRatesFilterData>
    {
        private Int32 _dateItemID;
        private Int32 _bankID;
        private Int32 _currencyID;

        public const string DateItemIDProperty = "DateItemID";
        public const string BankIDProperty = "BankID";
        public const string CurrencyIDProperty = "CurrencyID";


        public Int32 DateItemID
        {
            get { return _dateItemID; }
            set
            {
                // Assigning the current value again is ignored, so re-selecting the same item
                // raises no notification.
                if (_dateItemID != value)
                {
                    _dateItemID = value;
                    OnPropertyChanged(DateItemIDProperty);
                }
            }
        }

        public Int32 BankID
        {
            get { return _bankID; }
            set
            {
                if (_bankID != value)
                {
                    _bankID = value;
                    OnPropertyChanged(BankIDProperty);
                }
            }
        }


        public Int32 CurrencyID
        {
            get { return _currencyID; }
            set
            {
                if (_currencyID != value)
                {
                    _currencyID = value;
                    OnPropertyChanged(CurrencyIDProperty);
                }
            }
        }

        /// <summary>
        /// Always returns 0, whatever the current selections are.
        /// </summary>
        public override Int32 GetFilterKey()
        {
            return 0;
        }

        protected override void OnResetFilters()
        {

        }
    }
}
