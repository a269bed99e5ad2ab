using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    /// <summary>
    /// UI Entity: Represents the ui markup of <see cref="OutOfStockInfo"/> Instances
    /// </summary>
	public class OutOfStockInfoRowItem : RowItem<OutOfStockInfoRowItem, OutOfStockInfo>
	{
		#region Properties
        public string ValueItemName { get; internal set; }

        /// <summary>
        /// Name of the filter attribute item. It is set only by the attribute-aware constructor and
        /// is null otherwise.
        /// </summary>
        public string FilterItemName { get; internal set; }

        /// <summary>
        /// Returns empty when no value exists. Otherwise the value is shown as a percentage with
        /// two decimals.
        /// </summary>
        public string ValueFormatted
        {
            get
            {
                if (!BusinessObject.Value.HasValue) return string.Empty;

                return Utilities.FormatPercentValue(BusinessObject.Value.Value, 2, true);
            }
        }
		#endregion

		#region Constructors
		/// <summary>
		///     Creates new empty Instance
		/// </summary>
		public OutOfStockInfoRowItem()
			: base()
		{ }

		/// <summary>
		///     Creates new Instance associated with the given <paramref name="item"/>
		/// </summary>
		/// <param name="item">OutOfStockInfo object</param>
		public OutOfStockInfoRowItem(OutOfStockInfo item)
			: base(item)
		{ }

        /// <summary>
        ///     Creates new Instance associated with the given <paramref name="item"/>
        /// </summary>
        /// <param name="item">OutOfStockInfo object</param>
        public OutOfStockInfoRowItem(CustomAttributeInfo valueAttributeInfo,
                                     CustomAttributeInfo filterAttributeInfo,
                                     OutOfStockInfo item)
			: base(item)
		{
            // The names stay null when the attribute has no item for the id. A null attribute info
            // argument throws here, because only the GetItem result is null-checked.
            this.ValueItemName = valueAttributeInfo.GetItem(BusinessObject.ItemValueId)?.Name;
            this.FilterItemName = filterAttributeInfo.GetItem(BusinessObject.ItemFilterId)?.Name;
        }
        #endregion
    }
}
