/*
 * Carries the customer ID for the visit summary screen, targets VisitSummaryActivity, and writes
 * the ID to and reads it from JSON with the base proxy state. The methods of the view interface
 * have empty bodies here.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class VisitSummaryViewProxy : TabViewProxy, IVisitSummaryView
    {
        public VisitSummaryViewProxy() : base(typeof(Questionnaires.KPIs.VisitSummaryActivity))
        {
        }

        public int CustomerID { get; set; }

        /// <summary>
        /// The customer travels with the proxy, so the activity started from its intent (or
        /// created again after its process ended) puts it in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // CustomerID is a plain int, so it is always written, including 0, unlike the nullable
            // ID in KPIsViewProxy.
            writer.WritePropertyValue(nameof(CustomerID), CustomerID);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            if (currentProperty == nameof(CustomerID))
            {
                // A value that does not read as an int leaves CustomerID at its prior value, which
                // is 0 on a new proxy; every other property goes to the base reader.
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


        public void SetKPIsInfoItems(System.Collections.Generic.List<KPIInfoRowItem> rowItems)
        {
        }

        public void SetDataListSummary(CompactFramework.BusinessObjects.BusinessObjectCollection<VisitSummaryRowItem> rowitems)
        {
        }

        public void UpdateProductsStatus(int countProducts, decimal? outOfStockPercentOK, decimal? outOfPriceRangePercentOK)
        {
        }
    }
}
