/*
 * Wraps a Bluetooth device's name, address and paired flag in a business object, so it can be
 * shown in lists, watched for changes and cloned. Each setter raises a property-changed
 * notification with the matching name constant, and cloning goes through a copy constructor.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.Connectivity
{
    /// <summary>
    /// A Bluetooth device as a record a list can show.
    /// </summary>
    [Serializable]
    public class BluetoothDeviceInfo : BusinessObject<BluetoothDeviceInfo>, IBluetoothDevice
    {
        /// <summary>
        /// These names are passed to OnPropertyChanged, so listeners can compare against them.
        /// </summary>
        public const string NameProperty = "Name";
        public const string AddressProperty = "Address";
        public const string IsPairedProperty = "IsPaired";

        private string _name;
        private string _address;
        private bool _isPaired;

        public BluetoothDeviceInfo()
        {
        }

        /// <summary>
        /// Sets the fields directly, so building an object raises no change notifications.
        /// </summary>
        public BluetoothDeviceInfo(string name, string address, bool isPaired)
        {
            _name = name;
            _address = address;
            _isPaired = isPaired;
        }

        /// <summary>
        /// Used by CreateClone. base(instance) lets the base class copy its own state before the
        /// fields here are copied.
        /// </summary>
        protected BluetoothDeviceInfo(BluetoothDeviceInfo instance)
            : base(instance)
        {
            _name = instance._name;
            _address = instance._address;
            _isPaired = instance._isPaired;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Assigning the same value raises nothing. The string comparison is ordinal.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(NameProperty);
                }
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    OnPropertyChanged(AddressProperty);
                }
            }
        }

        public bool IsPaired
        {
            get { return _isPaired; }
            set
            {
                if (_isPaired != value)
                {
                    _isPaired = value;
                    OnPropertyChanged(IsPairedProperty);
                }
            }
        }

        public override string GetFriendlyName()
        {
            // A device with a null or empty name is shown by its address.
            return string.IsNullOrEmpty(_name) ? _address : _name;
        }

        protected override BluetoothDeviceInfo CreateClone()
        {
            return new BluetoothDeviceInfo(this);
        }
    }
}
