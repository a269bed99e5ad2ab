/*
 * Holds user-changeable application settings for sync, visit exit confirmation, customer search,
 * product display, the mobile printer and Bluetooth device, and RFID scanner use. Every setter
 * compares the new value with the stored one and calls OnPropertyChanged with the matching name
 * constant only when they differ, so listeners see one notification per real change. Nothing here
 * loads or saves the values, and the internal constructor leaves creation to code in the same
 * assembly.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Configuration
{
    /// <summary>
    /// Derives from BusinessObject, whose OnPropertyChanged the setters call with a property name
    /// string.
    /// </summary>
    public class SettingsData : BusinessObject<SettingsData>
    {
        private bool _useSyncOnline;
        private bool _useExitVisitConfirmation;
        private bool _searchCustomersByAddress;
        private bool _useRecommendedProducts;
        private bool _hideProductsWithoutStock;
        private int _mobilePrinterID;
        private String _bluetoothName;
        private String _bluetoothAddress;
        private bool _useRFIDBarcodeScanner;

        /// <summary>
        /// These strings are passed to OnPropertyChanged and equal the property names, so renaming
        /// a property without renaming its constant would report a name that no longer exists.
        /// </summary>
        public const string UseSyncOnlineProperty = "UseSyncOnline";
        public const string UseExitVisitConfirmationProperty = "UseExitVisitConfirmation";
        public const string SearchCustomersByAddressProperty = "SearchCustomersByAddress";
        public const string UseRecommendedProductsProperty = "UseRecommendedProducts";
        public const string HideProductsWithoutStockProperty = "HideProductsWithoutStock";
        public const string MobilePrinterIDProperty = "MobilePrinterID";
        public const string BluetoothNameProperty = "BluetoothName";
        public const string BluetoothAddressProperty = "BluetoothAddress";
        public const string UseRFIDBarcodeScannerProperty = "UseRFIDBarcodeScanner";


        #region ctro

        /// <summary>
        /// Internal, so instances come from elsewhere in this assembly; every field starts at its
        /// default of false, zero or null.
        /// </summary>
        internal SettingsData() { }

        #endregion

        #region properties

        public bool UseSyncOnline
        {
            get { return _useSyncOnline; }
            set
            {
                // Assigning the same value does nothing and raises no event.
                if (_useSyncOnline != value)
                {
                    _useSyncOnline = value;
                    OnPropertyChanged(UseSyncOnlineProperty);
                }
            }
        }

        public bool UseExitVisitConfirmation
        {
            get { return _useExitVisitConfirmation; }
            set
            {
                if (_useExitVisitConfirmation != value)
                {
                    _useExitVisitConfirmation = value;
                    OnPropertyChanged(UseExitVisitConfirmationProperty);
                }
            }
        }

        public bool SearchCustomersByAddress
        {
            get { return _searchCustomersByAddress; }
            set
            {
                if (_searchCustomersByAddress != value)
                {
                    _searchCustomersByAddress = value;
                    OnPropertyChanged(SearchCustomersByAddressProperty);
                }
            }
        }

        /// <summary>
        /// Each boolean flag defaults to false, so a new instance starts with every option off.
        /// </summary>
        public bool UseRecommendedProducts
        {
            get { return _useRecommendedProducts; }
            set
            {
                if (_useRecommendedProducts != value)
                {
                    _useRecommendedProducts = value;
                    OnPropertyChanged(UseRecommendedProductsProperty);
                }
            }
        }

        public bool HideProductsWithoutStock
        {
            get { return _hideProductsWithoutStock; }
            set
            {
                if (_hideProductsWithoutStock != value)
                {
                    _hideProductsWithoutStock = value;
                    OnPropertyChanged(HideProductsWithoutStockProperty);
                }
            }
        }

        /// <summary>
        /// Starts at zero until a value is assigned.
        /// </summary>
        public int MobilePrinterID
        {
            get { return _mobilePrinterID; }
            set
            {
                if (_mobilePrinterID != value)
                {
                    _mobilePrinterID = value;
                    OnPropertyChanged(MobilePrinterIDProperty);
                }
            }
        }

        public String BluetoothName
        {
            get { return _bluetoothName; }
            set
            {
                // String inequality compares contents, not references, so assigning an equal
                // string built elsewhere raises no event. Null and empty count as different
                // values.
                if (_bluetoothName != value)
                {
                    _bluetoothName = value;
                    OnPropertyChanged(BluetoothNameProperty);
                }
            }
        }

        /// <summary>
        /// Stored as given, with no format check on the address text.
        /// </summary>
        public String BluetoothAddress
        {
            get { return _bluetoothAddress; }
            set
            {
                if (_bluetoothAddress != value)
                {
                    _bluetoothAddress = value;
                    OnPropertyChanged(BluetoothAddressProperty);
                }
            }
        }

        /// <summary>
        /// Follows the same compare-then-notify rule as the other flags.
        /// </summary>
        public bool UseRFIDBarcodeScanner
        {
            get { return _useRFIDBarcodeScanner; }
            set
            {
                if (_useRFIDBarcodeScanner != value)
                {
                    _useRFIDBarcodeScanner = value;
                    OnPropertyChanged(UseRFIDBarcodeScannerProperty);
                }
            }
        }

        #endregion
    }
}
