/*
 * Base operation view with an AllowEdit flag and a method that removes the products tab.
 */
using System;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IMakeNewAssetSurveyDetailView : IBaseOperationView
    {
        Boolean AllowEdit { get; set; }

        void RemoveProductsTab();
    }
}
