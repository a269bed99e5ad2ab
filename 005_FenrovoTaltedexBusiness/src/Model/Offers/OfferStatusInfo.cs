/*
 * Loads offer statuses from _OfferStatuses as read-only named objects whose ID and Name setters
 * ignore assignments. GetList follows the same filter-to-WHERE pattern as the feedback options,
 * and GetAllPossibleOnFeedback narrows the list to a fixed set of status IDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Offers
{
    public class OfferStatusInfo : NamedBusinessObject<OfferStatusInfo>
    {
        protected OfferStatusInfo()
        {
        }

        #region Overrides of a BusinessObject<int>

        public override int ID
        {
            get { return base.ID; }
            // The empty setter keeps the ID read by Initialize unchanged.
            set { }
        }

        public override string Name
        {
            get { return base.Name; }
            set { }
        }
        #endregion

        #region Static methods

        public static OfferStatusInfo GetByID(int id)
        {
            return GetByID(id, () => new OfferStatusInfo(), GetSelectQuery, true);
        }

        public static List<OfferStatusInfo> GetAllPossibleOnFeedback()
        {
            // Restricts the result to statuses with ID 5, 13 or 20; any other status in the table
            // is left out of this list.
            return GetList(PropertyIn("ID", new List<int> {5, 13, 20}));
        }

        public static List<OfferStatusInfo> GetList(IFilterSpecification<OfferStatusInfo> filterSpecification)
        {
            List<OfferStatusInfo> result = new List<OfferStatusInfo>();
            StringBuilder query = new StringBuilder(GetSelectQuery());
            IList<DbParameter> parameters = new List<DbParameter>();
            string filterString = DataContext.Database.TranslateFilterSpecification(filterSpecification, ref parameters);
            if (!String.IsNullOrEmpty(filterString))
                query.AppendFormat(" WHERE {0}", filterString);
            // Each row read becomes a new instance, and an empty result yields an empty list
            // rather than null.
            using (var record = DataContext.Database.ExecuteReader(query.ToString(), parameters.ToArray()))
            {
                while (record.Read())
                {
                    var instance = new OfferStatusInfo();
                    instance.Initialize(record);
                    result.Add(instance);
                }
            }
            return result;
        }

        public static List<OfferStatusInfo> GetAll()
        {
            return GetList(null);
        }
        #endregion

        protected override void Initialize(IDataRecord record)
        {
            // The ID column is read with GetByte and widened to int; Name is read without a NULL
            // check, so that column is expected to hold a value.
            _id = record.GetByte(0);
            _name = record.GetString(1);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name] FROM [_OfferStatuses]";
        }
    }
}
