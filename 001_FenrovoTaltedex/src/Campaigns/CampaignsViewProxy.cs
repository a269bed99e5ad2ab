/*
 * Carries the campaigns view state until CampaignsActivity is shown. Of its own properties, only
 * CustomerID goes into the proxy's JSON; SelectedFilterID is not written, and all other properties
 * are left to the base.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Presenters.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignsViewProxy : CompactFramework.UI.TabListViewProxy, ICampaignsView
    {
        public CampaignsViewProxy()
            : base(typeof(CampaignsActivity))
        { }

        public int? CustomerID { get; set; }
        public int? SelectedFilterID { get; set; }

        /// <summary>
        /// Filter items given to the proxy are not kept.
        /// </summary>
        public void SetFilterComboBox(string caption, IList<CustomAttributeListItem> dataSource)
        {
        }

        /// <summary>
        /// The customer travels with the proxy, so the activity started from its intent (or
        /// created again after its process ended) puts it in its fragment arguments.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // With no customer, nothing is written, so a later read leaves CustomerID null.
            if (CustomerID.HasValue)
            {
                writer.WritePropertyValue(nameof(CustomerID), CustomerID.Value);
            }
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            if (currentProperty == nameof(CustomerID))
            {
                // A value that cannot be read as an int leaves CustomerID unchanged; any other
                // property name goes to the base.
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
    }
}
