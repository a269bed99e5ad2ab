/*
 * Shows the products recognized in image recognition photos, one tab per photo number, and fills
 * in each row's details lazily. ConfigureView builds the tabs from the session result.
 * OnBeginLoadViewDataAsync loads a source-ID-to-question map for each questionnaire of the view,
 * and ProvideListItems builds bare rows for the selected tab. The view then calls PrepareRowItem
 * for each row, which funnels concurrent calls through one loop that loads product info, a
 * thumbnail path and the names of questionnaires mapping the product. SessionResult must be set
 * before ConfigureView runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix
{
    public class IRSummaryResultsPresenter : ListPresenter<IRProductResult, IRProductResultRowItem, IIRSummaryResultsView>
    {
        #region Private Members

        private readonly IQuestionnaireManager _questionnaireManager;
        private readonly IPictureManager _pictureManager;
        private IRSessionResult _sessionResult;
        /// <summary>
        /// Holds one list per entry of View.IRQuestionnaires, at the same index, and each list is
        /// searched by SourceID.
        /// </summary>
        private List<SourceID2Question>[] _questionnairesMap2Questions;
        /// <summary>
        /// Holds items waiting for preparation; while a loop runs, a null at the bottom marks it,
        /// and every change to the stack happens under a lock on the stack.
        /// </summary>
        private Stack<IRProductResultRowItem> _needToPrepare;
        private string _labelMatchCode;

        #endregion // Private Members

        #region Constructors

        public IRSummaryResultsPresenter(IOperationService operationService)
        {
            _needToPrepare = new Stack<IRProductResultRowItem>();
            _pictureManager = operationService.PictureManager;
            _questionnaireManager = operationService.QuestionnaireManager;
        }

        #endregion // Constructors

        #region Public Overrides

        public IRSessionResult SessionResult
        {
            get { return _sessionResult; }
            internal set { _sessionResult = value; }
        }

        public override void ConfigureView()
        {
            View.Title = Resources.IRSummaryResults_RecognizedProducts;
            View.Subtitle = ApplicationContext.Current.CurrentVisit?.CustomerInfo?.Name;

            View.DelayLoad = false;

            View.ClearTabs();
            // A tab is added only when the photo number differs from the last tab's and the photo
            // has product results, so consecutive results of one photo give one tab. Because
            // lastNo starts at 0, a photo numbered 0 gets no tab.
            int lastNo = 0;
            foreach (var photoResult in _sessionResult.PhotoResults)
            {
                if (photoResult.PhotoNo != lastNo)
                {
                    if (photoResult.ProductResults?.Count > 0)
                    {
                        lastNo = photoResult.PhotoNo;
                        View.AddTab(new TabInfo(lastNo.ToString(), $"{Resources.IRSummaryResults_Scene} {lastNo}", null, -1));
                    }
                }
            }
            View.SelectTab(0);
        }

        protected override BusinessObjectConnector<IRProductResult> CreateConnector()
        {
            return null;
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();

            _labelMatchCode = string.Empty;
            // Entry idx of this array matches View.IRQuestionnaires[idx], which
            // InternalPrepareRowItem relies on to name the questionnaire.
            _questionnairesMap2Questions = new List<SourceID2Question>[View.IRQuestionnaires.Length];
            for (int idx = 0; idx < View.IRQuestionnaires.Length; idx++)
            {
                // Each map is loaded off the calling thread and awaited before the loop moves on,
                // so the lambda still sees the current idx when it runs.
                _questionnairesMap2Questions[idx] = await Task.Run(() => _questionnaireManager.GetMapSourceID2Questions(View.IRQuestionnaires[idx]));
            }
        }

        protected override BusinessObjectCollection<IRProductResultRowItem> ProvideListItems()
        {
            int photoNo = -1;
            // TryParse writes 0 when there is no tab or its name is not a number, so the -1 is
            // never kept and such tabs give an empty list through the photoNo > 0 check.
            int.TryParse(View.GetSelectedTab()?.Name, out photoNo);

            List<IRProductResultRowItem> ret = new List<IRProductResultRowItem>();
            if (_sessionResult?.PhotoResults?.Count > 0 && photoNo > 0)
            {
                foreach (var photoResult in _sessionResult.PhotoResults.Where(p => p.PhotoNo == photoNo && p.ProductResults?.Count > 0))
                {
                    foreach (var productResult in photoResult.ProductResults)
                    {
                        IRProductResultRowItem rowItem = new IRProductResultRowItem(productResult, photoResult.PhotoNo, photoResult.LineNo, photoResult.ColumnNo);

                        // Rows start with an empty image path; PrepareRowItem fills it in later.
                        rowItem.ImagePath = string.Empty;
                        ret.Add(rowItem);
                    }
                }
            }
            return new BusinessObjectCollection<IRProductResultRowItem>(ret);
        }

        public override void RebindData()
        {
            base.RebindData();
        }

        public string GetLabelMatchCode()
        {
            // An empty cached value, including an empty ColumnText, does not count as cached and
            // is computed again.
            if (!string.IsNullOrEmpty(_labelMatchCode))
            {
                return _labelMatchCode;
            }
            _labelMatchCode = Resources.CommonTexts_Code;

            // A positive setting names a custom attribute whose ColumnText becomes the label, and
            // the resource code text is kept when no attribute has that ID. The values 0, -1 and
            // -2 pick fixed names, and any other negative value keeps the resource text; for
            // example -1 gives "LinkID".
            int irProductMappingAttributeID = ApplicationContext.Current.GetSetting<int>("IRProductMappingAttributeID", false);
            if (irProductMappingAttributeID > 0)
            {
                CustomAttributeInfo customAttributeInfo = CustomAttributeInfo.GetByID(irProductMappingAttributeID);
                if (customAttributeInfo != null)
                {
                    _labelMatchCode = customAttributeInfo.ColumnText;
                }
            }
            else
            {
                switch (irProductMappingAttributeID)
                {
                    case 0:
                        _labelMatchCode = "ProductID";
                        break;
                    case -1:
                        _labelMatchCode = "LinkID";
                        break;
                    case -2:
                        _labelMatchCode = "Code";
                        break;
                }
            }
            return _labelMatchCode;
        }

        protected override void OnUnloadData()
        {
            // Queued items are dropped unprepared; a running loop finds the stack empty at its
            // next pop and stops.
            lock (_needToPrepare)
            {
                _needToPrepare.Clear();
            }
            base.OnUnloadData();
        }

        public async Task PrepareRowItem(IRProductResultRowItem item)
        {
            lock (_needToPrepare)
            {
                // A non-empty stack means another call is already looping, so this item is queued
                // for that loop and this call returns without waiting for it.
                if (_needToPrepare.Count > 0)
                {
                    Log.Debug($"Delay PrepareRowItem {_needToPrepare.Count} - {item.BusinessObject.MatchCode}");
                    _needToPrepare.Push(item);
                    return;
                }
                // The null pushed here lies under any items queued later; popping it ends the loop
                // and leaves the stack empty, so the next caller starts a new loop.
                _needToPrepare.Push(null);
            }
            IRProductResultRowItem nextItem = item;
            while (nextItem != null)
            {
                if (nextItem.NeedPrepare)
                {
                    Log.Debug($"PrepareRowItem {nextItem.BusinessObject.MatchCode} Wait {_needToPrepare.Count}");
                    try
                    {
                        await Task.Run(() => InternalPrepareRowItem(nextItem));
                        nextItem.Refetch();
                    }
                    catch
                    {
                        // Drop the null marker and queued items so later calls start a new loop.
                        lock (_needToPrepare)
                        {
                            _needToPrepare.Clear();
                        }
                        throw;
                    }
                }
                lock (_needToPrepare)
                {
                    // Queued items come off last in, first out, so the most recently requested row
                    // is prepared next. TryPop fails when OnUnloadData or the catch block has
                    // cleared the stack.
                    if (!_needToPrepare.TryPop(out nextItem))
                    {
                        break;
                    }
                }
            }
            Log.Debug($"Exist PrepareRowItem {_needToPrepare.Count}");
        }

        /// <summary>
        /// Items without a TaltedexProductID keep their empty image path and get no product info.
        /// </summary>
        protected void InternalPrepareRowItem(IRProductResultRowItem item)
        {
            if (item.BusinessObject.TaltedexProductID.HasValue)
            {
                var taltedexProductID = item.BusinessObject.TaltedexProductID.Value;
                item.ProductInfo = ProductInfo.GetByID(taltedexProductID);
                item.ImagePath = _pictureManager.GetThumbnailPath(ThumbnailType.Product, 0, taltedexProductID);

                string affectedQuestionnaires = string.Empty;
                for (int idx = 0; idx < _questionnairesMap2Questions.Length; idx++)
                {
                    // BinarySearch returns a non-negative index when an entry with this SourceID
                    // is found, and it needs each list sorted in the order that
                    // SourceID2Question's default comparer uses.
                    if (_questionnairesMap2Questions[idx].BinarySearch(new SourceID2Question() { SourceID = item.BusinessObject.TaltedexProductID.Value }) >= 0)
                    {
                        if (!string.IsNullOrEmpty(affectedQuestionnaires))
                        {
                            affectedQuestionnaires += ", ";
                        }
                        // Names are joined with ", " in questionnaire order; for example, matches
                        // in the first and third maps give "first name, third name".
                        affectedQuestionnaires += Questionnaire.GetByID(View.IRQuestionnaires[idx])?.DisplayName;
                    }
                }
                item.AffectedQuestionnaires = affectedQuestionnaires;
            }
        }

        #endregion // Public Overrides
    }
}
