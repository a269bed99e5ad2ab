/*
 * Read-only questionnaire loaded from _Questionnaires, with flags unpacked from its properties
 * mask and importance. The category name, the root group and the set of answer classes its active
 * questions use are loaded only when first needed. GetIRAnswerClass picks one answer class for IR:
 * first the single class in use, otherwise the most used class that IsValidIRAnswerClass accepts
 * for this questionnaire's class, and it remembers the choice in _irAnswerClassID. The IR class
 * tests compare QuestionnaireClassID against application settings read on each call. OnWriteJson
 * and OnReadJson round-trip the loaded fields, while the cached group, category and answer class
 * data are not written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class Questionnaire : NamedBusinessObject<Questionnaire>
    {
        private int _questionnaireClassID;
        private string _shortName;
        private int _position;
        private short _propertiesMask;
        private string _comments;
        /// <summary>
        /// Cache for RootGroup; it is null until the first read and becomes null again after
        /// ReleaseRootGroupLinks.
        /// </summary>
        private Group _rootGroup;
        private int? _categoryID;
        private int? _questionnaireID;
        /// <summary>
        /// _answerClassIDs caches GetAllAnswerClassIDs, and _irAnswerClassID caches the IR answer
        /// class ID, holding -1 once a search found none.
        /// </summary>
        private IList<int> _answerClassIDs;
        private int? _irAnswerClassID;

        private MerchandisingImportance _importance;
        private QuestionnaireCategories _category;

        public const string QuestionnaireClassIDProperty = "QuestionnaireClassID";
        public const string ShortNameProperty = "ShortName";
        public const string PositionProperty = "Position";
        public const string PropertiesMaskProperty = "PropertiesMask";
        public const string CommentsProperty = "Comments";
        public const string CategoryIDProperty = "CategoryID";

        public new const int NameMaxLength = 100;
        public const int ShortNameMaxLength = 25;
        public const int CommentsMaxLength = 1024;
        public int QuestionnaireClassID
        {
            get { return _questionnaireClassID; }
        }

        public string ShortName
        {
            get { return _shortName; }
        }
        
        /// <summary>
        /// The stored short is cast to the flags enum, and each Is... property below tests one flag
        /// of it.
        /// </summary>
        public QuestionnaireProperties PropertiesMask
        {
            get { return (QuestionnaireProperties)_propertiesMask; }
        }

        public string Comments
        {
            get { return _comments; }
        }

        public int? QuestionnaireID
        {
            get { return _questionnaireID; }
        }

        public int? CategoryID
        {
            get { return _categoryID; }
        }

        /// <summary>
        /// Null means the questionnaire has no category, while an empty string means the ID found
        /// no category. A failed lookup leaves _category null, so the lookup is tried again on the
        /// next read.
        /// </summary>
        public string CategoryName
        {
            get
            {
                if (!_categoryID.HasValue)
                {
                    return null;
                }

                if (_category == null)
                {
                    _category = QuestionnaireCategories.GetByID(_categoryID.Value);
                }

                return _category != null ? _category.Name : string.Empty;
            }
        }

        /// <summary>
        /// The group is loaded on first read; when no root group exists the field stays null and
        /// each read queries again.
        /// </summary>
        public Group RootGroup
        {
            get
            {
                if (_rootGroup == null)
                {
                    LoadRootGroup();
                }

                return _rootGroup;
            }
        }

        /// <summary>
        /// Releases the loaded group's links and drops it, so the next RootGroup read loads it
        /// afresh from the database.
        /// </summary>
        public void ReleaseRootGroupLinks()
        {
            if (_rootGroup != null)
            {
                _rootGroup.ReleaseLinks();
            }

            _rootGroup = null;
        }

        /// <summary>
        /// The short name is used unless it is null or empty, in which case the full name is shown.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(ShortName))
                {
                    return ShortName;
                }

                return Name;
            }
        }

        /// <summary>
        /// Pads Position to six digits before the display name so that text sorting matches numeric
        /// order; position 42 with short name Shelf gives "000042-Shelf".
        /// </summary>
        public string SortOrder
        {
            get { return string.Format("{0:00000#}-{1}", Position, DisplayName); }
        }

        /// <summary>
        /// The root is the first group of this questionnaire whose parent group ID is null.
        /// </summary>
        private void LoadRootGroup()
        {
            _rootGroup = Group.GetList(Group.PropertyEquals("QuestionnaireID", ID).And(Group.PropertyIsNull("QuestionnaireGroupID"))).
                FirstOrDefault();
        }

        /// <summary>
        /// Gets one questionnaire through the shared base lookup, using the same select and factory
        /// as GetList.
        /// </summary>
        public static Questionnaire GetByID(int id)
        {
            return GetByID(id, () => new Questionnaire(), GetSelectQuery, true);
        }

        public static List<Questionnaire> GetList(IFilterSpecification<Questionnaire> filterSpecification)
        {
            return GetList(filterSpecification, () => new Questionnaire(), GetSelectQuery);
        }

        /// <summary>
        /// Columns are read by index in GetSelectQuery order. Column 4 selects [Name] again and its
        /// value replaces the one from column 2, giving null when that column is null, and column
        /// 7, [Mandatory], becomes the importance.
        /// </summary>
        protected override void Initialize(System.Data.IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _questionnaireClassID = record.GetInt32(3);
            _name = record.IsDBNull(4) ? null : record.GetString(4);
            _shortName = record.IsDBNull(5) ? null : record.GetString(5);
            _position = record.GetInt32(6);
            _importance = (MerchandisingImportance)record.GetByte(7);
            _propertiesMask = record.GetInt16(8);
            _statusMask = (StatusMaskFlags)record.GetByte(9);
            _comments = record.IsDBNull(10) ? null : record.GetString(10);
            _questionnaireID = record.IsDBNull(11) ? (int?)null : record.GetInt32(11);
            _categoryID = record.IsDBNull(12) ? (int?)null : record.GetInt32(12);
        }

        internal static string GetSelectQuery()
        {
            return "SELECT [_Questionnaires].[_Dirty], [_Questionnaires].[ID], [_Questionnaires].[Name], [_Questionnaires].[QuestionnaireClassID], [_Questionnaires].[Name], [_Questionnaires].[ShortName], [_Questionnaires].[Position], [_Questionnaires].[Mandatory], [_Questionnaires].[PropertiesMask], [_Questionnaires].[StatusMask], [_Questionnaires].[Comments], [_Questionnaires].[QuestionnaireID], [_Questionnaires].[CategoryID] FROM [_Questionnaires]";
        }

        /// <summary>
        /// Returns each answer class once across the questions linked to the questionnaire,
        /// counting only questions whose status mask has every Active bit set.
        /// </summary>
        internal static IList<int> GetAllAnswerClassIDs(int questionnaireID)
        {
            var query = @"SELECT DISTINCT _Questions.AnswerClassID FROM _QuestionnaireGroupQuestionLks
                                INNER JOIN _Questions ON _Questions.ID = _QuestionnaireGroupQuestionLks.QuestionID
                                WHERE QuestionnaireID = @questionnaireID AND ([_Questions].[StatusMask] & @statusMask = @statusMask)";
            DbParameter[] parameters = {
                                         DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID),
                                         DataContext.Database.CreateParameter("@statusMask", DbType.Byte, StatusMaskFlags.Active)
                                       };
            return DataContext.Database.ExecuteList<int>(query, parameters);
        }

        internal static IList<int> GetIRAllAnswerClassIDs(int questionnaireID)
        {
            // The attribute is used only when the setting is positive and names a Boolean product
            // attribute; otherwise any question with a source ID counts.
            var irProductManagedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);
            CustomAttributeInfo irManagedAttribute = null;
            DbParameter managedParameter = null;
            if (irProductManagedAttributeID > 0)
            {
                irManagedAttribute = CustomAttributeInfo.GetByID(irProductManagedAttributeID);
                if (irManagedAttribute?.Entity != CustomAttributeEntity.Product ||
                    irManagedAttribute?.Type != CustomAttributeType.Boolean)
                {
                    irManagedAttribute = null;
                }
                if (irManagedAttribute != null)
                {
                    managedParameter = DataContext.Database.CreateParameter("TrainedAttributeID", DbType.Int32, irManagedAttribute.ID);
                }
            }

            // The chosen filter is spliced into the query text, and only its trailing space
            // separates it from GROUP BY.
            var whereClause = irManagedAttribute != null ? 
                " AND Q.SourceID IN (SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttributeID AND Value = 1) " : 
                " AND Q.SourceID IS NOT NULL ";
            // Grouping by answer class and sorting by question count puts the most used class
            // first; if five questions use class 7 and two use class 9, the list is 7 then 9.
            var query = @"SELECT Q.AnswerClassID FROM _QuestionnaireGroupQuestionLks
                            INNER JOIN _Questions Q ON Q.ID = _QuestionnaireGroupQuestionLks.QuestionID
                            WHERE QuestionnaireID = @questionnaireID AND (Q.[StatusMask] & @statusMask = @statusMask)" + 
                              whereClause +
                            "GROUP BY Q.AnswerClassID ORDER BY COUNT(Q.ID) DESC ";

            DbParameter[] parameters =
            {
                DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("@statusMask", DbType.Byte, StatusMaskFlags.Active),
                managedParameter
            };
            return DataContext.Database.ExecuteList<int>(query, parameters);
        }

        public MerchandisingImportance Importance { get { return _importance; } }

        /// <summary>
        /// Any importance other than Optional counts as mandatory.
        /// </summary>
        public bool IsMandatory { get { return _importance != MerchandisingImportance.Optional; } }

        public bool IsControling { get { return PropertiesMask.HasFlag(QuestionnaireProperties.Controling); } }

        public bool IsMonitoring { get { return PropertiesMask.HasFlag(QuestionnaireProperties.Monitoring); } }

        public bool IsCoaching { get { return PropertiesMask.HasFlag(QuestionnaireProperties.Coaching); } }

        public bool IsAssigned { get { return PropertiesMask.HasFlag(QuestionnaireProperties.Assigned); } }

        public bool OnlyOnceCompleted { get { return PropertiesMask.HasFlag(QuestionnaireProperties.OnlyOnceCompleted); } }

        public int Position { get { return _position; } }

        public bool PreserveAnswers { get { return PropertiesMask.HasFlag(QuestionnaireProperties.PreserveAnswers); } }

        /// <summary>
        /// The first result is kept for the life of this object, so later changes in the database
        /// are not seen.
        /// </summary>
        public IList<int> GetAllAnswerClassIDs()
        {
            return _answerClassIDs ?? (_answerClassIDs = GetAllAnswerClassIDs(ID));
        }           

        /// <summary>
        /// Calls the static query directly, so each read goes to the database and neither uses nor
        /// fills the _answerClassIDs cache. It returns null unless exactly one class is in use.
        /// </summary>
        public AnswerClass SingleAnswerClass
        {
            get
            {
                var answerClassIDs = GetAllAnswerClassIDs(ID);
                if (answerClassIDs != null && answerClassIDs.Count == 1)
                {
                    return AnswerClass.GetByID(answerClassIDs[0]);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns null unless the IR flag is set, and a cached ID is looked up directly. Otherwise
        /// the single class in use is taken and cached when it is valid. With no class or several
        /// classes in use, the valid class used by the most questions is chosen and its ID, or -1,
        /// is cached. A single class that is not valid returns null and is not cached, so the
        /// checks run again on the next call.
        /// </summary>
        public AnswerClass GetIRAnswerClass()
        {
            if (!PropertiesMask.HasFlag(QuestionnaireProperties.IR))
            {
                return null;
            }

            AnswerClass answerClass = null;
            if (_irAnswerClassID.HasValue)
            {
                answerClass = AnswerClass.GetByID(_irAnswerClassID.Value);
            }
            else
            {
                answerClass = SingleAnswerClass;
                if (answerClass == null)
                {
                    // Get the most used answerclass
                    var usedAnswClasses = GetIRAllAnswerClassIDs(ID);
                    // AnswerClass.GetByID runs for each ID in order of use and stops at the first
                    // class that passes IsValidIRAnswerClass.
                    answerClass = usedAnswClasses?.Select(p => AnswerClass.GetByID(p)).FirstOrDefault(p => IsValidIRAnswerClass(p));
                    _irAnswerClassID = answerClass != null ? answerClass.ID : -1;
                }
                else if (IsValidIRAnswerClass(answerClass))
                {
                    _irAnswerClassID = answerClass.ID;
                }
                else
                {
                    answerClass = null;
                }
            }

            return answerClass;
        }

        /// <summary>
        /// Multiple-choice types fit only shelf-space or facing questionnaire classes, numeric ones
        /// (integer, real: what the facing extractors read) the facing class. The listed
        /// presence-style types fit only the presence class. Every other type, and null, is
        /// rejected.
        /// </summary>
        private bool IsValidIRAnswerClass(AnswerClass answerClass)
        {
            if (answerClass == null)
            {
                return false;
            }

            var answerType = answerClass.AnswerType;
            switch (answerType)
            {
                case AnswerTypes.MultipleChoice:
                case AnswerTypes.MultipleChoiceMatrix:
                    return IsIRShelfSpace() || IsIRFacing();
                case AnswerTypes.Integer:
                case AnswerTypes.Real:
                    return IsIRFacing();
                case AnswerTypes.YesNo:
                case AnswerTypes.PictureChoice:
                case AnswerTypes.AggregateMatrix:
                case AnswerTypes.AggregateGrid:
                case AnswerTypes.OutOfStock:
                case AnswerTypes.PlanogramChoice:
                case AnswerTypes.Gauge:
                    return IsIRPresence();
            }

            return false;
        }

        /// <summary>
        /// Each IR class test reads its setting on every call, so a questionnaire matches only one
        /// of them unless several settings hold the same ID.
        /// </summary>
        public bool IsIRPresence()
        {
            return QuestionnaireClassID == ApplicationContext.Current.GetSetting<int>("IRPresenceClassID", false);
        }

        public bool IsIRShelfSpace()
        {
            return QuestionnaireClassID == ApplicationContext.Current.GetSetting<int>("IRShelfSpaceClassID", false);
        }

        public bool IsIRFacing()
        {
            return QuestionnaireClassID == ApplicationContext.Current.GetSetting<int>("IRFacingClassID", false);
        }

        /// <summary>
        /// Requires the IR flag and one of the presence, facing or shelf-space classes; the class
        /// that IsNoOfShelfs checks is not among them.
        /// </summary>
        public bool CanBeCompletedByIR()
        {
            return PropertiesMask.HasFlag(QuestionnaireProperties.IR) && (IsIRPresence() || IsIRFacing() || IsIRShelfSpace());
        }

        public bool IsNoOfShelfs()
        {
            return ApplicationContext.Current.GetSetting<int>("IRNoOfShelfsClassID", false) == QuestionnaireClassID;
        }

        /// <summary>
        /// Writes the loaded fields under their field names, which OnReadJson matches case by case,
        /// and leaves the other fields to the base methods.
        /// </summary>
        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_categoryID", _categoryID);
            writer.WritePropertyValue("_questionnaireClassID", _questionnaireClassID, 0);
            writer.WritePropertyValue("_shortName", _shortName);
            writer.WritePropertyObject("_position", _position);
            writer.WritePropertyValue("_importance", _importance, MerchandisingImportance.Optional);
            writer.WritePropertyValue("_propertiesMask", _propertiesMask, (short)0);
            writer.WritePropertyValue("_statusMask", _statusMask, StatusMaskFlags.None);
            writer.WritePropertyValue("_comments", _comments);
            writer.WritePropertyValue("_questionnaireID", _questionnaireID);
        }

        /// <summary>
        /// Unknown property names pass to the base reader, so both methods must use the same names
        /// for the fields to round-trip.
        /// </summary>
        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_categoryID":
                    reader.ReadPropertyValue(ref _categoryID);
                    break;
                case "_questionnaireClassID":
                    reader.ReadPropertyValue(ref _questionnaireClassID);
                    break;
                case "_shortName":
                    reader.ReadPropertyValue(ref _shortName);
                    break;
                case "_position":
                    reader.ReadPropertyValue(ref _position);
                    break;
                case "_importance":
                    reader.ReadPropertyValue(ref _importance);
                    break;
                case "_propertiesMask":
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                case "_statusMask":
                    reader.ReadPropertyValue(ref _statusMask);
                    break;
                case "_comments":
                    reader.ReadPropertyValue(ref _comments);
                    break;
                case "_questionnaireID":
                    reader.ReadPropertyValue(ref _questionnaireID);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
