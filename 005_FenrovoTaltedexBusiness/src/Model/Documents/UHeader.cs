/*
 * Holds a sales document header and its lazily loaded lines, derives totals, weight, a stock flag
 * and payment terms from those lines, and applies or removes header-wide discounts and promotions
 * across them. Property setters raise change notifications, a depot change clears all lines, and
 * the lines' add, delete and reset events keep the product count in step. Compute must run after
 * line edits for Value, VATValue, TotalValue and Weight to reflect them. Persistence uses fixed
 * SQL on _UHeaders, and Initialize reads its columns by position. SaveComplete writes header and
 * lines together, optionally inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// Clasa ce gestioneaza datele pentru tipurile de documente: comanda, aviz de expeditie, factura si chitanta
    /// </summary>
    public class UHeader : TaltedexBusinessObject<UHeader>, IDatabaseObject
    {
        #region Fields

        private byte _saleTypeID;
        private int? _visitID;
        private int _customerID;
        private string _deliveryAddress;
        private int _employeeID;
        private int _bankID;
        private DateTime _date;
        private DateTime? _deliveryDate;
        private int _depotID;
        private int? _distributorDepotID;
        private int? _operatorID;
        private int _paymentModeID;
        private int _paymentTypeID;        
        private int _paymentTerm;
        private decimal _value;
        private decimal _vatValue;
        private decimal _totalValue;
        private bool _main;
        private decimal _weight;
        private decimal _viceTax;
        private string _comment;
        /// <summary>
        /// Lines of the document; null until Details is first read, then created empty for a new
        /// header or loaded from the database for a stored one.
        /// </summary>
        private UDetailCollection _details;
        /// <summary>
        /// Cached sale type lookup, filled on first read of SaleType and cleared whenever
        /// SaleTypeID changes or a record is loaded, so it is never stale for the current ID.
        /// </summary>
        private SaleTypeInfo _saleTypeInfo;
        private bool _productsWithoutStock;
        private DateTime? _savedDate;
        /// <summary>
        /// Cached answer of the database check behind IsFinalized; null means the check has not run
        /// yet on this instance.
        /// </summary>
        private bool? _isFinished;
        private OperationExceptionsMask _exceptionsMask;
        private int? _derogationID;
        /// <summary>
        /// Line count stored with the header; kept in step with the loaded collection by the
        /// Details getter and OnDetailsChanged.
        /// </summary>
        private int _productsCount;
        /// <summary>
        /// Unit used only by Quantity; it appears in none of the queries, so it is neither stored
        /// nor loaded, and its setter raises no notification.
        /// </summary>
        private int? _measureUnitID;
        #endregion //Fields

        #region Public Properties

        /// <summary>
        /// Property names serve both as change notification keys and, through
        /// GetUpdateableProperties and GetParameterValue, as database parameter keys. DiscountValue
        /// and DiscountPercent are computed on read and are left out of the updateable list.
        /// </summary>
        public const string SaleTypeIDProperty = "SaleTypeID",
                            VisitIDProperty = "VisitID",
                            CustomerIDProperty = "CustomerID",
                            DeliveryAddressProperty = "DeliveryAddress",
                            EmployeeIDProperty = "EmployeeID",
                            BankIDProperty = "BankID",
                            DateProperty = "Date",
                            DeliveryDateProperty = "DeliveryDate",
                            DepotIDProperty = "DepotID",
                            DistributorDepotIDProperty = "DistributorDepotID",
                            OperatorIDProperty = "OperatorID",
                            PaymentModeIDProperty = "PaymentModeID",
                            PaymentTypeIDProperty = "PaymentTypeID",
                            PaymentTermProperty = "PaymentTerm",
                            ValueProperty = "Value",
                            VATValueProperty = "VATValue",
                            TotalValueProperty = "TotalValue",
                            DiscountValueProperty = "DiscountValue",
                            DiscountPercentProperty = "DiscountPercent",
                            MainProperty = "Main",
                            WeightProperty = "Weight",
                            ViceTaxProperty = "ViceTax",
                            CommentProperty = "Comment",
                            DetailsProperty = "Details",
                            ProductsWithoutStockProperty = "ProductsWithoutStock",
                            SavedDateProperty = "SavedDate",
                            ExceptionsMaskProperty = "ExceptionsMask",
                            DerogationIDProperty = "DerogationID",
                            ProductsCountProperty = "ProductsCount";

        /// <summary>
        /// Limit checked by the Comment setter, which flags a property error instead of truncating
        /// the text.
        /// </summary>
        public const int CommentMaxLength = 255;


        public byte SaleTypeID
        {
            get { return _saleTypeID; }
            set
            {
                if (_saleTypeID != value)
                {
                    _saleTypeID = value;
                    // Drops the cached SaleTypeInfo so that SaleType looks up the new ID on its
                    // next read.
                    _saleTypeInfo = null;
                    OnPropertyChanged(SaleTypeIDProperty);
                }
            }
        }
        
        public SaleTypeInfo SaleType
        {
            // Returns null for SaleTypeID 0; otherwise resolves the info once and reuses the cache
            // until SaleTypeID changes or a record is loaded.
            get { return _saleTypeID == 0 ? null : _saleTypeInfo ?? (_saleTypeInfo = SaleTypeInfo.GetByID(_saleTypeID)); }
        }

        public Operation Operation
        {
            // Resolved from SaleTypeID on every read, without the cache that SaleType uses.
            get { return SaleTypeInfo.GetOperation(SaleTypeID); }
        }

        public int? VisitID
        {
            get { return _visitID; }
            set
            {
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }

        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        public string DeliveryAddress
        {
            get { return _deliveryAddress; }
            set
            {
                if (_deliveryAddress != value)
                {
                    _deliveryAddress = value;
                    OnPropertyChanged(DeliveryAddressProperty);
                }
            }
        }

        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        public int BankID
        {
            get { return _bankID; }
            set
            {
                if (_bankID != value)
                {
                    _bankID = value;
                    OnPropertyChanged(BankIDProperty);
                }
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(DateProperty);
                }
            }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set
            {
                if (_deliveryDate != value)
                {
                    _deliveryDate = value;
                    OnPropertyChanged(DeliveryDateProperty);
                }
            }
        }

        public int DepotID
        {
            get { return _depotID; }
            set
            {
                if (_depotID != value)
                {
                    _depotID = value;
                    OnPropertyChanged(DepotIDProperty);
                }
            }
        }

        public int? DistributorDepotID
        {
            get { return _distributorDepotID; }
            set
            {
                if (_distributorDepotID != value)
                {
                    _distributorDepotID = value;
                    OnPropertyChanged(DistributorDepotIDProperty);
                }
            }
        }

        public int? OperatorID
        {
            get { return _operatorID; }
            set
            {
                if (_operatorID != value)
                {
                    _operatorID = value;
                    OnPropertyChanged(OperatorIDProperty);
                }
            }
        }

        public int PaymentModeID
        {
            get { return _paymentModeID; }
            set
            {
                if (_paymentModeID != value)
                {
                    _paymentModeID = value;
                    OnPropertyChanged(PaymentModeIDProperty);
                }
            }
        }

        public int PaymentTypeID
        {
            get { return _paymentTypeID; }
            set
            {
                if (_paymentTypeID != value)
                {
                    _paymentTypeID = value;
                    OnPropertyChanged(PaymentTypeIDProperty);
                }
            }
        }

        public int PaymentTerm
        {
            get { return _paymentTerm; }
            set
            {
                if (_paymentTerm != value)
                {
                    // Records the current value before the change so RestorePreviousPaymentTerm
                    // can bring it back; PaymentTerm is the only property in this class that takes
                    // a snapshot.
                    TakeSnapshot(PaymentTermProperty);
                    _paymentTerm = value;
                    OnPropertyChanged(PaymentTermProperty);
                }
            }
        }

        /// <summary>
        /// Value, VATValue, TotalValue and Weight have protected setters; they are filled by
        /// Compute or by loading a record, never directly by callers.
        /// </summary>
        public decimal Value
        {
            get { return _value; }
            protected set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        public decimal VATValue
        {
            get { return _vatValue; }
            protected set
            {
                if (_vatValue != value)
                {
                    _vatValue = value;
                    OnPropertyChanged(VATValueProperty);
                }
            }
        }

        public decimal TotalValue
        {
            get { return _totalValue; }
            protected set
            {
                if (_totalValue != value)
                {
                    _totalValue = value;
                    OnPropertyChanged(TotalValueProperty);
                }
            }
        }

        public decimal ValueWithoutDiscount
        {
            get
            {
                // Sum of the line values before discounts, rounded to the default currency
                // precision; reading it loads the lines if they are not loaded yet.
                return Details.Sum(d => d.ValueWithoutDiscount).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            }
        }

        public decimal DiscountValue 
        {
            // Uses the stored Value, which only changes in Compute, so this lags behind line edits
            // until Compute runs. For example an undiscounted sum of 120 and a Value of 108 give
            // 12.
            get { return ValueWithoutDiscount - Value; }
        }

        public decimal DiscountPercent 
        {
            // Recomputed from the lines on every read rather than stored.
            get { return ComputeOverallDiscount(); }
        }

        public bool Main
        {
            get { return _main; }
            set
            {
                if (_main != value)
                {
                    _main = value;
                    OnPropertyChanged(MainProperty);
                }
            }
        }

        public decimal Weight
        {
            get { return _weight; }
            protected set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged(WeightProperty);
                }
            }
        }

        public decimal ViceTax
        {
            get { return _viceTax; }
            protected set
            {
                if (_viceTax != value)
                {
                    _viceTax = value;
                    OnPropertyChanged(ViceTaxProperty);
                }
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;

                    // A text over 255 characters is still stored; it only sets a property error,
                    // which the next assignment within the limit, including null or empty, clears.
                    // For example 300 characters set the error and 40 characters remove it.
                    if (!string.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength)
                        SetPropertyError(CommentProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength));
                    else
                        SetPropertyError(CommentProperty, string.Empty);

                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        public bool ProductsWithoutStock
        {
            get { return _productsWithoutStock; }
            protected set
            {
                if (_productsWithoutStock != value)
                {
                    _productsWithoutStock = value;
                    OnPropertyChanged(ProductsWithoutStockProperty);
                }
            }
        }

        public DateTime? SavedDate
        {
            get { return _savedDate; }
            protected set
            {
                if (_savedDate != value)
                {
                    _savedDate = value;
                    OnPropertyChanged(SavedDateProperty);
                }
            }
        }

        public bool IsFinalized
        {
            get
            {
                // The database check runs at most once per instance; this class only sets the
                // cache here and when copying, so later completion of the document is not seen by
                // this instance.
                if (_isFinished == null)
                    _isFinished = IsFinished(this);

                return _isFinished.Value;
            }
        }

        public OperationExceptionsMask ExceptionsMask
        {
            get { return _exceptionsMask; }
            set
            {
                if (_exceptionsMask != value)
                {
                    _exceptionsMask = value;
                    OnPropertyChanged(ExceptionsMaskProperty);
                }
            }
        }

        public int? DerogationID
        {
            get { return _derogationID; }
            set
            {
                if (_derogationID != value)
                {
                    _derogationID = value;
                    OnPropertyChanged(DerogationIDProperty);
                }
            }
        }

        public int ProductsCount
        {
            get { return _productsCount; }
        }

        public int? MeasureUnitID
        {
            get { return _measureUnitID; }
            set { _measureUnitID = value; }
        }

        public decimal Quantity
        {
            get
            {
                // Total of all lines converted from their basic quantity into MeasureUnitID, or
                // zero when no unit is set. Every line needs its Product for the conversion.
                return _measureUnitID.HasValue
                    ? Details.Sum(d => d.Product.ConvertFromBasicQuantity(d.BasicQuantity, _measureUnitID.Value))
                    : decimal.Zero;
            }
        }

        public UDetailCollection Details
        {
            get
            {
                // Lazy load: a header still in the New state gets an empty collection, any other
                // state loads its lines by ID, sale type, depot and Main. The change handler is
                // attached in both branches, and ProductsCount is reset to the count found.
                if (_details == null)
                {
                    if (State == ObjectState.New)
                    {
                        _details = new UDetailCollection(this);
                        _details.ListChanged += OnDetailsChanged;
                    }
                    else
                    {
                        _details = new UDetailCollection(this, UDetail.GetByUHeaderID(ID, SaleTypeID, DepotID, Main));
                        _details.ListChanged += OnDetailsChanged;
                    }

                    _productsCount = _details.Count;
                }

                return _details;
            }
        }

        #endregion Public Properties

        #region Constructors

        protected UHeader()
            : base() { }

        /// <summary>
        /// Copy used by CreateClone. Every scalar field is copied and the cached SaleTypeInfo is
        /// left null to be looked up again. Loaded lines are passed through DeepClone, re-parented
        /// to the copy and wired to its own handler; unloaded lines stay unloaded and are fetched
        /// on first access.
        /// </summary>
        protected UHeader(UHeader instance) :
            base(instance)
         {
            _saleTypeID = instance._saleTypeID;
            _visitID = instance._visitID;
            _customerID = instance._customerID;
            _deliveryAddress = instance._deliveryAddress;
            _employeeID = instance._employeeID;
            _bankID = instance._bankID;
            _date = instance._date;
            _deliveryDate = instance._deliveryDate;
            _depotID = instance._depotID;
            _distributorDepotID = instance._distributorDepotID;
            _operatorID = instance._operatorID;
            _paymentModeID = instance._paymentModeID;
            _paymentTypeID = instance._paymentTypeID;
            _paymentTerm = instance._paymentTerm;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _totalValue = instance._totalValue;
            _main = instance._main;
            _weight = instance._weight;
            _viceTax = instance._viceTax;
            _comment = instance._comment;
            _productsWithoutStock = instance._productsWithoutStock;
            _savedDate = instance._savedDate;
            _isFinished = instance._isFinished;
            _exceptionsMask = instance._exceptionsMask;
            _derogationID = instance._derogationID;
            _productsCount = instance._productsCount;
            _measureUnitID = instance._measureUnitID;

            if (instance._details != null)
            {
                _details = instance._details.DeepClone();
                _details.SetParent(this);
                _details.ListChanged += OnDetailsChanged;
            }
         }

        #endregion

        private void OnDetailsChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions, deletions and resets are handled, so edits inside an existing line
            // neither change ProductsCount nor raise a Details notification here.
            if (e.ListChangedType == ListChangedType.ItemAdded ||
                e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset)
            {
                _productsCount = _details.Count;
                OnPropertyChanged(DetailsProperty);
            }
        }

        #region Protected Methods

        protected override UHeader CreateClone()
        {
            return new UHeader(this);
        }

        protected override void OnDispose(bool disposing)
        {
            // Lines are detached and disposed only on explicit disposal; the finalizer path leaves
            // them alone.
            if (disposing)
                ResetDetails();

            base.OnDispose(disposing);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Changing DepotID clears every line and zeroes the totals before listeners are
            // notified, because lines are loaded per depot. Fields assigned directly in the
            // constructors and Initialize bypass this.
            if (propertyName == DepotIDProperty)
                Reset();

            base.OnPropertyChanged(propertyName);
        }

        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();

            // Reading Details loads the lines from the database if they were not loaded yet, so
            // accepting, rejecting or marking as added always reaches the lines as well.
            Details.AcceptChanges();
        }

        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();

            Details.RejectChanges();
        }

        protected override void OnSetAdded()
        {
            base.OnSetAdded();

            // Marks every line as added too, so header and lines share the added state.
            Details.SetAdded();
        }

        #endregion

        #region Private Methods

        private void ResetDetails()
        {
            if (_details != null)
            {
                // Unsubscribes before disposing so the disposed collection no longer calls back
                // here, then leaves _details null so a later Details read loads the lines again.
                _details.ListChanged -= OnDetailsChanged;
                _details.Dispose();
                _details = null;
            }
        }

        private IList<UDetail> GetPotentialUDetails(DiscountDetailInfo discountDetail)
        {
            // Lines a discount detail can target: discounts allowed, price above zero and product
            // eligible for that detail. ToList returns an empty list, not null, when nothing
            // matches.
            return
                Details
                .Where(d => d.CanApplyDiscounts && d.Price > decimal.Zero && discountDetail.IsEligibleFor(d.ProductID))
                .ToList();
        }

        internal void AdjustEmployeeStock(UDetail uDetail)
        {
            // Only the main document with a sale type above 0 moves employee stock, and each
            // product only once, guarded by the product's own adjusted flag; the sale type's
            // return flag is passed along.
            if (Main && SaleTypeID > 0 && uDetail.Product != null)
            {
                if (!uDetail.Product.IsEmployeeStockAdjusted)
                    uDetail.Product.AdjustEmployeeStock(uDetail, SaleType.IsReturn);
            }
        }

        #endregion //Private Methods

        #region Public Methods

        /// <summary>
        /// Verifica daca obiectul curent si detaliile sau au fost modificate.
        /// </summary>
        /// <returns>O valoare ce indica daca au fost facute modificari (true), sau nu (false).</returns>
        public bool HasChanges()
        {
            // An unloaded collection cannot hold edits, so testing _details instead of Details
            // answers without loading the lines.
            return State != ObjectState.Unmodified ||
                (_details != null && _details.HasChanges());
        }

        /// <summary>
        /// Actualizeaza campurile antetului (precum si detaliile continute).
        /// </summary>
        public void Refresh()
        {
            UpdatePaymentTerms();

            foreach (UDetail uDetail in Details)
                uDetail.Refresh();

            // Flags the document when any non POSM line has a product whose stock is exactly zero;
            // Compute and Update repeat the same rule. Every line must have a Product here.
            ProductsWithoutStock = Details.Any(d => d.Product.Stock == decimal.Zero && !d.Product.IsPOSM);
        }

        /// <summary>
        /// Calculeaza valorile in urma modificarilor.
        /// </summary>
        public void Compute(bool forceRefresh = false)
        {
            // With forceRefresh the lines' payment terms and data are refreshed before the totals
            // are rebuilt.
            if (forceRefresh)
                Refresh();

            // Each line computes its own amounts first; the header totals below are only sums of
            // those results.
            foreach (UDetail uDetail in Details)
                uDetail.Compute(false);

            // Value and VAT are each rounded to the currency precision and TotalValue adds the
            // rounded figures. For example with precision 2, line values 10.004 and 5.004 give a
            // Value of 15.01.
            Value = Details.Sum(d => d.Value).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            VATValue = Details.Sum(d => d.VATValue).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            TotalValue = Value + VATValue;
            // Line weights are summed and scaled down by 1000 without rounding, so 2500 becomes
            // 2.5.
            Weight = Details.Sum(d => d.Weight) / 1000;

            ProductsWithoutStock = Details.Any(d => d.Product.Stock == decimal.Zero && !d.Product.IsPOSM);            
        }

        public decimal ComputeOverallDiscount()
        {
            decimal totalValue = decimal.Zero,
                    totalDiscountedValue = decimal.Zero;

            foreach (UDetail uDetail in Details)
            {
                decimal discount = uDetail.ComputeDiscount();
                // Both the line base value and its discounted part are rounded to currency
                // precision before being added to the running totals.
                decimal valueWithoutDiscount = (uDetail.Price * uDetail.BasicQuantity).Round(ApplicationContext.Current.DefaultCurrency.Precision);

                totalValue += valueWithoutDiscount;
                totalDiscountedValue += (valueWithoutDiscount * discount).Round(ApplicationContext.Current.DefaultCurrency.Precision);
            }

            return
                totalValue != decimal.Zero
                ? (totalDiscountedValue / totalValue).Round(ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false))
                : decimal.Zero;
        }

        /// <summary>
        /// Syncs one product's chosen quantity into the lines: the main document reads Quantity,
        /// the other reads RetailQuantity. Zero removes an existing line, nonzero updates it, and a
        /// positive quantity for a product without a line adds one; a non-positive quantity with no
        /// line changes only the stock flag.
        /// </summary>
        public void Update(UProduct product)
        {
            Guard.ArgumentNull(product, "product");

            decimal quantity = Main
                               ? product.Quantity
                               : product.RetailQuantity;

            UDetail uDetail = Details.GetByProductID(product.ID);
            if (uDetail != null)
            {
                if (quantity == decimal.Zero)
                {
                    //remove detail
                    Details.Remove(uDetail);

                    //update product
                    product.ResetUDetailBoundProperties();
                }
                else
                {
                    //update product
                    product.SetUDetailBoundProperties(uDetail, Main);

                    //update quantity
                    uDetail.SetProduct(product);
                }
            }
            else if (quantity > decimal.Zero)
            {
                //be in accordance with parent UProductCollection
                //recreate detail from deleted items (if exists)
                UDetail deletedUDetail = Details.DeletedItems.FirstOrDefault(d => d.ProductID == product.ID);
                // A line deleted earlier for the same product is recreated with its original basic
                // quantity and damaged amount, so those survive removal and re-adding.
                UDetail newDetail =
                    deletedUDetail == null
                    ? UDetail.CreateNew(product) //the quantity information is already set on the UProduct instance
                    : UDetail.CreateNew(product, deletedUDetail.BasicOriginalQuantity, deletedUDetail.BasicOriginalDamaged);

                Details.Add(newDetail); //do not override the quantity or promotion/discount information
                // Employee stock is adjusted only for newly added lines; updating an existing line
                // does not adjust it again.
                AdjustEmployeeStock(newDetail);

                newDetail.UpdateSerialNumbers();
            }


            ProductsWithoutStock = Details.Any(d => d.Product.Stock == decimal.Zero && !d.Product.IsPOSM);
        }

        public void Reset(UDetail detail, bool saveProduct)
        {
            // Zeroes the product's quantity for this document kind, optionally persisting only
            // that column, then lets Update remove the matching line.
            if (Main)
            {
                detail.Product.Quantity = decimal.Zero;
                if (saveProduct)
                    UProduct.Save(detail.Product, "Quantity");
            }
            else
            {
                detail.Product.RetailQuantity = decimal.Zero;
                if (saveProduct)
                    UProduct.Save(detail.Product, "RetailQuantity");
            }

            Update(detail.Product);
        }

        /// <summary>
        /// Reseteaza detaliile documentului.
        /// </summary>
        /// <param name="suppressChangeNotifications">O valoare ce indica daca modificarile continutului detaliilor va genera notificari.</param>
        public void Reset(bool suppressChangeNotifications = false)
        {
            // The previous suppression flag is restored afterwards, so a caller that had already
            // suppressed notifications stays suppressed. With false the flag is not touched.
            bool previouslySuppress = SuppressChangeNotifications;
            if (suppressChangeNotifications)
                SuppressChangeNotifications = true;

            // Clearing raises a reset notification that sets ProductsCount to zero, and Compute
            // over no lines sets Value, VATValue, TotalValue and Weight to zero.
            Details.Clear();
            Compute(false);

            if (suppressChangeNotifications)
                SuppressChangeNotifications = previouslySuppress;
        }

        public void UpdatePaymentTerms()
        {
            // With no lines there is nothing to set. For any payment type other than Term every
            // line simply takes the header's PaymentTerm.
            if (Details.Count == 0)
                return;

            // The Term payment type takes each product's own term, falling back to the customer's term
            // and then to the DefaultPaymentTerm setting. The current visit's customer is reused
            // when it matches, to avoid a lookup.
            if (PaymentTypeID == (int)PaymentTypes.Term)
            {
                // For example a product without its own term, sold to a customer whose term is 30,
                // gets 30; if the customer has no term either, the DefaultPaymentTerm setting is
                // used.
                int storePaymentTerm = (ApplicationContext.Current.CurrentVisit?.CustomerID == CustomerID ? ApplicationContext.Current.CurrentVisit.Customer : Customer.GetByID(CustomerID))
                                       .PaymentTerm
                                       ?? ApplicationContext.Current.GetSetting<int>("DefaultPaymentTerm", false);
                foreach (UDetail uDetail in Details)
                    uDetail.PaymentTerm = uDetail.Product.PaymentTerm ?? storePaymentTerm;
            }
            else
            {
                foreach (UDetail uDetail in Details)
                    uDetail.PaymentTerm = PaymentTerm;
            }
        }

        public void RestorePreviousPaymentTerm()
        {
            // Reverts PaymentTerm to the snapshot that its setter took.
            RestoreSnapshot(PaymentTermProperty, false);
        }

        /// <summary>
        /// Obtine lista de id-uri pentru discount-urile ce au reducerile marcate out
        /// </summary>
        /// <returns></returns>
        public IList<int> GetMarkOutDiscounts()
        {
            List<int> discountIDList = new List<int>();

            // Collects discount IDs from line discount infos that carry a product ID; an ID found
            // on several lines is added once.
            foreach (UDetail uDetail in Details)
                discountIDList.AddRangeUnique(
                    uDetail
                    .DiscountsInfo
                    .Where(d => d.ProductID.HasValue)
                    .Select(d => d.DiscountID)
                    );

            return discountIDList;
        }

        /// <summary>
        /// Obtine lista de id-uri pentru promotiile ce au bonusurile marcate out
        /// </summary>
        /// <returns></returns>        
        public IList<int> GetMarkOutPromotions()
        {
            List<int> promotionIDList = new List<int>();

            // Only promotions whose bonus was granted as a product are listed, each ID once; lines
            // without bonus info are skipped.
            foreach (UDetail uDetail in Details)
            {
                UDetailPromotionBonusInfo promotionInfo = uDetail.GetPromotionBonusInfo();
                if (promotionInfo != null)
                {
                    if (promotionInfo.ProductID.HasValue) // adica s-a oferit produs si nu valoarea
                        promotionIDList.AddUnique(promotionInfo.PromotionID);
                }
            }

            return promotionIDList;
        }

        /// <summary>
        /// Reports whether any line holds this discount. The first matching line's result is
        /// returned, except that for value bonuses the modified bonus values of all matching lines
        /// are summed into it. For example two lines each carrying 5 give a result with 10 and the
        /// first line's detail ID, percent and counter.
        /// </summary>
        public bool IsGlobalDiscountApplied(DiscountInfo discount, out AppliedDiscountResult appliedResult)
        {
            appliedResult = AppliedDiscountResult.None;

            bool foundApplied = false;
            decimal? totalFixValue = null;
            foreach (UDetail uDetail in Details)
            {
                AppliedDiscountResult result;
                if (uDetail.IsDiscountApplied(discount, out result))
                {
                    if (!foundApplied)
                    {
                        foundApplied = true;
                        appliedResult = result;
                    }

                    if (result.ModifiedBonusValue != null)
                    {
                        DiscountDetailInfo discountDetail = discount.Details.FirstOrDefault(d => d.ID == result.DiscountDetailID);
                        if (discountDetail != null && discountDetail.BonusType == DiscountBonusType.Value)
                            totalFixValue = (totalFixValue ?? decimal.Zero) + result.ModifiedBonusValue;
                    }
                }
            }

            if (foundApplied)
            {
                if (totalFixValue != null)
                    appliedResult = new AppliedDiscountResult(appliedResult.DiscountDetailID, appliedResult.Percent, appliedResult.Counter, totalFixValue);

                return true;
            }

            return false;
        }

        public bool IsGlobalDiscountApplied(DiscountInfo discount)
        {
            // Quick check without building a result; stops at the first line that has the
            // discount.
            return Details.Any(uDetail => uDetail.IsDiscountApplied(discount));
        }

        public bool HasDiscounts
        {
            get { return Details.Any(d => d.HasDiscounts); }
        }

        public bool HasDerogatedDiscounts
        {
            get { return Details.Any(d => d.HasDerogatedDiscounts); }
        }

        public bool HasPromotions
        {
            get { return Details.Any(d => d.HasPromotion); }
        }

        /// <summary>
        /// Maps each promotion found in line bonus links to the highest counter among its links;
        /// for example counters 2 and 3 for the same promotion give 3.
        /// </summary>
        public IDictionary<int, int> GetAppliedPromotionsCount()
        {
            Dictionary<int, int> counterMap = new Dictionary<int, int>();
            foreach (UDetail uDetail in Details)
            {
                var link = uDetail.GetPromotionBonusLink();
                if (link != null)
                {
                    if (counterMap.ContainsKey(link.PromotionID))
                    {
                        int counter = counterMap[link.PromotionID];
                        if (link.Counter > counter)
                            counterMap[link.PromotionID] = link.Counter;
                    }
                    else
                        counterMap.Add(link.PromotionID, link.Counter);
                }
            }

            return counterMap;
        }

        public bool IsPromotionApplied(int promotionID)
        {
            return Details.Any(uDetail => uDetail.IsPromotionApplied(promotionID));
        }

        public void RemovePromotion(int promotionID, bool onlyFromBonus, bool updateQuantities)
        {
            foreach (UDetail uDetail in Details)
            {
                // With onlyFromBonus only lines holding the promotion in their bonus are touched;
                // otherwise any line where it is applied.
                if (onlyFromBonus ? uDetail.IsPromotionAppliedInBonus(promotionID) : uDetail.IsPromotionApplied(promotionID))
                    uDetail.RemovePromotion(onlyFromBonus, updateQuantities);
            }
        }

        /// <summary>
        /// Decides whether a promotion's counter can change automatically: on every line in its
        /// condition or bonus with a quantity type, the quantity in the promotion's unit divided by
        /// the counter must split evenly. The first failing line ends the scan with false; value
        /// types and other promotions are skipped, and no lines give true.
        /// </summary>
        public bool IsPromotionCounterAutoUpdateable(PromotionInfo promotion)
        {
            bool isPromotionCounterAutoUpdateable = true;
            foreach (UDetail uDetail in Details)
            {
                UDetailPromotionConditionLink conditionLink = uDetail.GetPromotionConditionLink();
                UDetailPromotionBonusLink bonusLink = uDetail.GetPromotionBonusLink();

                bool hasCondition = conditionLink != null && conditionLink.PromotionID == promotion.ID;
                bool hasBonus = bonusLink != null && bonusLink.PromotionID == promotion.ID;

                decimal quantity;

                // in the condition section
                if (hasCondition)
                {
                    PromotionConditionInfo condition = promotion.GetConditionInfo(conditionLink.PromotionConditionID);
                    if (condition.ConditionType == PromotionConditionType.Quantity)
                    {
                        quantity = ProductMeasureUnitInfo.ConvertQuantity(conditionLink.Quantity, uDetail.ProductID, uDetail.BasicMeasureUnitID, condition.MeasureUnitID.GetValueOrDefault());
                        // For example a quantity of 8 with counter 4 gives 2, which has no decimal
                        // digits and passes.
                        int decimalDigits = MathHelper.GetDecimalDigits(quantity / conditionLink.Counter); // nr. de cifre semnificative de la valoarea par a fractiei

                        // More than five digits fails outright. Otherwise the quotient is scaled
                        // to a whole number and tested against the counter: 6 with counter 4 gives
                        // 1.5, scaled to 15, and 15 % 4 = 3 fails.
                        if (decimalDigits > 5 || // atentie, chiar iesind din float, raman noua cifre semnificative dupa virgula - risc de neacuratete mica
                            (decimalDigits > 0 && Convert.ToInt32((quantity / conditionLink.Counter) * Convert.ToInt32(Math.Pow(10, decimalDigits))) % conditionLink.Counter != 0) //se verifica si daca intre cifrele semnificative apare un rest
                        )
                        {
                            isPromotionCounterAutoUpdateable = false;
                            break;
                        }
                    }
                }

                // in the bonus section
                if (hasBonus)
                {
                    PromotionBonusInfo bonus = promotion.GetBonusInfo(bonusLink.PromotionBonusID);
                    if (bonus.BonusType == PromotionBonusType.Quantity)
                    {
                        // Same divisibility rule as for the condition, applied to the bonus
                        // quantity in the bonus's unit.
                        quantity = ProductMeasureUnitInfo.ConvertQuantity(bonusLink.Quantity, uDetail.ProductID, uDetail.BasicMeasureUnitID, bonus.MeasureUnitID.GetValueOrDefault());
                        int decimalDigits = MathHelper.GetDecimalDigits(quantity / bonusLink.Counter); // nr. de cifre semnificative de la valoarea par a fractiei

                        if (decimalDigits > 5 || // atentie, chiar iesind din float, raman noua cifre semnificative dupa virgula - risc de neacuratete mica
                            (decimalDigits > 0 && Convert.ToInt32((quantity / bonusLink.Counter) * Convert.ToInt32(Math.Pow(10, decimalDigits))) % bonusLink.Counter != 0) //se verifica si daca intre cifrele semnificative apare un rest
                        )
                        {
                            isPromotionCounterAutoUpdateable = false;
                            break;
                        }
                    }
                }
            }
            return isPromotionCounterAutoUpdateable;
        }

        /// <summary>
        /// Applies a header-wide discount to eligible lines. Details are tried in Position order
        /// and the first whose conditions hold decides: it is applied to all its eligible lines,
        /// or, when its rate falls outside 0 to maxDiscountPercent, maxDiscountExceeded is set and
        /// nothing is applied. Returns None when nothing was applied.
        /// </summary>
        public AppliedDiscountResult TryApplyGlobalDiscount(DiscountInfo discount, decimal? proposedBonusValue, decimal maxDiscountPercent, byte position, out bool maxDiscountExceeded)
        {
            maxDiscountExceeded = false;

            AppliedDiscountResult result = AppliedDiscountResult.None;

            bool isTermValid = true;
            // Term discounts depend on the payment type: down payment needs a discount term of at
            // least 0, Term is never valid, Advance and the customer, owner and explicit term
            // types need a discount term of at least the header's PaymentTerm, and any other type
            // stays valid. For example a discount term of 30 against a header term of 45 fails.
            if (discount.IsOnTerm)
            {
                switch ((PaymentTypes)PaymentTypeID)
                {
                    case PaymentTypes.DownPayment:
                        isTermValid = discount.PaymentTerm.Value >= 0;
                        break;
                    case PaymentTypes.Term:
                        isTermValid = false;
                        break;
                    case PaymentTypes.Advance:
                    case PaymentTypes.CustomerTerm:
                    case PaymentTypes.OwnerTerm:
                    case PaymentTypes.ExplicitTerm:
                        isTermValid = discount.PaymentTerm.Value >= PaymentTerm;
                        break;
                }
            }


            // first try to remove the already applied discount
            AppliedDiscountResult appliedResult;
            // The earlier application is removed even when the term check then rules the discount
            // out; appliedResult is kept to match a proposed bonus to the detail used last time.
            if (IsGlobalDiscountApplied(discount, out appliedResult))
                RemoveGlobalDiscount(discount);

            if (!isTermValid)
                return result;

            foreach (DiscountDetailInfo discountDetail in discount.Details.OrderBy(d => d.Position))
            {
                IList<UDetail> potentialDetails = GetPotentialUDetails(discountDetail);
                if (potentialDetails != null && potentialDetails.Count > 0)
                {
                    // Eligible amounts exclude quantity already given as rebate, while the
                    // conditions below are checked on full quantities and values.
                    decimal potentialQuantity = potentialDetails.Sum(d => d.BasicQuantity - d.BasicTotalRebate);
                    decimal potentialValue = potentialDetails.Sum(d => d.GetValueWithoutDiscount(d.BasicQuantity - d.BasicTotalRebate));

                    if (discount.IsWellDefined(discountDetail))
                    {
                        int actualCounter;
                        if (discountDetail.ValidateConditions(potentialDetails.Sum(d => d.BasicQuantity), potentialDetails.Sum(d => d.GetValueWithoutDiscount(d.BasicQuantity)), out actualCounter))
                        {
                            // Only iterative discounts with a non percent bonus keep the number of
                            // times the conditions were met; all others apply once.
                            actualCounter = discount.IsIterative && discountDetail.BonusType != DiscountBonusType.Percent
                                            ? actualCounter
                                            : 1;

                            // check the last applied result whether it is the same as the proposed one
                            if (appliedResult.DiscountDetailID != discountDetail.ID)
                                proposedBonusValue = null;

                            decimal resultedPercent;
                            // A proposed bonus is honoured only for the detail applied last time.
                            // It may come back null when it fell outside the detail's allowed
                            // range, in which case the default bonus was used.
                            if (TryApplyGlobalDiscountDetail(discountDetail, ref proposedBonusValue, actualCounter, potentialQuantity, potentialValue, maxDiscountPercent, out resultedPercent))
                            {
                                foreach (UDetail uDetail in potentialDetails)
                                {
                                    DiscountDerogation derogation = discount.NeedsDerogation
                                        ? DiscountDerogation.Default
                                        : DiscountDerogation.None;

                                    // Discounts needing derogation are marked Default. Otherwise a
                                    // proposed bonus above MaxBonus marks LimitOverflow, but only
                                    // when the detail has both a LastBonus and a MaxBonus.
                                    if ((derogation == DiscountDerogation.None) && proposedBonusValue.HasValue && discountDetail.LastBonus.HasValue)
                                        if ((proposedBonusValue > discountDetail.MaxBonus) && discountDetail.MaxBonus.HasValue) derogation = DiscountDerogation.LimitOverflow;

                                    // Each line receives the resulting rate, its discounted value
                                    // over the quantity left after rebates, the counter and
                                    // whether the bonus was proposed.
                                    uDetail.AddDiscountDetailLink(discountDetail.ID, position, 0, resultedPercent,
                                                                  uDetail.GetValueWithoutDiscount(uDetail.BasicQuantity - uDetail.BasicTotalRebate, resultedPercent),
                                                                  null,
                                                                  actualCounter,
                                                                  proposedBonusValue.HasValue,
                                                                  derogation);
                                    uDetail.AddDiscountInfo(discount.ID, discountDetail.ID, discount.DiscountProductID);
                                }

                                result = new AppliedDiscountResult(discountDetail.ID, resultedPercent, actualCounter, proposedBonusValue);
                                break; // avem detaliul de discount cu care se aplica discount-ul asa ca il parasim pe acesta
                            }
                            else
                            {
                                maxDiscountExceeded = true;
                                break; // avem detaliul ce depaseste discount-ul maxim - parasim discount-ul
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a detail's bonus into a rate and accepts it only between 0 and maxDiscountPercent
        /// inclusive. When MinBonus and MaxBonus are set, a proposed bonus below MinBonus or above
        /// LastBonus (MaxBonus if LastBonus is null) times the counter is discarded through the ref
        /// parameter, and the default bonus is used.
        /// </summary>
        private bool TryApplyGlobalDiscountDetail(DiscountDetailInfo discountDetail, ref decimal? proposedBonusValue, int counter, decimal potentialQuantity, decimal potentialValue, decimal maxDiscountPercent, out decimal resultedPercent)
        {
            resultedPercent = default(decimal);

            if (proposedBonusValue != null && discountDetail.MinBonus != null && discountDetail.MaxBonus != null &&
                (proposedBonusValue < discountDetail.MinBonus.Value || proposedBonusValue > (discountDetail.LastBonus ?? discountDetail.MaxBonus.Value) * counter)
               )
            {
                proposedBonusValue = null;
            }

            switch (discountDetail.BonusType)
            {
                case DiscountBonusType.Percent:
                    // A percent bonus is the rate itself and ignores the counter.
                    resultedPercent = proposedBonusValue ?? discountDetail.Bonus;
                    break;
                case DiscountBonusType.Quantity:
                    // For example Bonus 2 with counter 3 gives 6 units; over 60 eligible units the
                    // rate is 0.1. Zero eligible quantity yields -1, which fails the range check,
                    // so the caller reports it as exceeding the maximum.
                    decimal qtyBonus = proposedBonusValue ?? (discountDetail.Bonus * counter);
                    resultedPercent = potentialQuantity != decimal.Zero ? (qtyBonus / potentialQuantity) : decimal.MinusOne;
                    break;
                case DiscountBonusType.Value:
                    // For example Bonus 5 with counter 2 gives 10; over an eligible value of 200
                    // the rate is 0.05.
                    decimal valBonus = proposedBonusValue ?? (discountDetail.Bonus * counter);
                    resultedPercent = potentialValue != decimal.Zero ? (valBonus / potentialValue) : decimal.MinusOne;
                    break;
            }


            return resultedPercent >= decimal.Zero && resultedPercent <= maxDiscountPercent;
        }

        public void RemoveGlobalDiscount(DiscountInfo discount, int appliedDiscountDetailID)
        {
            foreach (UDetail uDetail in Details)
                uDetail.RemoveDiscount(discount.ID, appliedDiscountDetailID);
        }

        public void RemoveGlobalDiscount(DiscountInfo discount)
        {
            // Removes the discount for each of its details, since which one was applied is not
            // known here.
            foreach (DiscountDetailInfo discountDetailInfo in discount.Details)
                RemoveGlobalDiscount(discount, discountDetailInfo.ID);
        }

        /// <summary>
        /// Obtine valoarea ce afecteaza limita de credit in functie de valoarea discount-ul la termen si facturile cu valoare negativa
        /// </summary>
        /// <returns></returns>
        public decimal GetValueThatAffectsCredit()
        {
            // A return counts for nothing unless NegativeInvoiceInReceipts is enabled. Each branch
            // below picks an Order setting when SaleTypeID is 0 and a Sale setting otherwise, and
            // returns either the full TotalValue or zero.
            if (Operation == Operation.Return && !ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false))
                return decimal.Zero;

            // Any positive term and -1000 share this branch; 0 and the other negative values are
            // handled below.
            if (PaymentTerm > 0 || PaymentTerm == -1000) // PLATA la termen SAU INCERTA
            {
                if (!ApplicationContext.Current.GetSetting<bool>(SaleTypeID == 0 ? "OrderTermPaymentInCredit" : "SaleTermPaymentInCredit", false))
                    return decimal.Zero;

                return TotalValue;
            }

            if (PaymentTerm == 0) // AVANS
            {
                if (!ApplicationContext.Current.GetSetting<bool>(SaleTypeID == 0 ? "OrderDownPaymentInCredit" : "SaleDownPaymentInCredit", false))
                    return decimal.Zero;

                return TotalValue;
            }

            // PLATA in avans - negativ
            if (!ApplicationContext.Current.GetSetting<bool>(SaleTypeID == 0 ? "OrderAdvancePaymentInCredit" : "SaleAdvancePaymentInCredit", false))
                return decimal.Zero;

            // Reached only for negative terms other than -1000.
            return TotalValue;
        }
        
        public decimal GetValueWithoutDiscounts()
        {
            // Unlike ValueWithoutDiscount this sum is not rounded, and each line is asked for its
            // value at full basic quantity.
            return Details.Sum(d => d.GetValueWithoutDiscount(d.BasicQuantity));
        }

        public void RemoveAppliedDiscounts()
        {
            foreach (UDetail uDetail in Details)
                uDetail.RemoveAppliedDiscounts();
            // After every line drops its discounts the totals are rebuilt with a full refresh.
            Compute(true);
        }

        #endregion //Public Methods

        #region Static Methods

        public static UHeader CreateNew()
        {
            // The New state makes Details start empty instead of querying the database.
            return new UHeader { OriginalState = ObjectState.New };
        }

        public static UHeader GetByID(int id)
        {
            // Loads one header with the shared select; its lines are not loaded until Details is
            // read.
            return GetByID(id, () => new UHeader(), GetSelectQuery);
        }

        public static BindingList<UHeader> GetByFilter(IFilterSpecification<UHeader> filterSpecification)
        {
            BindingList<UHeader> uHeaders = new BindingList<UHeader>();
            StringBuilder query = new StringBuilder(GetSelectQuery());

            IList<DbParameter> parameterList = new List<DbParameter>();
            
            // The filter becomes a WHERE clause whose values are added to parameterList; an empty
            // clause returns every header.
            string whereClause = DataContext.Database.TranslateFilterSpecification<UHeader>(filterSpecification, ref parameterList);
            if (!string.IsNullOrEmpty(whereClause))
                query.AppendFormat(" WHERE {0}", whereClause);

            using (IDataReader reader = DataContext.Database.ExecuteReader(query.ToString(), parameterList.ToArray()))
            {
                while (reader.Read())
                {
                    // Each row fills a fresh instance through Initialize; the reader is disposed
                    // when the loop ends or throws.
                    UHeader uHeader = new UHeader();
                    uHeader.Initialize(reader);

                    uHeaders.Add(uHeader);
                }
            }

            return uHeaders;
        }

        public static UHeader Save(UHeader instance)
        {
            // An unmodified header is returned as is, without touching SavedDate. Otherwise
            // SavedDate is stamped, the row is written with ids from DbCounter and a new instance
            // is read back; callers must use the returned object, which is null when no id came
            // back.
            if (instance.State == ObjectState.Unmodified)
                return instance;

            instance.SavedDate = DateTime.Now;
            int? id = DataContext.Database.SaveBusinessObject<UHeader>(instance, DbCounter.Current.GetNextValue);

            return !id.HasValue ? null : GetByID(id.Value);
        }

        /// <summary>
        /// Saves header and lines as one unit, optionally inside its own transaction. On failure
        /// the transaction is rolled back and the original exception rethrown; if the rollback
        /// itself fails, a BugCheckException with the rollback message and the original exception
        /// is thrown instead. Cached commands are cleared in every case.
        /// </summary>
        public static UHeader SaveComplete(UHeader instance, bool inTransaction)
        {
            try
            {
                if (inTransaction)
                    DataContext.Database.BeginTransaction();

                if (instance.State != ObjectState.Deleted)
                {
                    //se doreste salvarea detaliilor fara a inregistra posibile modificari facute pe obiectul parinte
                    UDetailCollection uDetails = instance.Details;

                    // The lines are captured before Save because Save returns a freshly loaded
                    // header whose own Details would be read from the database; the captured lines
                    // are re-parented to it and written only if they changed.
                    instance = Save(instance);

                    //se restabileste starea detaliilor
                    if (uDetails.HasChanges())
                    {
                        uDetails.SetParent(instance);
                        uDetails.Save();
                    }

                    // Unchanged lines are attached too, so the returned header keeps the
                    // collection the caller worked with.
                    instance._details = uDetails;
                }
                else
                {

                    //se elimina mai intai detaliile
                    instance.Details.Clear();
                    instance.Details.Save();

                    //iar la final se salveza antetul
                    instance = Save(instance);
                }

                if (inTransaction)
                    DataContext.Database.CommitTransaction();
            }
            catch (Exception ex)
            {
                if (inTransaction)
                {
                    try
                    {
                        DataContext.Database.RollbackTransaction();
                    }
                    catch (Exception rollbackEx)
                    {
                        throw new BugCheckException(rollbackEx.Message, ex);
                    }
                }

                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }

            return instance;
        }

        /// <summary>
        /// A new header is never finished. A stored one counts as finished when the orders table,
        /// for order documents, or the sales table otherwise, has a row for its ID.
        /// </summary>
        public static bool IsFinished(UHeader instance)
        {
            if (instance.State == ObjectState.New)
                return false;

            string query = "SELECT COUNT(*) FROM [" + (instance.Operation == Operation.Order ? "_UHeaderOrders" : "_UHeaderSales") + "] WHERE [UHeaderID] = @uHeaderID";

            DbParameter[] parameters = new DbParameter[] { DataContext.Database.CreateParameter("uHeaderID", DbType.Int32, instance.ID) };

            return DataContext.Database.ExecuteScalar<int>(query, parameters) > 0;
        }
        #endregion //Static Methods

        #region BusinessObjectBase Members

        protected override void Initialize(IDataRecord record)
        {
            // Columns are read by position, so the order must match GetSelectQuery exactly, from 0
            // for _Dirty through 27 for ProductsCount. Nullable columns are tested with IsDBNull
            // first, and MeasureUnitID and the IsFinalized cache are left as they were.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _saleTypeID = record.GetByte(2);
            _visitID = record.IsDBNull(3) ? default(int?) : record.GetInt32(3);
            _customerID = record.GetInt32(4);
            _deliveryAddress = record.IsDBNull(5) ? null : record.GetString(5);
            _employeeID = record.GetInt32(6);
            _bankID = record.GetInt32(7);
            _date = record.GetDateTime(8);
            _deliveryDate = record.IsDBNull(9) ? default(DateTime?) : record.GetDateTime(9);
            _depotID = record.GetInt32(10);
            _distributorDepotID = record.IsDBNull(11) ? default(int?) : record.GetInt32(11);
            _operatorID = record.IsDBNull(12) ? default(int?) : record.GetInt32(12);
            _paymentModeID = record.GetInt32(13);
            _paymentTypeID = record.GetInt32(14);
            _paymentTerm = record.GetInt32(15);
            _value = record.GetDecimal(16);
            _vatValue = record.GetDecimal(17);
            _totalValue = record.GetDecimal(18);
            _main = record.GetBoolean(19);
            _weight = record.GetDecimal(20);
            _viceTax = record.GetDecimal(21);
            _comment = record.IsDBNull(22) ? null : record.GetString(22);
            _productsWithoutStock = record.GetBoolean(23);
            _savedDate = record.IsDBNull(24) ? default(DateTime?) : record.GetDateTime(24);
            // ExceptionsMask is stored as a 16 bit integer and cast to the mask type.
            _exceptionsMask = (OperationExceptionsMask)record.GetInt16(25);
            _derogationID = record.IsDBNull(26) ? default(int?) : record.GetInt32(26);
            _productsCount = record.GetInt32(27);

            _saleTypeInfo = null;
        }

        private static string GetSelectQuery()
        {
            // Column list shared by GetByID and GetByFilter; its order defines the ordinals
            // Initialize reads.
            return "SELECT [_Dirty], [ID], [SaleTypeID], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [Date], [DeliveryDate], [DepotID], [DistributorDepotID], [OperatorID], [PaymentModeID], [PaymentTypeID], [PaymentTerm], [Value], [VATValue], [TotalValue], [Main], [Weight], [ViceTax], [Comment], [ProductsWithoutStock], [SavedDate], [ExceptionsMask], [DerogationID], [ProductsCount] FROM [_UHeaders]";
        }

        private static string GetInsertQuery()
        {
            // Insert and update name each column with a parameter matching the updateable property
            // list, and the update is keyed on ID.
            return "INSERT INTO [_UHeaders]([_Dirty], [ID], [SaleTypeID], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [Date], [DeliveryDate], [DepotID], [DistributorDepotID], [OperatorID], [PaymentModeID], [PaymentTypeID], [PaymentTerm], [Value], [VATValue], [TotalValue], [Main], [Weight], [ViceTax], [Comment], [ProductsWithoutStock], [SavedDate], [ExceptionsMask], [DerogationID], [ProductsCount]) VALUES (@Dirty, @ID, @SaleTypeID, @VisitID, @CustomerID, @DeliveryAddress, @EmployeeID, @BankID, @Date, @DeliveryDate, @DepotID, @DistributorDepotID, @OperatorID, @PaymentModeID, @PaymentTypeID, @PaymentTerm, @Value, @VATValue, @TotalValue, @Main, @Weight, @ViceTax, @Comment, @ProductsWithoutStock, @SavedDate, @ExceptionsMask, @DerogationID, @ProductsCount)";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_UHeaders] SET [_Dirty] = @Dirty, [SaleTypeID] = @SaleTypeID, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [DeliveryAddress] = @DeliveryAddress, [EmployeeID] = @EmployeeID, [BankID] = @BankID, [Date] = @Date, [DeliveryDate] = @DeliveryDate, [DepotID] = @DepotID, [DistributorDepotID] = @DistributorDepotID, [OperatorID] = @OperatorID, [PaymentModeID] = @PaymentModeID, [PaymentTypeID] = @PaymentTypeID, [PaymentTerm] = @PaymentTerm, [Value] = @Value, [VATValue] = @VATValue, [TotalValue] = @TotalValue, [Main] = @Main, [Weight] = @Weight, [ViceTax] = @ViceTax, [Comment] = @Comment, [ProductsWithoutStock] = @ProductsWithoutStock, [SavedDate] = @SavedDate, [ExceptionsMask] = @ExceptionsMask, [DerogationID] = @DerogationID, [ProductsCount] = @ProductsCount WHERE [ID] = @ID";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_UHeaders] WHERE [ID] = @ID";
        }

        #endregion //BusinessObjectBase Members

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // Names the values the database layer requests through GetParameterValue, listed in
            // the same order as the select columns.
            return new string[] 
            {
                DirtyProperty,
                IDProperty,
                SaleTypeIDProperty,
                VisitIDProperty,
                CustomerIDProperty,
                DeliveryAddressProperty,
                EmployeeIDProperty,
                BankIDProperty,
                DateProperty,
                DeliveryDateProperty,
                DepotIDProperty,
                DistributorDepotIDProperty,
                OperatorIDProperty,
                PaymentModeIDProperty,
                PaymentTypeIDProperty,
                PaymentTermProperty,
                ValueProperty,
                VATValueProperty,
                TotalValueProperty,
                MainProperty,
                WeightProperty,
                ViceTaxProperty,
                CommentProperty,
                ProductsWithoutStockProperty,
                SavedDateProperty,
                ExceptionsMaskProperty,
                DerogationIDProperty,
                ProductsCountProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Each listed name maps to its current value, with an unset nullable boxed as null;
            // any other name is passed to the base class.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case IDProperty:
                    return ID;
                case SaleTypeIDProperty:
                    return SaleTypeID;
                case VisitIDProperty:
                    return VisitID;
                case CustomerIDProperty:
                    return CustomerID;
                case DeliveryAddressProperty:
                    return DeliveryAddress;
                case EmployeeIDProperty:
                    return EmployeeID;
                case BankIDProperty:
                    return BankID;
                case DateProperty:
                    return Date;
                case DeliveryDateProperty:
                    return DeliveryDate;
                case DepotIDProperty:
                    return DepotID;
                case DistributorDepotIDProperty:
                    return DistributorDepotID;
                case OperatorIDProperty:
                    return OperatorID;
                case PaymentModeIDProperty:
                    return PaymentModeID;
                case PaymentTypeIDProperty:
                    return PaymentTypeID;
                case PaymentTermProperty:
                    return PaymentTerm;
                case ValueProperty:
                    return Value;
                case VATValueProperty:
                    return VATValue;
                case TotalValueProperty:
                    return TotalValue;
                case MainProperty:
                    return Main;
                case WeightProperty:
                    return Weight;
                case ViceTaxProperty:
                    return ViceTax;
                case CommentProperty:
                    return Comment;
                case ProductsWithoutStockProperty:
                    return ProductsWithoutStock;
                case SavedDateProperty:
                    return SavedDate;
                case ExceptionsMaskProperty:
                    return ExceptionsMask;
                case DerogationIDProperty:
                    return DerogationID;
                case ProductsCountProperty:
                    return ProductsCount;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion //IDatabaseObject Members
    }
}
