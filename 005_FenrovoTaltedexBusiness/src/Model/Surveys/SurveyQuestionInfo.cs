/*
 * Describes a survey question read from a record and converts its answer between the stored string
 * and a typed value according to AnswerType. Instances come from CreateFromRecord, which runs
 * Initialize on a record holding ID, category, text, answer type, importance and an optional
 * answer. GetAnswerValue parses the stored Answer, and FormatValueToDB produces the string to
 * store. Decimals travel as hundredths in both directions, so the two methods must change
 * together.
 */
using System;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Customers;
using TaltedexSR = Fenrovo.Taltedex.Business.Properties.Resources;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    /// <summary>
    /// Describes a question of a SurveyTemplate.
    /// </summary>
    public class SurveyQuestionInfo : TaltedexBusinessObject<SurveyQuestionInfo>
    {
        #region Fields

        public const string CategoryIDProperty = "CategoryID";
        public const string TextProperty = "Text";
        public const string AnswerTypeProperty = "AnswerType";
        public const string ImportanceProperty = "Importance";

        /// <summary>
        /// The Text setter checks this limit. Longer text is still stored but is flagged with a
        /// property error.
        /// </summary>
        public const int TextMaxLength = 255;

        private int _categoryID;
        private string _text;
        private AnswerType _answerType;
        private MerchandisingImportance _importance;

        #endregion

        #region Constructors

        protected SurveyQuestionInfo()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the associated SurveyTemplateCategory.
        /// </summary>
        public int CategoryID
        {
            get { return _categoryID; }
            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    OnPropertyChanged(CategoryIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of this instance.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;

                    // Null, empty or text of up to 255 characters clears the error, while 256
                    // characters sets the formatted length message. The error is set before the
                    // change notification is raised.
                    if (!string.IsNullOrEmpty(_text) && _text.Length > TextMaxLength)
                        SetPropertyError(TextProperty, string.Format(TaltedexSR.BusinessObject_InvalidPropertyLength, GetFriendlyName(TextProperty), TextMaxLength));
                    else
                        SetPropertyError(TextProperty, string.Empty);

                    OnPropertyChanged(TextProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the answer type.
        /// </summary>
        public AnswerType AnswerType
        {
            get { return _answerType; }
            set
            {
                if (_answerType != value)
                {
                    _answerType = value;
                    OnPropertyChanged(AnswerTypeProperty);
                }
            }

        }

        /// <summary>
        /// Gets or sets the importance.
        /// </summary>
        public MerchandisingImportance Importance
        {
            get { return _importance; }
            set
            {
                if (_importance != value)
                {
                    _importance = value;
                    OnPropertyChanged(ImportanceProperty);
                }
            }

        }

        /// <summary>
        /// Gets or sets the answer associated to this question in the visit.
        /// </summary>
        public string Answer { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns null for an unhandled type, and for Decimal, Integer or List text that is empty
        /// or does not convert. Callers must expect null for those types.
        /// </summary>
        public object GetAnswerValue()
        {
            object value = null;

            var text = Answer;

            switch (AnswerType)
            {
                case AnswerType.CheckBox:

                    // Only the exact text "1" means checked; "0", "true", empty or null all give
                    // false.
                    if (text == "1")
                    {
                        value = true;
                    }
                    else
                    {
                        value = false;
                    }

                    break;
                case AnswerType.Decimal:

                    if (!string.IsNullOrEmpty(text))
                    {
                        var decimalValue = TypeHelper.ConvertValue(text, typeof(decimal?)) as decimal?;
                        if (decimalValue.HasValue)
                        {
                            // The stored text holds hundredths, so "1250" converts to 1250 and is
                            // returned as 12.50.
                            decimalValue = decimalValue.Value / 100;
                            value = decimalValue.Value;
                        }

                    }

                    break;
                case AnswerType.Integer:
                // List answers are read back as an int, while FormatValueToDB writes them with
                // ToString.
                case AnswerType.List:

                    if (!string.IsNullOrEmpty(text))
                    {
                        var longValue = TypeHelper.ConvertValue(text, typeof(int?)) as int?;
                        if (longValue.HasValue)
                            value = longValue.Value;
                    }

                    break;
                case AnswerType.Text:
                    value = text;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Inverse of GetAnswerValue. A null input gives an empty string, while a Decimal or
        /// Integer value that fails to convert leaves the result null, so the two cases stay
        /// distinct.
        /// </summary>
        public string FormatValueToDB(object newValue)
        {
            if (newValue == null)
                return string.Empty;

            string value = null;

            switch (AnswerType)
            {
                case AnswerType.CheckBox:
                    var checkValue = TypeHelper.ConvertValue(newValue, typeof(bool)) as bool?;
                    // A value that does not convert to bool is stored as unchecked, "0".
                    if (!checkValue.HasValue)
                        checkValue = false;
                    value = checkValue.Value ? "1" : "0";
                    break;
                case AnswerType.Decimal:
                    var decimalValue = TypeHelper.ConvertValue(newValue, typeof(decimal?)) as decimal?;
                    if (decimalValue.HasValue)
                    {
                        // Scales to hundredths and rounds to a whole number. For example, 12.345
                        // becomes 1234.5, which Math.Round's default round-half-to-even turns into
                        // 1234, written with no fractional digits.
                        decimalValue = decimalValue.Value * 100;
                        value = Math.Round(decimalValue.Value).ToString("#0.");
                    }

                    break;
                case AnswerType.Integer:
                    // Converted to long here, while GetAnswerValue reads Integer answers back as
                    // int.
                    var longValue = TypeHelper.ConvertValue(newValue, typeof(long)) as long?;
                    if (longValue.HasValue)
                        value = longValue.Value.ToString();

                    break;
                case AnswerType.Text:
                case AnswerType.List:
                default:
                    value = newValue.ToString();
                    break;
            }

            return value;
        }

        /// <summary>
        /// A public factory is needed because the constructor is protected. The instance is filled
        /// straight from the record, so no change notifications fire.
        /// </summary>
        public static SurveyQuestionInfo CreateFromRecord(IDataRecord record)
        {
            var instance = new SurveyQuestionInfo();
            instance.Initialize(record);

            return instance;
        }
        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _categoryID = record.GetInt32(1);
            _text = record.GetString(2);
            // Answer type and importance are stored as bytes and cast to their enums without range
            // checks.
            _answerType = (AnswerType)record.GetByte(3);
            _importance = (MerchandisingImportance)record.GetByte(4);
            // Column 5 may be NULL and is then read as an empty answer. GetAnswerValue turns that
            // into false for CheckBox and null for Decimal, Integer and List.
            Answer = record.IsDBNull(5) ? string.Empty : record.GetString(5);
        }
    }
}
