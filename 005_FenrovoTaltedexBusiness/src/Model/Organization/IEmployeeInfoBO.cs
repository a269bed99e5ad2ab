/*
 * Identified, named business object for an employee that also carries the employee's type.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Organization {
    public interface IEmployeeInfoBO
        : IBusinessObject,
          IIdentityObject,
          INamedObject {
        EmployeeType Type { get; }
    }
}
