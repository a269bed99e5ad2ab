/*
 * Carries an optional customer ID for the KPIs screen and writes it to and reads it from JSON
 * along with the base proxy state. The filter members of the view interface do nothing here:
 * FilterCustomerID always reads 0, and SetComboBoxBinding has an empty body.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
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
        /// The customer travels with the proxy, so the activity started from its intent (or
        /// created again after its process ended) puts it in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // A null ID writes no property, so reading the JSON back leaves CustomerID null.
            if (CustomerID.HasValue)
            {
                writer.WritePropertyValue(nameof(CustomerID), CustomerID.Value);
            }
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            if (currentProperty == nameof(CustomerID))
            {
                // If the value does not read as an int, CustomerID keeps its prior value; every
                // other property goes to the base reader.
                if (reader.TryReadPropertyValue(out int customerID))
                {
                    CustomerID = customerID;
                }
            }
            else
            {
                base.OnReadJson(reader, currentProperty);
            }
        }

        public int FilterCustomerID { get; }

        public void SetComboBoxBinding(System.Collections.Generic.IList<CustomerInfo> datasource)
        {

        }
    }
}
