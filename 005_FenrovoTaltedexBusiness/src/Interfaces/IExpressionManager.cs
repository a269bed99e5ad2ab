/*
 * Contract for expressions: searchable elements of an expression, elements of a campaign detail,
 * per-customer preparation and a map of product expression names keyed by ID.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Expressions;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IExpressionManager {
        BusinessObjectConnector<ExpressionElement> GetElements(ExpressionInfo expression, string searchText);
        List<ExpressionElement> GetCampaignElements(int campaignDetailID);
        void PrepareCustomerExpressions(int customerID);
        IDictionary<int, string> GetProductExpressionsList();
    }

}
