using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Prices
{
	/// <summary>
	/// Represents an immutable exchange rate information item in a view.
	/// </summary>
	public class ExchangeRateInfoRowItem : RowItem<ExchangeRateInfoRowItem, ExchangeRateInfo>
	{
		#region Constructor

		/// <summary>
		/// Initializes an instance of this type.
		/// </summary>
		/// <param name="exchangeRate">The exchange rate information.</param>
		public ExchangeRateInfoRowItem(ExchangeRateInfo exchangeRate)
			: base(exchangeRate)
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the currency name.
		/// </summary>
		public string DisplayName { get; internal set; }

		/// <summary>
		/// Gets the description of the exchange rate.
		/// </summary>
		public string Description { get; internal set; }

		/// <summary>
		/// Gets the formatted value of the exchange rate.
		/// </summary>
		public string FormattedValue
		{
			get
			{
				// Regional settings abstraction needs to be done on platform
				// level. Take care if exchange rate should be displayed on another
				// platform. 
				return Utilities.FormatCurrencyValue(BusinessObject.Value,
					ApplicationContext.Current.GetSetting<byte>("ExchangeRatePrecision", false));
			}
		}

		#endregion
	}
}
