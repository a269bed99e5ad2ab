/*
 * Declares the employee stock operations: preparing a filtered product stock list and reading it
 * back as a sortable, searchable connector or as a BindingList. It also covers loading stock notes
 * and creating, updating, cancelling, deleting or splitting unloading notes, stock adjustments and
 * stock requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface IStockManager
    {
        /// <summary>
        /// One overload takes a uHeaderID and the other a Sale.
        /// </summary>
        bool CanRestoreEmployeeProductsStock(int uHeaderID);

        bool CanRestoreEmployeeProductsStock(Sale sale);

        int GetEmployeeStockCount();

        bool IsReturnsStockEmpty();
        /// <summary>
        /// The return type is nullable, so the method can return no date.
        /// </summary>
        DateTime? HistoryFirstSaleDate();

        /// <summary>
        /// Metoda returneaza unitatile de masura de vanzare disponibile in stoc pentru subgrupele de produse filtrate
        /// </summary>
        List<NamedItem> GetMeasureUnits(int filter1ID, int filter2ID, int filter3ID);

        List<int> PrepareProductsWithBatches(StockUnloadOptions options);

        /// <summary>
        /// It takes the same three filters as GetMeasureUnits plus a measureUnitID, so a unit
        /// picked from that list can be passed here.
        /// </summary>
        void PrepareEmployeeProductsStock(int filter1ID, int filter2ID, int filter3ID, int measureUnitID, bool onlyInStock, bool initializeQuantities, StockUnloadOptions options);

        /// <summary>
        /// The three overloads are chosen by the type of document passed.
        /// </summary>
        void UpdateEmployeeProductsStock(UnloadingNote unloadingNote);
        void UpdateEmployeeProductsStock(StockAdjustment stockAdjustment);
        void UpdateEmployeeProductsStock(StockRequest stockRequest);

        /// <summary>
        /// This overload takes only a transactionID, the same key that DeleteStockRequest takes.
        /// </summary>
        void PrepareEmployeeProductsStock(int transactionID);

        void PrepareStockRequestProposal(TimePeriod period, AggregateFunction aggregate);

        /// <summary>
        /// onlyWithRQuantity defaults to false. The parameterless overload returns a BindingList
        /// instead of a connector.
        /// </summary>
        BusinessObjectConnector<EmployeeProductStock> GetEmployeeProductsStock(string searchValue, PropertySortDescriptor sortDescriptor, bool onlyWithRQuantity = false);

        BindingList<EmployeeProductStock> GetEmployeeProductsStock();

        int GetAvailableStockNotesCount();

        void LoadStock(IEnumerable<StockNote> stockNotes);

        void CancelUnloadingNote(UnloadingNote unloadingNote);

        void DeleteUnloadingNote(UnloadingNote unloadingNote);

        void DeleteStockRequest(int transactionID);
        void CreateUnloadingNote(UnloadingNote unloadingNote);
        void CreateStockAdjustment(StockAdjustment stockAdjustment);
        void CreateStockRequest(StockRequest stockRequest);
        void UpdateStockRequest(StockRequest stockRequest);

        /// <summary>
        /// One unloading note and a print configuration give back a list of unloading notes.
        /// </summary>
        IList<UnloadingNote> SplitUnloadingNote(UnloadingNote unloadingNote, PrintConfigurationInfo printConfiguration);
    }
}
