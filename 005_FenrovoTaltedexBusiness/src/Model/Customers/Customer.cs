/*
 * Models a customer record: it validates and stores the customer's own columns, raises change
 * notifications, and lazily loads its parts on first access. Those parts are the address, delivery
 * addresses, contacts, an employee link, week links and custom attributes. A customer whose ID
 * equals its OwnerID is an owner. Any other customer reaches its owner through Owner, which loads
 * or clones it, and edits can be mirrored between the two. Save writes only the _Customers row and
 * returns a reloaded instance. SaveComplete saves the owner first, then the row, then each loaded
 * part, all in one transaction. The static EmployeeID and SetPreferredWeeks must be set before any
 * employee-linked property is read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using System.ComponentModel;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// Builds on NamedBusinessObject for Name, ID, State and change tracking. ILazyObject is
    /// implemented explicitly so that custom-attribute properties are created and prepared through
    /// the repository held in _customAttributesRepository.
    /// </summary>
    public class Customer : NamedBusinessObject<Customer>,
        IEntityBO, ILazyObject
    {
        //------------------------------------------------------------------
        protected Customer()
        {
            // Default constructor defined as protected to force instances 
            // to be obtained through method Create from factory.
        }
        //------------------------------------------------------------------
        protected Customer(Customer instance)
            : base(instance)
        {
            // Copy constructor reached through CreateClone. Scalar and string fields are copied as
            // they are. Each part that is already loaded is deep-cloned, so edits on the clone
            // never reach the source's parts. Parts that are still null stay null and are lazily
            // loaded again by the clone's own getters.
            _originalName = instance._originalName;
            _ownerID = instance._ownerID;
            _depotID = instance._depotID;

            // The summary string is copied, but the Address object is cloned only when loaded, so
            // the clone's AddressInfo and Address stay consistent with the source.
            _addressInfo = instance._addressInfo;
            if (instance._address != null)
            {
                _address = instance._address.DeepClone();
            }

            _contactInfo = instance._contactInfo;
            if (instance._contacts != null)
            {
                _contacts = instance._contacts.DeepClone();
            }

            _deliveryAddress = instance._deliveryAddress;
            if (instance._deliveryAddresses != null)
            {
                _deliveryAddresses = instance._deliveryAddresses.DeepClone();
            }

            _uniqueCode = instance._uniqueCode;
            _registrationNo = instance._registrationNo;
            _fiscalCode = instance._fiscalCode;

            _bank = instance._bank;
            _bankAccount = instance._bankAccount;
            _bankID = instance._bankID;

            _maxCredit = instance._maxCredit;
            _paymentModeID = instance._paymentModeID;
            _paymentTerm = instance._paymentTerm;
            _paymentDay = instance._paymentDay;
            _comment = instance._comment;

            // PropertiesMask holds every Is* flag, so copying this one field also copies
            // IsCashCollector, IsGoodPayer, IsBlocked, IsProspect and the extended-block flags.
            _propertiesMask = instance._propertiesMask;

            if (instance._link != null)
            {
                _link = instance._link.DeepClone();
            }
            if (instance._weekLinks != null)
            {
                _weekLinks = instance._weekLinks.DeepClone();
            }
            if (instance._customAttributesRepository != null)
            {
                _customAttributesRepository = instance._customAttributesRepository.DeepClone();
            }
            // IsOwner compares the new instance's ID with the _ownerID copied above. An owner's
            // _owner can be the instance itself (see Owner), so only a non-owner copies it. The
            // copy is deep, so the source and the clone never share one owner object.
            if (!IsOwner && (instance._owner != null))
            {
                _owner = instance._owner.DeepClone();
            }
            // The flag travels with the copy, but the Owner getter sets it to true on the clone it
            // makes, so that clone resolves Owner to itself.
            _isNewOwnerInstance = instance._isNewOwnerInstance;
        }
        //------------------------------------------------------------------
        public const string OwnerIDProperty = "OwnerID";
        /// <summary>
        /// These names are the keys passed to OnPropertyChanged and SetPropertyError. They are also
        /// matched by the owner-sync switch in OnPropertyChanged, by IsEmployeeLinkedProperty and
        /// by GetBindingProperty, so renaming a constant changes what listeners and those checks
        /// see.
        /// </summary>
        public const string OwnerNameProperty = "OwnerName";
        public const string CustomerNameProperty = "CustomerName";
        public const string DepotIDProperty = "DepotID";
        public const string AddressInfoProperty = "AddressInfo";
        public const string DeliveryAddressProperty = "DeliveryAddress";
        public const string DeliveryAddressesProperty = "DeliveryAddresses";
        public const string ContactInfoProperty = "ContactInfo";
        public const string ContactsProperty = "Contacts";
        public const string UniqueCodeProperty = "UniqueCode";
        public const string RegistrationNoProperty = "RegistrationNo";
        public const string FiscalCodeProperty = "FiscalCode";
        public const string BankProperty = "Bank";
        public const string BankAccountProperty = "BankAccount";
        public const string BankIDProperty = "BankID";
        public const string MaxCreditProperty = "MaxCredit";
        public const string PaymentModeIDProperty = "PaymentModeID";
        public const string PaymentTermProperty = "PaymentTerm";
        public const string PaymentDayProperty = "PaymentDay";
        public const string CommentProperty = "Comment";
        public const string CreditValueProperty = "CreditValue";
        public const string PreferredTimeProperty = "PreferredTime";
        public const string FrequencyIDProperty = "FrequencyID";
        public const string DaysMaskProperty = "DaysMask";
        public const string DaysMaskListProperty = "DaysMaskList";
        public const string PreferredWeekProperty = "PreferredWeek";
        public const string PackagingWarningsProperty = "PackagingWarnings";
        public const string PropertiesMaskProperty = "PropertiesMask";
        public const string IsCashCollectorProperty = "IsCashCollector";
        public const string IsGoodPayerProperty = "IsGoodPayer";
        public const string IsBlockedProperty = "IsBlocked";
        public const string IsProspectProperty = "IsProspect";
        public const string IsOwnerForOtherCustomersProperty = "IsOwnerForOtherCustomers";

        /// <summary>
        /// Separates the owner name from the customer's own name in a full name, for example
        /// "North" + " - " + "Depot 3"; ExtractCustomerName strips exactly this prefix.
        /// </summary>
        public const string NameDelimiter = " - ";

        /// <summary>
        /// Setters do not truncate. A longer value is still stored, but the property gets an error
        /// message that carries the friendly name and this limit.
        /// </summary>
        public const int NameMaxLength = 200;
        public const int AddressInfoMaxLength = 50;
        public const int DeliveryAddressMaxLength = 255;
        public const int ContactInfoMaxLength = 50;
        public const int UniqueCodeMaxLength = 30;
        public const int RegistrationNoMaxLength = 30;
        public const int FiscalCodeMaxLength = 30;
        public const int BankMaxLength = 50;
        public const int BankAccountMaxLength = 50;
        public const int CommentMaxLength = 255;
        //------------------------------------------------------------------
        private EmployeeLink _link;
        /// <summary>
        /// Link, WeekLinks and ILazyObject.InitializePropertyValue fill these on demand. Null means
        /// not loaded, and SaveComplete, HasChanges and UpdateFrom act only on parts that are
        /// loaded.
        /// </summary>
        private EmployeeWeekLinkCollection _weekLinks;
        private CustomAttributesRepository _customAttributesRepository;
        //------------------------------------------------------------------
        private string _originalName;
        /// <summary>
        /// The setter is routed through OnPropertyChanging, so a change between two empty values is
        /// vetoed and raises nothing. _originalName keeps the name read in Initialize, for
        /// OriginalOwnerName.
        /// </summary>
        public override string Name
        {
            get { return (_name); }
            set
            {
                if ((_name != value) &&
                    OnPropertyChanging(NameProperty, ref value))
                {
                    _name = value;
                    // Validate new value.
                    if (!string.IsNullOrEmpty(_name) && (_name.Length > NameMaxLength))
                    {
                        // Example: a 201-character name is stored, and an error naming the
                        // property and the limit 200 is recorded. The next valid assignment clears
                        // the error by setting an empty message.
                        SetPropertyError(NameProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(NameProperty),
                            NameMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(NameProperty, String.Empty);
                    }

                    OnPropertyChanged(NameProperty);
                    // An owner's OwnerName is its own Name, so bindings to OwnerName are refreshed
                    // as well.
                    if (IsOwner)
                    {
                        OnPropertyChanged(OwnerNameProperty);
                    }
                }
            }
        }
        //------------------------------------------------------------------
        private int _ownerID;
        /// <summary>
        /// Setting this immediately changes IsOwner. It does not clear the cached _owner;
        /// ChangeOwner assigns _owner itself right after changing OwnerID.
        /// </summary>
        public int OwnerID
        {
            get { return (_ownerID); }
            set
            {
                if (_ownerID != value)
                {
                    _ownerID = value;

                    OnPropertyChanged(OwnerIDProperty);
                }
            }
        }
        //------------------------------------------------------------------
        private Customer _owner;
        public Customer Owner
        {
            get
            {
                // Resolved once and cached. A new (Added) customer never queries the database for
                // its owner. An existing one is its own owner or is loaded by OwnerID.
                if (_owner == null)
                {
                    if (State == ObjectState.Added)
                    {
                        if (_isNewOwnerInstance)
                        {
                            _owner = this;
                        }
                        else
                        {
                            // A new customer gets a separate deep copy of itself as its owner. The
                            // copy is flagged as a new owner instance so that its own Owner getter
                            // returns itself instead of cloning again. Edits on the customer are
                            // then mirrored into this copy by OnPropertyChanged.
                            _owner = DeepClone();
                            _owner._isNewOwnerInstance = true;
                        }
                    }
                    else
                    {
                        // Owners resolve to themselves without a query. Other customers load their
                        // owner by OwnerID, and the result is kept in _owner for later calls.
                        _owner = IsOwner ? this : GetByID(OwnerID);
                    }
                }
                return (_owner);
            }
        }

        public string OwnerName
        {
            // For a non-owner this reads through Owner, so the first call may load the owner from
            // the database.
            get { return (IsOwner ? Name : Owner.Name); }
        }

        internal string OriginalOwnerName
        {
            // Returns the name as loaded by Initialize (or read from JSON) rather than the current
            // Name. For a customer created in memory and not read back, the field is null.
            get { return (IsOwner ? _originalName : Owner._originalName); }
        }

        public string CustomerName
        {
            // Returns the same text as Name, the full composed name, exposed under its own
            // property name.
            get { return (Name); }
        }
        //------------------------------------------------------------------
        private int? _depotID;
        /// <summary>
        /// Nullable comparison means null to null raises nothing. Save writes null as a database
        /// NULL, and Initialize reads NULL back as null.
        /// </summary>
        public int? DepotID
        {
            get { return (_depotID); }
            set
            {
                if (_depotID != value)
                {
                    _depotID = value;
                    OnPropertyChanged(DepotIDProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private string _addressInfo;
        /// <summary>
        /// A short text summary of the address. SetAddress fills it from Address.GetAddressInfo. On
        /// a customer with a separate owner copy, a change here makes OnPropertyChanged copy the
        /// whole Address to the owner.
        /// </summary>
        public string AddressInfo
        {
            get { return (_addressInfo); }
            set
            {
                if (_addressInfo != value)
                {
                    _addressInfo = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_addressInfo) && (_addressInfo.Length > AddressInfoMaxLength))
                    {
                        SetPropertyError(AddressInfoProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(AddressInfoProperty),
                            AddressInfoMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(AddressInfoProperty, String.Empty);
                    }

                    OnPropertyChanged(AddressInfoProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private Address _address;
        /// <summary>
        /// Lazily created or loaded on first read. The customer's ID is used as the address key. A
        /// Deleted customer gets no address, so the getter returns null in that state.
        /// </summary>
        public Address Address
        {
            get
            {
                if (_address == null)
                {
                    if (State == ObjectState.Added)
                    {
                        // A new customer has nothing stored yet, so it starts with a blank address
                        // bound to its ID.
                        _address = Address.CreateNew(ID);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        // An existing customer without a stored address gets a new blank one
                        // rather than null.
                        _address = Address.GetByID(ID) ?? Address.CreateNew(ID);
                    }
                }
                return (_address);
            }
            private set
            {
                // Stamps the owning customer's ID onto the assigned address, so an address cloned
                // from another customer is saved under this one.
                _address = value;
                if (_address != null)
                {
                    _address.CustomerID = ID;
                }
            }
        }
        //------------------------------------------------------------------
        private string _deliveryAddress;
        /// <summary>
        /// Summary text of the delivery addresses. SetDeliveryAddresses fills it from the
        /// collection's default entry, and the owner sync in OnPropertyChanged keys on this
        /// property, not on the collection.
        /// </summary>
        public string DeliveryAddress
        {
            get { return (_deliveryAddress); }
            set
            {
                if (_deliveryAddress != value)
                {
                    _deliveryAddress = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_deliveryAddress) && (_deliveryAddress.Length > DeliveryAddressMaxLength))
                    {
                        SetPropertyError(DeliveryAddressProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(DeliveryAddressProperty),
                            DeliveryAddressMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(DeliveryAddressProperty, String.Empty);
                    }

                    OnPropertyChanged(DeliveryAddressProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private DeliveryAddressCollection _deliveryAddresses;
        /// <summary>
        /// Uses the same lazy pattern as Address: empty for an Added customer, loaded by customer
        /// ID otherwise, and null when Deleted. The type name is fully qualified below because
        /// inside this class DeliveryAddress names the string property.
        /// </summary>
        public DeliveryAddressCollection DeliveryAddresses
        {
            get
            {
                if (_deliveryAddresses == null)
                {
                    if (State == ObjectState.Added)
                    {
                        _deliveryAddresses = new DeliveryAddressCollection(this);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        _deliveryAddresses = new DeliveryAddressCollection(this,
                            Fenrovo.Taltedex.Business.Model.Customers.DeliveryAddress.GetByCustomer(ID));
                    }
                }
                return (_deliveryAddresses);
            }
            private set
            {
                // Re-parents the collection so its items are saved against this customer.
                _deliveryAddresses = value;
                _deliveryAddresses.SetParent(this);
            }
        }
        //------------------------------------------------------------------
        private string _contactInfo;
        /// <summary>
        /// Summary text of the contacts, filled by SetContacts from the collection; a change here
        /// triggers the owner sync of the whole contact list.
        /// </summary>
        public string ContactInfo
        {
            get { return (_contactInfo); }
            set
            {
                if (_contactInfo != value)
                {
                    _contactInfo = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_contactInfo) && (_contactInfo.Length > ContactInfoMaxLength))
                    {
                        SetPropertyError(ContactInfoProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(ContactInfoProperty),
                            ContactInfoMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(ContactInfoProperty, String.Empty);
                    }

                    OnPropertyChanged(ContactInfoProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private ContactCollection _contacts;
        /// <summary>
        /// Lazy in the same way as DeliveryAddresses: a new empty collection for Added, loaded by
        /// customer ID otherwise, and null when Deleted.
        /// </summary>
        public ContactCollection Contacts
        {
            get
            {
                if (_contacts == null)
                {
                    if (State == ObjectState.Added)
                    {
                        _contacts = new ContactCollection(this);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        _contacts = new ContactCollection(this, Contact.GetByCustomer(ID));
                    }
                }
                return (_contacts);
            }
            private set
            {
                _contacts = value;
                // Re-parents the assigned collection, as the DeliveryAddresses setter does.
                _contacts.SetParent(this);
            }
        }
        //------------------------------------------------------------------
        private string _uniqueCode;
        /// <summary>
        /// The extra condition treats null and empty as the same value, so switching between them
        /// raises nothing. When the default country is Romania, a non-owner also pushes the new
        /// value to its owner.
        /// </summary>
        public string UniqueCode
        {
            get { return (_uniqueCode); }
            set
            {
                if (_uniqueCode != value &&
                    !(String.IsNullOrEmpty(_uniqueCode) && String.IsNullOrEmpty(value)))
                {
                    _uniqueCode = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_uniqueCode) && (_uniqueCode.Length > UniqueCodeMaxLength))
                    {
                        SetPropertyError(UniqueCodeProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(UniqueCodeProperty),
                            UniqueCodeMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(UniqueCodeProperty, String.Empty);
                    }

                    OnPropertyChanged(UniqueCodeProperty);
                    // Example: a branch customer set to "RO1" sets Owner.UniqueCode to "RO1". The
                    // owner sees IsOwner as true in its own setter, so the propagation stops after
                    // one step.
                    if (ApplicationContext.Current.DefaultCountry == Country.Romania &&
                        !IsOwner)
                    {
                        Owner.UniqueCode = _uniqueCode;
                    }
                }
            }
        }
        //------------------------------------------------------------------
        private string _registrationNo;
        /// <summary>
        /// Unlike UniqueCode and FiscalCode, this value is never pushed to the owner here; SetOwner
        /// decides separately whether to take the owner's registration number.
        /// </summary>
        public string RegistrationNo
        {
            get { return (_registrationNo); }
            set
            {
                if (_registrationNo != value &&
                    !(String.IsNullOrEmpty(_registrationNo) && (String.IsNullOrEmpty(value))))
                {
                    _registrationNo = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_registrationNo) && (_registrationNo.Length > RegistrationNoMaxLength))
                    {
                        SetPropertyError(RegistrationNoProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(RegistrationNoProperty),
                            RegistrationNoMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(RegistrationNoProperty, String.Empty);
                    }

                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private string _fiscalCode;
        /// <summary>
        /// Follows the same null-equals-empty rule and the same propagation to the owner as
        /// UniqueCode.
        /// </summary>
        public string FiscalCode
        {
            get { return (_fiscalCode); }
            set
            {
                if (_fiscalCode != value &&
                    !(String.IsNullOrEmpty(_fiscalCode) && (String.IsNullOrEmpty(value))))
                {
                    _fiscalCode = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_fiscalCode) && (_fiscalCode.Length > FiscalCodeMaxLength))
                    {
                        SetPropertyError(FiscalCodeProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(FiscalCodeProperty),
                            FiscalCodeMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(FiscalCodeProperty, String.Empty);
                    }

                    OnPropertyChanged(FiscalCodeProperty);
                    if (ApplicationContext.Current.DefaultCountry == Country.Romania &&
                        !IsOwner)
                    {
                        Owner.FiscalCode = _fiscalCode;
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot of the three fiscal codes as loaded by Initialize. Neither the copy constructor
        /// nor the JSON methods carry it, so clones and deserialized instances hold the struct's
        /// default, whose three strings are null.
        /// </summary>
        private FiscalInformation _originalFiscalInfo;

        /// <summary>
        /// Read by SetOwner before the owner changes, so it reflects the owner in place before the
        /// change.
        /// </summary>
        internal FiscalInformation OriginalOwnerFiscalInfo
        {
            get { return (IsOwner ? _originalFiscalInfo : Owner._originalFiscalInfo); }
        }
        //------------------------------------------------------------------
        private string _bank;
        /// <summary>
        /// Uses the same null-equals-empty guard and length check as the other text columns,
        /// without owner propagation.
        /// </summary>
        public string Bank
        {
            get { return (_bank); }
            set
            {
                if (_bank != value &&
                    !(String.IsNullOrEmpty(_bank) && String.IsNullOrEmpty(value)))
                {
                    _bank = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_bank) && (_bank.Length > BankMaxLength))
                    {
                        SetPropertyError(BankProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(BankProperty),
                            BankMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(BankProperty, String.Empty);
                    }

                    OnPropertyChanged(BankProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private string _bankAccount;
        /// <summary>
        /// Same pattern as Bank, limited to BankAccountMaxLength characters.
        /// </summary>
        public string BankAccount
        {
            get { return (_bankAccount); }
            set
            {
                if (_bankAccount != value &&
                    !(String.IsNullOrEmpty(_bankAccount) && String.IsNullOrEmpty(value)))
                {
                    _bankAccount = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_bankAccount) && (_bankAccount.Length > BankAccountMaxLength))
                    {
                        SetPropertyError(BankAccountProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(BankAccountProperty),
                            BankAccountMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(BankAccountProperty, String.Empty);
                    }

                    OnPropertyChanged(BankAccountProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private int? _bankID;
        /// <summary>
        /// Nullable lookup ID, stored as NULL in the database when unset.
        /// </summary>
        public int? BankID
        {
            get { return (_bankID); }
            set
            {
                if (_bankID != value)
                {
                    _bankID = value;
                    OnPropertyChanged(BankIDProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private decimal? _maxCredit;
        /// <summary>
        /// -1 is the storage sentinel for "no limit". Save writes null as -1, Initialize turns -1
        /// back into null, and this setter maps an incoming -1 to null too. So assigning -1 to an
        /// already-null value raises no change.
        /// </summary>
        public decimal? MaxCredit
        {
            get { return (_maxCredit); }
            set
            {
                if (value == -1m)
                {
                    value = null;
                }

                if (_maxCredit != value)
                {
                    _maxCredit = value;
                    OnPropertyChanged(MaxCreditProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private int? _paymentModeID;
        public int? PaymentModeID
        {
            get { return (_paymentModeID); }
            set
            {
                if (_paymentModeID != value)
                {
                    _paymentModeID = value;
                    OnPropertyChanged(PaymentModeIDProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private int? _paymentTerm;
        /// <summary>
        /// Initialize maps the stored value -1000 to null, so a null here can come either from a
        /// database NULL or from that sentinel.
        /// </summary>
        public int? PaymentTerm
        {
            get
            {
                return (_paymentTerm);
            }
            set
            {
                if (_paymentTerm != value)
                {
                    _paymentTerm = value;
                    OnPropertyChanged(PaymentTermProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private int _paymentDay;
        /// <summary>
        /// Not nullable: Initialize reads it without a NULL check, and Save always writes the
        /// number.
        /// </summary>
        public int PaymentDay
        {
            get { return (_paymentDay); }
            set
            {
                if (_paymentDay != value)
                {
                    _paymentDay = value;
                    OnPropertyChanged(PaymentDayProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private string _comment;
        /// <summary>
        /// Same guard and validation as the other text columns, limited to 255 characters.
        /// </summary>
        public string Comment
        {
            get { return (_comment); }
            set
            {
                if (_comment != value &&
                    !(String.IsNullOrEmpty(_comment) && String.IsNullOrEmpty(value)))
                {
                    _comment = value;

                    // Validate new value.
                    if (!string.IsNullOrEmpty(_comment) && (_comment.Length > CommentMaxLength))
                    {
                        SetPropertyError(CommentProperty, string.Format(
                            Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(CommentProperty),
                            CommentMaxLength
                            ));
                    }
                    else
                    {
                        SetPropertyError(CommentProperty, String.Empty);
                    }

                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        //------------------------------------------------------------------
        private CustomerProperties _propertiesMask;
        /// <summary>
        /// Bit flags behind all the Is* properties. Assigning the mask directly raises only
        /// PropertiesMaskProperty, not the individual Is* names.
        /// </summary>
        public CustomerProperties PropertiesMask
        {
            get { return (_propertiesMask); }
            set
            {
                if (_propertiesMask != value)
                {
                    _propertiesMask = value;
                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public bool IsCashCollector
        {
            // Example: with a mask of GoodPayer, setting true yields GoodPayer|CashCollector. Two
            // notifications follow, PropertiesMask from the mask setter and then IsCashCollector,
            // and each of them is mirrored to an owner copy if one exists.
            get { return (PropertiesMask.HasFlag(CustomerProperties.CashCollector)); }
            set
            {
                if (value != IsCashCollector)
                {
                    CustomerProperties propertiesMask = PropertiesMask;
                    if (value)
                    {
                        propertiesMask |= CustomerProperties.CashCollector;
                    }
                    else
                    {
                        propertiesMask &= ~CustomerProperties.CashCollector;
                    }
                    PropertiesMask = propertiesMask;
                    OnPropertyChanged(IsCashCollectorProperty);
                }
            }
        }

        //------------------------------------------------------------------
        public bool IsGoodPayer
        {
            // Same read-modify-write of one flag as IsCashCollector; GetIsBlockedExceptions lets
            // this flag on the customer or its owner lift a block.
            get { return (PropertiesMask.HasFlag(CustomerProperties.GoodPayer)); }
            set
            {
                if (value != IsGoodPayer)
                {
                    CustomerProperties propertiesMask = PropertiesMask;
                    if (value)
                    {
                        propertiesMask |= CustomerProperties.GoodPayer;
                    }
                    else
                    {
                        propertiesMask &= ~CustomerProperties.GoodPayer;
                    }
                    PropertiesMask = propertiesMask;
                    OnPropertyChanged(IsGoodPayerProperty);
                }
            }
        }

        //------------------------------------------------------------------
        public bool IsBlocked
        {
            // Same single-flag toggle; GetIsBlockedExceptions reports it as CustomerBlocked, or as
            // OwnerBlocked when it is set on the owner.
            get { return (PropertiesMask.HasFlag(CustomerProperties.Blocked)); }
            set
            {
                if (value != IsBlocked)
                {
                    CustomerProperties propertiesMask = PropertiesMask;
                    if (value)
                    {
                        propertiesMask |= CustomerProperties.Blocked;
                    }
                    else
                    {
                        propertiesMask &= ~CustomerProperties.Blocked;
                    }
                    PropertiesMask = propertiesMask;
                    OnPropertyChanged(IsBlockedProperty);
                }
            }
        }

        //------------------------------------------------------------------
        public bool IsExtendedBlocked
        {
            // Read-only. Either of the two extended flags counts, and GetIsBlockedExceptions uses
            // it to cancel the GoodPayer exemption. Only this customer's own mask is checked.
            get { return (PropertiesMask.HasFlag(CustomerProperties.ExtendedBlocked) || PropertiesMask.HasFlag(CustomerProperties.BlocksExtended)); }
        }

        //------------------------------------------------------------------
        public bool IsProspect
        {
            // Same single-flag toggle pattern as IsCashCollector.
            get { return (PropertiesMask.HasFlag(CustomerProperties.Prospect)); }
            set
            {
                if (value != IsProspect)
                {
                    CustomerProperties propertiesMask = PropertiesMask;
                    if (value)
                    {
                        propertiesMask |= CustomerProperties.Prospect;
                    }
                    else
                    {
                        propertiesMask &= ~CustomerProperties.Prospect;
                    }
                    PropertiesMask = propertiesMask;
                    OnPropertyChanged(IsProspectProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public bool IsOwnerForOtherCustomers
        {
            // ChangeOwner sets this on a newly assigned owner whenever the customer does not end
            // up as its own owner.
            get { return (PropertiesMask.HasFlag(CustomerProperties.OwnerForOtherCustomers)); }
            set
            {
                if (value != IsOwnerForOtherCustomers)
                {
                    CustomerProperties propertiesMask = PropertiesMask;
                    if (value)
                    {
                        propertiesMask |= CustomerProperties.OwnerForOtherCustomers;
                    }
                    else
                    {
                        propertiesMask &= ~CustomerProperties.OwnerForOtherCustomers;
                    }
                    PropertiesMask = propertiesMask;
                    OnPropertyChanged(IsOwnerForOtherCustomersProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public bool IsOwner
        {
            // A customer is its own owner exactly when its ID equals OwnerID; CreateNew sets
            // OwnerID to ID, so every new customer starts as an owner.
            get { return (ID == OwnerID); }
        }
        //------------------------------------------------------------------
        public decimal? CreditValue
        {
            // Stored on the employee link, not in the _Customers row. Save does not write it;
            // SaveComplete persists it through EmployeeLink.Save. Reading it needs EmployeeID to
            // be set first.
            get { return (Link.CreditValue); }
            set
            {
                if (CreditValue != value)
                {
                    Link.CreditValue = value;
                    OnPropertyChanged(CreditValueProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public DateTime? PreferredTime
        {
            get { return (Link.PreferredTime); }
            set
            {
                if (PreferredTime != value)
                {
                    Link.PreferredTime = value;
                    OnPropertyChanged(PreferredTimeProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public int FrequencyID
        {
            // After the change, the visit frequency is looked up and PreferredWeek is derived from
            // its Value, rounded away from zero: 2.5 gives 3 and 2.4 gives 2. A zero Value that is
            // not random also clears DaysMask. If the frequency is not found, nothing else
            // changes.
            get { return (Link.FrequencyID); }
            set
            {
                if (FrequencyID != value)
                {
                    Link.FrequencyID = value;
                    OnPropertyChanged(FrequencyIDProperty);

                    VisitFrequency visitFrequency = VisitFrequency.GetByID(FrequencyID);
                    if (visitFrequency != null)
                    {
                        PreferredWeek = Convert.ToInt32(visitFrequency.Value.Round(0, MathRounding.AwayFromZero));
                        if (visitFrequency.Value == 0m && !visitFrequency.IsRandom)
                        {
                            DaysMask = Days.None;
                        }
                    }
                }
            }
        }
        //------------------------------------------------------------------
        public Days DaysMask
        {
            // Stored on the employee link, like CreditValue.
            get { return (Link.DaysMask); }
            set
            {
                if (DaysMask != value)
                {
                    Link.DaysMask = value;
                    OnPropertyChanged(DaysMaskProperty);
                }
            }
        }

        private DaysMaskList _daysMaskList;

        public DaysMaskList DaysMaskList
        {
            // Built once from the week links, mapping week to days mask, together with the static
            // preferred weeks, and then cached. Nothing in this class clears the cache except the
            // setter. ToDictionary requires each week link to have a distinct Week.
            get { return _daysMaskList ?? (_daysMaskList = new DaysMaskList(WeekLinks.ToDictionary(x => x.Week, x => x.DaysMask), _preferredWeeks)); }
            set
            {
                _daysMaskList = value;
                // The cache is replaced first and then the week links are updated from its
                // DaysMask dictionary, so the links and the cached list agree.
                WeekLinks.UpdateFrom(_daysMaskList.DaysMask);
                OnPropertyChanged(DaysMaskListProperty);
            }
        }
        //------------------------------------------------------------------
        public int PreferredWeek
        {
            // The link stores a byte. Convert.ToByte in the setter throws OverflowException for
            // values outside 0 to 255.
            get { return (Link.PreferredWeek); }
            set
            {
                if (PreferredWeek != value)
                {
                    Link.PreferredWeek = Convert.ToByte(value);
                    OnPropertyChanged(PreferredWeekProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public byte PackagingWarnings
        {
            // A byte kept on the employee link, persisted with it in SaveComplete.
            get { return (Link.PackagingWarnings); }
            set
            {
                if (PackagingWarnings != value)
                {
                    Link.PackagingWarnings = value;
                    OnPropertyChanged(PackagingWarningsProperty);
                }
            }
        }
        //------------------------------------------------------------------
        public static int EmployeeID { get; set; }
        //------------------------------------------------------------------
        private EmployeeLink Link
        {
            // Loads the link for the static EmployeeID on first use. EmployeeID is shared by all
            // Customer instances, and changing it later does not reload links that are already
            // cached. A Deleted customer gets no link.
            get
            {
                if (_link == null)
                {
                    if (EmployeeID <= 0)
                    {
                        throw new BugCheckException("You must set EmployeeID property to properly load the EmployeeLink!");
                    }

                    if (State == ObjectState.Added)
                    {
                        _link = EmployeeLink.CreateNew(ID, EmployeeID);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        // When the employee has no stored link, a fake link stands in.
                        // IsAssignedToCurrentEmployee treats a fake link as not assigned.
                        _link = EmployeeLink.GetByCustomerAndEmployee(ID, EmployeeID) ?? EmployeeLink.CreateFake(ID, EmployeeID);
                    }
                }
                return (_link);
            }
        }

        /// <summary>
        /// Week labels shared by all customers, used to create week links and to build
        /// DaysMaskList; SetPreferredWeeks must be called before either is used.
        /// </summary>
        private static Dictionary<byte, string> _preferredWeeks;

        public static void SetPreferredWeeks(Dictionary<byte, string> preferredWeeks)
        {
            _preferredWeeks = preferredWeeks;
        }

        /// <summary>
        /// Same lazy pattern as Link, but it requires both EmployeeID and the preferred weeks. An
        /// existing customer without stored week links gets a new collection built from the
        /// preferred weeks.
        /// </summary>
        private EmployeeWeekLinkCollection WeekLinks
        {
            get
            {
                if (_weekLinks == null)
                {
                    if (EmployeeID <= 0 || _preferredWeeks == null)
                    {
                        throw new BugCheckException("You must set EmployeeID and Weeks properties to properly load the EmployeeWeekLinks!");
                    }

                    if (State == ObjectState.Added)
                    {
                        _weekLinks = EmployeeWeekLinkCollection.CreateNew(this, EmployeeID, _preferredWeeks);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        _weekLinks = EmployeeWeekLinkCollection.GetByCustomerAndEmployee(this, EmployeeID) ?? EmployeeWeekLinkCollection.CreateNew(this, EmployeeID, _preferredWeeks);
                    }
                }
                return (_weekLinks);
            }
        }
        //------------------------------------------------------------------
        protected override Customer CreateClone()
        {
            // Supplies the copy constructor to the base class's cloning, which is what DeepClone
            // in Owner relies on.
            return (new Customer(this));
        }
        
        //------------------------------------------------------------------
        protected override void OnAcceptChanges()
        {
            // The cascade reaches only parts that are already loaded. The employee link, the
            // custom attributes and the owner are not part of it.
            base.OnAcceptChanges();
            _address?.AcceptChanges();
            _deliveryAddresses?.AcceptChanges();
            _contacts?.AcceptChanges();
            _weekLinks?.AcceptChanges();
        }
        
        //------------------------------------------------------------------
        protected override void OnRejectChanges()
        {
            // Mirrors OnAcceptChanges, covering the same loaded parts and leaving out the same
            // ones.
            base.OnRejectChanges();
            _address?.RejectChanges();
            _deliveryAddresses?.RejectChanges();
            _contacts?.RejectChanges();
            _weekLinks?.RejectChanges();
        }
        
        //------------------------------------------------------------------
        protected override void OnSetAdded()
        {
            // Marks every loaded part as added along with the customer, so a whole customer can be
            // written as new.
            base.OnSetAdded();
            _address?.SetAdded();
            _deliveryAddresses?.SetAdded();
            _contacts?.SetAdded();
            _weekLinks?.SetAdded();
        }
        
        //------------------------------------------------------------------
        protected override bool OnPropertyChanging<V>(string propertyName, ref V proposedValue)
        {
            // Vetoes changes where TypeHelper.IsEmptyValue reports both the current and the
            // proposed value empty, so setters routed through here raise nothing.
            if (TypeHelper.IsEmptyValue(GetPropertyValue<V>(propertyName)) && TypeHelper.IsEmptyValue(proposedValue))
            {
                return (false);
            }
            return base.OnPropertyChanging(propertyName, ref proposedValue);
        }

        //------------------------------------------------------------------
        protected override void OnPropertyChanged(string propertyName)
        {
            // The base notification runs first. Then the cached custom-attribute value is
            // refreshed, but only if the repository exists. Then the change is mirrored to the
            // owner.
            base.OnPropertyChanged(propertyName);

            if (!string.IsNullOrEmpty(propertyName))
            {
                // Update cached ICustomAttributeValue if needed.
                if (CustomAttributeInfo.GetByPropertyName(propertyName) != null)
                {
                    _customAttributesRepository?.UpdateCachedValue(propertyName, GetPropertyValue<ICustomAttributeValue>(propertyName));
                }

                // Synchronize with the owner if necessary.
                if (IsOwner && this != Owner)
                {
                    // This applies only to an owner whose Owner is a different object, which is
                    // the clone a new customer gets from the Owner getter. For that clone Owner is
                    // itself, so mirroring does not loop. Example: SetAddress changes AddressInfo,
                    // which sends a deep copy of Address to the clone through SetAddress.
                    switch (propertyName)
                    {
                        case AddressInfoProperty:
                            Owner.SetAddress(Address.DeepClone());
                            break;
                        case DeliveryAddressProperty:
                            Owner.SetDeliveryAddresses(DeliveryAddresses.DeepClone());
                            break;
                        case ContactInfoProperty:
                            Owner.SetContacts(Contacts.DeepClone());
                            break;
                        default:
                            {
                                // Every other property name is copied generically by name, which
                                // includes the Is* flags and the employee-linked values.
                                object value = GetPropertyValue(propertyName);
                                Owner.SetPropertyValue(propertyName, value);
                                break;
                            }
                    }
                }
            }
        }
        //------------------------------------------------------------------
        internal FiscalInformation GetFiscalInformation()
        {
            // The same three codes are snapshotted by Initialize and compared by SetOwner.
            return (new FiscalInformation
                {
                    FiscalCode = FiscalCode,
                    RegistrationNo = RegistrationNo,
                    UniqueCode = UniqueCode
                });
        }
        //------------------------------------------------------------------
        public static string GetBindingProperty(CustomerProperties property)
        {
            // Maps one flag to the name of its bool property. Combined masks, and flags without a
            // bool setter such as ExtendedBlocked, give null.
            switch (property)
            {
                case CustomerProperties.Blocked:
                    return (IsBlockedProperty);
                case CustomerProperties.CashCollector:
                    return (IsCashCollectorProperty);
                case CustomerProperties.GoodPayer:
                    return (IsGoodPayerProperty);
                case CustomerProperties.Prospect:
                    return (IsProspectProperty);
            }
            return (null);
        }

        //------------------------------------------------------------------
        public bool IsBlockedForOperation()
        {
            // True when any exception bit is set, as computed by GetIsBlockedExceptions.
            return (GetIsBlockedExceptions() != OperationExceptionsMask.None);
        }

        //------------------------------------------------------------------
        public OperationExceptionsMask GetIsBlockedExceptions()
        {
            // If the Customer or its owner is flagged GoodPayer, all operations are allowed.
            // Otherwise no operations are allowed if the current Customer
            // or its Owner is blocked.
            // An ExtendedBlocked flag overrides the GoodPayer exception.

            Customer owner = IsOwner ? null : Owner;

            // An owner has no separate owner here, so OwnerBlocked can only come from another
            // customer. Example: a customer that is Blocked, whose owner is GoodPayer and with no
            // extended flag, gets None. If it is also ExtendedBlocked, it gets
            // CustomerBlocked|OwnerExtendedBlock.
            if (IsGoodPayer || (owner != null && owner.IsGoodPayer))
            {
                if (!IsExtendedBlocked)
                {
                    return (OperationExceptionsMask.None);
                }
            }

            OperationExceptionsMask exceptionsMask = OperationExceptionsMask.None;
            if (IsBlocked)
            {
                exceptionsMask |= OperationExceptionsMask.CustomerBlocked;
            }
            if (owner != null && owner.IsBlocked)
            {
                exceptionsMask |= OperationExceptionsMask.OwnerBlocked;
            }
            if (IsExtendedBlocked)
            {
                exceptionsMask |= OperationExceptionsMask.OwnerExtendedBlock;
            }
            return (exceptionsMask);
        }
        
        //------------------------------------------------------------------
        public void SetAddress(Address address)
        {
            // Update address.
            switch (Address.State)
            {
                // The incoming address takes over the state of the current one, so an address
                // replacing an unsaved one is inserted and one replacing an edited one is updated.
                // Any other state leaves the incoming address as it is. Reading Address here may
                // load it first.
                case ObjectState.Added:
                    address.SetAdded();
                    break;
                case ObjectState.Modified:
                    address.SetModified();
                    break;
            }
            // The private setter stamps this customer's ID on the address before AddressInfo is
            // recomputed. AddressInfo must come last because its change notification reads Address
            // for the owner sync.
            Address = address;
            Address.IsSetOnCustomer = true;
            AddressInfo = address.GetAddressInfo();
        }

        //------------------------------------------------------------------
        public void SetDeliveryAddresses(DeliveryAddressCollection deliveryAddresses)
        {
            // A null collection is ignored, and the current delivery addresses and summary stay as
            // they are.
            if (deliveryAddresses == null)
            {
                return;
            }

            //mark new items as added
            foreach (DeliveryAddress deliveryAddress in deliveryAddresses.Where(a => a.ID == int.MinValue))
            {
                // int.MinValue is the ID of items never saved, so they are always marked as added.
                deliveryAddress.SetAdded();
            }

            //mark items that exist in the old collection and get current state
            if (_deliveryAddresses != null)
            {
                // Saved items take Added or Modified from the item with the same ID in the loaded
                // collection. Items that are missing from it, or Unchanged there, keep their own
                // state.
                foreach (DeliveryAddress deliveryAddress in deliveryAddresses.Where(a => a.ID != int.MinValue))
                {
                    DeliveryAddress contactInCurentCollection = _deliveryAddresses.GetByID(deliveryAddress.ID);

                    //copy the state from the current collection
                    if (contactInCurentCollection != null)
                        switch (contactInCurentCollection.State)
                        {
                            case ObjectState.Added:
                                deliveryAddress.SetAdded();
                                break;
                            case ObjectState.Modified:
                                deliveryAddress.SetModified();
                                break;
                        }
                }
            }

            // The collection is assigned before the summary, so the owner sync triggered by the
            // summary change clones the new collection. If the summary text is unchanged, no sync
            // happens.
            DeliveryAddresses = deliveryAddresses;
            DeliveryAddress = deliveryAddresses.GetDefaultDeliveryInfo();
        }

        //------------------------------------------------------------------
        public void SetContacts(ContactCollection contacts)
        {
            if (_contacts != null)
            {
                //copy locally the states of the contacts
                foreach (Contact contact in contacts)
                {
                    // Contacts is already loaded here, so this reads _contacts without a query;
                    // matching is by ID and carries over Added or Modified.
                    Contact contactInCurentCollection = Contacts.GetByID(contact.ID);
                    if (contactInCurentCollection != null)
                        switch (contactInCurentCollection.State)
                        {
                            case ObjectState.Added:
                                contact.SetAdded();
                                break;
                            case ObjectState.Modified:
                                contact.SetModified();
                                break;
                        }
                }
            }

            // Same ordering as SetDeliveryAddresses: assign the collection, then update the
            // summary that triggers the owner sync.
            Contacts = contacts;
            ContactInfo = contacts.GetContactInfo();
        }
        //------------------------------------------------------------------
        public void SetOwner(Customer owner)
        {
            Guard.ArgumentNull(owner, "owner");

            if (State == ObjectState.Added && IsOwner &&
                (string.Compare(Name, owner.Name) != 0) && (owner.ID == int.MinValue))
            {
                // If this new customer's ID is also int.MinValue, then without the shift _ownerID
                // would equal owner.ID and UpdateFrom would run instead of ChangeOwner. The
                // shifted owner is made its own owner.
                owner.ID += 100;
                owner.OwnerID = owner.ID;
            }

            // Captured before any change, because OriginalOwnerFiscalInfo reads through Owner,
            // which ChangeOwner replaces.
            var originalFiscalInfo = OriginalOwnerFiscalInfo;

            // With the same owner ID, an owner customer copies the given instance's data into
            // itself, while a non-owner re-links to the given instance. A different ID always
            // re-links.
            if (_ownerID == owner.ID)
            {
                if (IsOwner)
                {
                    UpdateFrom(owner);
                }
                else
                {
                    ChangeOwner(owner);
                }
            }
            else
            {
                ChangeOwner(owner);
            }

            if (ApplicationContext.Current.DefaultCountry == Country.Romania && _owner != null)
            {
                // With Romania as the default country, the registration number is taken from the
                // owner only if it is still the original, empty, or the customer is new.
                // UniqueCode and FiscalCode are always taken from the owner.
                if (RegistrationNo == originalFiscalInfo.RegistrationNo || String.IsNullOrEmpty(RegistrationNo) ||
                    State == ObjectState.Added)
                {
                    RegistrationNo = _owner.RegistrationNo;
                }
                UniqueCode = _owner.UniqueCode;
                FiscalCode = _owner.FiscalCode;
            }
            FireResetEvent();
        }

        private void ChangeOwner(Customer newOwner)
        {
            // Before changing the owner (this.OwnerID or newOwner.ID), extract customer name
            // from current full name to be able to construct later the new full name.
            string customerName = ExtractCustomerName();

            // The old owner is read before OwnerID changes, because its state decides the state of
            // the new owner; this read may load or clone it.
            Customer owner = Owner;
            // Update owner.
            OwnerID = newOwner.ID;

            switch (owner.State)
            {
                case ObjectState.Added:
                    // int.MinValue + 100 is -2147483548, the ID SetOwner gives an unsaved owner.
                    // Both values mark an owner that has never been saved, so it is marked as
                    // added; any other ID is marked as modified.
                    if ((newOwner.ID == int.MinValue) || (newOwner.ID == -2147483548))
                    {
                        newOwner.SetAdded();
                    }
                    else
                    {
                        newOwner.SetModified();
                    }
                    break;
                case ObjectState.Modified:
                    newOwner.SetModified();
                    break;
            }

            _owner = newOwner;
            // The full name is rebuilt against the new owner, for example owner "Acme" and
            // customer "Shop 1" give "Acme - Shop 1" for the Fenrovo and Neomanager ERP systems.
            Name = BuildFullName(customerName);

            // OwnerID now equals newOwner.ID. If that is not this customer's ID, the new owner is
            // flagged as owning other customers.
            if (!IsOwner)
            {
                _owner.IsOwnerForOtherCustomers = true;
            }
        }

        /// <summary>
        /// Uses _owner without loading it, so when no owner is loaded the full Name is returned.
        /// Example: the name "North - Depot 3" with owner "North" gives "Depot 3". A name without
        /// that prefix is returned whole.
        /// </summary>
        private string ExtractCustomerName()
        {
            // If current customer is the owner, take and return its name.
            if (IsOwner)
            {
                return (Name);
            }

            // If current customer is not the owner,
            // full name is composed as: <OwnerName><NameDelimiter><CustomerName>
            string ownerName = _owner != null ? _owner.Name : string.Empty;
            // Splitting the prefix is done only for the two ERPSystemType values tested below;
            // under any other setting the full name is kept.
            ERPSystemType erpSystem = ApplicationContext.Current.GetSetting<ERPSystemType>("ERPSystem", false);

            if (!String.IsNullOrEmpty(ownerName))
            {
                if ((erpSystem == ERPSystemType.None) ||
                    (erpSystem == ERPSystemType.Neomanager))
                {
                    string customerNamePrefix = ownerName + NameDelimiter;
                    if (Name.StartsWith(customerNamePrefix))
                    {
                        return (Name.Substring(customerNamePrefix.Length));
                    }
                }
            }
            // Not able to extract customer name, just return full name.
            return (Name);
        }

        /// <summary>
        /// The reverse of ExtractCustomerName, built with the newly assigned _owner. Owners, an
        /// empty owner name and other ERP settings all return the customer name unchanged. The
        /// result goes through the Name setter, so a result over 200 characters is flagged there.
        /// </summary>
        private string BuildFullName(string customerName)
        {
            if (IsOwner)
            {
                return (customerName);
            }

            string ownerName = _owner != null ? _owner.Name : string.Empty;
            ERPSystemType erpSystem = ApplicationContext.Current.GetSetting<ERPSystemType>("ERPSystem", false);

            if (!String.IsNullOrEmpty(ownerName))
            {
                if ((erpSystem == ERPSystemType.None) ||
                    (erpSystem == ERPSystemType.Neomanager))
                {
                    return (ownerName + NameDelimiter + customerName);
                }
            }
            return (customerName);
        }

        //------------------------------------------------------------------
        private bool _isNewOwnerInstance;
        //------------------------------------------------------------------
        public void UpdateFrom(Customer instance)
        {
            // Copies values through the public setters, so validation, notifications, owner
            // mirroring and the Romania propagation all run. Parts go through the Set* methods,
            // which keep their states. The link, the custom attributes and the week links are
            // shared by reference, and only when the source has them loaded.
            Name = instance.Name;
            OwnerID = instance.OwnerID;
            DepotID = instance.DepotID;
            if (instance._address != null)
            {
                SetAddress(instance._address);
            }
            if ((instance._deliveryAddresses != null))
            {
                SetDeliveryAddresses(instance._deliveryAddresses);
            }
            if ((instance._contacts != null))
            {
                SetContacts(instance._contacts);
            }
            UniqueCode = instance.UniqueCode;
            RegistrationNo = instance.RegistrationNo;
            FiscalCode = instance.FiscalCode;
            Bank = instance.Bank;
            BankAccount = instance.BankAccount;
            BankID = instance.BankID;
            MaxCredit = instance.MaxCredit;
            PaymentModeID = instance.PaymentModeID;
            PaymentTerm = instance.PaymentTerm;
            PaymentDay = instance.PaymentDay;
            Comment = instance.Comment;
            PropertiesMask = instance.PropertiesMask;
            if (instance._link != null)
            {
                // After this both instances hold the same link object, so a change through either
                // one is seen by the other.
                _link = instance._link;
            }
            if (instance._customAttributesRepository != null)
            {
                _customAttributesRepository = instance._customAttributesRepository;
            }
            if (instance._weekLinks != null)
            {
                _weekLinks = instance._weekLinks;
            }
        }
        //------------------------------------------------------------------
        // Returns true if both latitude and longitude have values.
        public bool HasGpsCoordinates()
        {
            // Reading Address loads or creates it on first use, so this may query the database.
            return (Address.Latitude.HasValue && Address.Longitude.HasValue);
        }
        //------------------------------------------------------------------
        public bool IsAssignedToCurrentEmployee()
        {
            // Customer is assigned to current employee if
            // at least one EmployeeLink or WeekLink is not fake.
            return (!Link.IsFake || !WeekLinks.IsFake);
        }
        //------------------------------------------------------------------
        public static bool IsEmployeeLinkedProperty(string propertyName)
        {
            // These names are backed by the employee link or the week links rather than the
            // _Customers row, so Save does not store them.
            return (
                (propertyName == CreditValueProperty) ||
                (propertyName == PreferredTimeProperty) ||
                (propertyName == FrequencyIDProperty) ||
                (propertyName == DaysMaskProperty) ||
                (propertyName == PreferredWeekProperty) ||
                (propertyName == PackagingWarningsProperty) ||
                (propertyName == DaysMaskListProperty)
                );
        }

        #region IEntityBO Members

        public EntityType EntityType
        {
            get { return EntityType.Customer; }
        }

        public bool IsNew
        {
            // Derived from IsSynchronized rather than State, so a customer that is saved locally
            // but not synchronized still counts as new.
            get { return (!IsSynchronized); }
        }

        #endregion

        #region Internals

        //------------------------------------------------------------------
        // Return true if the current instance or its parts have changes.
        public bool HasChanges()
        {
            // Only loaded parts are inspected. Fake week links never count, and for a non-owner
            // the owner's changes count. The employee link and the custom attributes are not
            // inspected here.
            return (State != ObjectState.Unchanged) ||
                (_address != null && _address.HasChanges()) ||
                (_deliveryAddresses != null && _deliveryAddresses.HasChanges()) ||
                (_contacts != null && _contacts.HasChanges()) ||
                (_weekLinks != null && _weekLinks.HasChanges() && !_weekLinks.IsFake) ||
                (!IsOwner && _owner != null && _owner.HasChanges());
        }

        //------------------------------------------------------------------
        object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
        {
            // For now, initialize and return the CustomAttributesRepository.
            // It should be generalized to take into account the propertyType if needed.
            if (_customAttributesRepository == null)
            {
                // The property type is ignored. The repository is created once for this ID, and
                // every later call reuses it.
                _customAttributesRepository = new CustomAttributesRepository(ID, CustomAttributeEntity.Customer);
            }
            return (_customAttributesRepository.GetValue(propertyName));
        }

        //------------------------------------------------------------------
        object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType,
            object actualValue, object proposedValue)
        {
            // Works on a deep clone of the current attribute, falling back to the repository
            // cache, so the stored attribute is not changed until the clone is accepted.
            ICustomAttributeValue attribute = actualValue as ICustomAttributeValue;
            if ((attribute == null) && (_customAttributesRepository != null))
            {
                attribute = _customAttributesRepository.GetCachedValue(propertyName);
            }

            if (attribute != null)
            {
                attribute = attribute.DeepClone() as ICustomAttributeValue;

                CustomAttributeInfo attributeInfo = CustomAttributeInfo.GetByPropertyName(propertyName);
                object currentValue = attribute.Value;
                object defaultValue = (attributeInfo != null) ? attributeInfo.GetDefaultValue() : null;

                // For an unsynchronized customer whose attribute has an "unspecified" ID,
                // proposing that ID marks the attribute deleted. Moving away from it first
                // discards the attribute's pending changes.
                if (!IsSynchronized && (attributeInfo != null))
                {
                    if (attributeInfo.UnspecifiedID.HasValue)
                    {
                        if (Equals(proposedValue, attributeInfo.UnspecifiedID.Value))
                        {
                            attribute.SetDeleted();
                        }
                        else if (Equals(currentValue, attributeInfo.UnspecifiedID.Value))
                        {
                            attribute.RejectChanges();
                        }
                    }
                }

                // A non-null proposal first discards pending changes when the attribute still
                // holds its default. A null proposal resets to the default and marks the attribute
                // deleted.
                if (proposedValue != null)
                {
                    if (Equals(currentValue, defaultValue))
                    {
                        attribute.RejectChanges();
                    }
                    attribute.Value = proposedValue;
                }
                else
                {
                    attribute.Value = defaultValue;
                    attribute.SetDeleted();
                }
                return (attribute);
            }

            // Values without an attribute behind them pass through unchanged.
            return (proposedValue);
        }

        #endregion

        #region Create/GetByID/Save Operations
        //------------------------------------------------------------------
        public static Customer CreateNew()
        {
            var result = new Customer
                {
                    OriginalState = ObjectState.Added,
                    Dirty = true
                };
            // OwnerID is set to the ID assigned at construction, so the new customer is its own
            // owner until SetOwner says otherwise.
            result._ownerID = result.ID;
            return (result);
        }

        //------------------------------------------------------------------
        public static Customer GetByID(int id)
        {
            // Rows are read through Initialize, using the column layout of GetSelectQuery.
            return (GetByID(id, () => new Customer(), GetSelectQuery, false));
        }

        //------------------------------------------------------------------
        public static Customer GetByLUID(int luid)
        {
            var propertyEquals = PropertyEquals(LUIDProperty, luid);
            // FirstOrDefault returns null when no row has this LUID.
            return GetByFilter(propertyEquals).FirstOrDefault();
        }

        //------------------------------------------------------------------
        public static BindingList<Customer> GetByFilter(IFilterSpecification<Customer> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new Customer(), GetSelectQuery);
        }
        //------------------------------------------------------------------
        public static BindingList<Customer> GetAll()
        {
            // A null filter specification returns every customer row.
            return (GetByFilter(null));
        }

        //------------------------------------------------------------------
        public static Customer Save(Customer instance)
        {
            // Writes only the _Customers row and returns a newly loaded instance, so callers must
            // use the return value. An Unchanged instance is returned as it is, without a query.
            if (instance.State == ObjectState.Unchanged)
            {
                return (instance);
            }

            if (instance.IsEdit)
            {
                instance.EndEdit(false);
            }

            int instanceID = instance.ID;
            int ownerID = instance.OwnerID;

            string query = null;
                if (instance.State == ObjectState.Added)
                {
                    // A new row gets its ID from DbCounter. For an owner, OwnerID follows it: a
                    // counter value of 57 gives ID 57 and OwnerID 57, so IsOwner stays true after
                    // reload.
                    instanceID = DbCounter.Current.GetNextValue();
                    query = GetInsertQuery();
                    if (instance.IsOwner)
                    {
                        ownerID = instanceID;
                    }
                }
                else if (instance.State == ObjectState.Modified)
                {
                    query = GetUpdateQuery();
                }

                // Parameter names match the @ placeholders of both the insert and the update
                // queries. A null MaxCredit is written as -1, and the flag masks use the byte and
                // Int16 types that Initialize reads.
                IList<DbParameter> parameters = new List<DbParameter>
                {
                    DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                    DataContext.Database.CreateParameter("ID", DbType.Int32, instanceID),
                    DataContext.Database.CreateParameter(NameProperty, DbType.String, instance.Name),
                    DataContext.Database.CreateParameter(OwnerIDProperty, DbType.Int32, ownerID),
                    DataContext.Database.CreateParameter(DepotIDProperty, DbType.Int32, instance.DepotID),
                    DataContext.Database.CreateParameter(AddressInfoProperty, DbType.String, instance.AddressInfo),
                    DataContext.Database.CreateParameter(DeliveryAddressProperty, DbType.String, instance.DeliveryAddress),
                    DataContext.Database.CreateParameter(ContactInfoProperty, DbType.String, instance.ContactInfo),
                    DataContext.Database.CreateParameter(UniqueCodeProperty, DbType.String, instance.UniqueCode),
                    DataContext.Database.CreateParameter(RegistrationNoProperty, DbType.String, instance.RegistrationNo),
                    DataContext.Database.CreateParameter(FiscalCodeProperty, DbType.String, instance.FiscalCode),
                    DataContext.Database.CreateParameter(BankProperty, DbType.String, instance.Bank),
                    DataContext.Database.CreateParameter(BankAccountProperty, DbType.String, instance.BankAccount),
                    DataContext.Database.CreateParameter(BankIDProperty, DbType.Int32, instance.BankID),
                    DataContext.Database.CreateParameter(MaxCreditProperty, DbType.Decimal, instance.MaxCredit ?? -1m),
                    DataContext.Database.CreateParameter(PaymentModeIDProperty, DbType.Int32, instance.PaymentModeID),
                    DataContext.Database.CreateParameter(PaymentTermProperty, DbType.Int32, instance.PaymentTerm),
                    DataContext.Database.CreateParameter(PaymentDayProperty, DbType.Int32, instance.PaymentDay),
                    DataContext.Database.CreateParameter(CommentProperty, DbType.String, instance.Comment),
                    DataContext.Database.CreateParameter(StatusMaskProperty, DbType.Byte, instance.StatusMask),
                    DataContext.Database.CreateParameter(PropertiesMaskProperty, DbType.Int16, instance.PropertiesMask)
                };
                DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());

                // The reloaded instance has no parts attached; SaveComplete reattaches the ones it
                // saved.
                instance = GetByID(instanceID);
                // Removes this ID from the CustomerInfo cache after the write.
                CustomerInfo.DeleteFromCache(instanceID);
            return (instance);
        }

        //------------------------------------------------------------------
        public static Customer SaveComplete(Customer instance)
        {
            return (SaveComplete(instance, true));
        }
        //------------------------------------------------------------------
        internal static Customer SaveComplete(Customer instance, bool inTransaction)
        {
            try
            {
                // Only the outermost call opens and closes the transaction. The recursive owner
                // save passes false, so the owner and the customer commit or roll back together.
                if (inTransaction)
                {
                    DataContext.Database.BeginTransaction();
                }

                if (!instance.IsOwner)
                {
                    // The owner is saved first because the customer row stores the owner's real
                    // ID. ChangeOwner then links the saved owner, rebuilds the name and marks the
                    // owner modified, and AcceptChanges clears that state again.
                    Customer owner = SaveComplete(instance.Owner, false);
                    instance.ChangeOwner(owner);
                    owner.AcceptChanges();
                }

                // Read before Save, because Save returns a newly loaded object whose state no
                // longer shows Added.
                bool isNew = instance.State == ObjectState.Added;

                // Parts are captured before Save, because the reloaded instance lacks them.
                // WeekLinks is read through its property, so it is loaded here and requires
                // EmployeeID and the preferred weeks.
                Address address = instance._address;
                DeliveryAddressCollection deliveryAddresses = instance._deliveryAddresses;
                ContactCollection contacts = instance._contacts;
                EmployeeLink link = instance._link;
                EmployeeWeekLinkCollection weekLinks = instance.WeekLinks;
                CustomAttributesRepository customAttributes = instance._customAttributesRepository;

                instance = Save(instance);

                if (address != null && address.State != ObjectState.Unchanged)
                {
                    // A new customer's ID is known only after Save, so it is stamped on the
                    // address before the address is saved.
                    address.CustomerID = instance.ID;
                    address = Address.Save(address);
                }
                instance._address = address;

                if (deliveryAddresses != null && deliveryAddresses.HasChanges())
                {
                    // Re-parenting to the reloaded instance gives the items its saved ID before
                    // they are written.
                    deliveryAddresses.SetParent(instance);
                    deliveryAddresses.Save();
                }
                instance._deliveryAddresses = deliveryAddresses;

                if (contacts != null && contacts.HasChanges())
                {
                    contacts.SetParent(instance);
                    contacts.Save();
                }
                instance._contacts = contacts;

                if (link != null && link.State != ObjectState.Unchanged)
                {
                    // The link gets the saved customer ID as well, and is saved only when it has
                    // pending changes.
                    link.CustomerID = instance.ID;
                    link = EmployeeLink.Save(link);
                }
                instance._link = link;

                if (weekLinks != null && weekLinks.HasChanges())
                {
                    weekLinks.SetParent(instance);
                    weekLinks.Save();
                }
                instance._weekLinks = weekLinks;

                if (customAttributes != null)
                {
                    // Custom attributes are saved whenever they were loaded, after being bound to
                    // the reloaded instance.
                    customAttributes.SetEntity(instance);
                    customAttributes.Save(false);
                }
                instance._customAttributesRepository = customAttributes;
                
                // Each new customer gets a credit record. A new owner also gets a row in _Owners,
                // marked dirty, keyed by its OwnerID.
                if (isNew)
                {
                    // Automatically create associated CustomerCredit.
                    CustomerCreditInfo.Save(CustomerCreditInfo.CreateNew(instance));

                    if (instance.IsOwner)
                    {
                        DataContext.Database.ExecuteNonQuery(
                            "INSERT INTO [_Owners]([_Dirty], [ID]) VALUES (@Dirty, @ID)",
                            DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                            DataContext.Database.CreateParameter("ID", DbType.Int32, instance.OwnerID));
                    }
                }

                if (inTransaction)
                {
                    DataContext.Database.CommitTransaction();
                }
            }
            catch (Exception)
            {
                // Any failure rolls back the whole transaction and is rethrown, including failures
                // in the nested owner save.
                if (inTransaction)
                {
                    DataContext.Database.RollbackTransaction();
                }
                throw;
            }
            return (instance);
        }

        #endregion

        #region Helper methods

        //------------------------------------------------------------------
        protected override void Initialize(IDataRecord record)
        {
            // Initialize base instance. The nullable IDs (depot, bank, payment mode) that Save
            // writes as NULL are read back as null.
            const string NullString = null;
            // Column indexes follow GetSelectQuery exactly, from 0 = LUID to 21 = PropertiesMask.
            // -1 and -1000 are the sentinels that mean "no value" for MaxCredit and PaymentTerm.
            const int notNullableValue = -1000, emptyDecimal = -1;
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            // Initialize trivial properties.
            _name = _originalName = record.GetString(3);
            _ownerID = record.GetInt32(4);
            _depotID = record.IsDBNull(5) ? (int?)null : record.GetInt32(5);
            _addressInfo = record.IsDBNull(6) ? NullString : record.GetString(6);
            _deliveryAddress = record.IsDBNull(7) ? NullString : record.GetString(7);
            _contactInfo = record.IsDBNull(8) ? NullString : record.GetString(8);
            _uniqueCode = record.IsDBNull(9) ? NullString : record.GetString(9);
            _registrationNo = record.IsDBNull(10) ? NullString : record.GetString(10);
            _fiscalCode = record.IsDBNull(11) ? NullString : record.GetString(11);
            _bank = record.IsDBNull(12) ? NullString : record.GetString(12);
            _bankAccount = record.IsDBNull(13) ? NullString : record.GetString(13);
            _bankID = record.IsDBNull(14) ? (int?)null : record.GetInt32(14);
            // MaxCredit is read without a NULL check, then -1 becomes null: a stored -1 gives
            // null, and 250 stays 250.
            _maxCredit = record.GetDecimal(15);
            _maxCredit = (_maxCredit == emptyDecimal) ? null : _maxCredit;
            _paymentModeID = record.IsDBNull(16) ? (int?)null : record.GetInt32(16);
            _paymentTerm = record.IsDBNull(17) ? (int?)null : record.GetInt32(17);
            // A stored -1000 becomes null, as does a database NULL.
            _paymentTerm = (_paymentTerm == notNullableValue) ? null : _paymentTerm;
            _paymentDay = record.GetInt32(18);
            _comment = record.IsDBNull(19) ? NullString : record.GetString(19);
            _statusMask = (StatusMaskFlags)record.GetByte(20);
            // The Int16 read matches the DbType.Int16 parameter that Save writes.
            _propertiesMask = (CustomerProperties)record.GetInt16(21);
            // Must follow the reads above, because the snapshot is built from the fiscal fields
            // just loaded.
            _originalFiscalInfo = GetFiscalInformation();
        }

        //------------------------------------------------------------------
        internal static Customer CreateFromRecord(IDataRecord record)
        {
            // For callers that already hold a record with GetSelectQuery's column layout.
            Customer result = new Customer();
            result.Initialize(record);
            return (result);
        }

        //------------------------------------------------------------------
        internal static string GetSelectQuery()
        {
            // The column order here defines the indexes that Initialize reads, so inserting a
            // column shifts every later index.
            const string query = 
                @"SELECT [_Customers].[LUID], [_Customers].[_Dirty], [_Customers].[ID], [Name], [OwnerID], [DepotID], [AddressInfo], [DeliveryAddress], [ContactInfo], [UniqueCode], 
                                    [RegistrationNo], [FiscalCode], [Bank], [BankAccount], [BankID], [MaxCredit], [PaymentModeID], [PaymentTerm], [PaymentDay], [Comment], [StatusMask], [PropertiesMask] 
                             FROM [_Customers]";
            return (query);
        }

        //------------------------------------------------------------------
        private static string GetInsertQuery()
        {
            // Lists every column except LUID, bound by name to the parameters built in Save.
            const string query =
                @"INSERT INTO [_Customers]([_Dirty], [ID], [Name], [OwnerID], [DepotID], [AddressInfo], [DeliveryAddress], [ContactInfo], [UniqueCode], [RegistrationNo], [FiscalCode], [Bank], 
                                                      [BankAccount], [BankID], [MaxCredit], [PaymentModeID], [PaymentTerm], [PaymentDay], [Comment], [StatusMask], [PropertiesMask]) 
                             VALUES (@Dirty, @ID, @Name, @OwnerID, @DepotID, @AddressInfo, @DeliveryAddress, @ContactInfo, @UniqueCode, @RegistrationNo, @FiscalCode, @Bank, @BankAccount, @BankID, 
                                     @MaxCredit, @PaymentModeID, @PaymentTerm, @PaymentDay, @Comment, @StatusMask, @PropertiesMask)";
            return (query);
        }

        //------------------------------------------------------------------
        private static string GetUpdateQuery()
        {
            // Rewrites every stored column of the row with the matching ID; ID itself is only used
            // in the WHERE clause.
            const string query =
                @"UPDATE [_Customers] SET [_Dirty] = @Dirty, [Name] = @Name, [OwnerID] = @OwnerID, [DepotID] = @DepotID, [AddressInfo] = @AddressInfo, [DeliveryAddress] = @DeliveryAddress,
                                                     [ContactInfo] = @ContactInfo, [UniqueCode] = @UniqueCode, [RegistrationNo] = @RegistrationNo, [FiscalCode] = @FiscalCode, 
                                                     [Bank] = @Bank, [BankAccount] = @BankAccount, [BankID] = @BankID, [MaxCredit] = @MaxCredit, [PaymentModeID] = @PaymentModeID, 
                                                     [PaymentTerm] = @PaymentTerm, [PaymentDay] = @PaymentDay, [Comment] = @Comment, [StatusMask] = @StatusMask, [PropertiesMask] = @PropertiesMask 
                             WHERE [ID] = @ID";
            return (query);
        }

        //------------------------------------------------------------------
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Writes fields directly, not properties. Parts are written only when loaded. The
            // link, the week links, the custom attributes, the owner and the fiscal snapshot are
            // not written.
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_originalName", _originalName);
            writer.WritePropertyValue("_ownerID", _ownerID);
            writer.WritePropertyValue("_depotID", _depotID);

            writer.WritePropertyValue("_addressInfo", _addressInfo);
            writer.WritePropertyObject("_address", _address);

            writer.WritePropertyValue("_deliveryAddress", _deliveryAddress);
            if (_deliveryAddresses != null)
            {
                writer.WritePropertyList("_deliveryAddresses", _deliveryAddresses.ToList());
            }

            writer.WritePropertyValue("_contactInfo", _contactInfo);
            if (_contacts != null)
            {
                writer.WritePropertyList("_contacts", _contacts.ToList());
            }

            writer.WritePropertyValue("_uniqueCode", _uniqueCode);
            writer.WritePropertyValue("_registrationNo", _registrationNo);
            writer.WritePropertyValue("_fiscalCode", _fiscalCode);

            writer.WritePropertyValue("_bank", _bank);
            writer.WritePropertyValue("_bankAccount", _bankAccount);
            writer.WritePropertyValue("_bankID", _bankID);

            writer.WritePropertyValue("_maxCredit", _maxCredit);
            writer.WritePropertyValue("_paymentModeID", _paymentModeID);
            writer.WritePropertyValue("_paymentTerm", _paymentTerm);
            writer.WritePropertyValue("_paymentDay", _paymentDay);
            writer.WritePropertyValue("_comment", _comment);

            writer.WritePropertyValue("_propertiesMask", _propertiesMask);
        }

        //------------------------------------------------------------------
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Assigns fields directly, so no validation, notification or owner sync runs while
            // reading. Unknown names go to the base class.
            switch (currentProperty)
            {
                case "_originalName":
                    reader.ReadPropertyValue(ref _originalName);
                    break;
                case "_ownerID":
                    reader.ReadPropertyValue(ref _ownerID);
                    break;
                case "_depotID":
                    reader.ReadPropertyValue(ref _depotID);
                    break;
                case "_addressInfo":
                    reader.ReadPropertyValue(ref _addressInfo);
                    break;
                case "_address":
                    _address = reader.ReadPropertyObject<Address>();
                    break;
                case "_deliveryAddress":
                    reader.ReadPropertyValue(ref _deliveryAddress);
                    break;
                case "_deliveryAddresses":
                    var deliveryAddresses = reader.ReadList<DeliveryAddress>();
                    if (deliveryAddresses != null)
                    {
                        // The read items are wrapped in a collection parented to this customer, as
                        // the lazy getter would do.
                        _deliveryAddresses = new DeliveryAddressCollection(this, new BindingList<DeliveryAddress> (deliveryAddresses));
                    }
                    break;
                case "_contactInfo":
                    reader.ReadPropertyValue(ref _contactInfo);
                    break;
                case "_contacts":
                    var contacts = reader.ReadList<Contact>();
                    if (contacts != null)
                    {
                        _contacts = new ContactCollection(this, new BindingList<Contact>(contacts));
                    }
                    break;
                case "_uniqueCode":
                    reader.ReadPropertyValue(ref _uniqueCode);
                    break;
                case "_registrationNo":
                    reader.ReadPropertyValue(ref _registrationNo);
                    break;
                case "_fiscalCode":
                    reader.ReadPropertyValue(ref _fiscalCode);
                    break;
                case "_bank":
                    reader.ReadPropertyValue(ref _bank);
                    break;
                case "_bankAccount":
                    reader.ReadPropertyValue(ref _bankAccount);
                    break;
                case "_bankID":
                    reader.ReadPropertyValue(ref _bankID);
                    break;
                case "_maxCredit":
                    reader.ReadPropertyValue(ref _maxCredit);
                    break;
                case "_paymentModeID":
                    reader.ReadPropertyValue(ref _paymentModeID);
                    break;
                case "_paymentTerm":
                    reader.ReadPropertyValue(ref _paymentTerm);
                    break;
                case "_paymentDay":
                    reader.ReadPropertyValue(ref _paymentDay);
                    break;
                case "_comment":
                    reader.ReadPropertyValue(ref _comment);
                    break;
                case "_propertiesMask":
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion
        //------------------------------------------------------------------
        public struct FiscalInformation
        {
            /// <summary>
            /// A value type, so every read of OriginalOwnerFiscalInfo hands out a copy; its default
            /// holds three null strings.
            /// </summary>
            public string FiscalCode { get; set; }
            public string RegistrationNo { get; set; }
            public string UniqueCode { get; set; }
        }
    }
}
