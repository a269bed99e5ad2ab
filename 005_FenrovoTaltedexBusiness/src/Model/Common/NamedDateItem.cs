using System;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Common
{
	/// <summary>
	/// Class NamedDateItem
	/// </summary>
	public class NamedDateItem : NamedItem
	{
		#region --- Construction ---
		/// <summary>
		/// Initializes a new instance of <see cref="NamedDateItem"/> class.
		/// </summary>
		/// <param name="date">The date of this item.</param>
		public NamedDateItem(DateTime date)
			: base(date.DayOfYear, Utilities.FormatShortDate(date, false, false))
		{
			// the expression date.ToOADate() could be used for ID, because it is always 
			// unique, but it is a bit longer number (double) than date.DayOfYear integer.
			// The only issue with DayOfYear integer is that it repeats every year, but
			// it does not matter because we never show date of 2 following years together
			// in current application.
			Date = date;
		}
		#endregion

		#region --- Properties ---
		/// <summary>
		/// Gets the date of this item.
		/// </summary>
		public DateTime Date { get; }
		#endregion
	}
}
