/*
 * Loads rows of the _UnpaidInvoices table into invoice objects and carries them through JSON. The
 * list queries build filter specifications and pass them, with a factory and GetSelectQuery, to
 * the base GetList. The base GetList fills each object through Initialize by column position.
 * Setters raise a change notification only when the value actually differs, and CashValue must
 * also pass OnPropertyChanging first. The customer is loaded lazily from CustomerID and dropped
 * when CustomerID changes; the customer name and address are read through it. OnWriteJson and
 * OnReadJson use the same field names, so an invoice written out can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Customers;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    /// <summary>
    /// Factura sin cobrar.
    /// </summary>
    public class UnpaidInvoice : TaltedexBusinessObject<UnpaidInvoice>, IUnpaidDocument
    {
        /// <summary>
        /// Names passed to OnPropertyChanged and to the filter builders used by GetByCustomers and
        /// GetBySaleID.
        /// </summary>
        public const string LinkIDProperty = "LinkID";
        public const string InvoiceSeriesProperty = "InvoiceSeries";
        public const string SaleIDProperty = "SaleID";
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string DateProperty = "Date";
        public const string DueDateProperty = "DueDate";
        public const string TotalValueProperty = "TotalValue";
        public const string UnpaidValueProperty = "UnpaidValue";
        public const string UnconfirmedValueProperty = "UnconfirmedValue";
        public const string CashValueProperty = "CashValue";
        public const string PackagingProperty = "Packaging";
        public const string CustomerNameProperty = "CustomerName";
        public const string CustomerAddressInfoProperty = "CustomerAddressInfo";
        public const string ExtraProperty = "Extra";

        public const int LinkIDMaxLength = 25;
        public const int InvoiceSeriesMaxLength = 25;

        private string _linkID;

        private string _invoiceSeries;
        private Nullable<int> _saleID;
        private int _customerID;
        private int _employeeID;
        private DateTime _date;
        private DateTime _dueDate;
        private decimal _totalValue;
        private decimal _unpaidValue;
        private decimal _unconfirmedValue;
        private decimal _cashValue;
        private bool _packaging;
        private string _extra;

        #region Auxiliary properties

        /// <summary>
        /// Cache behind the Customer property; the CustomerID setter clears it.
        /// </summary>
        private Customer _customer;

        #endregion

        /// <summary>
        /// Private, so outside code obtains instances only through CreateFromRecord and the static
        /// queries.
        /// </summary>
        private UnpaidInvoice()
            : base()
        { }

        #region Properties

        /// <inheritdoc />
        public override int ID
        {
            // The setter discards the value, so ID always reads what the base class holds.
            get { return base.ID; }
            set 
            {  }
        }

        public String LinkID
        {
            get { return _linkID; }
            set
            {
                // As in the other setters, the field and the notification change only when the
                // value differs, so assigning the same value raises nothing.
                if (_linkID != value)
                {
                    _linkID = value;
                    OnPropertyChanged(LinkIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets serie de la factura.
        /// </summary>
        public String InvoiceSeries
        {
            get { return _invoiceSeries; }
            set
            {
                if (_invoiceSeries != value)
                {
                    _invoiceSeries = value;
                    OnPropertyChanged(InvoiceSeriesProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene el identificador de la venta relacionada con esta factura.
        /// </summary>
        public Nullable<int> SaleID
        {
            get { return _saleID; }
        }

        /// <summary>
        /// Explicit interface mapping: the document's series is the invoice series. Setting it
        /// through IUnpaidDocument runs the InvoiceSeries setter and its notification.
        /// </summary>
        String IUnpaidDocument.Series
        {
            get { return InvoiceSeries; }
            set { InvoiceSeries = value; }
        }

        /// <summary>
        /// Obtiene el identificador del cliente que ha comprado.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    // The cached customer is dropped before the new ID is stored, so the next
                    // Customer read loads the matching customer.
                    _customer = null;
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene el cliente que ha comprado.
        /// </summary>
        public Customer Customer
        {
            // Loads on the first read and keeps the result. If GetByID returns null, the ??
            // operator sees null again, so the next read queries again.
            get { return _customer ?? (_customer = Customer.GetByID(_customerID)); }
        }

        /// <summary>
        /// Obtiene el nombre del cliente que ha comprado.
        /// </summary>
        public String CustomerName
        {
            // Reads through Customer, so the first call may trigger the lazy customer load.
            get { return Customer.Name; }
        }

        /// <summary>
        /// Obtiene información de la dirección del cliente que ha comprado.
        /// </summary>
        public String CustomerAddressInfo
        {
            get { return Customer.AddressInfo; }
        }

        /// <summary>
        /// Obtiene el identificador del empleado egerente.
        /// </summary>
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

        /// <summary>
        /// Gets or sets fecha.
        /// </summary>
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

        /// <summary>
        /// Gets or sets fecha de vencimiento.
        /// </summary>
        public DateTime DueDate
        {
            get { return _dueDate; }
            set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                    OnPropertyChanged(DueDateProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el valor total de la factura.
        /// </summary>
        public decimal TotalValue
        {
            get { return _totalValue; }
            set
            {
                if (_totalValue != value)
                {
                    _totalValue = value;
                    OnPropertyChanged(TotalValueProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el valor impagado de la factura.
        /// </summary>
        public decimal UnpaidValue
        {
            get { return _unpaidValue; }
            set
            {
                if (_unpaidValue != value)
                {
                    _unpaidValue = value;
                    OnPropertyChanged(UnpaidValueProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el valor impagado sin confirmar de la factura.
        /// </summary>
        public decimal UnconfirmedValue
        {
            get { return _unconfirmedValue; }
            set
            {
                if (_unconfirmedValue != value)
                {
                    _unconfirmedValue = value;
                    OnPropertyChanged(UnconfirmedValueProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets valor de efectivo.
        /// </summary>
        public decimal CashValue
        {
            get { return _cashValue; }
            set
            {
                // OnPropertyChanging receives the new value by reference and must return true for
                // the change to apply. Because the value is passed by reference, it may also
                // replace the value before it is stored.
                if (_cashValue != value) if (OnPropertyChanging(CashValueProperty, ref value))
                        {
                            _cashValue = value;
                            OnPropertyChanged(CashValueProperty);
                        }
            }
        }

        /// <summary>
        /// Gets or sets valor de embalaje.
        /// </summary>
        public bool Packaging
        {
            get { return _packaging; }
            set
            {
                if (_packaging != value)
                {
                    _packaging = value;
                    OnPropertyChanged(PackagingProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets descripción adicional.
        /// </summary>
        public string Extra
        {
            get { return _extra; }
            set
            {
                if (_extra != value)
                {
                    _extra = value;
                    OnPropertyChanged(ExtraProperty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds an instance from a row whose columns follow GetSelectQuery's order.
        /// </summary>
        public static UnpaidInvoice CreateFromRecord(IDataRecord record)
        {
            UnpaidInvoice unpaidInvoice = new UnpaidInvoice();
            unpaidInvoice.Initialize(record);
            return unpaidInvoice;
        }
        /// <summary>
        /// Reads by ordinal in GetSelectQuery's column order; reordering either side assigns values
        /// to the wrong fields. A null series or extra text becomes an empty string, and a null
        /// sale stays null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _linkID = record.GetString(0);
            _invoiceSeries = record.IsDBNull(1) ? String.Empty : record.GetString(1);
            _saleID = record.IsDBNull(2) ? (Nullable<int>)null : record.GetInt32(2);
            _customerID = record.GetInt32(3);
            _employeeID = record.GetInt32(4);
            _date = record.GetDateTime(5);
            // A missing due date falls back to the invoice date, so such an invoice is due on the
            // day it was issued.
            _dueDate = record.IsDBNull(6) ? _date : record.GetDateTime(6);
            _totalValue = record.GetDecimal(7);
            _unpaidValue = record.GetDecimal(8);
            _unconfirmedValue = record.GetDecimal(9);
            _cashValue = record.GetDecimal(10);
            _packaging = record.GetBoolean(11);
            _extra = record.IsDBNull(12) ? String.Empty : record.GetString(12); ;
        }

        /// <summary>
        /// Obtiene una lista de objetos que cumplen la especificación indicada.
        /// </summary>
        /// <param name="filterSpecification">Especificación que define los criterios de filtrado.</param>
        public static List<UnpaidInvoice> GetList(IFilterSpecification<UnpaidInvoice> filterSpecification)
        {
            // Hands the private constructor as the factory and GetSelectQuery as the row source to
            // the base GetList, which applies the filter.
            return GetList(filterSpecification, () => new UnpaidInvoice(), GetSelectQuery);
        }

        /// <summary>
        /// Obtiene una lista de las facturas impagadas de los clientes indicados.
        /// </summary>
        public static List<UnpaidInvoice> GetByCustomers(int[] customerIDs, bool considerReturns)
        {
            // All conditions are combined with And: the customer is in the list, the total is
            // optionally positive, and the unpaid amount is non-zero. Example: total -20 with
            // unpaid -20 is returned only when considerReturns is true; total 100 with unpaid 0 is
            // never returned.
            IFilterSpecification<UnpaidInvoice> filter = PropertyIn(CustomerIDProperty, customerIDs);
            if (!considerReturns)
            {
                // Only totals above zero pass this condition; zero and negative totals are
                // dropped.
                filter = filter.And(PropertyGreaterThan(TotalValueProperty, 0));
            }
            filter = filter.And(PropertyNotEquals(UnpaidValueProperty, 0));
            return GetList(filter);
        }

        /// <summary>
        /// Obtiene la factura relativa a una venta.
        /// </summary>
        public static UnpaidInvoice GetBySaleID(int saleID)
        {
            // Returns null when no invoice has that sale ID, and the first one listed when several
            // do.
            return GetList(PropertyEquals(SaleIDProperty, saleID)).FirstOrDefault();
        }

        public static String GetSelectQuery()
        {
            // DISTINCT drops rows that are identical in every selected column. The column order
            // here is the order Initialize reads by index.
            return
                @"SELECT DISTINCT [_UnpaidInvoices].[LinkID], [_UnpaidInvoices].[InvoiceSeries], [_UnpaidInvoices].[SaleID], [_UnpaidInvoices].[CustomerID],
                    [_UnpaidInvoices].[EmployeeID], [_UnpaidInvoices].[Date], [_UnpaidInvoices].[DueDate], [_UnpaidInvoices].[TotalValue],
                    [_UnpaidInvoices].[UnpaidValue], [_UnpaidInvoices].[UnconfirmedValue], [_UnpaidInvoices].[CashValue], [_UnpaidInvoices].[Packaging],
                    [_UnpaidInvoices].[Extra]
                FROM [_UnpaidInvoices]";
        }

        #region IJSonSerializable

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Base fields are written first. The names written here are the private field names
            // and must equal the case labels in OnReadJson, or those values are lost when reading
            // back.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_linkID", _linkID);
            writer.WritePropertyValue("_invoiceSeries", _invoiceSeries);
            writer.WritePropertyValue("_saleID", _saleID);
            writer.WritePropertyValue("_customerID", _customerID, 0);
            writer.WritePropertyValue("_employeeID", _employeeID, 0);
            writer.WritePropertyValue("_date", _date, DateTime.MinValue);
            writer.WritePropertyValue("_dueDate", _dueDate, DateTime.MinValue);
            writer.WritePropertyValue("_totalValue", _totalValue, 0m);
            writer.WritePropertyValue("_unpaidValue", _unpaidValue, 0m);
            writer.WritePropertyValue("_unconfirmedValue", _unconfirmedValue, 0m);
            writer.WritePropertyValue("_cashValue", _cashValue, 0m);
            writer.WritePropertyValue("_packaging", _packaging, false);
            writer.WritePropertyValue("_extra", _extra);
        }

        protected override void OnReadJson(JsonTextReader reader, String currentProperty)
        {
            // Each known name fills its field directly rather than through the setter, so reading
            // JSON raises no change notifications.
            switch (currentProperty)
            {
                case "_linkID":
                    reader.ReadPropertyValue(ref _linkID);
                    return;
                case "_invoiceSeries":
                    reader.ReadPropertyValue(ref _invoiceSeries);
                    return;
                case "_saleID":
                    reader.ReadPropertyValue(ref _saleID);
                    return;
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    return;
                case "_employeeID":
                    reader.ReadPropertyValue(ref _employeeID);
                    return;
                case "_date":
                    reader.ReadPropertyValue(ref _date);
                    return;
                case "_dueDate":
                    reader.ReadPropertyValue(ref _dueDate);
                    return;
                case "_totalValue":
                    reader.ReadPropertyValue(ref _totalValue);
                    return;
                case "_unpaidValue":
                    reader.ReadPropertyValue(ref _unpaidValue);
                    return;
                case "_unconfirmedValue":
                    reader.ReadPropertyValue(ref _unconfirmedValue);
                    return;
                case "_cashValue":
                    reader.ReadPropertyValue(ref _cashValue);
                    return;
                case "_packaging":
                    reader.ReadPropertyValue(ref _packaging);
                    return;
                case "_extra":
                    reader.ReadPropertyValue(ref _extra);
                    return;
                default:
                    // Names this class does not recognize are passed on to the base class's
                    // handler.
                    base.OnReadJson(reader, currentProperty);
                    return;
            }
        }

        #endregion
    }
}
