/*
 * Read-only question loaded from the _Questions table, either by ID or from a record a caller
 * already holds. Initialize reads columns by position, so any record passed in must follow the
 * column order of GetSelectQuery.
 */
using System;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class Question : NamedBusinessObject<Question>
    {
        private string _shortName;
        private int _answerClassID;
        private string _matchingCode;
        private int? _sourceID;
        private byte? _sourceType;

        public const string ShortNameProperty = "ShortName";
        public const string AnswerClassIDProperty = "AnswerClassID";
        public const string MatchingCodeProperty = "MatchingCode";

        public const int ShortNameMaxLength = 25;
        public new const int NameMaxLength = 255;
        public const int MatchingCodeMaxLength = 16;

        protected Question()
        {
        }

        public string ShortName
        {
            get { return _shortName; }
        }

        public int AnswerClassID
        {
            get { return _answerClassID; }
        }

        /// <summary>
        /// Each access looks the answer class up again by ID, because nothing is cached here;
        /// HasDefaultAnswer goes through this lookup too.
        /// </summary>
        public AnswerClass AnswerClass
        {
            get { return AnswerClass.GetByID(AnswerClassID); }
        }

        public string MatchingCode
        {
            get { return _matchingCode; }
        }

        public bool HasDefaultAnswer
        {
            get { return AnswerClass.DefaultAnswer != null; }
        }

        /// <summary>
        /// Needs both the source ID and the source type, so a row with only one of them has no
        /// thumbnail.
        /// </summary>
        public bool HasThumbnail
        {
            get { return _sourceID.HasValue && _sourceType.HasValue; }
        }

        public int? SourceID
        {
            get { return _sourceID; }
        }

        public byte? SourceType
        {
            get { return _sourceType; }
        }

        public void ReleaseLinks()
        {
            // do nothing
        }
        
        /// <summary>
        /// Appends the ID filter to the shared select and reads at most the first row; null comes
        /// back when no question has that ID.
        /// </summary>
        public static Question GetByID(int id)
        {
            Question instance = null;
            var query = string.Format("{0} WHERE ID = @ID", GetSelectQuery());
            using (var reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
            {
                if (reader.Read())
                {
                    instance = new Question();
                    instance.Initialize(reader);
                }
            }

            return instance;
        }

        /// <summary>
        /// Builds a question from a record already positioned on a row, without querying; the
        /// caller owns and advances the reader.
        /// </summary>
        public static Question CreateNew(IDataRecord record)
        {
            var instance = new Question();
            instance.Initialize(record);
            return instance;
        }

        /// <summary>
        /// Short name, matching code, source ID and source type may be null in the row. The other
        /// columns are read without a null check, and the status byte is cast to the flags enum.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _shortName = record.IsDBNull(3) ? null : record.GetString(3);
            _statusMask = (StatusMaskFlags)record.GetByte(4);
            _answerClassID = record.GetInt32(5);
            _matchingCode = record.IsDBNull(6) ? null : record.GetString(6);
            _sourceID = record.IsDBNull(7) ? (int?)null : record.GetInt32(7);
            _sourceType = record.IsDBNull(8) ? (byte?)null : record.GetByte(8);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [ShortName], [StatusMask], [AnswerClassID], [MatchingCode], [SourceID], [SourceType] FROM [_Questions]";
        }
    }
}
