/*
 * Implements ISettingsView by forwarding each call to the matching DetailFragment base method, so
 * a settings presenter can build the screen from item descriptors, read or update single items by
 * key, and assign a SettingsData source. Categories become collapsible separators rather than
 * items of their own.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Util;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Configuration;
using Fenrovo.Taltedex.Presenters.Configuration;

namespace Fenrovo.Taltedex.Configuration
{
    public class SettingsFragment : DetailFragment<SettingsPresenter>, ISettingsView
    {
        /// <summary>
        /// Left empty because SettingsActivity supplies no arguments and the fragment takes no
        /// state from them.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        public void BeginUpdateSettings(bool clearExisiting)
        {
            BeginUpdateLayout(clearExisiting);
        }

        public void EndUpdateSettings()
        {
            // Always passes false to the base, whatever flag was given to BeginUpdateSettings.
            EndUpdateLayout(false);
        }

        public void AddLabelSetting(DetailItemDescriptor descriptor)
        {
            AddLabelItem(descriptor);
        }

        public void AddTextSetting(DetailTextItemDescriptor descriptor)
        {
            AddTextItem(descriptor);
        }

        public void AddNumericSetting(DetailNumericItemDescriptor descriptor)
        {
            AddNumericItem(descriptor);
        }

        public void AddCheckBoxSetting(DetailCheckBoxItemDescriptor descriptor)
        {
            AddCheckBoxItem(descriptor);
        }

        public void AddComboBoxSetting(DetailComboBoxItemDescriptor descriptor)
        {
            AddComboBoxItem(descriptor);
        }

        public void AddLinkSetting(DetailLinkItemDescriptor descriptor)
        {
            AddLinkItem(descriptor);
        }

        public void AddSettingsCategory(string category)
        {
            // Each category is a separator carrying the category text and a null second argument,
            // marked Collapsible.
            AddSeparatorItem(new DetailSeparatorItemDescriptor(category, null) { Collapsible = true });
        }

        /// <summary>
        /// Delegates to GetItemProperties&lt;T&gt;, so the caller chooses T to match the descriptor
        /// type it added under that key.
        /// </summary>
        public T GetSettingProperties<T>(string key) where T : DetailItemDescriptor
        {
            return GetItemProperties<T>(key);
        }

        public void UpdateSettingProperties(DetailItemDescriptor descriptor)
        {
            UpdateItemProperties(descriptor);
        }

        public void SetDataSource(SettingsData dataSource)
        {
            DataSource = dataSource;
        }
    }
}
