/*
 * Shows the products recognized in an IR session result as a list, with one tab per scene that has
 * products. ConfigureView builds the tabs from SessionResult, so that property has to be set
 * first. OnBeginLoadViewDataAsync loads one product-to-question map per questionnaire in the view.
 * ProvideListItems then fills bare rows for the scene of the selected tab. PrepareRowItem
 * completes those rows later, using a shared stack so that only one background loop at a time
 * fills in product details, thumbnail and affected questionnaire names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public class ProductResultsIRPresenter : ListPresenter<IRTaltedexProductResult, ProductResultIRRowItem, IProductResultsIRView>
    {

        #region Fields

        readonly IQuestionnaireManager _questionnaireManager;
        readonly IPictureManager _pictureManager;
        private IRTaltedexSessionResult _sessionResult;
        /// <summary>
        /// One list per entry of View.IRQuestionnaires, at the same index, so a hit found in
        /// InternalPrepareRowItem maps back to its questionnaire ID.
        /// </summary>
        private List<SourceID2Question>[] _questionnairesMap2Questions;
        /// <summary>
        /// Holds the rows waiting for preparation, with a null marker at the bottom while a
        /// preparation loop runs; every access locks on this stack.
        /// </summary>
        private Stack<ProductResultIRRowItem> _needToPrepare;
        /// <summary>
        /// Caches the label text; it is emptied at each data load so GetLabelMatchCode reads the
        /// setting again.
        /// </summary>
        private string _labelMatchCode;

        #endregion

        #region Constructors

        public ProductResultsIRPresenter(IOperationService operationService) : base()
        {
            this._needToPrepare = new Stack<ProductResultIRRowItem>();
            this._pictureManager = operationService.PictureManager;
            this._questionnaireManager = operationService.QuestionnaireManager;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Must be set before ConfigureView and ProvideListItems, which read it without a null
        /// check.
        /// </summary>
        public IRTaltedexSessionResult SessionResult
        {
            get { return _sessionResult; }
            internal set { _sessionResult = value; }
        }
        #endregion

        #region Methods

        public override void ConfigureView()
        {

            View.Title = Properties.Resources.IRSummaryResults_RecognizedProducts; View.Subtitle = ApplicationContext.Current.CurrentVisit?.CustomerInfo?.Name;
            View.DelayLoad = false;

            View.ClearTabs();
            foreach (Business.Model.Questionnaires.IR.IRTaltedexSceneResult scene in _sessionResult.Scenes)
            {
                // A null ProductResults makes the comparison false, so scenes without products get
                // no tab; the tab name carries the scene number that ProvideListItems parses back.
                if (scene.ProductResults?.Count > 0)
                    View.AddTab(new TabInfo(scene.SceneNo.ToString(), $"{Properties.Resources.CommonTexts_Picture} {scene.SceneNo}"));
            }
            View.SelectTab(0);
        }

        protected override BusinessObjectConnector<IRTaltedexProductResult> CreateConnector()
        {
            return null;
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();
            _labelMatchCode = string.Empty;

            _questionnairesMap2Questions = new List<SourceID2Question>[View.IRQuestionnaires.Length];
            for(int idx=0; idx< View.IRQuestionnaires.Length; idx++)
            {
                // Each map is built on the thread pool and awaited before the index moves on.
                _questionnairesMap2Questions[idx] = await Task.Run(() => _questionnaireManager.GetMapSourceID2Questions(View.IRQuestionnaires[idx]));
            }

        }

        protected override BusinessObjectCollection<ProductResultIRRowItem> ProvideListItems()
        {
            int intPhotoNo = -1;
                // The tab name is the scene number set in ConfigureView.
                int.TryParse(View.GetSelectedTab()?.Name, out intPhotoNo);

            List<ProductResultIRRowItem> items = new List<ProductResultIRRowItem>();
            if(_sessionResult.SceneCount>0 && intPhotoNo>=0)
            {
                // The first scene with that number is used; if none matches, the list stays empty.
                var scene = _sessionResult.Scenes.FirstOrDefault(p => p.SceneNo == intPhotoNo);
                if(scene?.ProductResults!=null)
                {
                    foreach (var product in scene.ProductResults)
                    {
                        ProductResultIRRowItem item = new ProductResultIRRowItem(product, scene.SceneNo);
                        // Stays empty until PrepareRowItem sets the thumbnail path.
                        item.ImagePath = string.Empty;
                        items.Add(item);
                    }
                }
            }         
            
            return new BusinessObjectCollection<ProductResultIRRowItem>(items); ;
        }
        public override void RebindData()
        {
            base.RebindData();
        }

        public string GetLabelMatchCode()
        {
            if (!string.IsNullOrEmpty(_labelMatchCode))
                return _labelMatchCode;

            // This default is kept when a positive ID has no matching attribute, or when the ID is
            // negative but not -1 or -2. Example: a setting of -1 gives "LinkID", and a setting of
            // 7 gives the column text of attribute 7 if that attribute exists.
            _labelMatchCode = Properties.Resources.CommonTexts_Code;
            int attibuteId = ApplicationContext.Current.GetSetting<int>("IRProductMappingAttributeID", false);
            if (attibuteId>0)
            {
                CustomAttributeInfo attInfo = CustomAttributeInfo.GetByID(attibuteId);
                if(attInfo!=null)
                {
                     _labelMatchCode = attInfo.ColumnText;
                }
            }
            else switch (attibuteId)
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
                default:
                    break;
            }
            return _labelMatchCode;
        }

        protected override void OnUnloadData()
        {
            lock(_needToPrepare)
            {
                // Removing the marker and the pending rows makes a running PrepareRowItem loop
                // find nothing to pop, so it stops after its current row.
                _needToPrepare.Clear();
            }
            base.OnUnloadData();
        }

        /// <summary>
        /// Vor fi pregatite in ordine inversa a cozii
        /// </summary>
        public async Task PrepareRowItem(ProductResultIRRowItem item)
        {
            // If the stack is not empty, another call is already looping, so this row is queued
            // for that loop and the call returns at once without waiting. Otherwise this call
            // pushes the null marker and runs the loop itself.
            lock (_needToPrepare)
            {
                if (_needToPrepare.Count > 0)
                {
                    Log.Debug($"Delay PrepareRowItem {_needToPrepare.Count} - {item.BusinessObject.MatchCode}");
                    _needToPrepare.Push(item);
                    return;
                }
                else
                {
                    _needToPrepare.Push(null); // Am gasit o singura cerere ; trebuie un "non-stop pop"
                }
            }

            ProductResultIRRowItem prepareItem = item;
            // Example: call A starts with [null]; then B and C are queued, giving [null, B, C].
            // After A, the loop pops C, then B, then the null marker, which ends the loop and
            // leaves the stack empty.
            while (prepareItem != null)
            {
                // Rows that are already prepared are skipped, but the loop still pops the next
                // request.
                if (prepareItem.NeedPrepare)
                {
                    Log.Debug($"PrepareRowItem {prepareItem.BusinessObject.MatchCode} Wait {_needToPrepare.Count}");
                    try
                    {
                        await Task.Run(() => InternalPrepareRowItem(prepareItem));
                        prepareItem.Refetch();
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
                    // TryPop fails only after OnUnloadData or the error path has cleared the
                    // stack.
                    if (!_needToPrepare.TryPop(out prepareItem)) // Nu s-au mai gasit alte cereri
                        break;
                }
            }

            Log.Debug($"Exist PrepareRowItem {_needToPrepare.Count}");
        }

        /// <summary>
        /// Runs on a thread-pool thread from PrepareRowItem and needs _questionnairesMap2Questions
        /// to be loaded by OnBeginLoadViewDataAsync.
        /// </summary>
        protected void InternalPrepareRowItem(ProductResultIRRowItem item)
        {
            // Rows without a Taltedex product ID keep an empty image path and no affected
            // questionnaires.
            if(item.BusinessObject.TaltedexProductID != null)
            {
                int productId = item.BusinessObject.TaltedexProductID.Value;
                item.ProductInfo = ProductInfo.GetByID(productId);
                item.ImagePath = _pictureManager.GetThumbnailPath(ThumbnailType.Product, 0, productId);

                string affectedQuestionnaires = string.Empty;
                for (int idx = 0; idx < _questionnairesMap2Questions.Length; idx++)
                {
                    // BinarySearch uses the default comparer of SourceID2Question, so each map
                    // must be sorted in that order; the probe sets only SourceID.
                    if(_questionnairesMap2Questions[idx].BinarySearch(new SourceID2Question { SourceID= item.BusinessObject.TaltedexProductID.Value })>=0)
                    {
                        if (!string.IsNullOrEmpty(affectedQuestionnaires))
                            affectedQuestionnaires += ", ";

                        // Names are joined with ", " in questionnaire order, so hits in maps 0 and
                        // 2 give "Name0, Name2"; a questionnaire that is not found adds no name.
                        affectedQuestionnaires += Questionnaire.GetByID(View.IRQuestionnaires[idx])?.DisplayName;
                    }
                }
                item.AffectedQuestionnaires = affectedQuestionnaires;
            }
        }

        #endregion



    }
}
