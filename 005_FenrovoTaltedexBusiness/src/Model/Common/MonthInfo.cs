/*
 * Month records are read from the _Months table, each with an optional quarter number, and on load
 * the name is replaced by the localized month name. The QuarterID setter raises change
 * notifications only when the value differs and the changing hook allows the change.
 * GetQuarterYear loads every month of the same quarter and, when their IDs are not consecutive,
 * shifts the year for a quarter that wraps past year end.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Common

{
	/// <summary>
	/// Class MonthInfo
	/// </summary>
	public class MonthInfo : NamedBusinessObject<MonthInfo>
	{
		#region --- Fields ----

		private byte? _quarterID;

		#endregion

		#region --- Constants ----

		public const string QuarterIDProperty = "QuarterID";

		#endregion

		#region --- Constructors ----
		/// <summary>
		/// Initializes a new instance of <see cref="MonthInfo"/> class.
		/// </summary>
		protected MonthInfo()
		{
		}
		#endregion

		#region --- Properties ----
		public byte? QuarterID
		{
			get
			{
				return _quarterID;
			}
			set
			{
				int? oldValue, newValue;
				// Both values are widened to int? so that null and numbers compare by value, and
				// an unchanged value returns without any notification.
				oldValue = _quarterID == null ? (int?)null : (int)_quarterID;
				newValue = value == null ? (int?)null : (int)value;

				// OnPropertyChanging receives value by ref, so it can alter what is stored below.
				if (oldValue != newValue && OnPropertyChanging(QuarterIDProperty, ref value))
				{
					_quarterID = value;
					OnPropertyChanged(QuarterIDProperty);
				}
			}
		}

		public int? GetQuarterYear(int year)
		{
			if (QuarterID == null)
				return null;

			int result = year;

			var months = GetList(PropertyEquals(QuarterIDProperty, QuarterID.Value));
			var minIndex = months.Min(p => p.ID);
			var maxIndex = months.Max(p => p.ID);

			// Months 1, 2 and 3 give min 1 and max 3, so the year is kept. A quarter 1 made of
			// months 11, 12 and 1 gives min 1 and max 12, so for month 11 the result becomes year
			// + 1.
			if (minIndex + 2 != maxIndex)
			{
				if (QuarterID.Value == 1 && ID > 6)
					result++;

				if (QuarterID.Value == 4 && ID < 6)
					result--;
			}

			return result;
		}

		#endregion

		#region --- Static Methods ---


		public static MonthInfo GetByID(int id)
		{
			return GetByID(id, () => new MonthInfo(), () => GetSelectQuery(), true);
		}

		/// <summary>
		/// Retrieves data for all months.
		/// </summary>
		/// <returns></returns>
		public static System.ComponentModel.BindingList<MonthInfo> GetAll()
		{
			return GetByFilter(null, () => new MonthInfo(), () => GetSelectQuery());
		}

		public static List<MonthInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<MonthInfo> filterSpecification)
		{
			return GetList(filterSpecification, () => new MonthInfo(), () => GetSelectQuery());
		}

		private static string GetSelectQuery()
		{
			return "SELECT [ID], [Name], [QuarterID] FROM [_Months]";
		}
		#endregion

		#region --- Overriden Methods ---
		/// <summary>
		/// Initializes this instance using provided data reader.
		/// </summary>
		/// <param name="record">The data record instance</param>
		protected override void Initialize(IDataRecord record)
		{
			_id = record.GetByte(0);

			// localized
			_name = Fenrovo.Taltedex.Business.Common.DateTimeUtils.GetMonthName((MonthOfYear)_id);

			_quarterID = record.IsDBNull(2) ? (byte?)null : record.GetByte(2);
		}
		#endregion
	}
}
