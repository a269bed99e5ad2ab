/*
 * Presents one owner as a row in a selectable list, exposing its name and address text and a
 * Selected flag. The visit, planning, offer and order properties return fixed false or null
 * values, so an owner row never shows those markers.
 */
using System.Runtime.CompilerServices;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;
namespace Fenrovo.Taltedex.Presenters.Customers {
  public class OwnerInfoRowItem : RowItem<OwnerInfoRowItem, OwnerInfo>, ICustomerRowItem, ISelectableObject {
    #region Fields

    private bool _selected;

    #endregion
    #region Selected

    public const string SelectedProperty = "Selected";

    /// <summary>
    /// Selected changes only when the new value differs and OnPropertyChanging accepts it. That
    /// method receives the value by ref, and the change notification fires only after the field is
    /// stored.
    /// </summary>
    public bool Selected {
      get { return _selected; }
      set {
        if (_selected != value) {
          if (OnPropertyChanging(SelectedProperty, ref value)) {
            _selected = value;
            OnPropertyChanged(SelectedProperty);
          }
        }
      }
    } // Selected

    #endregion
    #region Constructors

    public OwnerInfoRowItem() { }

    public OwnerInfoRowItem(OwnerInfo ownerInfo) : base(ownerInfo) { }

    #endregion
    #region Properties

    /// <summary>
    /// These constants name the bindable properties for code that refers to them by string.
    /// </summary>
    public const string NameProperty = "Name";
    public const string AddressInfoProperty = "AddressInfo";

    public string Name {
      get { return BusinessObject.Name; }
    } // Name

    public string AddressInfo {
      get { return BusinessObject.AddressInfo; }
    } // AddressInfo

    public bool IsVisited {
      get { return false; }
    } // IsVisited

    public bool IsExplicitlyPlanned {
      get { return false; }
    } // IsExplicitlyPlanned

    public bool IsContravisited {
      get { return false; }
    } // IsContravisited

    public bool IsEmployeeVisited {
      get { return false; }
    } // IsEmployeeVisited

    public string LastVisitBy {
      get { return null; }
    } // LastVisitBy

    public string LastVisitDate {
      get { return null; }
    } // LastVisitDate

    public bool HasOffers {
      get { return false; }
    } // HasOffers

    public bool HasOrdersTaken {
      get { return false; }
    } // HasOrdersTaken

    public bool HasSalesTaken {
      get { return false; }
    } // HasSalesTaken

    /// <summary>
    /// ImagePath can be set only inside this assembly and is not derived from the owner info.
    /// </summary>
    public string ImagePath { get; internal set; }

    #endregion
  } // OwnerInfoRowItem
} // Fenrovo.Taltedex.Presenters.Customers
