/*
 * Wraps a report category for list display. It exposes the category name and a list of caption and
 * value pairs, which is fetched from the business object once, at construction.
 * ProvideDisplayProperties returns the indexes "0", "1", and so on as property names, matching the
 * integer indexes that GetValueCaption and GetFormattedValue accept.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public class ReportCategoryInfoRowItem : RowItem<ReportCategoryInfoRowItem, ReportCategoryInfo>
    {
        public const string NameProperty = nameof(Name);

        /// <summary>
        /// This stays null when the parameterless constructor is used.
        /// </summary>
        private readonly List<Tuple<string, string>> _reportsDisplayInfos;

        public ReportCategoryInfoRowItem() { }

        public ReportCategoryInfoRowItem(ReportCategoryInfo reportCategoryInfo)
            : base(reportCategoryInfo)
        {
            _reportsDisplayInfos = BusinessObject.GetReportsDisplayInfos();
        }

        public string Name => BusinessObject.Name;

        /// <summary>
        /// An index at or past Count returns null. The method needs the list, so it must not be
        /// called on an item built with the parameterless constructor.
        /// </summary>
        public string GetValueCaption(int index)
        {
            return index < _reportsDisplayInfos.Count ? _reportsDisplayInfos[index].Item1 : null;
        }

        public string GetFormattedValue(int index)
        {
            return index < _reportsDisplayInfos.Count ? _reportsDisplayInfos[index].Item2 : null;
        }

        public IList<string> ProvideDisplayProperties()
        {
            // Returns null for both a missing list and an empty one.
            if (!(_reportsDisplayInfos?.Count > 0))
                return null;

            var displayProperties = new string[_reportsDisplayInfos.Count];

            for (var i = 0; i < _reportsDisplayInfos.Count; i++)
                displayProperties[i] = i.ToString();

            return displayProperties;
        }
    }
}
