/*
 * KPI list view contract with a nullable customer ID, a read-only filter customer ID and a
 * customer combo data source.
 */
using Fenrovo.CompactFramework.Presentation;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    public interface IKPIsView:IListView
    {
        int? CustomerID { get; set; }

        void SetComboBoxBinding(IList<CustomerInfo> datasource);

        int FilterCustomerID { get; }
    }
}
