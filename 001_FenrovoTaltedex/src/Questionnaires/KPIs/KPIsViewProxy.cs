using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class KPIsViewProxy : TabListViewProxy, IKPIsView
    {
        public KPIsViewProxy() : base(typeof(KPIsActivity))
        {
        }

        public int? CustomerID { get; set; }

        /// <summary>
        /// Getter only, so it always returns 0 on the proxy.
        /// </summary>
        public int FilterCustomerID { get; }

        public void SetComboBoxBinding(System.Collections.Generic.IList<CustomerInfo> datasource)
        {

        }
    }
}
