using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;


namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// Answer for questionnaire questions.
    /// </summary>
    public class AnswerClassInfo : TaltedexBusinessObject<AnswerClassInfo>
    {
        private int _answerClassID;
        private string _table;
        private string _answerField;
        private string _displayField;
        private bool _customerContext;
        private int? _attributeID;
        private byte? _levelNo;

        /// <summary>
        /// Property name of the <see cref="AnswerClassID"/> property.
        /// </summary>
        public const string AnswerClassIDProperty = "AnswerClassID";
        /// <summary>
        /// Property name of the <see cref="Table"/> property.
        /// </summary>
        public const string TableProperty = "Table";
        /// <summary>
        /// Property name of the <see cref="AnswerField"/> property.
        /// </summary>
        public const string AnswerFieldProperty = "AnswerField";
        /// <summary>
        /// Property name of the <see cref="DisplayField"/> property.
        /// </summary>
        public const string DisplayFieldProperty = "DisplayField";
        /// <summary>
        /// Property name of the <see cref="CustomerContext"/> property.
        /// </summary>
        public const string CustomerContextProperty = "CustomerContext";
        /// <summary>
        /// Property name of the <see cref="AttributeID"/> property.
        /// </summary>
        public const string AttributeIDProperty = "AttributeID";
        /// <summary>
        /// Property name of the <see cref="LevelNo"/> property.
        /// </summary>
        public const string LevelNoProperty = "LevelNo";
        /// <summary>
        /// Maximum length of the <see cref="Table"/> property.
        /// </summary>
        public const int TableMaxLength = 50;
        /// <summary>
        /// Maximum length of the <see cref="AnswerField"/> property.
        /// </summary>
        public const int AnswerFieldMaxLength = 128;
        /// <summary>
        /// Maximum length of the <see cref="DisplayField"/> property.
        /// </summary>
        public const int DisplayFieldMaxLength = 128;

        /// <summary>
        /// Initializes an instance of <see cref="AnswerClassInfo"/> class.
        /// </summary>
        protected AnswerClassInfo()
        {
        }

        /// <summary>
        /// Shortcut to answer class ID.
        /// </summary>
        public int AnswerClassID
        {
            get { return _answerClassID; }
        }

        /// <summary>
        /// Gets table name.
        /// </summary>
        public string Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets name of column of table containing the <see cref="DisplayField"/> data.
        /// </summary>
        public string AnswerField
        {
            get { return _answerField; }
        }

        /// <summary>
        /// Gets name of column of table containing the "printable" displayed data.
        /// </summary>
        public string DisplayField
        {
            get { return _displayField; }
        }

        /// <summary>
        /// Gets whether answer is provided by the <see cref="Customer"/> object in context or not.
        /// </summary>
        public bool CustomerContext
        {
            get { return _customerContext; }
        }

        /// <summary>
        /// Determines attribute for the available answers.
        /// </summary>
        public int? AttributeID
        {
            get { return _attributeID; }
        }

        /// <summary>
        /// If answers are submitted from hierarchical table, it determines the level of rows
        /// to be choosen.
        /// </summary>
        /// <remarks>
        /// Excel (RowIndex)
        /// Factory (FactoryID)
        /// Product (Category1)/(Category2)
        /// Group (Level)
        /// </remarks>
        public byte? LevelNo
        {
            get { return _levelNo; }
        }

        /// <summary>
        /// Gets whether it needs to posted display answer fields for custommer context.
        /// </summary>
        /// <remarks>
        /// Needs to post most properties for customer (name, postalcode, address, ...)
        /// </remarks>
        public bool NeedSaveDisplayField
        {
            // Only customer-context classes whose answer column is also the display column need
            // the display text saved, because the stored value alone would then be the shown text.
            get { return CustomerContext && AnswerField == DisplayField; }
        }

        /// <summary>
        /// Cache first, then one database read. A missing ID returns null and caches nothing, so
        /// the next call for that ID queries again.
        /// </summary>
        public static AnswerClassInfo GetByID(int answerClassID)
        {
            AnswerClassInfo result = GetFromCache(answerClassID);

            if (result == null)
            {
                string query = string.Format("{0} WHERE AnswerClassID = @AnswerClassID", GetSelectQuery());
                using (IDataReader reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter(AnswerClassIDProperty, DbType.Int32, answerClassID)))
                {
                    if (reader.Read())
                    {
                        result = new AnswerClassInfo();
                        result.Initialize(reader);
                        AddToCache(result);
                    }
                }
            }
            return result;
        }

        #region BusinessObjectBase
        /// <summary>
        /// Initialize object with result record from database.
        /// </summary>
        /// <param name="record">Reference to result record.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Column ordinals follow GetSelectQuery exactly, so reordering that column list breaks
            // every read below.
            _dirty = record.GetBoolean(0);
            _answerClassID = _id = record.GetInt32(1);
            // Null table, answer and display columns become empty strings, so the query builders
            // always format a string, never null.
            _table = record.IsDBNull(2) ? string.Empty : record.GetString(2);
            _answerField = record.IsDBNull(3) ? string.Empty : record.GetString(3);
            _displayField = record.IsDBNull(4) ? string.Empty : record.GetString(4);
            _customerContext = record.GetBoolean(5);
            _attributeID = record.IsDBNull(6) ? (int?)null : record.GetInt32(6);
            _levelNo = record.IsDBNull(7) ? (byte?)null : record.GetByte(7);

            // A stored level of 0 is treated the same as no level, so no LevelNo filter or
            // ParentID column is added for it.
            if (_levelNo == 0)
            {
                _levelNo = null;
            }
        }
        #endregion BusinessObjectBase

        /// <returns>Select SQL query</returns>
        private static string GetSelectQuery()
        {
            // The bracketed names and their order must stay aligned with the ordinals read in
            // Initialize.
            return "SELECT [_Dirty], [AnswerClassID], [Table], [AnswerField], [DisplayField], [CustomerContext], [AttributeID], [LevelNo] FROM [_AnswerClassInfo]";
        }


        /// <summary>
        /// Get dynamic possible answers of the current answer class.
        /// </summary>
        /// <param name="customerID">Reference to customerID (if answer class type is <see cref="AnswerClassTypes.Customer"/></param>
        /// <returns>List of <see cref="Answer"/> possible answers.</returns>
        public List<Answer> GetDynamicAnswers(int customerID, bool filterActive)
        {
            // The command text and the parameter array are built from the same flags, so both
            // builders must change together.
            string query = GetAnswersSelectCommandText(filterActive);

            DbParameter[] parameters = GetDynamicParameters(customerID, filterActive);

            List<Answer> result = new List<Answer>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(query, parameters))
            {
                while (reader.Read())
                {
                    result.Add(Answer.CreateFromRecord(reader));
                }
            }

            return result;
        }


        private string GetAnswersSelectCommandText(bool filterActive)
        {
            StringBuilder commandText = new StringBuilder(200);
            // Column names are formatted straight into the SQL and can't be parameters. Value is
            // always 0 and the class ID is inlined, so every row carries the same AnswerClassID.
            commandText.AppendFormat("SELECT [_Dirty], [{0}] as [ID], [{1}] as [Name], 0 as [Value], {2} as [AnswerClassID]", AnswerField, DisplayField, this.ID);
            // if LevelNo is not null, result set contains column defining parent of current answer
            if (LevelNo != null)
            {
                // A ParentID column is expected in the source table only when a level is set. The
                // NULL alias keeps the column count the same, so CreateFromRecord reads rows the
                // same way either way.
                commandText.Append(", [ParentID]");
            }
            else
            {
                // otherwise is null
                commandText.Append(", NULL AS [ParentID]");
            }
            commandText.AppendFormat(" FROM [{0}]", Table);

            // if AnswerClassInfo flags are defined with CustomerContext bit set-up
            if (CustomerContext == true)
            {
                // The customer table keys customers by ID, while other customer-bound tables use
                // CustomerID.
                string customerIDColumn = Table == "_Customers" ? "ID" : "CustomerID";
                // Rows with a null or empty display text are dropped, so customer answers never
                // show blank entries.
                commandText.AppendFormat(" WHERE ([{0}] = @CustomerID) AND (coalesce([{1}], '') != '')", customerIDColumn, DisplayField);
            }
            else if (AttributeID != null && LevelNo != null)
            {
                // Customer context wins over attribute and level. Those filters only apply when
                // the answers are not per customer.
                commandText.Append(" WHERE (AttributeID = @AttributeID) AND (LevelNo = @LevelNo)");
            }
            else if (AttributeID != null)
            {
                commandText.Append(" WHERE (AttributeID = @AttributeID)");
            }
            else if (LevelNo != null)
            {
                commandText.Append(" WHERE (LevelNo = @LevelNo)");
            }

            // Add filter active status mask for tables with StatusMask column
            if (CustomerContext == false && filterActive == true)
            {
                // This fragment joins an existing WHERE clause with AND, or starts one when no
                // attribute or level filter was added.
                commandText.Append(AttributeID != null || LevelNo != null ? " AND " : " WHERE ");
                commandText.Append("([StatusMask] & @ActiveStatusMask == @ActiveStatusMask)");
            }
            return commandText.ToString();
        }


        /// <summary>
        /// The parameters produced here must match exactly the placeholders
        /// GetAnswersSelectCommandText emits for the same flags.
        /// </summary>
        private DbParameter[] GetDynamicParameters(int customerID, bool filterActive)
        {
            DbParameter[] result;
            if (CustomerContext == true)
            {
                // In customer context only @CustomerID is bound. The customerID argument is
                // ignored otherwise.
                result = new[] { DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID) };
            }
            else
            {
                List<DbParameter> list = new List<DbParameter>();
                if (AttributeID != null)
                {
                    list.Add(DataContext.Database.CreateParameter(AttributeIDProperty, DbType.Int32, AttributeID.Value));
                }
                if (LevelNo != null)
                {
                    // LevelNo is a byte but is bound as Int32.
                    list.Add(DataContext.Database.CreateParameter(LevelNoProperty, DbType.Int32, LevelNo.Value));
                }
                if (filterActive == true)
                {
                    list.Add(DataContext.Database.CreateParameter("ActiveStatusMask", DbType.Byte, StatusMaskFlags.Active));
                }
                result = list.ToArray();
            }
            return result;
        }
    }
}
