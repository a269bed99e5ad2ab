using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Screen contract shared by the operation, product, promotion, preview, order and
    /// exchange-rate views. It adds a fixed header tab, an optional details tab, header items
    /// addressed by string key, search, and a details list.
    /// </summary>
    public interface IBaseOperationView : IPresentationView, ITabView, IFiltersView, ISortingView
    {
        #region Proprietati

        /// <summary>
        /// A tipului de client cu care se lucreaza.
        /// </summary>
        Customers.CustomerRowItem SelectedCustomer { get; set; }

        #endregion
        #region Metode

        #region Metode pentru TabsMenu.

        /// <summary>
        /// Adauga tabul vizibil onsisa. Nu poate fi inchis.
        /// </summary>
        /// <param name="title"></param>
        void AddHeaderTab(string title);

        /// <summary>
        /// Adauga un tabul vizibil atunci cand exista detalii. 
        /// Poate fi inchis fortat pentru incelocuire cu Header atunci cand nu exista
        /// detalii. 
        /// </summary>
        /// <param name="title"></param>
        void AddDetailsTab(string title);

        /// <summary>
        /// Avand in vedere ca flaggul DelayLoadingDetails functioneaza de pe alt view
        /// (o alta comanda), ar putea trece ceva timp pana ce viewul este instantiat
        /// si viewul detaliilor de obiect nu exista.
        /// La momentul efectuarii primei incarcari, programator-ul trebuie sa se 
        /// asigure ca viewul pt detaliile produsului exista. Daca el nu exista, 
        /// valoarea sa va fi false. 
        /// </summary>
        bool HasDetailsTab { get;}
        #endregion
        #region Metode pentru partea de Header
        /// <summary>
        /// Incepe momentul in care proprietarii (layout-ul sau listview:ul)
        /// sa nu isi faca update-ul la items changed.
        /// Se va apela la inceputul fiecarei taskuri de tip Header.Load sau Header.Rebind.
        /// </summary>
        void BeginUpdateHeaderLayout(bool clearItems = false);

        /// <summary>
        /// Incheie fereastra in care proprietarii (layout-ul sau listview:ul)
        /// nu isi faceau update-ul la items changed.
        /// Se va apela la sfarsitul fiecarei taskuri de tip Header.Load sau Header.Rebind.
        /// </summary>
        void EndUpdateHeaderLayout(bool rebind = false);

        /// <summary>
        /// Atribuie o sursa de date pentru partea de Header.
        /// </summary>
        void SetHeaderDataSource(object dataSource);

        /// <summary>
        /// Header items are addressed by the Key of their descriptor. RemoveHeaderItem,
        /// HasHeaderItem, the setters and RebindHeaderItem all take that same key, so a key should
        /// be unique within the header.
        /// </summary>
        void AddHeaderLabelItem(DetailItemDescriptor descriptor);
        void AddHeaderSeparatorItem(DetailSeparatorItemDescriptor descriptor);
        void AddHeaderTextItem(DetailTextItemDescriptor descriptor);
        /// <summary>
        /// When afterItemKey is null the item is added in the usual order; otherwise it goes after
        /// the header item with that key.
        /// </summary>
        void AddHeaderNumericItem(DetailNumericItemDescriptor descriptor, string afterItemKey = null);
        void AddHeaderCheckBoxItem(DetailCheckBoxItemDescriptor descriptor);
        void AddHeaderComboBoxItem(DetailComboBoxItemDescriptor descriptor);
        void AddHeaderUpDownItem(DetailUpDownItemDescriptor descriptor);
        void AddHeaderDateTimeItem(DetailDateTimeItemDescriptor descriptor);

        /// <summary>
        /// Adds a date range item that can hold two dates: a From and a To.
        /// </summary>
        /// <param name="descriptor"></param>
        void AddHeaderPeriodItem(DetailPeriodItemDescriptor descriptor);
        /// <summary>
        /// afterItemKey works the same way as for numeric items. It lets a link be placed next to
        /// an item that was added earlier.
        /// </summary>
        void AddHeaderLinkItem(DetailLinkItemDescriptor descriptor, string afterItemKey = null);
        /// <summary>
        /// A page break takes a plain DetailItemDescriptor, because it carries no value of its own.
        /// </summary>
        void AddHeaderPageBreakItem(DetailItemDescriptor descriptor);

        /// <summary>
        /// Vom avea nevoie de detalii in cazul in care dorim sa facem 
        /// detalii pentru un produs, client, sau altceva.
        /// De aceea am facut acest egal care va fi folosit
        /// in cazul operarii comenzii.
        /// </summary>
        /// <typeparam name="T">Generic ce deriva din DetailItemDescriptor</typeparam>
        /// <param name="descriptor">Descriptor into typeof(T) ce deriva dinDetailItemDescriptor</param>
        void AddHeaderCustomItem<T>(T descriptor)
            where T : DetailItemDescriptor;

        /// <summary>
        /// Call HasHeaderItem first when the item may not have been added for this operation.
        /// </summary>
        void RemoveHeaderItem(string key);
        bool HasHeaderItem(string key);
        void SetHeaderItemVisible(string key, bool visible);
        /// <summary>
        /// The error message is shown next to the item with this key.
        /// </summary>
        void SetHeaderItemError(string key, string errorMessage);
        void SetHeaderItemImage(string key, string imageName);

        /// <summary>
        /// Reinitiaza o binding pe un singur control dupa ce s-a updatat sursa
        /// lui.
        /// </summary>
        /// <param name="key"></param>
        void RebindHeaderItem(string key);

        /// <summary>
        /// Returneaza proprietatile unui item din Header, cu parametru generic
        /// pentru a nu repeta conversiile de tip.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        T GetHeaderItemProperties<T>(string key)
            where T : DetailItemDescriptor;

        /// <summary>
        /// Pairs with GetHeaderItemProperties: read the descriptor, change it, then pass it back
        /// here so the view applies it.
        /// </summary>
        void UpdateHeaderItemProperties(DetailItemDescriptor descriptor);
        void SetHeaderListTitle(string title);
        /// <summary>
        /// Takes an IBindingListView, so the view can filter and sort the header list without a
        /// copy of the data.
        /// </summary>
        void SetHeaderListDataBinding(System.ComponentModel.IBindingListView dataSource);

        /// <summary>
        /// Replaces the whole footer text; there is no append.
        /// </summary>
        void UpdateHeaderListFooter(string footerText);

        /// <summary>
        /// Introducem un mecanism de rebinding pe lista de pe header intrucat 
        /// dupa ce se efectueaza un Save din detalii, setarile de tip Filters
        /// trebuie sa fie updatate.
        /// </summary>
        void RebindHeaderList();
        #endregion

        #region Metode pentru Header Search si Filters

        /// <summary>
        /// hint is optional; when null, the hint already set stays as it is unless SetSearchHint is
        /// called.
        /// </summary>
        void SetSearchMode(CompactFramework.Presentation.SearchMode searchMode, string hint = null);
        void SetSearchHint(string hint);
        /// <summary>
        /// applyFilter is false by default, so the text is only shown; pass true to filter the list
        /// at once.
        /// </summary>
        void SetSearchText(string text, bool applyFilter = false);
        /// <summary>
        /// Hides the bar without clearing SearchBarText.
        /// </summary>
        void SetSearchBarVisible(bool visible);

        /// <summary>
        /// Searching o sa aiba loc numai pentru listview.
        /// </summary>
        string SearchBarText { get; }

        #endregion

        #region Metode pentru Details

        /// <summary>
        /// Atunci cand exista DetailsTab pe un document gol, 
        /// presenterul doreste ca incarcarea lor sa nu se faca
        /// precum se intampla de obicei.
        /// </summary>
        bool DelayLoadDetails { get; set; }

        /// <summary>
        /// The details list binds to its own source, separate from the header list source.
        /// </summary>
        void SetDetailsDataBinding(System.ComponentModel.IBindingListView dataSource);
        /// <summary>
        /// Drops the current details binding, for example before a new document is loaded.
        /// </summary>
        void ResetDetailsDataBinding();

        /// <summary>
        /// Calls to BeginLoadDetailsItems and EndLoadDetailsItems come in pairs around a details
        /// load.
        /// </summary>
        void RebindDetailsList();
        void BeginLoadDetailsItems();
        /// <summary>
        /// expectedCount is a long and gives the number of items the load is meant to produce.
        /// </summary>
        void EndLoadDetailsItems(long expectedCount);
        /// <summary>
        /// Shows or hides the busy indicator while details load in the background.
        /// </summary>
        void UpdateDetailsLoadingIndicator(bool visible);
        /// <summary>
        /// Replaces the whole footer text under the details list.
        /// </summary>
        void UpdateDetailsFooter(string text);

        #endregion
        #endregion
    }
}
