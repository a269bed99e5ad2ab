/*
 * Groups the ReportInfo entries of one report category. Its ID and name come from the category
 * enum and cannot be changed. Callers look up one report by type, or get name and display-text
 * pairs for all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    public class ReportCategoryInfo : NamedBusinessObject<ReportCategoryInfo>
    {
        private readonly List<ReportInfo> _reportInfos;
        private readonly ReportCategory _category;

        public ReportCategoryInfo(ReportCategory reportCategory, List<ReportInfo> reportInfos, string name = null)
        {
            _id = Convert.ToInt32(reportCategory);
            _category = reportCategory;
            // Without an explicit name, the text comes from the resource key "ReportCategory_"
            // followed by the enum member's name, as string.Format renders an enum.
            _name = name ?? Business.Properties.Resources.ResourceManager.GetString(string.Format(@"ReportCategory_{0}", reportCategory));
            _reportInfos = reportInfos;
        }

        #region Properties

        public override int ID
        {
            get { return base.ID; }
            set { Guard.ThrowReadOnlyProperty("ID"); }
        }

        public override string Name
        {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }
        public ReportCategory Category
        {
            get { return _category; }
        }
        #endregion

        public ReportInfo GetReportInfo(ReportType type)
        {
            // Returns the first entry of that type, or null if none matches.
            return _reportInfos.FirstOrDefault(x => x.Type == type);
        }

        public List<Tuple<string, string>> GetReportsDisplayInfos()
        {
            return _reportInfos.Select(reportInfo => new Tuple<string, string>(reportInfo.Name, reportInfo.DisplayValue)).ToList();
        }
    }
}
