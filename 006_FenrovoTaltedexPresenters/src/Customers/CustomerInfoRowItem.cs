/*
 * Wraps a CustomerInfo record as a list row that exposes its name, address and last-visit details,
 * and adds a selection flag that raises change notifications. The planned and visited flags are
 * always false here, so these rows never show planning or visit markers. ImagePath and the offer
 * and order flags are set only from inside the assembly.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class CustomerInfoRowItem : RowItem<CustomerInfoRowItem, CustomerInfo>, ICustomerRowItem, ISelectableObject
  {
    #region Fields

    private bool _selected;

    #endregion

    #region ctor

    public CustomerInfoRowItem()
    {
    }

    public CustomerInfoRowItem(CustomerInfo customerInfo)
      : base(customerInfo)
    {
    }

    #endregion

    #region Properties

    public const string NameProperty = "Name";
    public string Name => BusinessObject.Name;

    public const string AddressInfoProperty = "AddressInfo";
    public string AddressInfo => BusinessObject.AddressInfo;

    public const string SelectedProperty = "Selected";
    public bool Selected
    {
      get
      {
        return _selected;
      }
      set
      {
        // The new value goes by reference to OnPropertyChanging; when it returns false the field
        // and notifications stay unchanged. Setting the current value again raises nothing.
        if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
        {
          _selected = value;
          OnPropertyChanged(SelectedProperty);
        }
      }
    }

    public bool IsExplicitlyPlanned => false;

    public bool IsVisited { get { return false; } }

    public bool IsContravisited { get { return false; } }

    public bool IsEmployeeVisited { get { return false; } }

    public string LastVisitBy => BusinessObject.LastVisitBy;

    /// <summary>
    /// Returns null when the record has no last-visit date; otherwise the date is formatted as a
    /// short date and time.
    /// </summary>
    public string LastVisitDate => BusinessObject.LastVisitDate == null ? null :
      Utilities.FormatShortDateAndTime(BusinessObject.LastVisitDate.Value, true);

    public string ImagePath { get; internal set; }

    public bool HasOffers { get; internal set; }

    public bool HasOrdersTaken { get; internal set; }

    public bool HasSalesTaken { get; internal set; }

    #endregion
  }
}
