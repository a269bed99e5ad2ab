using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// Product details with tabs. Every layout call names the tab it works on.
    /// </summary>
    public interface IProductDetailsView : IPresentationView, ITabView
    {
        #region Proprietati

        /// <summary>
        /// The product to show. Set it before loading.
        /// </summary>
        int ProductID { get; set; }

        /// <summary>
        /// Cand incarcam un review pentru un vanzator anume, este nevoie sa 
        /// atasam aici CustomerID-ul clientului in cauza (daca il avem).
        /// In operatie el sigur o sa fie peste, in cautare el poate sa nu existe,
        /// iar in consultarea produselor prin IR-urile asociate clientului de a alta
        /// parte el sigur va exista.
        /// </summary>
        int? CustomerID { get; set; }

        /// <summary>
        /// Doreste ca view-ul sa afiseze si fereastra de discounturi.
        /// </summary>
        bool ShouldDisplayDiscounts { get; set; }
        #endregion

        #region Metode

        /// <summary>
        /// De fiecare data cand se apeleaza o metoda cu refresh, se apleaza clearul pe view.
        /// </summary>
        /// <param name="tabName"></param>
        void BeginUpdateLayout(string tabName, bool clearItems = false);
        /// <summary>
        /// Item calls between BeginUpdateLayout and EndUpdateLayout for the same tabName build that
        /// tab.
        /// </summary>
        void AddLabelItem(string tabName, DetailItemDescriptor itemDescriptor);
        void AddLinkItem(string tabName, DetailLinkItemDescriptor itemDescriptor);
        void AddSeparatorItem(string tabName, DetailSeparatorItemDescriptor itemDescriptor);
        /// <summary>
        /// Items are found by tabName together with dataMember.
        /// </summary>
        T GetItemProperties<T>(string tabName, string dataMember)
            where T : DetailItemDescriptor;

        /// <summary>
        /// Pass back a descriptor got from GetItemProperties after changing it.
        /// </summary>
        void UpdateItemProperties(string tabName, DetailItemDescriptor itemDescriptor);

        /// <summary>
        /// De fiecare data cand se apeleaza o metoda cu refresh, se apleaza acelasi end de end.
        /// </summary>
        void EndUpdateLayout(string tabName);
        /// <summary>
        /// Each tab binds to its own data source.
        /// </summary>
        void SetTabDataSource(string tabName, object dataSource);
        /// <summary>
        /// Hides or shows one item by its dataMember.
        /// </summary>
        void SetItemVisible(string tabName, string dataMember, bool visible);

        /// <summary>
        /// Metoda de a deschide un link extern produsului.
        /// </summary>
        void OpenProductLink(string url);
        #endregion
    }
}
