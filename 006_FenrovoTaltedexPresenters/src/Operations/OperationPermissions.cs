/*
 * Holds eleven boolean flags for an operation and turns them into a JSON object and back through
 * the Newtonsoft.Json reader and writer, using helper calls from the Fenrovo serialization
 * namespace. WriteJson always writes every flag. ReadJson walks the reader's tokens and updates
 * only the flags whose names it meets, so a flag missing from the input keeps whatever value the
 * instance already had. The names written in WriteJson and the case labels in ReadJson must stay
 * identical, or a value written out will not be read back.
 */
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    public class OperationPermissions : IJsonSerializable
    {
        /// <summary>
        /// The constructor sets nothing, so on a new instance every flag is false until it is
        /// assigned or read from JSON.
        /// </summary>
        public OperationPermissions()
        {

        }

        public bool CanGatherCustomerStock { get; set; }
        public bool ShouldApplyDiscounts { get; set; }
        public bool ShouldDisplayPromotions { get; set; }
        public bool ShouldDisplayMainQuantities { get; set; }
        public bool ShouldDisplayRetailQuantities { get; set; }
        public bool ShouldDisplayDamagedQuantities { get; set; }
        public bool CanEditMainQuantities { get; set; }
        public bool CanEditRetailQuantities { get; set; }
        public bool IsOperationBasedOnStock { get; set; }
        public bool AllowDiscountsDerogation { get; set; }
        public bool AllowPaymentTermDerogation { get; set; }

        /// <summary>
        /// Writes one object with the flags in a fixed order, each under a key spelled the same as
        /// its property. It passes the same third argument, false, on every call.
        /// </summary>
        public void WriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyValue("CanGatherCustomerStock", CanGatherCustomerStock, false);
            writer.WritePropertyValue("ShouldApplyDiscounts", ShouldApplyDiscounts, false);
            writer.WritePropertyValue("ShouldDisplayPromotions", ShouldDisplayPromotions, false);
            writer.WritePropertyValue("ShouldDisplayMainQuantities", ShouldDisplayMainQuantities, false);
            writer.WritePropertyValue("ShouldDisplayRetailQuantities", ShouldDisplayRetailQuantities, false);
            writer.WritePropertyValue("ShouldDisplayDamagedQuantities", ShouldDisplayDamagedQuantities, false);
            writer.WritePropertyValue("CanEditMainQuantities", CanEditMainQuantities, false);
            writer.WritePropertyValue("CanEditRetailQuantities", CanEditRetailQuantities, false);
            writer.WritePropertyValue("IsOperationBasedOnStock", IsOperationBasedOnStock, false);
            writer.WritePropertyValue("AllowDiscountsDerogation", AllowDiscountsDerogation, false);
            writer.WritePropertyValue("AllowPaymentTermDerogation", AllowPaymentTermDerogation, false);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Consumes tokens until the first EndObject token or the end of input. For
        /// {"ShouldApplyDiscounts":true,"Foo":1}, the first PropertyName sets propertyName, the
        /// Boolean token then reaches the matching case and sets ShouldApplyDiscounts to true,
        /// "Foo" matches no case and its 1 is skipped, and EndObject stops the loop.
        /// </summary>
        public void ReadJson(Newtonsoft.Json.JsonTextReader reader)
        {
            bool end = false;
            string propertyName = null;

            // The !end test comes before Read, so once EndObject is seen no further token is taken
            // from the reader.
            while (!end && reader.Read())
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
                {
                    // The name stays set after its value has been handled and is replaced only by
                    // the next PropertyName token. A leading StartObject token arrives while the
                    // name is still null, so the last branch skips it.
                    propertyName = reader.Value.ToString();
                }
                else if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject)
                {
                    // Any EndObject token ends reading, whichever object it closes.
                    end = true;
                }
                else if (propertyName != null)
                {
                    // There is no default case, so values under unknown names are passed over
                    // without an error.
                    switch (propertyName)
                    {
                        case "CanGatherCustomerStock":
                            // The flag is assigned only when TryReadPropertyValue returns true.
                            // Otherwise it keeps its earlier value, which on a new instance is
                            // false.
                            if (reader.TryReadPropertyValue(out bool val))
                            {
                                CanGatherCustomerStock = val;
                            }
                            break;
                        case "ShouldApplyDiscounts":
                            if (reader.TryReadPropertyValue(out bool val1))
                            {
                                ShouldApplyDiscounts = val1;
                            }
                            break;
                        case "ShouldDisplayPromotions":
                            if (reader.TryReadPropertyValue(out bool val2))
                            {
                                ShouldDisplayPromotions = val2;
                            }
                            break;
                        case "ShouldDisplayMainQuantities":
                            if (reader.TryReadPropertyValue(out bool val3))
                            {
                                ShouldDisplayMainQuantities = val3;
                            }
                            break;
                        case "ShouldDisplayRetailQuantities":
                            if (reader.TryReadPropertyValue(out bool val4))
                            {
                                ShouldDisplayRetailQuantities = val4;
                            }
                            break;
                        case "ShouldDisplayDamagedQuantities":
                            if (reader.TryReadPropertyValue(out bool val5))
                            {
                                ShouldDisplayDamagedQuantities = val5;
                            }
                            break;
                        case "CanEditMainQuantities":
                            if (reader.TryReadPropertyValue(out bool val6))
                            {
                                CanEditMainQuantities = val6;
                            }
                            break;
                        case "CanEditRetailQuantities":
                            if (reader.TryReadPropertyValue(out bool val7))
                            {
                                CanEditRetailQuantities = val7;
                            }
                            break;
                        case "IsOperationBasedOnStock":
                            if (reader.TryReadPropertyValue(out bool val8))
                            {
                                IsOperationBasedOnStock = val8;
                            }
                            break;
                        case "AllowDiscountsDerogation":
                            if (reader.TryReadPropertyValue(out bool val9))
                            {
                                AllowDiscountsDerogation = val9;
                            }
                            break;
                        case "AllowPaymentTermDerogation":
                            if (reader.TryReadPropertyValue(out bool val10))
                            {
                                AllowPaymentTermDerogation = val10;
                            }
                            break;
                    }
                }
            }
        }
    }
}
