/*
 * Runs the database queries that link questionnaire questions to products and their groups for IR
 * work, and builds a share-of-shelf report from IR answers. PrepareReportIRShareOfShelf fills the
 * _TIRProductValues table from one questionnaire result. GetReportIRShareOfShelfTotalAttributes
 * and GetReportIRShareOfShelf then read that table, so they must run after it on the same
 * database. The mapping methods return question rows keyed by product code or product ID. They
 * resolve the leaf group either through _LeafGroups or by walking group parent links in a scratch
 * table. Several methods read the IRProductTrainedAttributeID setting to restrict or test products
 * by a Boolean product attribute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.DataAccess;
using System.Text;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Provides/Manages access to Questionnaires
    /// 
    /// <see cref="Fenrovo.Taltedex.Business.Interfaces.IQuestionnaireManager"/>
    /// </summary>
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        internal static byte[] ProductInfoTypes = new byte[] { 1, 2, 3, 4, 10 };

        #region IQuestionnaireManager methods

        /// <summary>
        /// Rebuilds _TIRProductValues with one numeric value per product for the given
        /// questionnaire result. Both report readers below work only on what this leaves in the
        /// table. ProductID is the primary key and Value may be null.
        /// </summary>
        public void PrepareReportIRShareOfShelf(int questionnaireResultID, int questionnaireID, int valueAttributeID, int reportAttributeID)
        {
            //Creazione tabella temporanea
            DataContext.Database.CreateTable("_TIRProductValues", new TableColumn[] { new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                new TableColumn("Value", DbType.Double) { IsPrimaryKey = false, IsNullable = true, Precision = 19, Scale=6} }, true);

            //Determinazione del valore del campo. In base al tipo di risposta per questa domanda IR
            Questionnaire quest = Questionnaire.GetByID(questionnaireID);
            // The answer class used for IR on this questionnaire decides how the stored Response
            // text is turned into a number.
            AnswerClass irAnswer = quest.GetIRAnswerClass();
            string valueField = null;
            switch (irAnswer.AnswerType)
            {
                case AnswerTypes.Integer:
                    valueField = " CAST(Response as float) AS Value ";
                    break;
                case AnswerTypes.Real:
                    // Real answers are stored scaled by 100, so a Response of 1250 becomes 12.5
                    // here.
                    valueField = " CAST(Response as float) / 100 AS Value ";
                    break;
            }

            // Each product value comes from one question result of the given questionnaire result.
            // The row is kept only when both the group result and the question result are not
            // marked deleted. The product is the question's SourceID.
            string sqlComm = "INSERT INTO _TIRProductValues(ProductID, Value) " +
                " SELECT Q.SourceID AS ProductID, " + valueField + " FROM _GroupResults GR " +
                " INNER JOIN _QuestionResults GQR ON GQR.QuestionnaireResultID = GR.QuestionnaireResultID AND " +
                " GQR.QuestionnaireGroupID = GR.QuestionnaireGroupID AND GQR.[Delete] = 0 " +
                " INNER JOIN _Questions Q ON Q.ID = GQR.QuestionID " +
                " WHERE GR.QuestionnaireResultID = @QuestionnaireResultID AND GR.[Delete] = 0 ";

            //Esecuzione comando
            DataContext.Database.ExecuteNonQuery(sqlComm, DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, questionnaireResultID));
        }

        /// <summary>
        /// Lists each list item of the report attribute that is linked to at least one product in
        /// _TIRProductValues. GROUP BY makes each item appear once. It depends on
        /// PrepareReportIRShareOfShelf having filled the table.
        /// </summary>
        public IList<int> GetReportIRShareOfShelfTotalAttributes(int reportAttributeID)
        {
            string sqlComm = "SELECT ListItemID AS TotalItemID FROM _TIRProductValues PV2" +
                " INNER JOIN _ProductListItemLinks AttrReportTotal ON AttrReportTotal.AttributeID = @ReportAttributeID AND AttrReportTotal.ProductID = PV2.ProductID " +
                " GROUP BY ListItemID";

            return DataContext.Database.ExecuteList<int>(sqlComm, DataContext.Database.CreateParameter("ReportAttributeID", DbType.Int32, reportAttributeID));
        }

        public List<ShareOfShelfInfo> GetReportIRShareOfShelf(int questionnaireResultID, int questionnaireID, int valueAttributeID, int reportAttributeID)
        {
            // T1 sums product values per pair of report item and value item. T2 sums them per
            // report item. Result is T1 divided by T2, rounded to 4 decimals. Example: report item
            // A has products worth 30 (value item X) and 70 (value item Y), giving 0.3 and 0.7. T2
            // needs only the report link, so a product with no value-attribute link still counts
            // in the total. With an extra 20 of that kind the total is 120, and X becomes 0.25 and
            // Y 0.5833.
            string sqlComm = "SELECT ValueItemID, ReportItemID, ROUND(CAST(T1.Value AS float) / TotalValue, 4) AS Result FROM" +
                " (SELECT AttrReport.ListItemID AS ReportItemID, AttrValue.ListItemID AS ValueItemID, SUM(PV.Value) AS Value FROM _TIRProductValues PV" +
                " INNER JOIN _ProductListItemLinks AttrValue ON AttrValue.AttributeID = @ValueAttributeID AND AttrValue.ProductID = PV.ProductID" +
                " INNER JOIN _ProductListItemLinks AttrReport ON AttrReport.AttributeID = @ReportAttributeID AND AttrReport.ProductID = PV.ProductID    " +
                " GROUP BY AttrReport.ListItemID, AttrValue.ListItemID) T1" +
                " INNER JOIN" +
                " (SELECT ListItemID AS TotalItemID, SUM(PV2.Value) AS TotalValue FROM _TIRProductValues PV2" +
                " INNER JOIN _ProductListItemLinks AttrReportTotal ON AttrReportTotal.AttributeID = @ReportAttributeID AND AttrReportTotal.ProductID = PV2.ProductID " +
                " GROUP BY AttributeID, ListItemID) T2 ON T1.ReportItemID = T2.TotalItemID ";

            List<ShareOfShelfInfo> lst = new List<ShareOfShelfInfo>();
            using (DbDataReader reader = DataContext.Database.ExecuteReader(sqlComm,
                DataContext.Database.CreateParameter("ValueAttributeID", DbType.Int32, valueAttributeID),
                DataContext.Database.CreateParameter("ReportAttributeID", DbType.Int32, reportAttributeID)))
            {
                // Each row read yields one ShareOfShelfInfo, built from the current record by
                // ShareOfShelfInfo.CreateFromRecord.
                while (reader.Read())
                {
                    ShareOfShelfInfo.CreateFromRecord(reader);
                    lst.Add(ShareOfShelfInfo.CreateFromRecord(reader));
                }
            }
            return lst;
        }

        /// <summary>
        /// Maps product codes to question and group IDs. It uses the group the question is directly
        /// linked to, with no leaf-group resolution. The inner join on _Products drops questions
        /// whose SourceID matches no product. Rows are sorted by product code.
        /// </summary>
        public List<IRMap2Question> GetIRMap2QuestionsOld(int questionnaireID)
        {
            string sqlComm = "SELECT P.Code, R.QuestionID, R.QuestionnaireGroupID FROM" +
                " (SELECT QGQL.QuestionID, Q.SourceID, QGQL.QuestionnaireGroupID FROM _Questions Q" +
                " INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON Q.ID = QGQL.QuestionID" +
                " WHERE QuestionnaireID = @QuestionnaireID) R" +
                " INNER JOIN _Products P ON P.ID = R.SourceID" +
                " ORDER BY P.Code ";

            List<IRMap2Question> lst = new List<IRMap2Question>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm,
                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID)))
            {
                while (reader.Read())
                {
                    IRMap2Question item = new IRMap2Question();
                    // MatchKey holds the product code, so callers match on code rather than on
                    // product ID.
                    item.MatchKey = reader.GetString(0);
                    item.QuestionID = reader.GetInt32(1);
                    item.GroupID = reader.GetInt32(2);

                    lst.Add(item);
                }
            }
            return lst;
        }

        /// <summary>
        /// Loads the questionnaire only to get its IR answer class, which then limits the mapping
        /// to questions of that class. If the class comes back null, the private overload applies
        /// no answer-class filter.
        /// </summary>
        public List<SourceID2Question> GetMapSourceID2Questions(int questionnaireID)
        {
            Questionnaire quest = Questionnaire.GetByID(questionnaireID);
            return this.GetMapSourceID2Questions(questionnaireID, quest.GetIRAnswerClass());
        }

        /// <summary>
        /// Builds the query step by step. The filter on trained products and the filter on answer
        /// class are each added only when their value is available. Each returned row gives a
        /// product ID (SourceID), a question ID and the leaf group reached through _LeafGroups.
        /// Rows are sorted by SourceID.
        /// </summary>
        private List<SourceID2Question> GetMapSourceID2Questions(int questionnaireID, AnswerClass answerClass)
        {
            StringBuilder sqlComm = new StringBuilder();

            //Inserita condizione per import solo dei prodotti selezionati per IR
            int irTrainedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);
            CustomAttributeInfo irTrainedAttribute = null;
            System.Data.Common.DbParameter paramInfoTrainedAttribute = null;
            // A setting of zero or below turns off the trained-product filter entirely. The query
            // then keeps every question that has any SourceID.
            if (irTrainedAttributeID > 0)
            {
                irTrainedAttribute = CustomAttributeInfo.GetByID(irTrainedAttributeID);
                // The configured attribute is used only if it is a Boolean attribute on products.
                // A missing attribute gives null on both comparisons, so it is rejected as well.
                if (irTrainedAttribute?.Entity != CustomAttributeEntity.Product || irTrainedAttribute?.Type != CustomAttributeType.Boolean)
                    irTrainedAttribute = null;

                if (irTrainedAttribute != null)
                    paramInfoTrainedAttribute = DataContext.Database.CreateParameter("TrainedAttributeID", DbType.Int32, irTrainedAttribute.ID);
            }

            //Imposto la query SQL
            sqlComm.Append("SELECT Q.SourceID, QGQL.QuestionID, LG.LeafGroupID" +
                " FROM _Questions Q" +
                " INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID" +
                " INNER JOIN _LeafGroups LG ON LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID ");

            //Inserita condizione per import solo dei prodotti selezionati per IR
            if (irTrainedAttribute != null)
            {
                // Keeps only questions whose product has the trained attribute set to 1.
                sqlComm.Append(" WHERE Q.SourceID IN (SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttributeID AND Value = 1) ");
            }
            else
            {
                // Without a usable trained attribute, questions are only required to point at some
                // source, so the SourceID read into the result is never a database null.
                sqlComm.Append(" WHERE Q.SourceID IS NOT NULL ");
            }

            //Imposto il tipo di risposta che si vuole importare (Numeric o Categorical)
            DbParameter paramAnswerClass = null;
            // The answer-class condition is appended after the WHERE clause above, so it is always
            // joined with AND.
            if (answerClass != null)
            {
                sqlComm.Append(" AND Q.AnswerClassID = @AnswerClassID ");
                paramAnswerClass = DataContext.Database.CreateParameter("AnswerClassID", DbType.Int32, answerClass.ID);
            }

            sqlComm.Append(" ORDER BY Q.SourceID ");

            //Crea i parametri che saranno usati nella query
            DbParameter paramQuestionnaireID = DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID);

            //Esegue la query e genera il result set
            List<SourceID2Question> lst = new List<SourceID2Question>();
            // The trained-attribute and answer-class parameters are passed as null whenever their
            // condition was not added to the SQL.
            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm.ToString(), paramQuestionnaireID
                , paramInfoTrainedAttribute
                , paramAnswerClass))
            {
                while (reader.Read())
                {
                    SourceID2Question item = new SourceID2Question();
                    item.SourceID = reader.GetInt32(0);
                    item.QuestionID = reader.GetInt32(1);
                    item.GroupID = reader.GetInt32(2);

                    lst.Add(item);
                }
            }
            return lst;
        }
        /// <summary>
        /// Returns true only when every question of the questionnaire, as reached through
        /// _LeafGroups, points at a product whose trained attribute is 1.
        /// </summary>
        public bool IsAllQuestionsFromIRTrained(int questionnaireID)
        {
            //Verifica che i prodotti sono tutti trained per IR
            int irTrainedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);
            // Unlike the source-ID mapping, only the attribute type is checked here, not its
            // entity. A missing or non-Boolean attribute makes the method return false.
            CustomAttributeInfo irTrainedAttribute = CustomAttributeInfo.GetByID(irTrainedAttributeID);

            //Se non è configurato nessun attributo che indica la condizione di "prodotto da importare" allora restituisco falso
            if (irTrainedAttribute?.Type != CustomAttributeType.Boolean)
                return false;

            //Imposto la query SQL
            string sqlComm = "SELECT COUNT(R.QuestionID) AS CountQuestion, SUM(Coalesce(TP.Value, 0)) AS CountIRQuestion" +
            " FROM" +
                " (SELECT QGQL.QuestionID, Q.SourceID, LG.LeafGroupID, LG.QuestionnaireID" +
                    " FROM _Questions Q" +
                    " INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID" +
                    " INNER JOIN _LeafGroups LG ON  LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID" +
                    " ORDER BY Q.SourceID) R" +
            " LEFT JOIN _Products P ON P.ID = R.SourceID" +
            " LEFT JOIN _ProductBitAttributes TP ON TP.AttributeID = @AttributeID AND P.ID = TP.ProductID";

            //Crea i parametri che saranno usati nella query
            DbParameter paramQuestionnaireID = DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID);
            // The raw setting value is bound here, which is the same ID the type check above just
            // validated.
            DbParameter paramInfoTrainedAttribute = DataContext.Database.CreateParameter("AttributeID", DbType.Int32, irTrainedAttributeID);

            // COUNT gives the number of question rows. SUM adds the trained bit of each row's
            // product, with 0 for products that are missing or not marked.
            Tuple<int?, int?> tupla = DataContext.Database.ExecuteTuple<int?, int?>(sqlComm, paramQuestionnaireID, paramInfoTrainedAttribute);

            // When there are no question rows, SUM yields null while COUNT yields 0, so an empty
            // questionnaire returns false here.
            if ((tupla == null) || !(tupla.Item1.HasValue && tupla.Item2.HasValue))
                return false;

            // Example: 5 question rows with 5 trained products give 5 = 5, so true. With 4 trained
            // products, 5 ≠ 4 gives false.
            return (tupla.Item1.Value == tupla.Item2.Value);
        }
        /// <summary>
        /// Maps product codes to questions like the earlier query, but the group returned is the
        /// leaf group found through _LeafGroups for the linked group. Questions without a matching
        /// product are dropped, and rows are sorted by code.
        /// </summary>
        public List<IRMap2Question> GetIRMap2Questions(int questionnaireID)
        {
            string sqlComm = "SELECT P.Code, R.QuestionID, R.LeafGroupID FROM" +
                " (SELECT QGQL.QuestionID, Q.SourceID, LG.LeafGroupID" +
                    " FROM _Questions Q" +
                    " INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID" +
                    " INNER JOIN _LeafGroups LG ON LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID ) R" +
                    " INNER JOIN _Products P ON P.ID = R.SourceID" +
                " ORDER BY P.Code ";

            List<IRMap2Question> lst = new List<IRMap2Question>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm,
                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID)))
            {
                while (reader.Read())
                {
                    IRMap2Question item = new IRMap2Question();
                    item.MatchKey = reader.GetString(0);
                    item.QuestionID = reader.GetInt32(1);
                    item.GroupID = reader.GetInt32(2);

                    lst.Add(item);
                }
            }
            return lst;
        }
        /// <summary>
        /// Resolves leaf groups without _LeafGroups. It copies direct links into a scratch table,
        /// pushes each row down the group tree, and then keeps only groups that have no child.
        /// </summary>
        public List<IRMap2Question> GetIRMap2Questions3(int questionnaireID)
        {
            // One table per questionnaire, so runs for different questionnaires use separate
            // tables.
            string tmpTable = string.Format("_TMapIRQuestion{0}", questionnaireID);

            //Eliminazione tabella temporanea
            string sqlComm = "DROP TABLE IF EXISTS " + tmpTable;
            // Drops any table left over from an earlier run before creating a fresh one.
            DataContext.Database.ExecuteNonQuery(sqlComm);

            //Creazione tabella temporanea
            DataContext.Database.ExecuteNonQuery("CREATE TABLE " + tmpTable + " (ProductCode nvarchar(50), QuestionID  int, QuestionnaireGroupID int)");

            //Inserimento dati
            string sqlInsert = "SELECT P.Code, R.QuestionID, R.QuestionnaireGroupID FROM" +
                " (SELECT QGQL.QuestionID, Q.SourceID, QGQL.QuestionnaireGroupID FROM _Questions Q" +
                " INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON Q.ID = QGQL.QuestionID" +
                " WHERE QuestionnaireID = @QuestionnaireID) R" +
                " INNER JOIN _Products P ON P.ID = R.SourceID";
            int cntIns = 0;
            int totalIns = 0;
            // Seeds the table with each question's directly linked group. Example: a question in
            // group 10, where groups 11 and 12 have parent 10 and group 13 has parent 11. The seed
            // row is 10. Round one adds 11 and 12, round two adds 13, and round three adds
            // nothing, which ends the loop.
            cntIns = DataContext.Database.ExecuteNonQuery("INSERT INTO " + tmpTable + " (ProductCode, QuestionID, QuestionnaireGroupID) " + sqlInsert, DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));

            //Inserimento degli id coerenti dei gruppi all'interno della tabella temporanea
            while (cntIns > 0)
            {
                // Each round copies rows again under the groups linked through
                // QuestionnaireGroupID to the group on the row. The loop runs until a round adds
                // nothing. It selects from all rows in the table every time, earlier ones
                // included, and skips rows that are already in the table.
                cntIns = DataContext.Database.ExecuteNonQuery("INSERT INTO " + tmpTable + " (ProductCode, QuestionID, QuestionnaireGroupID) SELECT ProductCode, QuestionID, QG.ID FROM " + tmpTable
                    + " M INNER JOIN _QuestionnaireGroups QG ON QG.QuestionnaireID = @QuestionnaireID AND QG.QuestionnaireGroupID = M.QuestionnaireGroupID "
                    + " WHERE NOT EXISTS (SELECT 1 FROM " + tmpTable + " T WHERE (T.ProductCode = M.ProductCode OR (T.ProductCode IS NULL AND M.ProductCode IS NULL))"
                    + " AND T.QuestionID = M.QuestionID AND T.QuestionnaireGroupID = QG.ID) ",
                 DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));
                totalIns += cntIns;
            }
            //Cancellazione dei gruppi non coerenti
            cntIns = DataContext.Database.ExecuteNonQuery("DELETE FROM " + tmpTable + " WHERE QuestionnaireGroupID IN (SELECT QuestionnaireGroupID FROM _QuestionnaireGroups WHERE QuestionnaireID = @QuestionnaireID)",
              DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));

            //Lettura del result set
            List<IRMap2Question> lst = new List<IRMap2Question>();
            // The delete above removed every row whose group is the parent of some group in the
            // questionnaire. In the example, 10 and 11 go and 12 and 13 remain.
            sqlComm = "SELECT ProductCode, QuestionID, QuestionnaireGroupID FROM " + tmpTable + " ORDER BY ProductCode";
            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm))
            {
                while (reader.Read())
                {
                    IRMap2Question item = new IRMap2Question();
                    item.MatchKey = reader.GetString(0);
                    item.QuestionID = reader.GetInt32(1);
                    item.GroupID = reader.GetInt32(2);

                    lst.Add(item);
                }
            }

            //Eliminazione tabella temporanea
            sqlComm = "DROP TABLE IF EXISTS " + tmpTable;
            // The scratch table is dropped once the rows have been read into the list.
            DataContext.Database.ExecuteNonQuery(sqlComm);

            return lst;
        }

        /// <summary>
        /// Restituisce l'elenco degli ID di gruppo che hanno le risposte 
        /// </summary>
        /// <param name="questionnaireResult"></param>
        /// <returns></returns>
        public SortedSet<int> GetGroupIRWithResponses(QuestionnaireResult questionnaireResult)
        {
            // Returns the parent group ID of each leaf group holding a live answer in this result.
            // Only answers whose product is trained count. The set is empty when no Boolean
            // trained attribute is configured.
            SortedSet<int> lst = new SortedSet<int>();

            int irTrainedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);
            CustomAttributeInfo irTrainedAttribute = CustomAttributeInfo.GetByID(irTrainedAttributeID);
            // A null or non-Boolean attribute ends the method with the empty set.
            if (irTrainedAttribute?.Type != CustomAttributeType.Boolean)
                return lst;

            // Answers are skipped when marked deleted or when their Response equals
            // QuestionResult.DeletedResponseValue. The leaf group stored on the question result is
            // mapped back to its GroupID through _LeafGroups for this questionnaire.
            string sqlComm = "SELECT DISTINCT LG.GroupID" +
                " FROM _QuestionResults QR INNER JOIN _Questions Q ON Q.ID = QR.QuestionID" +
                " INNER JOIN _LeafGroups LG ON LG.QuestionnaireID = @QuestionnaireID AND LG.LeafGroupID = QR.QuestionnaireGroupID" +
                " WHERE QuestionnaireResultID = @QuestionnaireResultID AND QR.[Delete] = 0 AND QR.Response != @deletedResponseValue " +
                " AND SourceID IN (SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttrinbuteID AND Value=1) ORDER BY QuestionnaireGroupID ";

            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm,
                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireResult.QuestionnaireID),
                DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, questionnaireResult.ID),
                DataContext.Database.CreateParameter("deletedResponseValue", DbType.String, QuestionResult.DeletedResponseValue),
                DataContext.Database.CreateParameter("TrainedAttrinbuteID", DbType.Int32, irTrainedAttributeID)))
            {
                while (reader.Read())
                {
                    // SortedSet keeps the IDs ascending and ignores repeats, whatever order the
                    // query returns.
                    lst.Add(reader.GetInt32(0));
                }
            }

            return lst;
        }

        /// <summary>
        /// Restituisce l'elenco degli ID dei prodotti trained
        /// </summary>
        /// <returns></returns>
        public SortedSet<int> GetTrainedProductIDs()
        {
            // Returns the IDs of all products whose trained attribute is 1, or an empty set when
            // the configured attribute is missing or not Boolean.
            SortedSet<int> lst = new SortedSet<int>();

            int irTrainedAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductTrainedAttributeID", false);
            var irTrainedAttribute = CustomAttributeInfo.GetByID(irTrainedAttributeID);
            if (irTrainedAttribute?.Type != CustomAttributeType.Boolean)
                return lst;

            // Only rows with Value = 1 count. Products with 0 or with no row for the attribute are
            // left out.
            string sqlComm = "SELECT ProductID FROM _ProductBitAttributes WHERE AttributeID = @TrainedAttrinbuteID AND Value = 1 ORDER BY ProductID";

            using (IDataReader reader = DataContext.Database.ExecuteReader(sqlComm,
                DataContext.Database.CreateParameter("TrainedAttrinbuteID", DbType.Int32, irTrainedAttributeID)))
            {
                while (reader.Read())
                {
                    lst.Add(reader.GetInt32(0));
                }
            }

            return lst;
        }
        #endregion
    }
}
