/*
 * Declares the questionnaire operations: reading controlled and customer questionnaire results,
 * building and reading per-group result summaries, image-recognition share-of-shelf reports, KPI
 * values, collecting product information through three filter levels, and keeping number-of-shelf
 * answers for a visit. Several tasks are split between a void Prepare, Build or Update member that
 * takes the arguments and a Get member that returns data. For example, PrepareReportIRShareOfShelf
 * and GetReportIRShareOfShelf take the same four identifiers, and PrepareProductsColletQR and
 * GetProductsColletQR form another such pair.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface IQuestionnaireManager
    {
        IDictionary<int, DateTime> GetResultDateControlledQuestionnaire(int controlID, int customerID);
        IList<QuestionnaireResult> GetControlledQuestionnaireResults(int controlID, int controlledEmployeeID, int customerID);
        /// <summary>
        /// Se cauta toate questionarele client
        /// </summary>
        List<Questionnaire> GetCustomerQuestionnaires(int customerID);
        /// <summary>
        /// Results come back in a SortedList keyed by int, so they enumerate in ascending key order
        /// and each key holds one result.
        /// </summary>
        SortedList<int, QuestionnaireResult> GetDictionaryHistoryQuestionnaireResults(int customerID);

        /// <summary>
        /// Se prepara setul necesar pentru generarea raportului Taltedex de tip IRShareOfShelf
        /// </summary>
        void PrepareReportIRShareOfShelf(int questionnaireResultID, int questionnaireID, int valueAttributeID, int reportAttributeID);

        GroupResultInfo GetGroupResultInfo(int questionnaireResultID, int questionnaireID, int groupID);

        /// <summary>
        /// Subgroups of parentGroupID come back in a SortedList keyed by int, in ascending key
        /// order with one GroupResultInfo per key, while GetGroupResultInfo returns a single group.
        /// </summary>
        SortedList<int, GroupResultInfo> GetSubgroupsInfo(int questionnaireResultID, int questionnaireID, int parentGroupID);

        /// <summary>
        /// It takes no arguments, so a call cannot be limited to one questionnaire result.
        /// </summary>
        void DeleteGroupResultInfo();

        /// <summary>
        /// filterActiveQuestion defaults to true and ignoreIRQuestionWithoutResponeses defaults to
        /// false. C# binds default values at the call site, so a change here reaches only callers
        /// that are recompiled.
        /// </summary>
        void BuildGroupResultInfo(int questionnaireResultID, int questionnaireID, bool filterActiveQuestion = true, bool ignoreIRQuestionWithoutResponeses = false);

        IList<int> GetReportIRShareOfShelfTotalAttributes(int reportAttributeID);

        /// <summary>
        /// It takes the same four identifiers as PrepareReportIRShareOfShelf, which returns
        /// nothing, so callers pass matching values to both.
        /// </summary>
        List<ShareOfShelfInfo> GetReportIRShareOfShelf(int questionnaireResultID, int questionnaireID, int valueAttributeID, int reportAttributeID);

        /// <summary>
        /// Each int key maps to a list, so one key can carry several question results.
        /// </summary>
        SortedList<int, List<QuestionResult>> GetGroupQuestionResults(int questionnaireResultID, int groupID);
        int DeleteLeafGroupResults(int questionnaireResultID, int leafGroupID);
        void CopyQuestionnaireResults(QuestionnaireResult source, QuestionnaireResult destination, bool excludeTrainedProducts);
        List<SourceID2Question> GetMapSourceID2Questions(int questionnaireID);
        /// <summary>
        /// importances is an array, so a caller can pass any subset of Optional, Mandatory,
        /// Prioritary and Visit. ISurveyManager.GetVisitUncompletedSurveyQuestions takes the same
        /// parameter.
        /// </summary>
        int GetUncompletedQuestionnairesCount(int customerID, int visitID, MerchandisingImportance[] importances);
        /// <summary>
        /// customerID is nullable, so a call can omit the customer.
        /// </summary>
        void PrepareQuestionValueResults(DateTime resultDate, int? customerID);
        /// <summary>
        /// There are two overloads, one for a single result and one for an IList of results, and
        /// both return an int.
        /// </summary>
        int PrepareSummaryPhotoPresence(QuestionnaireResult result);
        int PrepareSummaryPhotoPresence(IList<QuestionnaireResult> results);
        bool HasSummaryPhotoPresence(int customerID, int questionnaireID);

        List<Model.Customers.CustomerInfo> GetCustomersWithKPIs(DateTime date);
        IDictionary<int, decimal> GetKPIResults(List<KPIInfo> listKpiInfos, int customerID, DateTime resultDate);
        /// <summary>
        /// Both parts of the returned Pair are nullable decimals, so either one can be absent.
        /// </summary>
        Pair<decimal?, decimal?> GetKPIFractionValues(KPIInfo kpiInfo, int customerID, DateTime resultDate);

        int? GetCountListedProducts(int customerID, DateTime resultDate);
        IList<KPIVisitSummaryInfo> GetSummaryProducts(int customerID, DateTime resultDate);

        void PrepareVisitProductColletQR();
        void PrepareViewProductInfoResults(int[] infoResultIDs);
        IDictionary<int, ProductInfoResult> GetProductInfoResults();
        IDictionary<int, ProductInfoResult> GetHistoryProductInfoResults();
        IList<int> GetQuestionIDsForAllProducts();
        /// <summary>
        /// Each link info is a Tuple of an int and a byte.
        /// </summary>
        List<Tuple<int, byte>> GetQuestionLinkInfosForProduct(int productID);

        /// <summary>
        /// Filters form three levels: level-two items need a level-one ID, level-three items need
        /// both, and PrepareProductsColletQR takes all three IDs.
        /// </summary>
        List<ProductFilterItem> GetFilter1Items();
        List<ProductFilterItem> GetFilter2Items(int filter1ID);
        List<ProductFilterItem> GetFilter3Items(int filter1ID, int filter2ID);
        void PrepareProductsColletQR(int filter1ID, int filter2ID, int filter3ID);

        void UpdateVisitProductInfoResults();

        bool HasRespondedAllMandatoryInfo();

        /// <summary>
        /// The returned connector holds ProductCollectQRInfo items, filtered by filterInfo and
        /// ordered by sortDescriptor.
        /// </summary>
        BusinessObjectConnector<ProductCollectQRInfo> GetProductsColletQR(ProductsCollectFilterInfo filterInfo, Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor sortDescriptor);

        /// <summary>
        /// The overload is chosen at compile time from the static type of sessionResult:
        /// IRSessionResult here, IRTaltedexSessionResult in the next overload.
        /// </summary>
        int ProcessIRSessionResult(Model.Activities.Visit visit, Model.Organization.EmployeeInfo employeeInfo, IRSessionResult sessionResult, IList<int> questonnaireIDs);
        int ProcessIRSessionResult(Model.Activities.Visit visit, Model.Organization.EmployeeInfo employeeInfo, IRTaltedexSessionResult sessionResult, IList<int> questonnaireIDs);

        void AddNoOfShelfResponses(Model.Activities.Visit visit, List<int> shelfSpaceQuestionnairesID);
        void UpdateNoOfShelfResponses(Model.Activities.Visit visit, int? nosQuestionnaireID, List<int> shelfSpaceQuestionnairesID);
        /// <summary>
        /// The four overloads take one group with one question, one group with several questions,
        /// one group alone, or a list of groups.
        /// </summary>
        void UpdateNoOfShelfQuestionnaires(Model.Activities.Visit visit, Model.Questionnaires.Group group, int questionID);
        void UpdateNoOfShelfQuestionnaires(Model.Activities.Visit visit, Model.Questionnaires.Group group, List<int> questionIDs);
        void UpdateNoOfShelfQuestionnaires(Model.Activities.Visit visit, Group group);
        void UpdateNoOfShelfQuestionnaires(Model.Activities.Visit visit, List<Group> groups);
        /// <summary>
        /// Se stabileste daca trebuie calculat numarul sau nu
        /// </summary>
        bool IsNeededComputeNoOfShells(Questionnaire currentQuestionnaire);
        /// <summary>
        /// Each mapping is a pair of ints.
        /// </summary>
        List<Tuple<int, int>> GetNoOfShelfMapQuestionnaires();

        /// <summary>
        /// A SortedSet holds each ID once, in ascending order.
        /// </summary>
        SortedSet<int> GetGroupIRWithResponses(QuestionnaireResult questionnaireResult);
        SortedSet<int> GetTrainedProductIDs();

        bool IsAllQuestionsFromIRTrained(int questionnaireID);

        int DeleteIRResponses(Model.Activities.Visit visit, int questionnaireID);

    }
}
