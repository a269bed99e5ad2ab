using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters
{
    public class AboutPresenter: ViewPresenter<IAboutView>
    {
        private readonly IConfigurationService       _configurationService;
        private readonly IDocumentManager            _documentManager;
        private          IList<AppLicenseInfo>       _licenseInfo;

        public AboutPresenter(IConfigurationService configurationService, IDocumentManager documentManager)
        {
            _configurationService = configurationService;
            _documentManager      = documentManager;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.AboutView_Title;
            View.SetCopyrightInfo(Resources.AboutView_Copyright);
        }

        protected override Task OnLoadDataAsync()
        {
            View.SetVersionInfo(_configurationService.ApplicationVersion.ToString());
            
            // Each licensed module is added by name and followed directly by its licensed
            // features, which are marked as features. The view gets one ordered list, and the
            // features of an unlicensed module are never checked.
            _licenseInfo = new List<AppLicenseInfo>();
            
            foreach(var module in TaltedexModules.GetAll())
            {
                if(_configurationService.Licensing.IsModuleLicensed(module))
                {
                    _licenseInfo.Add(new AppLicenseInfo(module.Name));
                    foreach(var feature in module.Features)
                    {
                        if(_configurationService.Licensing.IsFeatureLicensed(feature))
                        {
                            _licenseInfo.Add(new AppLicenseInfo(feature.FriendlyName, true));
                        }
                    }
                }
            }
            
            View.SetLicenseInfo(_licenseInfo);

            var privacyFileName = _configurationService.ConfigurationManager.GetCustomSetting<String>("PrivacyFileName");
            var privacyLinkText = _configurationService.ConfigurationManager.GetCustomSetting<String>("PrivacyLinkText");

            // The privacy link is shown only if both settings are non-empty and the document
            // manager returns a non-empty path. PrivacyFilePath keeps that path as a public
            // property.
            if(!String.IsNullOrEmpty(privacyLinkText) && !String.IsNullOrEmpty(privacyFileName))
            {
                PrivacyFilePath = _documentManager.ProvideFullFilePath(privacyFileName, true);
                if(!String.IsNullOrEmpty(PrivacyFilePath))
                {
                    View.SetPrivacyNoticeInfo(privacyLinkText);
                }
            }
            
            // All work here is synchronous, so the method returns a task that has already
            // completed.
            return Task.CompletedTask;
        }

        public string PrivacyFilePath { get; private set; }
        
        public string Disclaimer => Resources.AboutView_Disclaimer;

        public override void RebindData()
        {
            View.SetLicenseInfo(_licenseInfo);
        }
    }
}
