/*
 * Wraps one BluetoothDeviceInfo as a selectable list row. It exposes the device's pairing state
 * and name, and a colon-separated form of its address. The Selected and LastSelected flags raise a
 * property-change notification only when their value actually changes.
 */
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class BluetoothInfoRowItem : RowItem<BluetoothInfoRowItem, BluetoothDeviceInfo>, ISelectableObject
    {
        #region Ctor
        public BluetoothInfoRowItem()
        {
        }

        public BluetoothInfoRowItem(BluetoothDeviceInfo businessObject)
        {
            // IsPaired, Name and FormattedAddress all read through BusinessObject, so a row made
            // with the parameterless constructor needs BusinessObject assigned before they are
            // read.
            BusinessObject = businessObject;
        }
        #endregion

        #region Properties
        public bool Selected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(IsSelectedProperty);
                }
            }
        }

        public bool LastSelected
        {
            get
            {
                return _isLastSelected;
            }
            set
            {
                if (_isLastSelected != value)
                {
                    _isLastSelected = value;
                    OnPropertyChanged(IsLastSelectedProperty);
                }
            }
        }

        public bool IsPaired => BusinessObject.IsPaired;
        public string Name => BusinessObject.Name;
        #endregion

        public string FormattedAddress
        {
            get
            {
                //Set ':' after every second symbol
                var address = new StringBuilder(20);
                // A null address appends nothing, so the result is an empty string.
                address.Append(BusinessObject.Address);
                // Counts the letters or digits seen since the last separator; a colon is inserted
                // before the third one.
                int fromLastChange = 0;

                for (int i = 0; i < address.Length; i++)
                {
                    if (char.IsLetterOrDigit(address[i]))
                    {
                        if (fromLastChange == 2)
                        {
                            // The inserted colon takes index i and the current character moves to
                            // i+1, where the next pass counts it as the first of a new pair. For
                            // example, "A1B2C3" becomes "A1:B2:C3".
                            address.Insert(i, ":");
                            fromLastChange = 0;
                        }
                        else
                        {
                            fromLastChange++;
                        }
                    }
                    else if (char.IsPunctuation(address[i]))
                    {
                        // An existing separator restarts the count, so an address such as "A1:B2"
                        // comes back unchanged.
                        fromLastChange = 0;
                    }
                }

                return address.ToString();
            }
        }
        #region Fields && props
        private bool _isSelected;
        private bool _isLastSelected;
        public const string IsSelectedProperty = "IsSelected";
        public const string IsLastSelectedProperty = "IsLastSelected";

        public const string NameProperty = "Name";
        public const string AddressProperty = "Address";
        #endregion
    }
}
