/*
 * Stands in for the settings screen: it names SettingsActivity as the activity to open and
 * implements ISettingsView with members that do nothing. Presenter calls made through this proxy
 * build no items, and GetSettingProperties returns null for any key and type.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Configuration;
using Fenrovo.Taltedex.Presenters.Configuration;

namespace Fenrovo.Taltedex.Configuration
{
    public class SettingsViewProxy : PresentationViewProxy, ISettingsView
    {
        public SettingsViewProxy() : base(typeof(SettingsActivity))
        {
        }

        #region ISettingsView

        /// <summary>
        /// These members are implemented explicitly, so they can be reached only through an
        /// ISettingsView reference, not on SettingsViewProxy itself.
        /// </summary>
        void ISettingsView.BeginUpdateSettings(bool clearExisiting)
        {

        }

        void ISettingsView.EndUpdateSettings()
        {

        }

        void ISettingsView.AddLabelSetting(DetailItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddTextSetting(DetailTextItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddNumericSetting(DetailNumericItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddCheckBoxSetting(DetailCheckBoxItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddComboBoxSetting(DetailComboBoxItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddLinkSetting(DetailLinkItemDescriptor descriptor)
        {

        }

        void ISettingsView.AddSettingsCategory(string category)
        {

        }

        T ISettingsView.GetSettingProperties<T>(string key)
        {
            // Null is allowed here because the DetailItemDescriptor constraint makes T a reference
            // type; callers going through the proxy get no descriptor back.
            return null;
        }

        void ISettingsView.UpdateSettingProperties(DetailItemDescriptor descriptor)
        {

        }

        void ISettingsView.SetDataSource(SettingsData dataSource)
        {

        }

        #endregion
    }
}
