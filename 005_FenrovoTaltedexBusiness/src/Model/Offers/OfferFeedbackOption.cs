/*
 * Loads the offer feedback options from _OfferFeedbackOptions as read-only named objects: the ID
 * and Name overrides ignore assignments, and values arrive only through Initialize. GetList starts
 * from the SELECT query, appends a WHERE clause when the filter translates to a non-empty string,
 * and creates one instance per row read.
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
    public class OfferFeedbackOption : NamedBusinessObject<OfferFeedbackOption>
    {
        #region Fields

        private OfferFeedbackProperties _feedbackProperties;

        #endregion

        protected OfferFeedbackOption()
        {
        }

        #region Overrides of a BusinessObject<int>

        public override int ID
        {
            get { return base.ID; }
            // The empty setter discards any assignment, so the ID loaded by Initialize stays
            // fixed.
            set {}
        }

        public override string Name
        {
            get { return base.Name; }
            set {}
        }

        #endregion

        public OfferFeedbackProperties PropertiesMask
        {
            get { return _feedbackProperties; }
        }

        #region Static methods

        public static OfferFeedbackOption GetByID(int id)
        {
            return GetByID(id, () => new OfferFeedbackOption(), GetSelectQuery, true);
        }

        public static List<OfferFeedbackOption> GetList(IFilterSpecification<OfferFeedbackOption> filterSpecification)
        {
            List<OfferFeedbackOption> result = new List<OfferFeedbackOption>();
            StringBuilder query = new StringBuilder(GetSelectQuery());
            IList<DbParameter> parameters = new List<DbParameter>();
            // Translation may add parameters to the list, and they are passed along with the
            // query.
            string filterString = DataContext.Database.TranslateFilterSpecification(filterSpecification, ref parameters);
            if (!String.IsNullOrEmpty(filterString))
                query.AppendFormat(" WHERE {0}", filterString);
            using (var record = DataContext.Database.ExecuteReader(query.ToString(), parameters.ToArray()))
            {
                while (record.Read())
                {
                    var instance = new OfferFeedbackOption();
                    instance.Initialize(record);
                    result.Add(instance);
                }
            }
            // A query with no matching rows yields an empty list, not null.
            return result;
        }

        public static List<OfferFeedbackOption> GetAll()
        {
            // Passes a null filter; a WHERE clause is added only if its translation yields text.
            return GetList(null);
        }
        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            // PropertiesMask and StatusMask are read as 16-bit integers and cast to their flag
            // enums; the column order matches GetSelectQuery.
            _feedbackProperties = (OfferFeedbackProperties)record.GetInt16(2);
            _statusMask = (StatusMaskFlags)record.GetInt16(3);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [PropertiesMask], [StatusMask] FROM [_OfferFeedbackOptions]";
        }
    }
}
