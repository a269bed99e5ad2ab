/*
 * Rows of _SequenceDetails, each placing a questionnaire at a byte position in a sequence. Loading
 * goes through the base class with a factory and the select query, and Initialize reads the three
 * columns by position. Besides filtered loading, the class offers a comparer by QuestionnaireID
 * that is created once. It also builds a SortedList keyed by QuestionnaireID from all rows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class SequenceDetailInfo : TaltedexBusinessObject<SequenceDetailInfo>
    {
        private int _sequenceID;
        public const string SequenceIDProperty = "SequenceID";

        private int _questionnaireID;
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        private byte _position;
        public const string PositionProperty = "Position";

        protected SequenceDetailInfo() { }

        public int SequenceID
        {
            get { return _sequenceID; }
        }

        public int QuestionnaireID
        {
            get { return _questionnaireID; }
        }

        public byte Position
        {
            get { return _position; }
        }

        public static BindingList<SequenceDetailInfo> GetByFilter(IFilterSpecification<SequenceDetailInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new SequenceDetailInfo(), GetSelectQuery);
        }

        static QuestionnaireIDComparerClass _questionnaireIDComparer;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static QuestionnaireIDComparerClass QuestionnaireIDComparer
        {
            get
            {
                if (_questionnaireIDComparer == null) _questionnaireIDComparer = new QuestionnaireIDComparerClass();
                return _questionnaireIDComparer;
            }
        }

        public class QuestionnaireIDComparerClass : IComparer<SequenceDetailInfo>
        {
            #region IComparer<SequenceDetailInfo> Members

            /// <summary>
            /// Orders ascending by QuestionnaireID. Equal IDs compare as 0, whatever the sequence
            /// or position.
            /// </summary>
            public int Compare(SequenceDetailInfo x, SequenceDetailInfo y)
            {
                if (x.QuestionnaireID < y.QuestionnaireID)
                    return -1;
                else if (x.QuestionnaireID > y.QuestionnaireID)
                    return +1;
                else
                    return 0;
            }

            #endregion
        }


        /// <summary>
        /// SortedList.Add throws an ArgumentException on a repeated key. So each questionnaire must
        /// appear in at most one row, or this method fails.
        /// </summary>
        public static SortedList<int, SequenceDetailInfo> GetSortedListByQuestionnaireID()
        {
            SortedList<int, SequenceDetailInfo> sortedList = new SortedList<int, SequenceDetailInfo>();

            var list = GetList(null, () => new SequenceDetailInfo(),
                        GetSelectQuery,
                        new[] { new PropertySortDescriptor(QuestionnaireIDProperty, SortDirection.Ascendent) });
            // A null list from the loader gives an empty sorted list instead of null.
            if (list == null)
                return sortedList;


            foreach (var item in list)
            {
                sortedList.Add(item.QuestionnaireID, item);
            }

            return sortedList;
        }

        private static string GetSelectQuery()
        {
            return "SELECT [SequenceID], [QuestionnaireID], [Position] FROM [_SequenceDetails]";
        }

        protected override void Initialize(IDataRecord record)
        {
            _sequenceID = record.GetInt32(0);
            _questionnaireID = record.GetInt32(1);
            // Position is read as a byte, so the column must hold a byte-sized integer.
            _position = record.GetByte(2);
        }
    }
}
