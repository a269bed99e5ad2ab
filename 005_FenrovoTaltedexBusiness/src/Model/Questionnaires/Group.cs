using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// Questionnaire group data.
    /// </summary>
    public class Group : NamedBusinessObject<Group>
    {
        #region Private Fields.

        private int? _questionnaireGroupID;
        private int _questionnaireID;
        private string _matchingCode;

        private Group _parentGroup;
        private List<Group> _childGroups;

        private IList<GroupQuestionLink> _groupQuestionLinks;

        private bool? _haveQuestionWithDefaultAnswer;

        private AnswerClass _uniqueAnswerClass;
        private int? _uniqueAnswerClassID;
        private byte _propertiesMask;
        private int _position;

        private string _imageLink;

        private int? _sourceID;
        private byte? _sourceType;
        private int? _questionMaskLevel;

        #endregion Private Fields.

        #region Constants.

        /// <summary>
        /// Maximum group columns to be displayed.
        /// </summary>
        public const string ColumnsProperty = "Columns";
        /// <summary>
        /// Property name of the <see cref="QuestionnaireGroupID"/> property.
        /// </summary>
        public const string QuestionnaireGroupIDProperty = "QuestionnaireGroupID";
        /// <summary>
        /// Property name of the <see cref="QuestionnaireID"/> property.
        /// </summary>
        public const string QuestionnaireIDProperty = "QuestionnaireID";
        /// <summary>
        /// Property name of the <see cref="MatchingCode"/> property.
        /// </summary>
        public const string MatchingCodeProperty = "MatchingCode";
        /// <summary>
        /// Maximum length of the <see cref="Name"/> property.
        /// </summary>
        public const int NameMaxLength = 100;
        /// <summary>
        /// Maximum length of the <see cref="MatchingCode"/> property.
        /// </summary>
        public const int MatchingCodeMaxLength = 16;

        #endregion Constants.

        #region Constructors.

        /// <summary>
        /// Initializes an instance of <see cref="Group"/> class.
        /// </summary>
        protected Group()
        {
        }

        #endregion Constructors.

        #region Public Properties.

        /// <summary>
        /// Gets parent group id.
        /// </summary>
        /// <remarks>
        /// Refers to <see cref="Group"/> id.
        /// </remarks>
        public int? QuestionnaireGroupID
        {
            get { return _questionnaireGroupID; }
        }

        /// <summary>
        /// Gets parent group object.
        /// </summary>
        public Group ParentGroup
        {
            get
            {
                // A null parent ID marks a root group, and the database is never queried for it.
                if (!this.QuestionnaireGroupID.HasValue)
                    return null;
                // The parent is loaded once and kept. Children built by InternalGetSubGroups get
                // it set ahead of time, which avoids a query.
                return _parentGroup ?? (_parentGroup = GetByID(QuestionnaireGroupID.Value));
            }
        }

        /// <summary>
        /// Gets questionnaire ID.
        /// </summary>
        /// <remarks>
        /// Refers to <see cref="Questionnaire"/>.
        /// </remarks>
        public int QuestionnaireID
        {
            get { return _questionnaireID; }
        }

        /// <summary>
        /// Gets matching code.
        /// </summary>
        /// <remarks>
        /// Used to match current group with another source document group.
        /// For example, groups from one CSR document match the group matching code
        /// with another group of a different CSR document.
        /// </remarks>
        public string MatchingCode
        {
            get { return _matchingCode; }
        }

        /// <summary>
        /// Gets display position.
        /// </summary>
        /// <remarks>
        /// Used to sort group in presentation layer.
        /// </remarks>
        public int Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Gets actual level depth in group hierarchy.
        /// </summary>
        public int Level
        {
            get
            {
                // Reading ParentGroup first fills _parentGroup, so the field is safe to use on the
                // next line. A root group is level 1, its child level 2.
                if (ParentGroup != null)
                    return _parentGroup.Level + 1;
                return 1;
            }
        }

        /// <summary>
        /// Properties mask, it denotes that group is leaf, etc. <see cref="QuestionnaireGroupProperties"/>
        /// </summary>
        public byte PropertiesMask
        {
            get { return _propertiesMask; }
        }

        /// <summary>
        /// Gets parent questionnaire data object.
        /// </summary>
        public Questionnaire Questionnaire
        {
            get { return Questionnaire.GetByID(this.QuestionnaireID); }
        }

        /// <summary>
        /// Gets image link path and filename.
        /// </summary>
        public string ImageLink
        {
            get 
            {
                // Null means not loaded yet. A missing row is stored as an empty string so the
                // lookup runs only once.
                if (_imageLink == null)
                {
                    _imageLink = Convert.ToString(TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT [ImageLink] FROM [_QuestionnaireGroupImageLinks] WHERE [QuestionnaireGroupID] = @questionnaireGroupID", DataContext.Database.CreateParameter("questionnaireGroupID", DbType.Int32, this.ID)), typeof(string)));
                    if (_imageLink == null)
                    {
                        _imageLink = string.Empty;
                    }
                }
                return _imageLink;
            }
        }

        /// <summary>
        /// Gets max question level for leaf child groups.
        /// </summary>
        public int QuestionMaskLevel
        {
            get
            {
                if (_questionMaskLevel.HasValue)
                {
                    return _questionMaskLevel.Value;
                }
                else
                {
                    // Each distinct leaf level sets one bit. Leaf levels 2 and 3 give 4 + 8 = 12.
                    // DISTINCT keeps repeated levels from adding their bit twice.
                    object questionMaskLevel = DataContext.Database.ExecuteScalar("SELECT SUM(DISTINCT 1<<[LeafLevel]) FROM [_LeafGroups] WHERE QuestionnaireID = @questionnaireID AND [GroupID] = @questionnaireGroupID", 
                        DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, QuestionnaireID),
                        DataContext.Database.CreateParameter("@questionnaireGroupID", DbType.Int32, this.ID));
                    _questionMaskLevel = (int?)(TypeHelper.ConvertValue(questionMaskLevel, typeof(int?)));
                    // No leaf rows give SQL NULL, which is cached as 0 so later calls skip the
                    // query.
                    if (_questionMaskLevel.HasValue == false)
                    {
                        _questionMaskLevel = 0;
                    }
                    return _questionMaskLevel.Value;
                }
            }
        }

        /// <summary>
        /// Gets whether current group can take pictures uploaded from Photo Capture activity.
        /// </summary>
        public bool CanTakePhoto
        {
            get { return 0 != (this.PropertiesMask & (byte)QuestionnaireGroupProperties.CanTakePhoto); }
        }

        /// <summary>
        /// Gets whether current group must take pictures before commit from Photo Capture activity.
        /// </summary>
        public bool MustTakePhoto
        {
            get { return 0 != (this.PropertiesMask & (byte)QuestionnaireGroupProperties.MustTakePhoto); }
        }

        /// <summary>
        /// Gets whether current group is configured to be answered with one or more answers.
        /// </summary>
        public bool IsMandatoryResponse
        {
            get { return 0 != (this.PropertiesMask & (byte)QuestionnaireGroupProperties.MadatoryResponse); }
        }

        /// <summary>
        /// Gets whether current group is leaf.
        /// </summary>
        public bool IsLeafGroup
        {
            // This loads and caches all sub groups just to test for any.
            get { return GetSubGroups().FirstOrDefault() == null; }
        }

        /// <summary>
        /// Gets whether current group have only one subgroup.
        /// </summary>
        public bool HasOneSubgroup()
        {
            return GetSubGroups().Count == 1;
        }

        /// <summary>
        /// Gets source document identifier.
        /// </summary>
        public int? SourceID
        {
            get { return _sourceID; }
        }

        /// <summary>
        /// Gets source type.
        /// </summary>
        public byte? SourceType
        {
            get { return _sourceType; }
        }

        /// <summary>
        /// Gets whether group have thumbnail item to be displayed.
        /// </summary>
        public bool HasThumbnail
        {
            get { return _sourceID != null && _sourceType != null; }
        }
        #endregion Public Properties.

        #region Public Methods.
        /// <summary>
        /// Gets whether specific group belongs{is child of} hierarchy of current group.
        /// </summary>
        /// <param name="group">Reference to group to test.</param>
        /// <returns>True if specific group belongs{is child of} hierarchy of current group.</returns>
        public bool BelongsHierarchyGroup(Group group)
        {
            // Groups are compared by ID, not by reference. This walks up from this group's
            // ancestors looking for the given group.
            if (this.ID == group.ID)
            {
                return true;
            }
            if (this.ParentGroup == null)
            {
                return false;
            }
            return this.ParentGroup.BelongsHierarchyGroup(group);
        }

        /// <summary>
        /// Gets whether hierarchy groups have at least one common part.
        /// </summary>
        /// <param name="group">Reference to group to test.</param>
        /// <returns>True if specific group has common hierarchy part.</returns>
        public bool HaveHierarchyChildLink(Group group)
        {
            // This walks up the given group's ancestors, which is the reverse of
            // BelongsHierarchyGroup. Reaching the root without a match ends at null and false.
            if (group == null)
            {
                return false;
            }
            if (this.ID == group.ID)
            {
                return true;
            }
            return this.HaveHierarchyChildLink(group.ParentGroup);
        }

        /// <summary>
        /// Gets whether one subgroup question or subquestion item has default answer.
        /// </summary>
        /// <returns>True if is one subgroup question or subquestion item has default answer.</returns>
        public bool GetHaveQuestionWithDefaultAnswer()
        {
            if (_haveQuestionWithDefaultAnswer != null)
            {
                return (bool)_haveQuestionWithDefaultAnswer;
            }
            // The cache is set to false before the scan, so a later call returns the cached answer
            // without rescanning the links.
            _haveQuestionWithDefaultAnswer = false;
            // normal questions without subquestions

            foreach (GroupQuestionLink link in GetAllGroupQuestionLinks())
            {
                // The scan covers this group's links plus every ancestor's, through
                // GetAllGroupQuestionLinks.
                if (link.Question.AnswerClass.DefaultAnswer != null)
                {
                    _haveQuestionWithDefaultAnswer = true;
                    break;
                }
            }
            return (bool)_haveQuestionWithDefaultAnswer;
        }


        /// <summary>
        /// Creates new group.
        /// </summary>
        /// <returns>New instance of <see cref="Group"/> class.</returns>
        public static Group CreateNew()
        {
            // The new group is marked New so saving treats it as an insert. None of its fields are
            // filled.
            return new Group { OriginalState = ObjectState.New };
        }

        /// <summary>
        /// Gets group data object by specific id.
        /// </summary>
        /// <param name="id">Reference to group id.</param>
        /// <returns>Group object.</returns>
        public static Group GetByID(int id)
        {
            // There is no cache. Each call runs a query, and a missing ID returns null.
            Group result = null;
            string query = String.Format("{0} WHERE ID = @ID", GetSelectQuery());
            using (IDataReader reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
            {
                if (reader.Read())
                {
                    result = new Group();
                    result.Initialize(reader);
                }
            }
            return result;
        }

        #region Factory Methods

        /// <summary>
        /// Gets list of groups.
        /// </summary>
        /// <param name="filterSpecification">Reference to filter to apply.</param>
        /// <returns>Group list (if exist).</returns>
        public static List<Group> GetList(IFilterSpecification<Group> filterSpecification)
        {
            return TaltedexBusinessObject<Group>.GetList(filterSpecification,
                () => { return new Group(); },
                () => GetSelectQuery());
        }
        #endregion Factory Methods

        #region BusinessObjectBase
        /// <summary>
        /// Initialize object with result record from database.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals follow GetSelectQuery. Name, QuestionnaireID, Position and PropertiesMask
            // are read without a null check, so a null there would throw.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _questionnaireGroupID = record.IsDBNull(3) ? (int?)null : record.GetInt32(3);
            _questionnaireID = record.GetInt32(4);
            _matchingCode = record.IsDBNull(5) ? null : record.GetString(5);
            _sourceID = record.IsDBNull(6) ? (int?)null : record.GetInt32(6);
            _sourceType = record.IsDBNull(7) ? (byte?)null : record.GetByte(7);
            _position = record.GetInt32(8);
            _propertiesMask = record.GetByte(9);
        }
        #endregion BusinessObjectBase

        /// <summary>
        /// Gets basic group select SQL query.
        /// </summary>
        /// <returns>SQL query to retrieve groups.</returns>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [QuestionnaireGroupID], [QuestionnaireID], [MatchingCode], [SourceID], [SourceType], [Position], [PropertiesMask] FROM [_QuestionnaireGroups]";
        }

        /// <summary>
        /// Gets whether current group or one of its ancestors have question links.
        /// </summary>
        /// <returns>True if current group or one of its ancestors have question links</returns>
        public bool HaveQuestionLinks()
        {
            bool returnValue = true;
            // A null parent makes the comparison false, so only this group's own links are
            // checked.
            if (returnValue == ParentGroup?.HaveQuestionLinks())
            {
                return true;
            }
            else
            {
                return GetQuestionLinks().FirstOrDefault() != null;
            }
        }

        /// <summary>
        /// Gets unique answer class used in current and all ancestor groups.
        /// </summary>
        /// <returns>Unique answer class object in group hierarchy if exist.</returns>
        public AnswerClass GetUniqueAnswerClass()
        {
            // _uniqueAnswerClassID doubles as the computed flag. It is 0 when nothing was found
            // and null only before the first run, so a null result is also cached.
            if (_uniqueAnswerClassID != null)
            {
                return _uniqueAnswerClass;
            }
            AnswerClass uniqueAnswerClass = null;
            Group parent = ParentGroup;
            // Setting the flag before recursing marks this group as computed. An early return
            // below then caches null.
            _uniqueAnswerClass = null;
            _uniqueAnswerClassID = 0;
            if (parent != null)
            {
                uniqueAnswerClass = parent.GetUniqueAnswerClass();

                // If the parent has questions but no shared class, no class can be common to the
                // whole chain, so null is returned.
                if (parent.HaveQuestionLinks() && uniqueAnswerClass == null)
                {
                    return _uniqueAnswerClass;
                }
            }
            if (uniqueAnswerClass == null)
            {
                GroupQuestionLink link = GetQuestionLinks().FirstOrDefault();
                if (link != null)
                {
                    uniqueAnswerClass = link.Question.AnswerClass;
                }
            }

            if (uniqueAnswerClass != null)
            {
                // Every link in this group must share the candidate class. One mismatch drops it.
                if (GetQuestionLinks().Cast<GroupQuestionLink>().Any(link => uniqueAnswerClass.ID != link.Question.AnswerClassID))
                {
                    uniqueAnswerClass = null;
                }
            }

            // if answer class match - then returns value
            if (uniqueAnswerClass != null)
            {
                _uniqueAnswerClass = uniqueAnswerClass;
                _uniqueAnswerClassID = _uniqueAnswerClass.ID;
            }
            return _uniqueAnswerClass;
        }

        /// <summary>
        /// Gets whether group have questions with "title" answers, ie: examples of
        /// test "True or false", example of title{or category answer} radiobutton.
        /// </summary>
        /// <returns>True if current group have questions with title answers.</returns>
        public bool HaveQuestionWithTitleAnswers()
        {
            AnswerClass answerClass = GetUniqueAnswerClass();
            if (answerClass == null)
            {
                return false;
            }
            return (answerClass.AnswerType == AnswerTypes.CheckTitle || answerClass.AnswerType == AnswerTypes.RadioTitle);
        }

        /// <summary>
        /// Gets sub groups of current group.
        /// </summary>
        /// <returns>List of <see cref="Group"/> childs of current group.</returns>
        public IList<Group> GetSubGroups()
        {
            // Sub groups are loaded once. ReleaseLinks resets the cache so they reload on the next
            // call.
            return _childGroups ?? (_childGroups = InternalGetSubGroups());
        }

        /// <summary>
        /// Gets group question links associated with current group.
        /// </summary>
        /// <returns>Collection of <see cref="GroupQuestionLink"/> items if exist.</returns>
        public IEnumerable<GroupQuestionLink> GetQuestionLinks()
        {
            return _groupQuestionLinks ?? (_groupQuestionLinks = GroupQuestionLink.GetByGroup(this));
        }
        
        /// <summary>
        /// Gets all group question links.
        /// </summary>
        /// <returns>All <see cref="GroupQuestionLink"/> items.</returns>
        public IEnumerable<GroupQuestionLink> GetAllGroupQuestionLinks()
        {
            if (_questionnaireGroupID == null)
            {
                return GetQuestionLinks();
            }
            else
            {
                // A non-null parent ID assumes the parent exists. Ancestor links come first, root
                // first, then this group's links.
                return ParentGroup.GetAllGroupQuestionLinks().Concat(GetQuestionLinks());
            }
        }
        #endregion Public Methods.

        #region Private Methods.

        /// <summary>
        /// Releases and dispose associated objects.
        /// </summary>
        /// <param name="disposing">Whether it has been called from Dispose</param>
        protected override void OnDispose(bool disposing)
        {
            if (disposing == true)
            {
                // Only the cached answer class is disposed here. Child groups and links are
                // released through ReleaseLinks.
                DisposeHelper.DisposeAndNullify(ref _uniqueAnswerClass);
            }
            base.OnDispose(disposing);
        }

        /// <summary>
        /// Release internal associated objects.
        /// </summary>
        public void ReleaseLinks()
        {
            // Children are released first, depth first, to drop references through the whole
            // loaded subtree.
            if (_childGroups != null)
            {
                foreach (Group childGroup in _childGroups)
                {
                    childGroup.ReleaseLinks();
                }
                _childGroups = null;
            }
            if (_groupQuestionLinks != null)
            {
                foreach (GroupQuestionLink link in _groupQuestionLinks)
                {
                    link.ReleaseLinks();
                }
                _groupQuestionLinks = null;
            }
            // After this, ParentGroup reloads from the database on next access.
            _parentGroup = null;
        }

        #endregion Private Methods.

        /// <summary>
        /// Gets <see cref="PictureInfo" /> object for current group.
        /// </summary>
        /// <returns><see cref="PictureInfo" /> object if group have thumbnail, otherwise null.</returns>
        public PictureInfo GetPictureInfo()
        {
            PictureInfo result = PictureInfo.CreatePictureInfo(this.Questionnaire?.DisplayName, this.ImageLink);
            // The thumbnail path must match the name and folder in GetPictureStorage, so saved
            // pictures are found again.
            string thumbnailFilePath = Path.Combine(PictureManager.GetPicturesFolder(false), "Questionnaires", String.Format("QGroup{0}.jpg", this.ID));
            if (File.Exists(thumbnailFilePath))
            {
                result.SetFileInfo(new FileInfo(thumbnailFilePath), null, null);
            }
            return result;
        }

        /// <summary>
        /// Gets storage options to save picture.
        /// </summary>
        /// <returns>An instance of <see cref="MediaStorageOptions" />.</returns>
        public MediaStorageOptions GetPictureStorage()
        {
            return new MediaStorageOptions
            {
                Directory = Path.Combine(PictureManager.GetPicturesFolder(false), "Questionnaires"),
                Name = String.Format("QGroup{0}.jpg", this.ID)
            };
        }

        #region Private Methods

        /// <summary>
        /// Internal/uncached sub group query.
        /// </summary>
        /// <returns>List of groups.</returns>
        private List<Group> InternalGetSubGroups()
        {
            List<Group> result = new List<Group>();
            // Children are limited to the same questionnaire and sorted by Position for display
            // order.
            string query = string.Format("{0} WHERE (QuestionnaireID = @questionnaireID) AND QuestionnaireGroupID = @questionnaireGroupID ORDER BY [Position]", GetSelectQuery());
            using (IDataReader reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, this.QuestionnaireID), DataContext.Database.CreateParameter("questionnaireGroupID", DbType.Int32, this.ID)))
            {
                while (reader.Read())
                {
                    Group child = new Group();
                    child.Initialize(reader);
                    // The parent is set so the children's ParentGroup and Level need no query.
                    child._parentGroup = this;
                    result.Add(child);
                }
            }
            return result;
        }

        /// <summary>
        /// Override here to write other json data to serialize.
        /// </summary>
        /// <param name="writer">An instance of <see cref="JsonTextWriter" />.</param>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            if (_questionnaireGroupID != null)
            {
                // The parent ID is written only when present. A root group omits it, and reading
                // leaves it null.
                writer.WritePropertyValue(nameof(_questionnaireGroupID), _questionnaireGroupID.Value, default(int));
            }
            writer.WritePropertyValue(nameof(_questionnaireID), _questionnaireID, default(int));
            writer.WritePropertyValue(nameof(_matchingCode), _matchingCode, default(string));
            writer.WritePropertyValue(nameof(_sourceID), _sourceID, default(int?));
            writer.WritePropertyValue(nameof(_sourceType), _sourceType, default(byte?));
            writer.WritePropertyObject(nameof(_position), _position);
            writer.WritePropertyValue(nameof(_imageLink), _imageLink, default(string));
            writer.WritePropertyValue(nameof(_propertiesMask), _propertiesMask, default(byte));
        }

        /// <summary>
        /// Override here to read other properties from json.
        /// </summary>
        /// <param name="reader">An instance of <see cref="JsonTextReader" />.</param>
        /// <param name="currentProperty">Property being read.</param>
        protected override void OnReadJson(JsonTextReader reader, String currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(_questionnaireGroupID):
                    // The parent ID is assigned only when a value was read, so it stays null
                    // otherwise.
                    if (reader.TryReadPropertyValue(out int questionnaireGroupID))
                    {
                        _questionnaireGroupID = questionnaireGroupID;
                    }
                    break;
                case nameof(_questionnaireID):
                    reader.ReadPropertyValue(ref _questionnaireID);
                    break;
                case nameof(_matchingCode):
                    reader.ReadPropertyValue(ref _matchingCode);
                    break;
                case nameof(_sourceID):
                    reader.ReadPropertyValue(ref _sourceID);
                    break;
                case nameof(_sourceType):
                    reader.ReadPropertyValue(ref _sourceType);
                    break;
                case nameof(_position):
                    reader.ReadPropertyValue(ref _position);
                    break;
                case nameof(_imageLink):
                    reader.ReadPropertyValue(ref _imageLink);
                    break;
                case nameof(_propertiesMask):
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

    #endregion Private Methods

}
}
