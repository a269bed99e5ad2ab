/*
 * Links a source ID to a question and a group, ordering by SourceID only. Entries with the same
 * SourceID compare equal whatever their QuestionID or GroupID.
 */
namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class SourceID2Question : System.IComparable<SourceID2Question>
    {
        public int SourceID;
        public int QuestionID;
        public int GroupID;

        #region IComparable<SourceID2Question>  Members

        public int CompareTo(SourceID2Question other)
        {
            if (SourceID < other.SourceID)
            {
                return -1;
            }
            else if (SourceID > other.SourceID)
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }
}
