/*
 * Builds two mapping tables that link questions to products, one for shelf-space questionnaires
 * and one for number-of-shelves questionnaires, each picked by a questionnaire class ID setting,
 * and then uses them to fill in number-of-shelves answers for a visit. PrepareNoOfShelfs rebuilds
 * both tables. The UpdateNoOfShelfQuestionnaires overloads select the number-of-shelves questions
 * that share a product with given shelf-space questions or groups, limited to questionnaires
 * listed in _TVisitInfoQuestionnaires for the visit's customer.
 * InternalUpdateNoOfShelfQuestionnaires sums the linked shelf-space responses, divides by 60 and
 * saves the whole number as the answer. GetNoOfShelfMapQuestionnaires and
 * IsNeededComputeNoOfShells read the same tables, so PrepareNoOfShelfs must run first.
 * UpdateVisitProductInfoResults separately refreshes or removes product info result rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Manager for Questionnaire
    /// </summary>
    internal partial class QuestionnaireManager : TaltedexManager, IQuestionnaireManager
    {
        /// <summary>
        /// For each row of _TVisitQProductInfoResult, counts the non-deleted _ProductResults rows
        /// of its ProductInfoResultID. A positive count is written into Details of the matching
        /// _ProductInfoResults row, for example three live results give Details = 3. Otherwise that
        /// row is deleted.
        /// </summary>
        public void UpdateVisitProductInfoResults()
        {
            var query = "SELECT ProductInfoID, ProductInfoResultID FROM _TVisitQProductInfoResult";

            var queryResultCount = "SELECT COUNT(*) FROM _ProductResults WHERE [ProductInfoResultID] = @ProductInfoResultID AND [Delete] = 0";

            var queryComplete = "UPDATE _ProductInfoResults SET Details = @countResults WHERE ID = @ProductInfoResultID";

            var queryDelete = "DELETE FROM _ProductInfoResults WHERE ID = @ProductInfoResultID";

            // One parameter array serves the count, update and delete statements, so both slots
            // are created once and only their Value is reassigned for each row read.
            var parameters = new DbParameter[] {
                DataContext.Database.CreateParameter("ProductInfoResultID", System.Data.DbType.Int32, 0),
                DataContext.Database.CreateParameter("countResults", System.Data.DbType.Int32, 0)
            };
            int productInfoResultID;

            using (var reader = DataContext.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    reader.GetInt32(0); // Product Info ID not used

                    productInfoResultID = reader.GetInt32(1);

                    parameters[0].Value = productInfoResultID;

                    var countResult = DataContext.Database.ExecuteScalar<int?>(queryResultCount, parameters);

                    // The lifted comparison is false for a null count, so a null count takes the
                    // delete branch just as zero does.
                    if (countResult > 0)
                    {
                        parameters[1].Value = countResult.Value;
                        DataContext.Database.ExecuteNonQuery(true, queryComplete, parameters);
                    }
                    else
                    {
                        DataContext.Database.ExecuteNonQuery(true, queryDelete, parameters);
                    }
                }
            }
            // Runs after the reader is disposed, once every per-row statement has executed.
            DataContext.Database.ClearCachedCommands();
        }

        internal static void ClearVisitQuestionnaire()
        {
        }

        /// <summary>
        /// Rebuilds the two mapping tables from settings. The shelf-space table is refilled when
        /// IRShelfSpaceClassID is positive and questionnaires of that class exist. The
        /// number-of-shelves table is refilled only when IRNoOfShelfsClassID is positive,
        /// questionnaires of that class exist and the configured attribute is a product attribute
        /// of list or hierarchy type. Each table is dropped inside its own branch, so a skipped
        /// branch leaves an earlier table as it was.
        /// </summary>
        internal static void PrepareNoOfShelfs()
        {
            var setttingShelfClassID = ApplicationContext.Current.GetSetting<int>("IRShelfSpaceClassID");
            var setttingNoOfShelfClassID = ApplicationContext.Current.GetSetting<int>("IRNoOfShelfsClassID");
            // The attribute setting has the form "ID#level". For example, "25#2" gives attributeID
            // 25 and groupLevel 2, "25" leaves groupLevel 0, and a part that does not parse leaves
            // its value 0.
            var settingNoOfShelfAttribute = ApplicationContext.Current.GetSetting<string>("IRNoOfShelfsAttribute");

            var attributeID = 0;
            byte groupLevel = 0;
            if (!string.IsNullOrEmpty(settingNoOfShelfAttribute))
            {
                var partsAttribute = settingNoOfShelfAttribute.Split("#");
                if (Int32.TryParse(partsAttribute[0], out var attribute))
                {
                    attributeID = attribute;
                }
                if (partsAttribute.Length > 1)
                {
                    if (byte.TryParse(partsAttribute[1], out var groulevel))
                    {
                        groupLevel = groulevel;
                    }
                }

            }
            // The list stays null when the shelf-space class setting is not positive.
            List<Model.Questionnaires.Questionnaire> shelfSpaceQuestionnaires = null;
            if (setttingShelfClassID > 0)
            {
                shelfSpaceQuestionnaires = Model.Questionnaires.Questionnaire.GetList(Model.Questionnaires.Questionnaire.PropertyEquals("QuestionnaireClassID", setttingShelfClassID));
            }
            if (!shelfSpaceQuestionnaires.IsNullOrEmpty())
            {
                // Maps each question of the questionnaire to the leaf group that owns its group
                // and to the product whose ID equals the question's SourceID. The inner join drops
                // questions whose SourceID matches no product.
                var shelfSpaceMapSql = @"INSERT INTO _TMapShelfSpaceQuestions (QuestionnaireID, QuestionnaireGroupID, QuestionID, ProductID)
                    SELECT R.QuestionnaireID AS QuestionnaireID, R.LeafGroupID AS QuestionnaireGroupID, R.QuestionID AS QuestionID, P.ID as ProductID
                    FROM
                        (SELECT QGQL.QuestionID, Q.SourceID, LG.LeafGroupID, LG.QuestionnaireID
                            FROM _Questions Q
                            INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID
                            INNER JOIN _LeafGroups LG ON  LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID
                            ORDER BY Q.SourceID) R
                            INNER JOIN _Products P ON P.ID = R.SourceID ";

                // The table is dropped and recreated before the inserts, so repeated calls rebuild
                // it instead of appending duplicate rows.
                DataContext.Database.ExecuteNonQuery("DROP TABLE IF EXISTS _TMapShelfSpaceQuestions");
                DataContext.Database.CreateTable("_TMapShelfSpaceQuestions", new Fenrovo.CompactFramework.DataAccess.TableColumn[]{
                                    new TableColumn("QuestionnaireID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("QuestionnaireGroupID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("QuestionID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("ProductID",DbType.Int32){ IsPrimaryKey=false, IsNullable=false},

                                });

                // One insert runs per questionnaire, with @QuestionnaireID limiting the statement
                // to that questionnaire's question links.
                foreach (var q in shelfSpaceQuestionnaires)
                {
                    DataContext.Database.ExecuteNonQuery(shelfSpaceMapSql,
                        DataContext.Database.CreateParameter("QuestionnaireID", System.Data.DbType.Int32, q.ID));
                }


            }

            CustomAttributeInfo noOfShelfAttribute = null;
            List<Model.Questionnaires.Questionnaire> numberOfShelfSpaceQuestionnaires = null;

            if (setttingNoOfShelfClassID > 0)
            {
                numberOfShelfSpaceQuestionnaires = Model.Questionnaires.Questionnaire.GetList(Model.Questionnaires.Questionnaire.PropertyEquals("QuestionnaireClassID", setttingNoOfShelfClassID));
                // attributeID is 0 here when the attribute setting is empty or its first part does
                // not parse.
                noOfShelfAttribute = CustomAttributeInfo.GetByID(attributeID);
            }
            // The no-of-shelfs mapping is built only for a product attribute. A list attribute or
            // a hierarchy attribute gives an insert statement; any other type leaves
            // noOfShelfsMapSql null.
            if (!numberOfShelfSpaceQuestionnaires.IsNullOrEmpty() && noOfShelfAttribute?.Entity == CustomAttributeEntity.Product)
            {
                string noOfShelfsMapSql = null;
                if (noOfShelfAttribute.Type == CustomAttributeType.List)
                {
                    // For a list attribute, the question's SourceID is a list item ID, and every
                    // product linked to that item under the attribute becomes a mapped product.
                    noOfShelfsMapSql = @"INSERT INTO _TMapNoOfShelfsQuestions (QuestionnaireID, QuestionnaireGroupID, QuestionID, ProductID)
                                                SELECT LG.QuestionnaireID, LG.LeafGroupID AS QuestionnaireGroupID, QGQL.QuestionID AS QuestionID, PLIL.ProductID 
                                                FROM _Questions Q
                                                INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID
                                                INNER JOIN _LeafGroups LG ON LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID
                                                INNER JOIN _ProductListItemLinks PLIL ON PLIL.AttributeID = @AttributeID AND PLIL.ListItemID = Q.SourceID";
                }
                else if (noOfShelfAttribute.Type == CustomAttributeType.Hierarchy)
                {
                    StringBuilder sqlHierarhy = new StringBuilder();
                    sqlHierarhy.Append(@"INSERT INTO _TMapNoOfShelfsQuestions (QuestionnaireID, QuestionnaireGroupID, QuestionID, ProductID)
                                SELECT  LG.QuestionnaireID, LG.LeafGroupID AS QuestionnaireGroupID, QGQL.QuestionID AS QuestionID, PHIL.ProductID
                                FROM _Questions Q 
                                INNER JOIN _QuestionnaireGroupQuestionLks QGQL ON QGQL.QuestionnaireID = @QuestionnaireID AND Q.ID = QGQL.QuestionID 
                                INNER JOIN _LeafGroups LG ON  LG.QuestionnaireID = QGQL.QuestionnaireID AND LG.GroupID = QGQL.QuestionnaireGroupID ");
                    // The chain of joins starts at the hierarchy level configured after the '#'
                    // and walks down through each child level to noOfShelfAttribute.Levels. The
                    // deepest level is then linked to products. For example, groupLevel 1 with Levels 3
                    // joins PHI1, then PHI2, then PHI3, and then the item links.
                    sqlHierarhy.AppendFormat(@"INNER JOIN _ProductHierarchyItems PHI{0} ON PHI{0}.AttributeID = @attributeID AND  PHI{0}.ID = Q.SourceID AND PHI{0}.LevelNo = {0} ", groupLevel);
                    // When groupLevel equals Levels, the loop adds no join and the starting level
                    // is linked straight to products.
                    for (int i = groupLevel + 1; i <= noOfShelfAttribute.Levels; i++)
                    {
                        sqlHierarhy.AppendFormat(@"INNER JOIN _ProductHierarchyItems PHI{0} ON PHI{0}.AttributeID = PHI{1}.AttributeID AND PHI{0}.ParentID = PHI{1}.ID AND PHI{0}.LevelNo = {0} ", i, i - 1);
                    }
                    // Products are linked through the alias of the deepest level, PHI{Levels},
                    // which ends the join chain built above.
                    sqlHierarhy.AppendFormat(@"INNER JOIN _ProductHierarchyItemLinks PHIL ON PHIL.AttributeID = PHI{0}.AttributeID AND PHI{0}.ID = PHIL.HierarchyItemID", noOfShelfAttribute.Levels);
                    noOfShelfsMapSql = sqlHierarhy.ToString();
                }
                // This return comes before the drop, so a _TMapNoOfShelfsQuestions table from an
                // earlier call is kept unchanged for other attribute types.
                if (noOfShelfsMapSql == null)
                {
                    return;
                }
                DataContext.Database.ExecuteNonQuery("DROP TABLE IF EXISTS _TMapNoOfShelfsQuestions");
                DataContext.Database.CreateTable("_TMapNoOfShelfsQuestions", new Fenrovo.CompactFramework.DataAccess.TableColumn[]{
                                    new TableColumn("QuestionnaireID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("QuestionnaireGroupID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("QuestionID",DbType.Int32){IsPrimaryKey=false, IsNullable=false},
                                    new TableColumn("ProductID",DbType.Int32){ IsPrimaryKey=false, IsNullable=false},

                                });

                foreach (var q in numberOfShelfSpaceQuestionnaires)
                {
                    // Both parameters are passed to every insert, because the list statement and
                    // the hierarchy statement both filter on the attribute ID.
                    DataContext.Database.ExecuteNonQuery(noOfShelfsMapSql,
                        DataContext.Database.CreateParameter("QuestionnaireID", System.Data.DbType.Int32, q.ID),
                        DataContext.Database.CreateParameter("AttributeID", System.Data.DbType.Int32, noOfShelfAttribute.ID));
                }


            }
        }

        /// <summary>
        /// Finds the number-of-shelves questions that share a product with one shelf-space question
        /// of the group, keeping only questionnaires listed for the visit's customer. The ORDER BY
        /// groups the rows by questionnaire and then group, which the internal update needs.
        /// </summary>
        public void UpdateNoOfShelfQuestionnaires(Visit visit, Group group, int questionID)
        {
            var queryNoOfShelfs = @"SELECT QuestionnaireID, QuestionnaireGroupID, QuestionID FROM _TMapNoOfShelfsQuestions WHERE ProductID IN (SELECT ProductID FROM _TMapShelfSpaceQuestions WHERE QuestionnaireID = @QuestionnaireID AND QuestionnaireGroupID = @QuestionnaireGroupID AND QuestionID = @QuestionID) AND QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID) ORDER BY QuestionnaireID, QuestionnaireGroupID, QuestionID";
            var noOfShelfQuestions = DataContext.Database.ExecuteTupleList<int, int, int>(queryNoOfShelfs,
                                                                                                                                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, group.QuestionnaireID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, group.ID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionID", DbType.Int32, questionID));
            InternalUpdateNoOfShelfQuestionnaires(visit, noOfShelfQuestions);
        }


        /// <summary>
        /// An empty list does nothing and a single ID goes to the single-question overload.
        /// Otherwise the IDs are written into an IN list, for example [4, 7, 9] gives "IN (4, 7,
        /// 9)".
        /// </summary>
        public void UpdateNoOfShelfQuestionnaires(Visit visit, Group group, List<int> questionIDs)
        {
            if (questionIDs.IsNullOrEmpty())
            {
                return;
            }
            if (questionIDs.Count == 1)
            {
                UpdateNoOfShelfQuestionnaires(visit, group, questionIDs[0]);
                return;
            }

            string qIDsValues = string.Join(", ", questionIDs);

            var queryNoOfShelfs = "SELECT QuestionnaireID, QuestionnaireGroupID, QuestionID FROM _TMapNoOfShelfsQuestions WHERE  QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID) AND ProductID IN (SELECT ProductID FROM _TMapShelfSpaceQuestions WHERE QuestionnaireID = @QuestionnaireID AND QuestionnaireGroupID = @QuestionnaireGroupID AND QuestionID IN (" + qIDsValues + "))" +
                "ORDER BY QuestionnaireID, QuestionnaireGroupID, QuestionID";
            var noOfShelfQuestions = DataContext.Database.ExecuteTupleList<int, int, int>(queryNoOfShelfs,
                                                                                                                                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, group.QuestionnaireID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, group.ID));
            InternalUpdateNoOfShelfQuestionnaires(visit, noOfShelfQuestions);
        }



        /// <summary>
        /// A leaf group matches shelf-space rows by its own ID. For other groups, products are
        /// collected from every leaf group that _LeafGroups lists under this group ID.
        /// </summary>
        public void UpdateNoOfShelfQuestionnaires(Visit visit, Group group)
        {
            string filter4q = group.IsLeafGroup ? "ProductID IN (SELECT ProductID FROM _TMapShelfSpaceQuestions WHERE QuestionnaireID = @QuestionnaireID AND QuestionnaireGroupID = @QuestionnaireGroupID)" :
                "ProductID IN (SELECT SSQ.ProductID FROM _LeafGroups LG \r\n                                INNER JOIN _TMapShelfSpaceQuestions SSQ ON SSQ.QuestionnaireID = LG.QuestionnaireID AND SSQ.QuestionnaireGroupID = LG.LeafGroupID\r\n                                WHERE LG.QuestionnaireID = @QuestionnaireID AND LG.GroupID = @QuestionnaireGroupID) ";



            var queryNoOfShelfs = @"SELECT QuestionnaireID, QuestionnaireGroupID, QuestionID FROM _TMapNoOfShelfsQuestions WHERE  QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID) AND " + filter4q +
                                                "ORDER BY QuestionnaireID, QuestionnaireGroupID, QuestionID";
            var noOfShelfQuestions = DataContext.Database.ExecuteTupleList<int, int, int>(queryNoOfShelfs,
                                                                                                                                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, group.QuestionnaireID),
                                                                                                                                    DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, group.ID));
            InternalUpdateNoOfShelfQuestionnaires(visit, noOfShelfQuestions);
        }

        /// <summary>
        /// Several groups are handled in one query. The leaf-group form is used only when every
        /// group is a leaf group; otherwise all IDs go through _LeafGroups.
        /// </summary>
        public void UpdateNoOfShelfQuestionnaires(Visit visit, List<Group> groups)
        {
            if (groups.IsNullOrEmpty())
            {
                return;
            }
            if (groups.Count == 1)
            {
                UpdateNoOfShelfQuestionnaires(visit, groups[0]);
                return;
            }

            // Only the first group's questionnaire ID is bound, so every group is matched under
            // that questionnaire.
            int? questionnaireID = groups[0].QuestionnaireID;
            bool isLeafGroup = groups.All(p => p.IsLeafGroup); // tutti appartengono o meno a leaf group se sono coerenti

            // For example, groups with IDs 3 and 8 give "3, 8".
            string groupValues = string.Join(", ", groups.Select(p => p.ID));

            string filter4q = isLeafGroup ? "ProductID IN (SELECT ProductID FROM _TMapShelfSpaceQuestions WHERE QuestionnaireID = @QuestionnaireID AND QuestionnaireGroupID IN (" + groupValues + "))" :
                "ProductID IN (SELECT SSQ.ProductID FROM _LeafGroups LG \r\n                                INNER JOIN _TMapShelfSpaceQuestions SSQ ON SSQ.QuestionnaireID = LG.QuestionnaireID AND SSQ.QuestionnaireGroupID = LG.LeafGroupID\r\n                                WHERE LG.QuestionnaireID = @QuestionnaireID AND LG.GroupID IN (" + groupValues + ")) ";



            var queryNoOfShelfs = "SELECT QuestionnaireID, QuestionnaireGroupID, QuestionID FROM _TMapNoOfShelfsQuestions WHERE  QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires WHERE CustomerID = @CustomerID) AND " + filter4q +
                                                "ORDER BY QuestionnaireID, QuestionnaireGroupID, QuestionID";
            var noOfShelfQuestions = DataContext.Database.ExecuteTupleList<int, int, int>(queryNoOfShelfs,
                DataContext.Database.CreateParameter("CustomerID", DbType.Int32, visit.CustomerID),
                DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID));
            InternalUpdateNoOfShelfQuestionnaires(visit, noOfShelfQuestions);
        }

        /// <summary>
        /// Gibt eine liste von questionnairesIDs Tuples(questionnaireNoOfShelfs, questionaireShelf) 
        /// zurück, welche in den mappings vorhanden sind und deren Group (ParentGroup) auch im Besuch vorkommen.NoOfShelf und ShelfSpace sind in diesem Fall sortiert.
        /// Es geht hauptsächlich um die Mappingstabellen wenn vorhanden und um Visit.
        /// </summary>
        public List<Tuple<int, int>> GetNoOfShelfMapQuestionnaires()
        {
            // Returns null rather than an empty list when either mapping table is missing, so
            // callers must check for null.
            if (!DataContext.Database.TableExists("_TMapNoOfShelfsQuestions") || !DataContext.Database.TableExists("_TMapShelfSpaceQuestions"))
            {
                return null;
            }
            // Pairs each number-of-shelves questionnaire with each shelf-space questionnaire that
            // shares at least one product, one row per pair. A pair is kept only when both
            // questionnaires appear in _TVisitInfoQuestionnaires.
            var sql = @"SELECT NOSQuestionnaireID, SSQuestionnaireID FROM
                                    (SELECT DISTINCT NOS.QuestionnaireID AS NOSQuestionnaireID , SS.QuestionnaireID AS SSQuestionnaireID
                                                FROM _TMapNoOfShelfsQuestions NOS
                                                INNER JOIN _TMapShelfSpaceQuestions SS ON NOS.ProductID = SS.ProductID) R
                                    INNER JOIN _TVisitInfoQuestionnaires NOSVQ ON NOSVQ.QuestionnaireID = NOSQuestionnaireID
                                    INNER JOIN _TVisitInfoQuestionnaires SSVQ ON SSVQ.QuestionnaireID = SSQuestionnaireID
                                    ORDER BY NOSQuestionnaireID, SSQuestionnaireID";
            return DataContext.Database.ExecuteTupleList<int, int>(sql);
        }

        /// <summary>
        /// Computes and saves one number-of-shelves answer per tuple for the visit. The
        /// questionnaire result and the group result are cached across iterations and replaced only
        /// when the ID changes. The tuples must therefore arrive sorted by questionnaire and then
        /// group, as every caller's ORDER BY provides.
        /// </summary>
        private void InternalUpdateNoOfShelfQuestionnaires(Visit visit,
            List<Tuple<int, int, int>> noOfShelfQuestions)
        {
            if (noOfShelfQuestions.IsNullOrEmpty())
            {
                return;
            }

            // Sums, as integers, the non-deleted responses recorded in this visit for every
            // shelf-space question mapped to the same products as the target question. MAX(IR)
            // reports whether any contributing result has IR set. SUM gives NULL when nothing
            // matches, which leaves no computed value.
            var queryApply = @"SELECT SUM(CAST(Response AS INT)), MAX(QR.IR) FROM
                (SELECT ProductID FROM _TMapNoOfShelfsQuestions  WHERE QuestionnaireID = @QuestionnaireID AND QuestionnaireGroupID = @QuestionnaireGroupID AND QuestionID = @QuestionID) P
                    INNER JOIN _TMapShelfSpaceQuestions SSQ ON SSQ.ProductID = P.ProductID
                    INNER JOIN _QuestionnaireResults ON VisitID = @visitID AND _QuestionnaireResults.QuestionnaireID = SSQ.QuestionnaireID
                    INNER JOIN _QuestionResults QR ON QR.QuestionnaireResultID = _QuestionnaireResults.ID  AND QR.QuestionnaireGroupID = SSQ.QuestionnaireGroupID AND SSQ.QuestionID = QR.QuestionID AND QR.[Delete] = 0 ";

            QuestionnaireResult result = null;
            GroupResult groupResult = null;
            int groupID;
            int questionnaireID;
            int questionID;
            // Counts the computed answers in the current group. It decides whether an empty group
            // result is deleted when the group ends.
            int counterItem = 0;
            bool hasIR;

            foreach (var item in noOfShelfQuestions)
            {
                questionnaireID = item.Item1; // First index: QuestionnaireID
                groupID = item.Item2; // Second index: QuestionnaireGroupID
                questionID = item.Item3;

                var tupleResult = DataContext.Database.ExecuteTuple<int?, bool>(queryApply,
                    DataContext.Database.CreateParameter("VisitID", DbType.Int32, visit.ID),
                    DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaireID),
                    DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, groupID),
                    DataContext.Database.CreateParameter("QuestionID", DbType.Int32, questionID));



                var sumResult = tupleResult?.Item1;
                // With no row returned, IR is treated as false.
                hasIR = tupleResult?.Item2 ?? false;

                string computeShelf = string.Empty;
                if (sumResult.HasValue)
                {
                    // The sum is divided by 60 and formatted as a whole number. For example, 170
                    // gives 2.83, formatted as "3". A sum of 0 gives "0", which still counts as a
                    // computed value.
                    computeShelf = ((decimal)sumResult.Value / (decimal)60).ToString("#0.");
                }


                // A new questionnaire result is fetched or created only when the questionnaire ID
                // changes from the previous tuple.
                if (result?.QuestionnaireID != questionnaireID)
                {
                    result = GetOrCreateQuestionnaireResult(visit, questionnaireID);
                }

                // If there is no earlier result and no computed value, the question is skipped
                // entirely and no group result is created for it.
                var questionResults = QuestionResult.GetByGroupAndQuestionID(result.ID, groupID, questionID);
                if (!questionResults.IsNullOrEmpty() || !string.IsNullOrEmpty(computeShelf)) // Crea il groupResult solo se esiste un questionResult precedente oppure si sta effettuando il Compute dello shelf
                {
                    // On a change of group, the previous group result is closed first and then the
                    // new one is fetched or created.
                    if (groupResult?.QuestionnaireGroupID != groupID)
                    {

                        if (counterItem == 0 && groupResult?.HasQuestionResponses() == false)// Identifica la fine del gruppo precedente, se i risultati sono vuoti cancella il gruppo
                        {
                            // groupResult cannot be null here, because HasQuestionResponses() ==
                            // false through ?. is false when groupResult is null.
                            groupResult.Delete = true;
                            GroupResult.Save(groupResult);
                        }
                        groupResult = result.GetOrCreateGroupResult(groupID);

                        counterItem = 0;  // Resetta il contatore che tiene traccia del numero di risposte
                    }


                    if (!string.IsNullOrEmpty(computeShelf))
                    {
                        counterItem++;
                    }


                    // Writes the computed text, or an empty string when nothing was summed,
                    // together with the IR flag and any existing results for the question.
                    InternalSaveSingleResponse(groupResult, questionID, computeShelf, hasIR, questionResults, clearDefaultResponse: false);
                }
            }
            // The loop checks a group only when the next group starts, so the last group gets the
            // same empty-group check here.
            if (counterItem == 0 && groupResult?.HasQuestionResponses() == false)// Identifica la fine del gruppo precedente, se i risultati sono vuoti cancella il gruppo
            {
                groupResult.Delete = true;
                GroupResult.Save(groupResult);
            }
        }

        /// <summary>
        /// Returns true only when the questionnaire is of the shelf-space class, has rows in
        /// _TMapShelfSpaceQuestions, and _TMapNoOfShelfsQuestions has rows for a questionnaire
        /// listed in _TVisitInfoQuestionnaires.
        /// </summary>
        public bool IsNeededComputeNoOfShells(Questionnaire questionnaire)
        {
            var settingShelfClassID = ApplicationContext.Current.GetSetting<int>("IRShelfSpaceClassID");
            var settingNoOfShellClassID = ApplicationContext.Current.GetSetting<int>("IRNoOfShelfsClassID");

            if (settingShelfClassID != questionnaire.QuestionnaireClassID)
            {
                return false;
            }
            int? count = null;
            try
            {
                // Any exception from these queries, such as a mapping table that does not exist
                // yet, is caught and gives false.
                count = DataContext.Database.ExecuteScalar<int?>("SELECT COUNT(*) FROM _TMapShelfSpaceQuestions WHERE QuestionnaireID = @QuestionnaireID",
                    DataContext.Database.CreateParameter("QuestionnaireID", DbType.Int32, questionnaire.ID));
                if (count.HasValue && count.Value > 0)
                {
                    count = DataContext.Database.ExecuteScalar<int?>("SELECT COUNT(*) FROM _TMapNoOfShelfsQuestions WHERE QuestionnaireID IN (SELECT QuestionnaireID FROM _TVisitInfoQuestionnaires)");
                }
                // When the first count is zero, the second query is skipped and count stays 0, so
                // the result is false.
                return count.HasValue && count.Value > 0;
            }
            catch
            {

            }
            return false;
        }
    }
}
