/*
 * Implements ITabView with each tab operation throwing NotSupportedException, so the only tab
 * setting it holds is ShowSingleTab. That flag travels through the JSON written and read alongside
 * the base ListViewProxy state, and any other property name is passed on to the base reader.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.UI
{
    public class TabListViewProxy : ListViewProxy, ITabView
    {
        [ExcludeFromCodeCoverage]
        [UsedImplicitly]
        public TabListViewProxy(Type viewType) : base(viewType)
        {
        }

        #region ITabView implementation
        /// <summary>
        /// Explicit implementations, reachable only through an ITabView reference; each one throws.
        /// </summary>
        void ITabView.AddTab(TabInfo tabInfo)
        {
            throw new NotSupportedException();
        }

        void ITabView.RemoveTab(string tabName)
        {
            throw new NotSupportedException();
        }

        bool ITabView.HasTab(string tabName)
        {
            throw new NotSupportedException();
        }

        void ITabView.ClearTabs()
        {
            throw new NotSupportedException();
        }

        void ITabView.UpdateTab(TabInfo tabInfo)
        {
            throw new NotSupportedException();
        }

        void ITabView.SelectTab(string tabName)
        {
            throw new NotSupportedException();
        }

        void ITabView.SelectTab(int index)
        {
            throw new NotSupportedException();
        }

        TabInfo ITabView.GetSelectedTab()
        {
            throw new NotSupportedException();
        }
        #endregion

        public bool ShowSingleTab { get; set; }


        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // Written after the base properties under the property's own name, which OnReadJson
            // matches.
            writer.WritePropertyValue(nameof(ShowSingleTab), ShowSingleTab);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(ShowSingleTab):
                    // If the value can't be read as a bool, the flag keeps its current value; in
                    // both cases the base reader is skipped for this property.
                    if (reader.TryReadPropertyValue(out bool showSingleTab))
                    {
                        ShowSingleTab = showSingleTab;
                        return;
                    }

                    return;
            }

            base.OnReadJson(reader, currentProperty);
        }
    }
}
