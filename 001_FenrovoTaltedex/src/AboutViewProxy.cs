/*
 * Stands in for the about view with AboutActivity as its activity type; every IAboutView member
 * here is empty, so calls through the proxy change nothing.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex
{
    public class AboutViewProxy : PresentationViewProxy, IAboutView
    {
        public AboutViewProxy() : base(typeof(AboutActivity))
        {
        }

        void IAboutView.SetCopyrightInfo(string copyright)
        {
        }

        void IAboutView.SetVersionInfo(string version)
        {
        }

        void IAboutView.SetLicenseInfo(IList<AppLicenseInfo> info)
        {
        }

        void IAboutView.SetPrivacyNoticeInfo(string privacyNotice)
        {
        }
    }
}
