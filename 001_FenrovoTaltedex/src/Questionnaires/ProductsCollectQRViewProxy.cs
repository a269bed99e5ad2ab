/*
 * Carries the values needed to open the QR collect screen, targets ProductsCollectQRActivity, and
 * writes them to and reads them from JSON. OnWriteJson and OnReadJson share the same nameof keys,
 * and OnReadJson hands unknown properties to the base reader. The filter and barcode values exist
 * here only as plain properties.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ProductsCollectQRViewProxy : ListViewProxy, IProductsCollectQRView
    {
	    #region ctor

	    public ProductsCollectQRViewProxy() : base(typeof(ProductsCollectQRActivity))
	    {
	    }
	    #endregion

	    #region Convenience properties

	    public CustomerRowItem SelectedCustomer { get; set; }
	    public UProductFilters ProductFilters { get; set; }
	    public bool IsBarcodeModeEnabled { get; set; }
        public int[] ProductInfoResultIDs { get; set; }
        public bool IsReadOnly { get; set; }
	    public bool IsHistory { get; set; }

	    #endregion

	    #region Methods
	    public void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isFilterReadOnly, bool useProductsBarcodes)
	    {
            // Se non viene utilizzata, non faccio nulla
	    }

	    protected override void OnWriteJson(JsonTextWriter writer)
	    {
		    base.OnWriteJson(writer);

		    // A null customer writes no property, so a later read leaves SelectedCustomer unset.
		    if (SelectedCustomer != null)
		    {
			    writer.WritePropertyObject(nameof(SelectedCustomer), SelectedCustomer);
            }
            if(ProductInfoResultIDs != null)
            {
                // The ID array is stored as a nested JSON string rather than a JSON array, and
                // OnReadJson parses that string back with JsonConvert.
                writer.WritePropertyValue(nameof(ProductInfoResultIDs), JsonConvert.SerializeObject(ProductInfoResultIDs), null);
            }
		    // The filters go out as their int value and come back cast to UProductFilters.
		    writer.WritePropertyValue(nameof(ProductFilters), (int)ProductFilters, 0);
		    writer.WritePropertyValue(nameof(IsBarcodeModeEnabled), IsBarcodeModeEnabled, false);
	        writer.WritePropertyValue(nameof(IsHistory), IsHistory, false);
	        writer.WritePropertyValue(nameof(IsReadOnly), IsReadOnly, false);
        }

	    protected override void OnReadJson(JsonTextReader reader, string currentProperty)
	    {
            switch (currentProperty)
            {
                case nameof(SelectedCustomer):
                    this.SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
                    break;
                case nameof(ProductInfoResultIDs):
                    // Reset first, so a missing or empty string leaves the IDs null instead of an
                    // earlier array.
                    this.ProductInfoResultIDs = null;
                    if(reader.TryReadPropertyValue(out string json))
                    {
                        if (!string.IsNullOrEmpty(json))
                        {
                            ProductInfoResultIDs = JsonConvert.DeserializeObject<int[]>(json);
                        }
                    }
                    break;
                case nameof(ProductFilters):
                    // Each scalar is assigned only when its value reads successfully; otherwise
                    // the current value stays.
                    if(reader.TryReadPropertyValue(out int filters))
                    {
                        this.ProductFilters = (UProductFilters)filters;
                    }
                    break;
                case nameof(IsBarcodeModeEnabled):
                    if(reader.TryReadPropertyValue(out bool barcode))
                    {
                        this.IsBarcodeModeEnabled = barcode;
                    }
                    break;
                case nameof(IsHistory):
                    if (reader.TryReadPropertyValue(out bool history))
                    {
                        this.IsHistory = history;
                    }
                    break;
                case nameof(IsReadOnly):
                    if (reader.TryReadPropertyValue(out bool isReadonly))
                    {
                        this.IsReadOnly = isReadonly;
                    }
                    break;
                default:
                    // Properties this class does not know are handled by the base reader.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
	    }
	    #endregion
    }
}
