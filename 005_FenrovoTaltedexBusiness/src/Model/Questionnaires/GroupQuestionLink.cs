using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;


namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// Group question link.
    /// </summary>
    public class GroupQuestionLink : TaltedexBusinessObject<GroupQuestionLink>
    {
        private int _position;
        private Group _group;
        private Question _question;
        /// <summary>
        /// This caps how many links one group load keeps in memory.
        /// </summary>
        private const int MaxQuestionsPerGroup = 1000;

        /// <summary>
        /// Property name of the <see cref="QuestionnaireID"/> property.
        /// </summary>
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        /// <summary>
        /// Property name of the <see cref="QuestionnaireGroupID"/> property.
        /// </summary>
        public const string QuestionnaireGroupIDProperty = "QuestionnaireGroupID";

        /// <summary>
        /// Property name of the <see cref="QuestionID"/> property.
        /// </summary>
        public const string QuestionIDProperty = "QuestionID";

        /// <summary>
        /// Property name of the <see cref="Position"/> property.
        /// </summary>
        public const string PositionProperty = "Position";

        /// <summary>
        /// Initializes an instance of <see cref="GroupQuestionLink"/> class.
        /// </summary>
        protected GroupQuestionLink()
        {
        }

        /// <summary>
        /// Gets corresponding questionnaireID.
        /// </summary>
        /// <remarks>
        /// Shortcut to <c>Group.QuestionnaireID</c> - Can be removed from TN_QUESTIONNAIRE_QUESTIONS table.
        /// </remarks>
        public int QuestionnaireID
        {
            // This needs Group set. It throws after ReleaseLinks has nulled _group.
            get { return this.Group.QuestionnaireID; }
        }

        /// <summary>
        /// Gets corresponding parent group ID.
        /// </summary>
        /// <remarks>
        /// Refers to <see cref="Group"/> object.
        /// </remarks>
        public int QuestionnaireGroupID
        {
            get { return this.Group.ID; }
        }

        /// <summary>
        /// Gets group parent object.
        /// </summary>
        public Group Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Gets asociated question ID.
        /// </summary>
        public int QuestionID
        {
            // This throws after ReleaseLinks has nulled _question.
            get { return this.Question.ID; }
        }

        /// <summary>
        /// Gets question object.
        /// </summary>
        public Question Question
        {
            get { return _question; }
        }

        /// <summary>
        /// Gets or sets question display order position.
        /// </summary>
        public int Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        /// <summary>
        /// Releases associated links.
        /// </summary>
        public void ReleaseLinks()
        {
            if (_question != null)
            {
                _question.ReleaseLinks();
            }
            _question = null;
            _group = null;
        }

        /// <summary>
        /// Gets group question links list by specific grou.
        /// </summary>
        /// <param name="group">Reference to group.</param>
        /// <returns>List of group question links</returns>
        public static IList<GroupQuestionLink> GetByGroup(Group group)
        {
            List<GroupQuestionLink> questionLinks = new List<GroupQuestionLink>();
            DbParameter[] parameters = { DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, group.QuestionnaireID),
                                         DataContext.Database.CreateParameter("questionnaireGroupID", DbType.Int32, group.ID) };
            // Question columns 0 to 8 feed Question.CreateNew. Link ID and position come at
            // ordinals 9 and 10, so changes here must keep that order.
            string query = @"SELECT Q.[_Dirty], Q.[ID], Q.[Name], Q.[ShortName], Q.[StatusMask], Q.[AnswerClassID], Q.[MatchingCode], Q.[SourceID], Q.[SourceType],  QGQL.ID, QGQL.Position
                            FROM [_QuestionnaireGroupQuestionLks] QGQL
                            INNER JOIN [_Questions] Q  ON QGQL.QuestionID = Q.[ID] 
                            WHERE (questionnaireID = @questionnaireID) AND (QuestionnaireGroupID = @questionnaireGroupID)
                            ORDER BY QGQL.Position
                            ";

            using (IDataReader reader = DataContext.Database.ExecuteReader(query, parameters.ToArray()))
            {
                while (reader.Read())
                {
                    GroupQuestionLink link = new GroupQuestionLink { _group = group, _question = Question.CreateNew(reader) };
                    link.ID = reader.GetInt32(9);
                    // Setting Position raises a change notification while loading. A freshly built
                    // link starts at 0, so any nonzero position fires one.
                    link.Position = reader.GetInt32(10);
                    questionLinks.Add(link);
                    // temporary workaround for excessive memory loading for super larger groups
                    // it's possible there are lack of questions (ie: groups with more of 1000 questions),
                    // so record navigation is a need.
                    if (questionLinks.Count > MaxQuestionsPerGroup)
                    {
                        break;
                    }
                }
            }
            return questionLinks;
        }
    }
}
