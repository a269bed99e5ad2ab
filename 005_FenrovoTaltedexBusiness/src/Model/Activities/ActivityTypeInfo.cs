using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    /// <summary>
    /// Represents a descriptor of an activity type.
    /// </summary>
    public class ActivityTypeInfo : NamedBusinessObject<ActivityTypeInfo>
    {
        private string _question;
        private bool _hasNumericAnswer;

        /// <summary>
		/// Gets a value of the <see cref="Question"/> property.
		/// </summary>
		public const string QuestionProperty = "Question";

        /// <summary>
		/// Gets a value of the <see cref="HasNumericAnswer"/> property.
		/// </summary>
		public const string NumericAnswerProperty = "NumericAnswer";

        /// <summary>
        /// Prevents creating instances of this type.
        /// </summary>
        protected ActivityTypeInfo()
        {
        }


        /// <summary>
        /// Gets the text of the question corresponding to the specified activity type.
        /// </summary>
        public string Question
        {
            get
            {
                return this._question;
            }
        }

        public bool HasNumericAnswer
        {
            get
            {
                return this._hasNumericAnswer;
            }
        }

        #region Public methods

        /// <summary>
        /// Gets a <see cref="ActivityTypeInfo"/> instance by identifier.
        /// </summary>
        /// <param name="id">The value of instance's identifier.</param>
        /// <returns>An instance of the <see cref="ActivityTypeInfo"/> class.</returns>
        public static ActivityTypeInfo GetByID(int id)
        {
            return TaltedexBusinessObject<ActivityTypeInfo>.GetByID(
                id, () => new ActivityTypeInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// Gets a list of <see cref="ActivityTypeInfo"/> instances by specified filter.
        /// </summary>
        /// <param name="filterSpecification">A filter specification object used to filter the results.</param>
        /// <returns></returns>
        public static List<ActivityTypeInfo> GetByFilter(IFilterSpecification<ActivityTypeInfo> filterSpecification)
        {
            return TaltedexBusinessObject<ActivityTypeInfo>.GetList(
                filterSpecification,
                () => new ActivityTypeInfo(), GetSelectQuery, new[]
                {
                    new PropertySortDescriptor(NameProperty, SortDirection.Ascending)
                });
        }

        /// <summary>
        /// Gets the default instance of the <see cref="ActivityTypeInfo"/> class.
        /// </summary>
        /// <returns>An instance of the <see cref="ActivityTypeInfo"/> class.</returns>
        public static ActivityTypeInfo GetDefault()
        {
            // SingleOrDefault gives null when nothing matches and throws if more than one default
            // type exists.
            return GetByFilter(TaltedexBusinessObject<ActivityTypeInfo>.DefaultObjectFilter).SingleOrDefault();
        }
        #endregion

        #region Instance data access methods

        /// <summary>
        /// Initializes the state of current instance with state of specified data record object.
        /// </summary>
        /// <param name="record">The source reader object.</param>
        /// 		
        protected override void Initialize(System.Data.IDataRecord record)
        {
            // _Dirty comes first in the select, unlike the other types, so the column positions
            // here start one later.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1); // Column: ID
            _name = record.GetString(2); // Column: Name
            _question = (record.IsDBNull(3)) ? null : record.GetString(3); // Column: Question
            _hasNumericAnswer = record.GetBoolean(4);
            _statusMask = (StatusMaskFlags)record.GetByte(5);
        }

        /// <summary>
        /// Gets the SQL text used to select records.
        /// </summary>
        /// <returns>The SQL text to select records.</returns>
        /// 		
        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [Question], [NumericAnswer], [StatusMask] FROM [_ActivityTypes]";
        }
        #endregion
    }
}
