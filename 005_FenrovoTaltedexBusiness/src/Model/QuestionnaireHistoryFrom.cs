/*
 * Employee equals Customer | EmployeeType (1 | 2 = 3), so HasFlag(Customer) is true for Employee.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum QuestionnaireHistoryFrom {
        Customer = 1,
        EmployeeType = 2,
        Employee = 3
    }
}
