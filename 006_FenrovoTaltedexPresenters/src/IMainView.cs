/*
 * Main container contract that toggles a background splash and shows quick support asynchronously.
 */
using System;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters
{
    public interface IMainView: ISmartPartContainerView, IDashboardContainer
    {
        void SetBackgorundSplashVisible(Boolean visible);
        System.Threading.Tasks.Task ShowQuickSupport();
    }
}
