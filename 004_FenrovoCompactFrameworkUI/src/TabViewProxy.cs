/*
 * Proxy for tab views that only carries the ShowSingleTab flag through JSON, adding it to what
 * ListViewProxy writes and reads. Every ITabView tab operation is implemented explicitly and
 * throws NotSupportedException.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.UI
{
    public class TabViewProxy : ListViewProxy, ITabView
    {
        #region Ctor

        public TabViewProxy(Type viewType) : base(viewType)
        { }

        #endregion

        #region ITabView

        /// <summary>
        /// Explicit implementation, reachable only through an ITabView reference.
        /// </summary>
        void ITabView.AddTab(TabInfo tabInfo)
        {
            throw new NotSupportedException();
        }

        void ITabView.RemoveTab(string tabName)
        {
            throw new NotSupportedException();
        }

        void ITabView.UpdateTab(TabInfo tabInfo)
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

        #region Properties

        public bool ShowSingleTab { get; set; }

        #endregion

        #region JSON serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Writes the base properties first, then ShowSingleTab under its property name.
            base.OnWriteJson(writer);

            writer.WritePropertyValue(nameof(ShowSingleTab), ShowSingleTab);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Handles only the ShowSingleTab property and hands every other property to the base
            // reader; a value that fails to read leaves the flag unchanged.
            if (currentProperty == nameof(ShowSingleTab))
            {
                if (reader.TryReadPropertyValue(out bool value))
                {
                    ShowSingleTab = value;
                }
            }
            else
            {
                base.OnReadJson(reader, currentProperty);
            }
        }

        #endregion
    }
}
