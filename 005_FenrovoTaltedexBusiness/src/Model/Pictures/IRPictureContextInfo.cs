/*
 * Describes one employee's IR pictures taken at one customer on one date, together with the
 * questionnaire IDs and the line/column position they belong to. It builds brace-delimited picture
 * and JSON file names and search patterns, and parses picture numbers and questionnaire IDs back
 * out of those names. It keeps the visit tables for picture results, tags, questionnaire links and
 * scenes in step, keyed by the current visit ID and a picture number, often marking rows with the
 * _DIRTY and Delete flags instead of removing them. A session result passes through
 * UpdateIRTables, which picks picture numbers, saves results and links, reconciles scenes and then
 * recounts the visit's picture counter. The *AfterDelete methods close the gap a deleted picture
 * leaves by moving each later number down by one, up to CurrentCounter as it stands when they run.
 * Every method that touches the visit tables reads ScopeID from
 * ApplicationContext.Current.CurrentVisit, so a current visit must be set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Customers;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// Adds a questionnaire ID list and a line/column position to the employee, customer and date
    /// held by the generic picture context, and answers the base class's counter, naming and
    /// tag-table members for IR pictures.
    /// </summary>
    public class IRPictureContextInfo : PictureContextInfo<IRPictureContextInfo>
    {
        #region Ctors

        /// <summary>
        /// Prevents a default instance of the <see cref="IRPictureContextInfo"/> class from being created.
        /// </summary>
        IRPictureContextInfo() { }

        public IRPictureContextInfo(EmployeeInfo employee, Customer customer, DateTime date, List<int> questionnaireIDs = null, Byte line = 0, Byte column = 0)
            :base(employee, customer, date)
        {
            // A null list becomes an empty collection, so the name and context builders can always
            // join it. AsReadOnly wraps the caller's list rather than copying it, so later changes
            // the caller makes to that list show through here.
            QuestionnaireIDs = questionnaireIDs?.AsReadOnly() ?? new ReadOnlyCollection<int>(new List<int>());
            Line = line;
            Column = column;
        }
        #endregion

        #region Json Serialization

        public IReadOnlyList<int> QuestionnaireIDs { get; private set; }
        public Byte Line { get; private set; }
        public Byte Column { get; private set; }

        /// <summary>
        /// Only changes the stored position. The name pattern is built anew on each read, so
        /// NamePattern reflects the new line and column straight away.
        /// </summary>
        public void UpdateCoordinates(Byte newLine, Byte newColumn)
        {
            Line = newLine;
            Column = newColumn;
        }

        public void UpdateQuestionnaireList(List<int> questionnaireIDs)
        {
            // Unlike the constructor, a null argument is kept as null here rather than being
            // turned into an empty list.
            QuestionnaireIDs = questionnaireIDs?.AsReadOnly();
        }

        #endregion

        /// <summary>
        /// The general pattern ends with the customer name segment, so "*" here stands for the
        /// picture number and whatever follows it before ".json".
        /// </summary>
        public String JsonSearchPattern => GeneralSearchPattern + "*.json";

        public String PictureSearchPattern => GeneralSearchPattern + "*.jpg";

        /// <summary>
        /// Matches the file of one numbered picture set, for example set 3 gives the general
        /// pattern followed by "3.jpg".
        /// </summary>
        public String GetSetSearchPattern(Byte setNumber) => $"{GeneralSearchPattern}{setNumber}.jpg";

        /// <summary>
        /// Relies on the naming order {employee}{customer}{date}{IRlc}{questionnaires}{names}.
        /// Splitting on "{" leaves an empty first part, so index 5 is the questionnaire segment.
        /// </summary>
        public List<int> ExtractQuestionnaireIds(String fileName)
        {
            List<int> result = new List<int>();
            // Example: "{7}{12}{ddMMyyyy}{IR12}{3, 5}{Emp}{Cust}1.jpg" splits into "", "7}",
            // "12}", "ddMMyyyy}", "IR12}", "3, 5}" and so on. A name with five or fewer parts
            // yields an empty list.
            string[] parts = fileName.Split("{");                           // 5th part if exists should be a list of QuestionnaireIds
            if (parts.Count() > 5)
            {
                // "3, 5}" loses its brace and splits into "3" and " 5", which are trimmed and
                // parsed to 3 and 5.
                foreach (var item in parts[5].Replace("}", "").Split(","))  // Parse list - Format: Q1, Q2, ... QN
                {
                    // An empty segment such as "{}" leaves a single empty item, and int.Parse then
                    // throws FormatException.
                    result.Add(int.Parse(item.Trim()));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the digits between the last "}" and the following "." as the picture number. For
        /// example, "...{Cust}12.jpg" gives 12.
        /// </summary>
        public Byte ExtractPictureNo(String fileName)
        {
            // *{__}.jpg
            int index = fileName.LastIndexOf('}');
            // A name with no "}", or with "}" only as its first character, yields 0.
            if (index > 0)
            {
                index++;
                int end = fileName.IndexOf('.', index);
                // Without a "." the rest of the name is parsed. A value that is empty, is not a
                // number, or is above 255 fails TryParse, and 0 is returned.
                if (Byte.TryParse(end == -1 ? fileName.Substring(index) : fileName.Substring(index, end - index), out Byte result))
                {
                    return result;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps everything up to and including the last "}", inserts the new number, then keeps
        /// everything from the last ".". For example, "...{Cust}3.jpg" with 5 becomes
        /// "...{Cust}5.jpg".
        /// </summary>
        public String ChangeFileIndex(String fileName, Byte newIndex)
        {
            String part1 = fileName.Substring(0, fileName.LastIndexOf("}") + 1);
            // A name without any "." makes LastIndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            String part2 = fileName.Substring(fileName.LastIndexOf("."), fileName.Length - fileName.LastIndexOf("."));
            return String.Concat(part1, newIndex, part2);
        }

        #region Name

        /// <summary>
        /// Same segment layout as ProvideNamePattern, but with wildcards for the IR position and
        /// the questionnaire list, so it matches the pictures of any line, column and questionnaire
        /// set for this employee, customer and date.
        /// </summary>
        protected string GeneralSearchPattern
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                // Each "?" after IR stands for one character, so a one-digit line and column such
                // as IR12 fill it. "{*}" accepts any questionnaire list, including an empty one.
                builder.Append($"{{{Employee.ID}}}{{{Customer.ID}}}{{{Date.ToString("ddMMyyyy")}}}{{IR??}}{{*}}");
                // FixFileName is applied only to the name segments here, so the wildcard segments
                // above never pass through it.
                builder.Append(FileHelper.FixFileName("{" + Employee.Name + "}{" + $"{Customer.Name.Truncate(75)}" + "}"));

                return builder.ToString();
            }
        }

        #endregion

        #region Counters

        /// <summary>
        /// Read from the application settings on each access and not cached.
        /// </summary>
        public override Byte MaxCounter => ApplicationContext.Current.GetSetting<Byte>("MaxIRPicturesPerVisit");
        /// <summary>
        /// Computed afresh on every read, with a database lookup when no visit is cached. Loops
        /// that compare against it therefore re-evaluate it on every pass.
        /// </summary>
        public override Byte CurrentCounter
        {
            get
            {
                // The cached current visit takes priority over the database. For a past date the
                // visit is looked up through that day's EmployeeDay record; without such a day or
                // visit no picture was taken.
                if (ApplicationContext.Current.CurrentVisit != null) return ApplicationContext.Current.CurrentVisit.IRPictures;

                var employeeDay = EmployeeDay.GetByFilter(EmployeeDay.PropertyEquals(nameof(EmployeeDay.Date), Date)).FirstOrDefault();
                return employeeDay == null ? (Byte)0 : Visit.GetCustomerVisit(Customer.ID, employeeDay.ID)?.IRPictures ?? 0;
            }
        }

        public override string NamePattern => ProvideNamePattern();

        /// <summary>
        /// The WHERE clause skips the write and leaves _Dirty untouched when the stored count
        /// already equals the value. The cached visit is updated either way, so both sources agree
        /// afterwards.
        /// </summary>
        public override void UpdateCurrentCounter(byte value)
        {
            DataContext.Database.ExecuteNonQuery("UPDATE [_Visits] SET [_Dirty] = 1, [IRPictures] = @IRPictures WHERE [_Visits].[ID] = @ID AND [IRPictures] != @IRPictures "
                , DataContext.Database.CreateParameter("IRPictures", DbType.Byte, value)
                , DataContext.Database.CreateParameter("ID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID));

            // Needs a current visit: both the query parameter above and this assignment
            // dereference CurrentVisit.
            ApplicationContext.Current.CurrentVisit.IRPictures = value;
        }

        protected override String ProvideNamePattern()
        {
            return ProvideNamePattern(Line, Column);
        }

        private String ProvideNamePattern(Byte line, Byte column)
        {
            StringBuilder builder = new StringBuilder();

            // The questionnaire IDs are joined with ", ". ExtractQuestionnaireIds depends on this
            // separator and on the segment's position.
            builder.Append($"{{{Employee.ID}}}{{{Customer.ID}}}{{{Date.ToString("ddMMyyyy")}}}{{IR{line}{column}}}{{{String.Join(", ", QuestionnaireIDs)}}}");
            builder.Append("{" + Employee.Name + "}{" + $"{Customer.Name.Truncate(75)}" + "}");

            return FileHelper.FixFileName(builder.ToString());
        }

        /// <summary>
        /// Lets callers name a picture at a position other than the stored Line and Column. The
        /// picture number and ".jpg" are appended before FixFileName runs again on the whole name.
        /// </summary>
        public string GetPictureFileName(Byte line, Byte column, Byte pictureNumber)
        {
            String pattern = ProvideNamePattern(line, column);
            return FileHelper.FixFileName($"{pattern}{pictureNumber}.jpg");
        }

        #endregion

        #region Tags

        protected override List<PictureTag> ProvideAvailablePictureTags() => PictureTag.GetIRPictureTags();

        /// <summary>
        /// Tag rows are scoped by visit ID and picture number through ScopeKey and ScopeID.
        /// </summary>
        protected override string TagsTableName => "_VisitIRImageTags";
        protected override string ScopeKey => "VisitID";
        /// <summary>
        /// The scope is always the visit currently held by the application context, not one derived
        /// from Employee, Customer and Date.
        /// </summary>
        protected override Int32 ScopeID => ApplicationContext.Current.CurrentVisit.ID;

        /// <summary>
        /// Makes the visit's tag rows for one picture set equal the set's TagIDs in one
        /// transaction. Rows outside the set are flagged deleted, flagged rows inside the set are
        /// revived, and missing IDs are inserted. Any exception rolls back and is rethrown.
        /// </summary>
        public void UpdatePictureSetTags(IRPictureSetInfo pictureSet)
        {
            try
            {
                // The list is spliced into the IN clauses as SQL text, while the scope and picture
                // number go in as parameters.
                String tagsList = TypeHelper.GetValuesList(pictureSet.Data.TagIDs, -1);
                DataContext.Database.BeginTransaction();

                // When the visit ID is negative, rows outside the new set are removed outright, so
                // the flagging update that follows finds nothing left to mark for them.
                if (ScopeID < 0)
                {
                    DataContext.Database.ExecuteNonQuery($"DELETE FROM [{TagsTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [ImageTagID] NOT IN ({tagsList})"
                        , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                        , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureSet.Number));
                }

                // Flags every row outside the new set. Example: existing rows 1 and 2 with 2
                // already flagged, and new set {2, 3}, so row 1 is flagged here.
                DataContext.Database.ExecuteNonQuery($"UPDATE [{TagsTableName}] SET [_DIRTY] = 1, [Delete] = 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [ImageTagID] NOT IN ({tagsList})"
                    , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                    , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureSet.Number));

                // With an empty tag set only the flagging above takes effect, which marks every
                // tag of the picture as deleted.
                if (pictureSet.Data.TagIDs.Length > 0)
                {
                    // UPDATE record if exists
                    var result = DataContext.Database.ExecuteList<int>($"SELECT [ImageTagID] FROM [{TagsTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                        , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                        , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureSet.Number));

                    // The SELECT returns flagged rows too. Continuing the example, it returns [1,
                    // 2], and the update below revives row 2 because it is both flagged and in the
                    // set.
                    if (result.Count > 0)
                    {
                        using (var dbCommand = DataContext.Database.CreateSqlStringCommand($"UPDATE [{TagsTableName}] SET [_DIRTY] = 1, [Delete] = 0 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [Delete] = 1 AND [ImageTagID] IN ({tagsList})"))
                        {
                            DataContext.Database.AddParameter(dbCommand, "scopeID", DbType.Int32, ScopeID);
                            DataContext.Database.AddParameter(dbCommand, "pictureNo", DbType.Byte, pictureSet.Number);
                            DataContext.Database.ExecuteNonQuery(dbCommand);
                        }
                    }

                    // INSERT new tags anyway
                    List<int> tagsToInsert = pictureSet.Data.TagIDs.Except(result.Select(tag => tag)).ToList();

                    if (tagsToInsert.Count > 0)
                    {
                        // One command is built with its parameters and reused, with only the tag
                        // ID value changed on each pass.
                        using (var dbCommand = DataContext.Database.CreateSqlStringCommand($"INSERT INTO [{TagsTableName}]([_DIRTY], [{ScopeKey}], [PictureNo], [ImageTagID], [Delete]) VALUES (1, @scopeID, @pictureNo, @imageTagID, @delete)"))
                        {
                            DataContext.Database.AddParameter(dbCommand, "scopeID", DbType.Int32, ScopeID);
                            DataContext.Database.AddParameter(dbCommand, "pictureNo", DbType.Byte, pictureSet.Number);
                            DataContext.Database.AddParameter(dbCommand, "imageTagID", DbType.Int32);
                            DataContext.Database.AddParameter(dbCommand, "delete", DbType.Boolean, false);

                            foreach (var tagNo in tagsToInsert)
                            {
                                dbCommand.Parameters["@imageTagID"].Value = tagNo;
                                DataContext.Database.ExecuteNonQuery(dbCommand);
                            }
                        }
                    }
                }

                DataContext.Database.CommitTransaction();

            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region Questionnaire Links

        /// <summary>
        /// Lists the questionnaire IDs linked to one picture number of the current visit, without
        /// filtering on the Delete flag. The "as" cast gives null if the returned list is not a
        /// List&lt;int&gt;.
        /// </summary>
        internal List<int> GetQuestinnaireIDs(byte pictureNo) =>
            DataContext.Database.ExecuteList<int>("SELECT QuestionnaireID FROM _VisitIRQuestionnaireLinks WHERE VisitID = @visitID AND [PictureNo] = @pictureNo"
            , DataContext.Database.CreateParameter("visitID", DbType.Int32, ScopeID)
            , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo)) as List<int>;

        private String QuestionnaireLinksTableName => "_VisitIRQuestionnaireLinks";

        /// <summary>
        /// Links the given set's number to this context's QuestionnaireIDs, not to any list held by
        /// the set.
        /// </summary>
        internal void SavePictureSetQuestionnaireLinks(IRPictureSetInfo pictureSet) => SavePictureSetQuestionnaireLinks(pictureSet.Number);

        /// <summary>
        /// Same reconcile scheme as UpdatePictureSetTags, applied to questionnaire links. Rows
        /// outside QuestionnaireIDs are flagged deleted, flagged ones inside are revived, missing
        /// ones are inserted, all in one transaction that rolls back and rethrows on error.
        /// </summary>
        private void SavePictureSetQuestionnaireLinks(Int32 pictureNo)
        {
            try
            {
                String tagsList = TypeHelper.GetValuesList(QuestionnaireIDs.ToArray(), -1);
                DataContext.Database.BeginTransaction();

                if (ScopeID < 0)
                {
                    DataContext.Database.ExecuteNonQuery($"DELETE FROM [{QuestionnaireLinksTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [QuestionnaireID] NOT IN ({tagsList})"
                        , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                        , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo));
                }

                DataContext.Database.ExecuteNonQuery($"UPDATE [{QuestionnaireLinksTableName}] SET [_DIRTY] = 1, [Delete] = 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [QuestionnaireID] NOT IN ({tagsList})"
                    , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                    , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo));

                // With no questionnaire IDs only the flagging step runs, so every link of the
                // picture ends up marked deleted.
                if (QuestionnaireIDs.Count() > 0)
                {
                    // UPDATE record if exists
                    var result = DataContext.Database.ExecuteList<int>($"SELECT [QuestionnaireID] FROM [{QuestionnaireLinksTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                        , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                        , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo));
                    if (result.Count > 0)
                    {
                        using (var dbCommand = DataContext.Database.CreateSqlStringCommand($"UPDATE [{QuestionnaireLinksTableName}] SET [_DIRTY] = 1, [Delete] = 0 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo AND [Delete] = 1 AND [QuestionnaireID] IN ({tagsList})"))
                        {
                            DataContext.Database.AddParameter(dbCommand, "scopeID", DbType.Int32, ScopeID);
                            DataContext.Database.AddParameter(dbCommand, "pictureNo", DbType.Byte, pictureNo);
                            DataContext.Database.ExecuteNonQuery(dbCommand);
                        }
                    }

                    // INSERT new tags anyway
                    List<int> tagsToInsert = QuestionnaireIDs.Except(result.Select(qId => qId)).ToList();

                    if (tagsToInsert.Count > 0)
                    {
                        using (var dbCommand = DataContext.Database.CreateSqlStringCommand($"INSERT INTO [{QuestionnaireLinksTableName}]([_DIRTY], [{ScopeKey}], [PictureNo], [QuestionnaireID], [Delete]) VALUES (1, @scopeID, @pictureNo, @questionnaireID, @delete)"))
                        {
                            DataContext.Database.AddParameter(dbCommand, "scopeID", DbType.Int32, ScopeID);
                            DataContext.Database.AddParameter(dbCommand, "pictureNo", DbType.Byte, pictureNo);
                            DataContext.Database.AddParameter(dbCommand, "questionnaireID", DbType.Int32);
                            DataContext.Database.AddParameter(dbCommand, "delete", DbType.Boolean, false);

                            foreach (var tagNo in tagsToInsert)
                            {
                                dbCommand.Parameters["@questionnaireID"].Value = tagNo;
                                DataContext.Database.ExecuteNonQuery(dbCommand);
                            }
                        }
                    }
                }

                DataContext.Database.CommitTransaction();

            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region JSON Results

        /// <summary>
        /// Stores a JSON result under a context key of the questionnaire IDs joined by "_" plus an
        /// optional "#number". For example, [3, 5] and number 2 give "3_5#2". It also writes the
        /// same text to a file in FolderPath.
        /// </summary>
        public void SaveJsonResult(String jsonResult, int? number = null)
        {
            String context = String.Join<int>('_', QuestionnaireIDs);
            if (number != null)
            {
                context += $"#{number.Value}";
            }
            // One parameter array serves both the UPDATE and the INSERT that may follow it.
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("Date", DbType.DateTime, Date),
                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, CustomerID),
                DataContext.Database.CreateParameter("Context", DbType.String, context),
                DataContext.Database.CreateParameter("jsonResult", DbType.String, jsonResult)
            };

            // Update records if are
            if (DataContext.Database.ExecuteNonQuery("UPDATE _TJSONResultsIR SET JSONResult = @jsonResult WHERE [Date] = @date AND CustomerID = @customerID AND Context = @Context", parameters) == 0)
            {
                // Insert anyway
                DataContext.Database.ExecuteNonQuery("INSERT INTO _TJSONResultsIR ([Date], [CustomerID], [Context], [JSONResult]) VALUES (@Date, @CustomerID, @Context, @JSONResult)", parameters);
            }

            // File.CreateText replaces any existing file of that name. The file write happens
            // after the database write and outside any transaction.
            using (StreamWriter jsonWriter = File.CreateText(Path.Combine(FolderPath, GetJsonFileName(number))))
            {
                jsonWriter.Write(jsonResult);
            }
        }

        /// <summary>
        /// Reads back what SaveJsonResult stored. It must get the same QuestionnaireIDs and number,
        /// because the context key is built the same way.
        /// </summary>
        public String LoadJsonResult(int? number = null)
        {
            String context = String.Join<int>('_', QuestionnaireIDs);
            if (number != null)
            {
                context += $"#{number}";
            }
            var parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("Date", DbType.DateTime, Date),
                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, CustomerID),
                DataContext.Database.CreateParameter("Context", DbType.String, context),
            };

            return DataContext.Database.ExecuteScalar<String>("SELECT JSONResult FROM _TJSONResultsIR WHERE [Date] = @date AND CustomerID = @customerID AND Context = @Context", parameters);
        }

        #endregion

        #region IRTables

        /// <summary>
        /// Picks picture numbers for countNeeded new scenes. It first takes the numbers linked to
        /// the first questionnaire, then adds the numbers of deleted results if that is too few,
        /// sorts them, and then appends numbers above the current maximum. The list can hold more
        /// entries than requested.
        /// </summary>
        private List<Byte> GetUsefulPictureNo(int countNeeded)
        {
            List<Byte> result = new List<Byte>();
            // The highest picture number stored for the visit, deleted rows included, is where new
            // numbers start counting from.
            var maxPictureNo = DataContext.Database.ExecuteScalar<byte>("SELECT MAX(PictureNo) FROM _VisitIRPictureResults WHERE VisitID = @visitID",
                DataContext.Database.CreateParameter("visitID", DbType.Int32, ScopeID));
            // First try to use PictureNumbers that are available for questionnaires
            var unused = DataContext.Database.ExecuteList<byte>("SELECT PictureNo FROM _VisitIRQuestionnaireLinks WHERE VisitID = @visitID AND QuestionnaireID = @questionnaireID",
                DataContext.Database.CreateParameter("visitID", DbType.Int32, ScopeID),
                DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, QuestionnaireIDs[0]));
            // Needs at least one questionnaire ID: QuestionnaireIDs[0] throws
            // ArgumentOutOfRangeException on an empty list.
            result.AddRange(unused);
            // If not, try to use Deleted PictureNumbers
            if (result.Count < countNeeded)
            {
                var deleted = DataContext.Database.ExecuteList<byte>("SELECT PictureNo FROM _VisitIRPictureResults WHERE VisitID = @visitID AND [Delete] = @deleted",
                    DataContext.Database.CreateParameter("visitID", DbType.Int32, ScopeID),
                    DataContext.Database.CreateParameter("deleted", DbType.Int32, true));
                result.AddRange(deleted);
            }
            // Only the reused numbers are sorted. Numbers appended below come after them in
            // ascending order anyway.
            result.Sort();
            // If still not enough, generate new sequence numbers after maxPictureNo
            while (result.Count < countNeeded)
            {
                // Example: maximum 4, linked [2], no deleted rows, 3 needed gives [2, 5, 6]. The
                // byte increment wraps past 255 to 0 in the default unchecked context.
                maxPictureNo++;
                result.Add(maxPictureNo);
            }
            return result;
        }

        /// <summary>
        /// Records a whole session: each scene gets a picture number, an Ok result and
        /// questionnaire links. The scene rows are then reconciled, and the visit's picture counter
        /// is set to the number of result rows not flagged deleted.
        /// </summary>
        public void UpdateIRTables(IRTaltedexSessionResult sessionResult)
        {
            // The visit ID is taken here but not used again in this method.
            int visitID = ScopeID;
            // Get PictureNumbers that will be saved depending on sessionResult.SceneCount
            List<Byte> result = GetUsefulPictureNo(sessionResult.SceneCount);
            int scenesIndex = 0;
            Byte pictureNo = 0;
            // For every scene add result
            if (sessionResult.SceneCount > 0)
            {
                // Walks Scenes.Count entries while the numbers were allocated for SceneCount, so
                // each index must have an entry in the allocated list.
                for (scenesIndex = 0; scenesIndex < sessionResult.Scenes.Count; scenesIndex++)
                {
                    pictureNo = result[scenesIndex];
                    // SceneNo must be set before UpdateVisitPictureScenes runs, because that
                    // method keys each multi-photo scene's rows by SceneNo.
                    sessionResult.Scenes[scenesIndex].SceneNo = result[scenesIndex];
                    // Update Result table
                    SavePictureSetResult(pictureNo, PictureResult.Ok);
                    // Update QuestionnaireLink table
                    SavePictureSetQuestionnaireLinks(pictureNo);
                }
            }
            // Update Scene table
            // Update Scene table for Multi-photo Scenes
            UpdateVisitPictureScenes(sessionResult);

            // Update current picture counter to a new value
            Byte total = DataContext.Database.ExecuteScalar<byte>("SELECT COUNT(*) FROM _VisitIRPictureResults WHERE VisitID = @VisitID AND [Delete] = @Deleted",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID),
                DataContext.Database.CreateParameter("Deleted", DbType.Boolean, false));
            // The counter is recounted from the result table rather than incremented, so reused
            // and revived numbers are not counted twice.
            UpdateCurrentCounter(total);
        }

        /// <summary>
        /// Overload for one additional photo that already has a number. It is stored as an
        /// Accepted result, not as Ok: the picture sets' screen turns its accepted sets into
        /// answers when it saves.
        /// </summary>
        public void UpdateIRTables(IRTaltedexSessionResult sessionResult, IRPictureSetInfo irPictureSetInfo)
        {
            int visitID = ScopeID;
            // Update Result table
            var pictureNo = irPictureSetInfo.Number;
            // The number comes from the set itself, so no numbers are allocated.
            // SavePictureSetResult updates the existing row for that number or inserts one.
            SavePictureSetResult(pictureNo, PictureResult.Accepted);
            // Update QuestionnaireLink table
            SavePictureSetQuestionnaireLinks(pictureNo);

            // Update Scene table
            // Update Scene table for Multi-photo Scenes
            UpdateVisitPictureScenes(sessionResult);

            // Update current picture counter to a new value
            Byte total = DataContext.Database.ExecuteScalar<byte>("SELECT COUNT(*) FROM _VisitIRPictureResults WHERE VisitID = @VisitID AND [Delete] = @Deleted",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID),
                DataContext.Database.CreateParameter("Deleted", DbType.Boolean, false));
            // Recounting after this single save keeps the counter equal to the number of live
            // result rows, as in the other overload.
            UpdateCurrentCounter(total);
        }

        #endregion

        #region JSON Editor

        /// <summary>
        /// Removes the JSON result of a deleted picture and renames the results of each later
        /// picture one number down. For example, with deleted 2 and counter 4, "3_5#2" is deleted,
        /// "#3" becomes "#2" and "#4" becomes "#3". All of this runs in one transaction.
        /// </summary>
        internal void UpdateJsonResultAfterDelete(byte deletedNumber)
        {
            try
            {
                DataContext.Database.BeginTransaction();
                // Build context that is composed with Questionnaires
                String contextStart = String.Join<int>('_', QuestionnaireIDs);
                // Look at records that have the same scope with deleted picture
                String contextOldValue = contextStart + $"#{deletedNumber}";
                // Delete record that contains info about deleted picture
                DataContext.Database.ExecuteNonQuery("DELETE FROM _TJSONResultsIR WHERE [Date] = @date AND CustomerID = @customerID AND Context = @Context",
                    DataContext.Database.CreateParameter("Date", DbType.DateTime, Date),
                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, CustomerID),
                    DataContext.Database.CreateParameter("Context", DbType.String, contextOldValue)
                );
                // If the deleted record is not the last one - modify other records to exclude "gap" in picture sequence
                Byte lastNumber = Convert.ToByte(deletedNumber + 1);
                // CurrentCounter is read again on every pass, so the renumbering reaches only as
                // far as the counter stands while this runs. Convert.ToByte above throws
                // OverflowException when the deleted number is 255.
                while (lastNumber <= CurrentCounter)
                {
                    String contextNewValue = contextStart + $"#{lastNumber}";
                    DataContext.Database.ExecuteNonQuery("UPDATE _TJSONResultsIR SET Context = @ContextTo WHERE [Date] = @date AND CustomerID = @customerID AND Context = @ContextFrom",
                        DataContext.Database.CreateParameter("Date", DbType.DateTime, Date),
                        DataContext.Database.CreateParameter("CustomerID", DbType.Int32, CustomerID),
                        DataContext.Database.CreateParameter("ContextTo", DbType.String, contextOldValue),
                        DataContext.Database.CreateParameter("ContextFrom", DbType.String, contextNewValue)
                    );
                    // The context just vacated becomes the target of the next rename, which moves
                    // each entry into the gap left by the one before it.
                    contextOldValue = contextNewValue;
                    ++lastNumber;
                }
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Example: employee 7, customer 12 and questionnaires [3, 5] with number 2 give
        /// "{7}{12}{ddMMyyyy}{3_5}_IR_Result2.json". Without a number the name ends
        /// "_IR_Result.json".
        /// </summary>
        public String GetJsonFileName(int? number = null)
        {
            String questionnairesString = String.Join<int>("_", QuestionnaireIDs);
            String jsonPostfix = number != null ? number.Value.ToString() : String.Empty;
            return $"{{{Employee.ID}}}{{{Customer.ID}}}{{{Date.ToString("ddMMyyyy")}}}{{{questionnairesString}}}_IR_Result{jsonPostfix}.json";
        }

        #endregion

        #region PictureSetQuestionnareLink

        /// <summary>
        /// Removes a deleted picture's links outright, then moves each later picture's links one
        /// number down, inside one transaction.
        /// </summary>
        internal void UpdatePictureSetQuestionnaireLinksAfterDelete(byte deletedPictureNumber)
        {
            try
            {
                DataContext.Database.BeginTransaction();
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [{QuestionnaireLinksTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                    , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                    , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, deletedPictureNumber));

                if (deletedPictureNumber < CurrentCounter)
                {
                    Byte updatingNumber = Convert.ToByte(deletedPictureNumber + 1);
                    // Runs in ascending order so that each shift lands in the slot just freed.
                    // Going downward, the links of 4 would first merge into 3, and the next shift
                    // would carry both into 2.
                    while (updatingNumber <= CurrentCounter)
                    {
                        DataContext.Database.ExecuteNonQuery($"UPDATE [{QuestionnaireLinksTableName}] SET [PictureNo] = [PictureNo] - 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                            , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                            , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, updatingNumber));
                        updatingNumber++;
                    }
                }
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region PictureSetResult

        internal String PictureResultsTableName => "_VisitIRPictureResults";

        internal void SavePictureSetResult(IRPictureSetInfo pictureSet, PictureResult pictureResult) => SavePictureSetResult(pictureSet.Number, pictureResult);

        /// <summary>
        /// Sets the stored result of one picture. It updates only when the result differs, inserts
        /// when there is no row, and runs in its own transaction.
        /// </summary>
        private void SavePictureSetResult(Byte pictureNo, PictureResult pictureResult)
        {
            try
            {
                DataContext.Database.BeginTransaction();

                // A row flagged deleted reads as 0. Any result whose value is not 0 then rewrites
                // it and clears the flag, while a result of value 0 leaves it as it is.
                var currentResult = DataContext.Database.ExecuteScalar($"SELECT CASE WHEN [Delete] = 1 THEN 0 ELSE [Result] END AS [Result] FROM [{PictureResultsTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                    , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                    , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo));

                // A null scalar means there is no row for this visit and picture number.
                if (currentResult != null)
                {
                    if (Convert.ToByte(currentResult) != (Byte)pictureResult)
                    {
                        DataContext.Database.ExecuteNonQuery($"UPDATE [{PictureResultsTableName}] SET [_DIRTY] = 1, [Result] = @result, [Delete] = 0 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                            , DataContext.Database.CreateParameter("result", DbType.Byte, pictureResult)
                            , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                            , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo));
                    }
                }
                else
                {
                    DataContext.Database.ExecuteNonQuery($"INSERT INTO [{PictureResultsTableName}]([_DIRTY], [{ScopeKey}], [PictureNo], [Result], [Delete]) VALUES (1, @scopeID, @pictureNo, @result, @delete)"
                        , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                        , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, pictureNo)
                        , DataContext.Database.CreateParameter("result", DbType.Byte, pictureResult)
                        , DataContext.Database.CreateParameter("delete", DbType.Boolean, false));
                }


                DataContext.Database.CommitTransaction();

            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Physically removes the deleted picture's result and renumbers the later ones downward,
        /// in ascending order for the same reason as the link renumbering.
        /// </summary>
        internal void UpdatePictureSetResultAfterDelete(Byte deletedPictureNumber)
        {
            try
            {
                DataContext.Database.BeginTransaction();

                // Delete Result for the picture we delete
                DataContext.Database.ExecuteNonQuery($"DELETE FROM [{PictureResultsTableName}] WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                    , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                    , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, deletedPictureNumber));

                // Reduce the PictureNo for other pictures
                if (deletedPictureNumber < CurrentCounter)
                {
                    Byte updatingNumber = Convert.ToByte(deletedPictureNumber + 1);
                    while (updatingNumber <= CurrentCounter)
                    {
                        DataContext.Database.ExecuteNonQuery($"UPDATE [{PictureResultsTableName}] SET [PictureNo] = [PictureNo] - 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] = @pictureNo"
                            , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                            , DataContext.Database.CreateParameter("pictureNo", DbType.Byte, updatingNumber));
                        updatingNumber++;
                    }
                }

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Flags the results, tags and links of every picture numbered above maxPhotoNo as deleted
        /// and dirty, and sets those results to None. For example, with max 3, pictures 4 and up
        /// are flagged. These three updates run without a transaction.
        /// </summary>
        internal void DeleteOverMaxPhotoNoPictureResults(Byte maxPhotoNo)
        {
            DataContext.Database.ExecuteNonQuery($"UPDATE [{PictureResultsTableName}] SET [_DIRTY] = 1, [Result] = @result, [Delete] = 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] > @maxPictureNo"
                , DataContext.Database.CreateParameter("result", DbType.Byte, PictureResult.None)
                , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                , DataContext.Database.CreateParameter("maxPictureNo", DbType.Byte, maxPhotoNo));

            DataContext.Database.ExecuteNonQuery($"UPDATE [{TagsTableName}] SET [_DIRTY] = 1, [Delete] = 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] > @maxPictureNo"
                , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                , DataContext.Database.CreateParameter("maxPictureNo", DbType.Byte, maxPhotoNo));

            DataContext.Database.ExecuteNonQuery($"UPDATE [{QuestionnaireLinksTableName}] SET [_DIRTY] = 1, [Delete] = 1 WHERE [{ScopeKey}] = @scopeID AND [PictureNo] > @maxPictureNo"
                , DataContext.Database.CreateParameter("scopeID", DbType.Int32, ScopeID)
                , DataContext.Database.CreateParameter("maxPictureNo", DbType.Byte, maxPhotoNo));
        }

        #endregion

        #region VisitIRScene

        /// <summary>
        /// Reconciles the scene rows with the photo results. Results that share a photo number are
        /// handled as one group. A stored row matching a line and column is revived, a missing one
        /// is created, and rows left unmatched when the group ends are flagged deleted. Results for
        /// one photo number must be adjacent: if a number comes back after another, its rows are
        /// reloaded, and the ones not matched again are flagged.
        /// </summary>
        public void UpdateVisitPictureScenes(IRSessionResult sessionResult)
        {
            // Take the VisitIRScene records that stored before
            List<VisitIRScene> irScenes = null;
            VisitIRScene irSceneToFind;
            // Starts at -1 so the first scene result always loads its stored rows into the list,
            // which begins as null.
            int pictureNum = -1;
            foreach (var photoResult in sessionResult.PhotoResults)
            {
                if (photoResult.IsSceneSet)
                {
                    // Find saved IRScene records with the same ScopeID and PhotoNumber
                    if (pictureNum != photoResult.PhotoNo)
                    {
                        pictureNum = photoResult.PhotoNo;
                        // Before moving to the next photo number, the previous number's rows that
                        // were never matched are flagged deleted.
                        if (!irScenes.IsNullOrEmpty())
                        {
                            foreach (var storedIRScene in irScenes)
                            {
                                storedIRScene.Delete = true;
                                VisitIRScene.Save(storedIRScene);
                            }
                            irScenes.Clear();
                        }
                        irScenes = VisitIRScene.GetVisitPictureNoScenes(this.ScopeID, photoResult.PhotoNo);
                    }
                    // See if photoResult.LineNo and photoResult.ColumnNo exists in saved IRScene
                    var indexOfExistingItem = irScenes.FindIndex(p => p.LineNo == photoResult.LineNo && p.ColumnNo == photoResult.ColumnNo);
                    if (indexOfExistingItem >= 0)
                    {
                        irSceneToFind = irScenes[indexOfExistingItem];
                        irSceneToFind.Delete = false;
                        // Removing the matched row ensures it is not flagged deleted when its
                        // group is closed.
                        irScenes.RemoveAt(indexOfExistingItem);
                    }
                    else
                    {
                        irSceneToFind = VisitIRScene.CreateNew(this.ScopeID, photoResult.PhotoNo, photoResult.LineNo, photoResult.ColumnNo);
                    }
                    VisitIRScene.Save(irSceneToFind);
                }
                else // For not multiscene images, mark as Delete
                {
                    // A photo that is not a scene set keeps no scene rows, so every row with its
                    // number is flagged.
                    DataContext.Database.ExecuteNonQuery("UPDATE _VisitIRScenes SET [_DIRTY] = 1, [Delete] = 1 WHERE VisitID = @visitID AND [PictureNo] = @PictureNo",
                    DataContext.Database.CreateParameter("VisitID", DbType.Int32, this.ScopeID),
                    DataContext.Database.CreateParameter("PictureNo", DbType.Int32, photoResult.PhotoNo));
                }
            }
            // The last group is not closed by a change of photo number inside the loop, so it is
            // closed here.
            if (!irScenes.IsNullOrEmpty())
            {
                foreach (var storedIRScene in irScenes)
                {
                    storedIRScene.Delete = true;
                    VisitIRScene.Save(storedIRScene);
                }
                irScenes.Clear();
            }
            // Mark as Delete other VisitScenes for the visit
            DataContext.Database.ExecuteNonQuery("UPDATE _VisitIRScenes SET [_DIRTY] = 1, [Delete] = 1 WHERE VisitID = @visitID AND [PictureNo] > @pictureNo",
                DataContext.Database.CreateParameter("VisitID", DbType.Int32, this.ScopeID),
                DataContext.Database.CreateParameter("PictureNo", DbType.Int32, sessionResult.MaxPhotoNo));
        }

        /// <summary>
        /// Same reconcile per scene for a session whose scenes already carry their SceneNo. Unlike
        /// the other overload it loads the rows afresh for each scene and does not flag rows above
        /// a maximum number.
        /// </summary>
        public void UpdateVisitPictureScenes(IRTaltedexSessionResult sessionResult)
        {
            foreach (var taltedexSceneResult in sessionResult.Scenes)
            {
                if (!taltedexSceneResult.IsSinglePhoto)
                {
                    // Take the VisitIRScene records that stored before
                    var irScenes = VisitIRScene.GetVisitPictureNoScenes(this.ScopeID, taltedexSceneResult.SceneNo);

                    foreach (var photoResult in taltedexSceneResult.PhotoResults)
                    {
                        // See if photoResult.LineNo and photoResult.ColumnNo exists in saved IRScene
                        var indexOfExistingItem = irScenes.FindIndex(p => p.LineNo == photoResult.LineNo && p.ColumnNo == photoResult.ColumnNo);
                        if (indexOfExistingItem >= 0)
                        {
                            // The matching row is saved unflagged and taken out of the list.
                            irScenes[indexOfExistingItem].Delete = false;
                            VisitIRScene.Save(irScenes[indexOfExistingItem]);
                            irScenes.RemoveAt(indexOfExistingItem);
                        }
                        else
                        {
                            var irSceneToSave = VisitIRScene.CreateNew(this.ScopeID, taltedexSceneResult.SceneNo, photoResult.LineNo, photoResult.ColumnNo);
                            VisitIRScene.Save(irSceneToSave);
                        }
                    }

                    // Rows still in the list matched no photo position of this scene.
                    foreach (var storedIRScene in irScenes)
                    {
                        storedIRScene.Delete = true;
                        VisitIRScene.Save(storedIRScene);
                    }
                }
                else // For not multiscene images, mark as Delete
                {
                    DataContext.Database.ExecuteNonQuery("UPDATE _VisitIRScenes SET [_DIRTY] = 1, [Delete] = 1 WHERE VisitID = @visitID AND [PictureNo] = @PictureNo",
                    DataContext.Database.CreateParameter("VisitID", DbType.Int32, this.ScopeID),
                    DataContext.Database.CreateParameter("PictureNo", DbType.Int32, taltedexSceneResult.SceneNo));
                }
            }
        }

        #endregion

        #region Json Serialization

        /// <summary>
        /// QuestionnaireIDs is written as a JSON string holding the serialized array, for example
        /// "[3,5]", rather than as a nested array. OnReadJson reads it back in that form.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // A null list is left out of the output, so after reading, the property keeps whatever
            // value the instance already had.
            if (QuestionnaireIDs != null) writer.WritePropertyValue(nameof(QuestionnaireIDs), JsonConvert.SerializeObject(QuestionnaireIDs));
            writer.WritePropertyValue(nameof(Line), Line);
            writer.WritePropertyValue(nameof(Column), Column);
        }

        protected override void OnReadJson(JsonTextReader reader, String currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(QuestionnaireIDs):
                    if (reader.TryReadPropertyValue<String>(out String qIDs))
                        QuestionnaireIDs = JsonConvert.DeserializeObject<int[]>(qIDs);
                    break;
                case nameof(Line):
                    Line = reader.ReadPropertyObject<Byte>();
                    break;
                case nameof(Column):
                    Column = reader.ReadPropertyObject<Byte>();
                    break;
                // Any property this class does not know is passed to the base class, which reads
                // the employee, customer and date part.
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion
    }
}
