/*
 * Loads survey categories from _SurveyCategories as named objects, reading the dirty flag, ID and
 * name by column position into the base class's fields.
 */
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;
using TaltedexSR = Fenrovo.Taltedex.Business.Properties.Resources;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    public class SurveyCategoryInfo : NamedBusinessObject<SurveyCategoryInfo>
    {
        #region Constructors
        protected SurveyCategoryInfo()
        {

        }
        #endregion

        #region Methods

        /// <summary>
        /// Passes a null filter specification, which reaches the base-class GetByFilter unchanged.
        /// </summary>
        public static BindingList<SurveyCategoryInfo> GetAll()
        {
            return GetByFilter(null);
        }

        public static BindingList<SurveyCategoryInfo> GetByFilter(IFilterSpecification<SurveyCategoryInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new SurveyCategoryInfo(), GetSelectQuery);
        }

        #endregion

        /// <summary>
        /// Ordinals follow GetSelectQuery: _Dirty, ID, Name. This select has no LUID column, so the
        /// positions start at the dirty flag.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
        }

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name] FROM [_SurveyCategories]";
        }
    }
}
