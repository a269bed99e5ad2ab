/*
 * Holds the request-type filter selection bound to the requests list. It raises a change when the
 * type changes and produces a key for the current filter state.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	/// <summary>
	/// Model for the filter properties.
	/// </summary>
	internal class RequestsFilterData : FilterDataObject<RequestsFilterData>
	{
		public const string TypeIDProperty = "TypeID";

		/// <summary>
		/// -1 means all types. It is both the starting value and the value restored by
		/// OnResetFilters.
		/// </summary>
		private int _typeID = -1;
			
		public override int GetFilterKey()
		{
			int hashcode = 0;
			// The key stays 0 while TypeID is -1, so "All" yields the same key as an empty filter.
			// Any other type is mixed into the hash.
			if (TypeID != -1)
			{
				hashcode = HashHelper.GetHashCode(hashcode, TypeID);
			}
			return hashcode;
		}

		protected override void OnResetFilters()
		{
			TypeID = -1;
		}

		public int TypeID
		{
			get { return _typeID; }
			set
			{
				// Setting the same value raises no property change.
				if( _typeID != value)
				{
					_typeID = value;
					OnPropertyChanged(TypeIDProperty);
				}
			}
		}
	}
}
