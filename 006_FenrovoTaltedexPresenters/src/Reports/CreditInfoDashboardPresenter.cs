/*
 * Works out how much credit is still available and shows it, formatted, on a navigation dashboard
 * item. PrepareData stores the figure in a field and BindData, which must run after it, writes
 * that field to the view. The figure is the current employee's available credit, narrowed by the
 * customer's available credit when a customer ID was given and that customer has credit info.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  public class CreditInfoDashboardPresenter : DashboardViewPresenter
  {
    private readonly int? _customerId;

    public CreditInfoDashboardPresenter(int? customerID)
    {
      _customerId = customerID;
    }
    
    public override void PrepareData()
    {
      base.PrepareData();

      EmployeeCreditInfo employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
      decimal availableCreditEmployee = GetService<ICreditControllerService>().GetAvailableCredit(employeeCreditInfo, null);

      CustomerCreditInfo customerCreditInfo = null;
      // customerCreditInfo stays null when no customer ID was given or the lookup finds nothing,
      // and the employee figure is then used on its own.
      if (_customerId.HasValue)
      {
        customerCreditInfo = CustomerCreditInfo.GetByCustomerID(_customerId.Value);
      }

      if (customerCreditInfo != null)
      {
        decimal availableCreditCustomer =
          GetService<ICreditControllerService>().GetAvailableCredit(customerCreditInfo, _customerId.Value);
        // A value of -1 is kept out of the minimum and the other side is taken instead: employee
        // 500 and customer 300 gives 300, employee -1 and customer 300 gives 300, and both -1
        // gives -1.
        if (availableCreditEmployee != -1 && availableCreditCustomer != -1)
        {
          _availableCredit = Math.Min(availableCreditEmployee, availableCreditCustomer);
        }
        else
        {
          _availableCredit = availableCreditEmployee == -1 ? availableCreditCustomer : availableCreditEmployee;
        }
      }
      else
      {
        _availableCredit = availableCreditEmployee;
      }
    }
    
    public override void BindData()
    {
      base.BindData();

      ((INavigationItemDashboardView)View).SetInfo(Resources.CreditInfo_Available, Utilities.FormatCreditValue(_availableCredit));
    }

    private decimal _availableCredit;
  }
}
