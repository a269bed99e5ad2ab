/*
 * Tells the product list which row layouts exist and which one each row uses. The two row types
 * share one layout but build their holders with a different flag, and the choice depends on
 * whether the product has a pack field. The view is held weakly, and the search text and presenter
 * are read through it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Surveys;

namespace Fenrovo.Taltedex.Surveys
{
    internal class SurveyProductsListConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Held weakly so the configurator does not keep the view alive. SurveysView returns null
        /// once the view has been collected.
        /// </summary>
        private readonly WeakReference<IFillSurveysView> _surveysViewRef;

		private Func<int, SurveyProductRowItem> _itemResolver;

        public SurveyProductsListConfigurator(IFillSurveysView surveysView, Func<int, SurveyProductRowItem> itemResolver)
        {
            _surveysViewRef = new WeakReference<IFillSurveysView>(surveysView);
			_itemResolver = itemResolver;
        }

		public override string SearchText => SurveysView?.SearchBarText;

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			FillSurveysPresenter presenter =SurveysView?.Presenter as FillSurveysPresenter;
			return new[]
			{
				new TabularDataRowInfo(
				Resource.Layout.SurveyProductRow,
				typeof(SurveyProductRowItemHolder),
				view => new SurveyProductRowItemHolder(view, presenter, false)),
				new TabularDataRowInfo(
				Resource.Layout.SurveyProductRow,
				typeof(SurveyProductRowItemHolder),
				view => new SurveyProductRowItemHolder(view, presenter, true))
			};
		}

        public override int GetRowInfoIndex(int rowIndex)
        {
			// The result indexes into ProvideListRowsInfo: 1 selects the holder built with true,
			// and 0 selects the one built with false.
			return _itemResolver(rowIndex).BusinessObject.HasPackField ? 1 : 0;
		}

		public IFillSurveysView SurveysView
        {
            get 
            {
                IFillSurveysView view;
                if (_surveysViewRef.TryGetTarget(out view))
                    return view;
                return null;
            }
        }
    }
}
