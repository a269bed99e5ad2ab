/*
 * Implements IDetailView on PresentationViewProxy by holding DataSource, AllowUpdate and Caption
 * as plain properties, while its explicitly implemented layout and error members do nothing.
 */
using System;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public partial class DetailViewProxy : PresentationViewProxy, IDetailView
    {
        public DetailViewProxy(Type viewType) 
            : base(viewType)
        {
        }

        #region IDetailView
        public object DataSource { get; set; }

        public const string AllowUpdateKey = "AllowUpdate";
        public bool AllowUpdate { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Explicit implementations are reachable only through an IDetailView reference.
        /// </summary>
        void IDetailView.BeginUpdateLayout(bool clearItems)
        {
        }

        void IDetailView.EndUpdateLayout(bool rebind)
        {
        }

        void IDetailView.SetItemError(string key, string errorMessage)
        {
        }

        #endregion
    }
}
