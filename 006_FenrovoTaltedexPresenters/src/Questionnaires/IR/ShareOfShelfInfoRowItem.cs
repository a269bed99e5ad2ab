using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    /// <summary>
    /// UI Entity: Represents the ui markup of <see cref="ShareOfShelfInfo"/> Instances
    /// </summary>
	public class ShareOfShelfInfoRowItem : RowItem<ShareOfShelfInfoRowItem, ShareOfShelfInfo>
	{
		#region Properties
        /// <summary>
        /// Name of the value attribute item. It is filled only by the constructor that takes
        /// attribute infos.
        /// </summary>
        public string ValueItemName { get; internal set; }

        public string ReportItemName { get; internal set; }

        public string ValueFormatted
        {
            get
            {
                // Returns an empty string for a missing value, so the row shows blank instead of a
                // zero percentage.
                if (!BusinessObject.Value.HasValue) return string.Empty;

                return Utilities.FormatPercentValue(BusinessObject.Value.Value, 2, true);
            }
        }
		#endregion

		#region Constructors
		/// <summary>
		///     Creates new empty Instance
		/// </summary>
		public ShareOfShelfInfoRowItem()
			: base()
		{ }

		/// <summary>
		///     Creates new Instance associated with the given <paramref name="item"/>
		/// </summary>
		/// <param name="item">ShareOfShelfInfo object</param>
		public ShareOfShelfInfoRowItem(ShareOfShelfInfo item)
			: base(item)
		{ }

        /// <summary>
        ///     Creates new Instance associated with the given <paramref name="item"/>
        /// </summary>
        /// <param name="item">ShareOfShelfInfo object</param>
        public ShareOfShelfInfoRowItem(CustomAttributeInfo valueAttributeInfo,
                                       CustomAttributeInfo reportAttributeInfo,
                                       ShareOfShelfInfo item)
			: base(item)
		{
            // Null names mean that the attribute has no item with that id.
            this.ValueItemName = valueAttributeInfo.GetItem(BusinessObject.ItemValueId)?.Name;
            this.ReportItemName = reportAttributeInfo.GetItem(BusinessObject.ItemReportId)?.Name;
        }
        #endregion
    }
}
