/*
 * Loads derogation reason records, one by ID or a filtered list sorted by name ascending, by
 * giving the base class a factory and a SELECT query whose column order Initialize reads by
 * position.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	public class DerogationReasonInfo : NamedBusinessObject<DerogationReasonInfo>
	{
		#region ---[Constructors]---

		protected DerogationReasonInfo()
		{ }

		#endregion

		#region ---[Public]---

		public static DerogationReasonInfo GetByID(int id)
		{
			return GetByID(id, () => new DerogationReasonInfo(), GetSelectQuery, true);
		}

		public static List<DerogationReasonInfo> GetByFilter(IFilterSpecification<DerogationReasonInfo> filterSpecification)
		{
			return GetList
			(
				filterSpecification,
				() => new DerogationReasonInfo(),
				GetSelectQuery,
				new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) }
			);
		}

		#endregion

		#region ---[Protected]---

		protected override void Initialize(IDataRecord record)
		{
			// Columns are read by ordinal, so any change to the column order in GetSelectQuery
			// must be made here too.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_name = record.GetString(2);
			// StatusMask is read as a single byte before the cast to the flags type.
			_statusMask = (StatusMaskFlags)record.GetByte(3);
		}
		#endregion

		#region ---[Private]---
		private static string GetSelectQuery()
		{
			return "SELECT [_Dirty], [ID], [Name], [StatusMask] FROM [_DerogationReasons]";
		}

		#endregion
	}
}
