/*
 * Holds eight decimal credit balances for a business object, with a copy constructor for cloning
 * and setters that raise a change notification only when a value really changes. Derived types
 * such as the customer credit record add identity, loading and persistence. They also reuse the
 * string constants below both as notification names and as column and parameter names in their
 * SQL, so those constants tie the change events to the storage layout.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    /// <summary>
    /// The self-referencing constraint lets the copy constructor take an instance of the concrete
    /// type and read its protected fields directly.
    /// </summary>
    public abstract class CreditInfo<T> : TaltedexBusinessObject<T>, ICreditInfo where T : CreditInfo<T>
    {
        protected CreditInfo()
            :base()
        {
        }

        /// <summary>
        /// Copy constructor used by derived clones: it passes the instance to the base, then copies
        /// each of the eight balances, and derived constructors copy their own extra fields after
        /// this runs.
        /// </summary>
        protected CreditInfo(T instance)
            :base(instance)
        {
            // The balances are decimals, a value type, so the clone's amounts change independently
            // of the source afterwards.
            this._creditValue = instance._creditValue;
            this._unpaid = instance._unpaid;
            this._unconfirmed = instance._unconfirmed;
            this._orders = instance._orders;
            this._proformaInvoices = instance._proformaInvoices;
            this._sales = instance._sales;
            this._advanceReceiptsEffects = instance._advanceReceiptsEffects;
            this._advanceReceiptsNoEffects = instance._advanceReceiptsNoEffects;
        }

        /// <summary>
        /// The backing fields are protected so derived types can fill them straight from a data
        /// record without going through the setters and firing change notifications.
        /// </summary>
        protected decimal _creditValue;
        protected decimal _unpaid;
        protected decimal _unconfirmed;
        protected decimal _orders;
        protected decimal _sales;
        protected decimal _proformaInvoices;
        protected decimal _advanceReceiptsEffects;
        protected decimal _advanceReceiptsNoEffects;

        /// <summary>
        /// These names are passed to OnPropertyChanged and, in the customer credit record, double
        /// as database column and parameter names, so renaming one changes both the event and the
        /// SQL.
        /// </summary>
        public const string CreditValueProperty = "CreditValue";
        public const string UnpaidProperty = "Unpaid";
        public const string UnconfirmedProperty = "Unconfirmed";
        public const string OrdersProperty = "Orders";
        public const string ProformaInvoicesProperty = "ProformaInvoices";
        public const string SalesProperty = "Sales";
        public const string AdvanceReceiptsEffectsProperty = "AdvanceReceiptsEffects";
        public const string AdvanceReceiptsNoEffectsProperty = "AdvanceReceiptsNoEffects";

        /// <summary>
        /// Dati finanziari - Fido per il cliente
        /// </summary>
        public decimal CreditValue
        {
            get
            {
                return this._creditValue;
            }
            set
            {
                // Comparing first means that assigning the current value, for example 0 when the
                // field already holds 0, raises no notification.
                if (this._creditValue != value)
                {
                    this._creditValue = value;
                    // The notification is raised after the field is written, so a listener that
                    // reads CreditValue sees the new amount.
                    this.OnPropertyChanged(CreditInfo<T>.CreditValueProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo non pagato
        /// </summary>
        public decimal Unpaid
        {
            get
            {
                return this._unpaid;
            }
            set
            {
                if (this._unpaid != value)
                {
                    this._unpaid = value;
                    this.OnPropertyChanged(CreditInfo<T>.UnpaidProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo non confermato
        /// </summary>
        public decimal Unconfirmed
        {
            get
            {
                return this._unconfirmed;
            }
            set
            {
                if (this._unconfirmed != value)
                {
                    this._unconfirmed = value;
                    this.OnPropertyChanged(CreditInfo<T>.UnconfirmedProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo ordini/sospesi
        /// </summary>
        public decimal Orders
        {
            get
            {
                return this._orders;
            }
            set
            {
                if (this._orders != value)
                {
                    this._orders = value;
                    this.OnPropertyChanged(CreditInfo<T>.OrdersProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo fatture proforma
        /// </summary>
        public decimal ProformaInvoices
        {
            get
            {
                return this._proformaInvoices;
            }
            set
            {
                if (this._proformaInvoices != value)
                {
                    this._proformaInvoices = value;
                    this.OnPropertyChanged(CreditInfo<T>.ProformaInvoicesProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo vendite
        /// </summary>
        public decimal Sales
        {
            get
            {
                return this._sales;
            }
            set
            {
                if (this._sales != value)
                {
                    this._sales = value;
                    this.OnPropertyChanged(CreditInfo<T>.SalesProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo acconti con effetti
        /// </summary>
        public decimal AdvanceReceiptsEffects
        {
            get
            {
                return this._advanceReceiptsEffects;
            }
            set
            {
                if (this._advanceReceiptsEffects != value)
                {
                    this._advanceReceiptsEffects = value;
                    this.OnPropertyChanged(CreditInfo<T>.AdvanceReceiptsEffectsProperty);
                }
            }
        }

        /// <summary>
        /// Dati finanziari - Saldo acconti senza effetti
        /// </summary>
        public decimal AdvanceReceiptsNoEffects
        {
            get
            {
                return this._advanceReceiptsNoEffects;
            }
            set
            {
                if (this._advanceReceiptsNoEffects != value)
                {
                    this._advanceReceiptsNoEffects = value;
                    // Like every setter in this class, this one applies no range check, so
                    // negative balances are stored exactly as given.
                    this.OnPropertyChanged(CreditInfo<T>.AdvanceReceiptsNoEffectsProperty);
                }
            }
        }
    }
}
