/*
 * View presenter that also applies sort and filter settings and can refresh navigation actions for
 * a category, flagged as a details category or not.
 */
using System;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    public interface IBaseOperationPresenter : IViewPresenter, ISortFilterApplier
    {
        void RefreshNavigationActions(String category, Boolean isDetailsCategory);
    }
}
