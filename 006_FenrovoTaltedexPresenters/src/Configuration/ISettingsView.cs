/*
 * Presentation view contract whose settings are added one descriptor at a time, with one Add
 * method per item kind plus category headings. Each setting can then be read back by string key
 * and rewritten from a descriptor, and the values come from a SettingsData source.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Security;
using Fenrovo.Taltedex.Business.Model.Configuration;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public interface ISettingsView : IPresentationView
    {
        void BeginUpdateSettings(Boolean clearExisiting);
        void EndUpdateSettings();
        void AddLabelSetting(DetailItemDescriptor descriptor);
        void AddTextSetting(DetailTextItemDescriptor descriptor);
        void AddNumericSetting(DetailNumericItemDescriptor descriptor);
        void AddCheckBoxSetting(DetailCheckBoxItemDescriptor descriptor);
        void AddComboBoxSetting(DetailComboBoxItemDescriptor descriptor);
        void AddLinkSetting(DetailLinkItemDescriptor descriptor);
        void AddSettingsCategory(String category);
        /// <summary>
        /// T must derive from DetailItemDescriptor, so the caller names the concrete descriptor
        /// type it expects for the given key.
        /// </summary>
        T GetSettingProperties<T>(String key) where T : DetailItemDescriptor;
        void UpdateSettingProperties(DetailItemDescriptor descriptor);
        void SetDataSource(SettingsData dataSource);
    }
}
