/*
 * Holds the outcome of validating an operation (a validity flag, message, credit value, payment
 * types, exception mask and derogation) and converts it to and from JSON by hand. WriteJson emits
 * a flat object with one property per field and nests Derogation as its own object. ReadJson walks
 * the tokens of such an object and assigns each field it recognises.
 */
namespace Fenrovo.Taltedex.Business.Services
{
	using Newtonsoft.Json;
	using Fenrovo.CompactFramework.Serialization;

    using Model;
    using Model.Orders;

    /// <summary>
    /// Operation validation result object
    /// </summary>
    public class OperationValidationResult : IJsonSerializable
    {
        public OperationValidationResult()
        {
            // Starts valid, so a result that is never marked, or is read from JSON without an
            // IsValid property, reports success.
            IsValid = true;
        }

        /// <summary>
        /// True if operation is valid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Validation message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Credit value
        /// </summary>
        public decimal CreditValue { get; set; }

        /// <summary>
        /// Payment types
        /// </summary>
        public PaymentTypes PaymentTypes { get; set; }

        /// <summary>
        /// Exceptions mask
        /// </summary>
        public OperationExceptionsMask ExceptionsMask { get; set; }

        /// <summary>
        /// Derogation
        /// </summary>
        public Derogation Derogation { get; set; }

        /// <summary>
        /// Current derogation ID
        /// </summary>
        public int? CurrentDerogationID { get; set; }

        /// <summary>
        /// Serialization writer
        /// </summary>
        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            {
                // Each call passes a comparison value of the property's type as its third
                // argument. For IsValid it is !IsValid, which can never equal IsValid, while the
                // others use null, zero or None.
                writer.WritePropertyValue("IsValid", IsValid, !IsValid);
                writer.WritePropertyValue("Message", Message, (string)null);
                writer.WritePropertyValue("CreditValue", CreditValue, decimal.Zero);
                writer.WritePropertyValue("PaymentTypes", PaymentTypes, PaymentTypes.None);
                writer.WritePropertyValue("ExceptionsMask", ExceptionsMask, OperationExceptionsMask.None);
                // Derogation and CurrentDerogationID use WritePropertyObject instead of the value
                // overload and take no comparison value.
                writer.WritePropertyObject("Derogation", Derogation);
                writer.WritePropertyObject("CurrentDerogationID", CurrentDerogationID);
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serialization reader
        /// </summary>
        public void ReadJson(JsonTextReader reader)
        {
            bool endScanning = false;
            string propertyName = null;
            // Reads token by token until the object's EndObject. propertyName remembers the last
            // name seen, so the value token after it is routed to the matching field. Tokens
            // before the first name, such as the opening StartObject, are ignored because
            // propertyName is still null.
            while (!endScanning && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                    propertyName = reader.Value.ToString();
                else if (reader.TokenType == JsonToken.EndObject)
                    endScanning = true;
                else if (propertyName != null)
                {
                    // Names not listed here fall through with no effect. Fields absent from the
                    // JSON keep whatever value they already had, including the true set by the
                    // constructor.
                    switch (propertyName)
                    {
                        case "IsValid":
                            {
                                bool value;
                                // The field is assigned only when the read succeeds; otherwise its
                                // earlier value stays.
                                if (reader.TryReadPropertyValue(out value))
                                    IsValid = value;
                                break;
                            }

                        case "Message":
                            {
                                string value;
                                if (reader.TryReadPropertyValue(out value))
                                    Message = value;
                                break;
                            }

                        case "CreditValue":
                            {
                                decimal value;
                                if (reader.TryReadPropertyValue(out value))
                                    CreditValue = value;
                                break;
                            }

                        case "PaymentTypes":
                            {
                                PaymentTypes value;
                                if (reader.TryReadPropertyValue(out value))
                                    PaymentTypes = value;
                                break;
                            }

                        case "ExceptionsMask":
                            {
                                OperationExceptionsMask value;
                                if (reader.TryReadPropertyValue(out value))
                                    ExceptionsMask = value;
                                break;
                            }

                        case "Derogation":
                            {
                                // Unlike the other cases, the result is assigned unconditionally.
                                // This read must consume the whole nested object, including its
                                // EndObject. If that token were left for the loop, scanning would
                                // stop there and later properties would be lost.
                                Derogation = reader.ReadPropertyObject<Derogation>();
                                break;
                            }

                        case "CurrentDerogationID":
                            {
                                int? value;
                                if (reader.TryReadPropertyValue(out value))
                                    CurrentDerogationID = value;
                                break;
                            }
                    }
                }
            }
        }
    }
}
