/*
 * Loads the image-recognition results of a visit from the local database and counts the picture
 * sets taken. Every query skips rows whose [Delete] flag is set, and each row read goes through
 * Create, which maps columns by position. Instances are read-only snapshots, built fresh on each
 * call.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// The recognition result of one image-recognition picture set of a visit, a row of
    /// [_VisitIRPictureResults] not flagged as deleted.
    /// </summary>
    public class PictureResultInfo
    {
        /// <summary>
        /// Create reads columns 0, 1 and 2 in this order, so the column list must stay in step with
        /// it. Callers append "ORDER BY" or "AND" clauses, so the text must keep ending in the
        /// WHERE condition.
        /// </summary>
        private const string SelectQuery = "SELECT [VisitID], [PictureNo], [Result] FROM [_VisitIRPictureResults] WHERE [VisitID] = @VisitID AND [Delete] = 0";

        protected PictureResultInfo()
        {
        }

        public int VisitID { get; private set; }

        public byte PictureNo { get; private set; }

        public PictureResult Result { get; private set; }

        public static List<PictureResultInfo> GetVisitPictureResults(int visitID)
        {
            var results = new List<PictureResultInfo>();
            // Sorting by [PictureNo] returns the sets in picture order, for example 1, 2, 3,
            // whatever order the rows were stored in.
            using (var reader = DataContext.Database.ExecuteReader(SelectQuery + " ORDER BY [PictureNo]",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID)))
            {
                while (reader.Read())
                {
                    results.Add(Create(reader));
                }
            }
            return results;
        }

        /// <summary>
        /// Null when the visit has no result for that picture set.
        /// </summary>
        public static PictureResultInfo GetByID(int visitID, byte pictureNo)
        {
            using (var reader = DataContext.Database.ExecuteReader(SelectQuery + " AND [PictureNo] = @PictureNo",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID),
                DataContext.Database.CreateParameter("PictureNo", DbType.Byte, pictureNo)))
            {
                // Only the first matching row is read. The using block disposes the reader even
                // though the method returns inside it.
                return reader.Read() ? Create(reader) : null;
            }
        }

        /// <summary>
        /// The number of image-recognition picture sets taken in the visit.
        /// </summary>
        public static int GetCountIRPerVisit(int visitID)
        {
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_VisitIRPictureResults] WHERE [VisitID] = @VisitID AND [Delete] = 0",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID));
        }

        /// <summary>
        /// The number of image-recognition picture sets of the visit linked to the questionnaire.
        /// </summary>
        public static int GetCountIRPerVisitAndQuestionnaire(int visitID, int questionnaireID)
        {
            // The inner join yields one row per live link. A picture set with two live links to
            // the same questionnaire is therefore counted twice, and a set with no link is not
            // counted.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_VisitIRPictureResults] R INNER JOIN [_VisitIRQuestionnaireLinks] L ON L.[VisitID] = R.[VisitID] AND L.[PictureNo] = R.[PictureNo] AND L.[Delete] = 0 WHERE R.[VisitID] = @VisitID AND R.[Delete] = 0 AND L.[QuestionnaireID] = @QuestionnaireID",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, visitID),
                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));
        }

        private static PictureResultInfo Create(IDataRecord record)
        {
            return new PictureResultInfo
            {
                VisitID = record.GetInt32(0),
                PictureNo = record.GetByte(1),
                Result = record.IsDBNull(2) ? PictureResult.None : (PictureResult)record.GetByte(2)
            };
        }
    }
}
