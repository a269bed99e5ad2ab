using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters
{
    public interface IAboutView: IPresentationView, IDialogService
    {
        void SetCopyrightInfo(String copyright);
        void SetVersionInfo(String version);
        void SetLicenseInfo(IList<AppLicenseInfo> info);
        void SetPrivacyNoticeInfo(String privacyNotice);
    }
}
