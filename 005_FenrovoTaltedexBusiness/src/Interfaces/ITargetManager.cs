/*
 * Declares target queries: the targets of a customer, daily achieved values, product counts per
 * target and the achieved products for a target and customer.
 */
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Targets;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface ITargetManager
    {
        List<TargetInfo> GetCustomerTargets(int customerID);
        decimal GetDailyAchieved1(int targetID);
        decimal GetDailyAchieved3(TargetInfo target);
        IDictionary<int, int> GetCountProducts3(int targetID);
        IList<int> GetAchievedProducts3(int targetID, int customerID);
    }
}
