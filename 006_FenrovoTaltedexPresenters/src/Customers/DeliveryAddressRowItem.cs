/*
 * Wraps one DeliveryAddress as a list row. DeliveryInfo, IsSynchronized and IsDefault are passed
 * through to the business object, and a Selected flag that exists only on the row raises change
 * notifications. Setting IsDefault also sets Selected to the same value.
 */
using System;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class DeliveryAddressRowItem : RowItem<DeliveryAddressRowItem, DeliveryAddress>, ISelectableObject
    {
        private bool _selected;

        public DeliveryAddressRowItem()
        {
        }

        public DeliveryAddressRowItem(DeliveryAddress deliveryAddress) : base(deliveryAddress)
        {
        }

        /// <summary>
        /// Property names used in change notifications; each matches the name of its property.
        /// </summary>
        public const String SelectedProperty = "Selected";
        public const String DeliveryInfoProperty = "DeliveryInfo";
        public const String IsSynchronizedProperty = "IsSynchronized";
        public const String IsDefaultProperty = "IsDefault";

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Runs only on a real change and only when OnPropertyChanging allows it; the value
                // is passed by ref, so the handler can replace it before it is stored.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public String DeliveryInfo => BusinessObject.DeliveryInfo;

        public Boolean IsSynchronized => BusinessObject.IsSynchronized;

        public Boolean IsDefault
        {
            get
            {
                return BusinessObject.IsDefault;
            }
            set
            {
                BusinessObject.IsDefault = value;
                // Selection follows the default flag, so making an address the default also
                // selects its row.
                Selected = value;
            }
        }
    }
}
