/*
 * Keeps the parameters an operation view is opened with (header ID, operation code, allowed
 * operation types and restrictions) and writes them to JSON and reads them back. It adds these
 * properties to the base proxy's own JSON. Read and write share the key constants, so the property
 * names in stored JSON come from those constants. It implements IOperationView only as a carrier:
 * its filter, totals and discount members throw NotSupportedException.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Newtonsoft.Json.Bson;

namespace Fenrovo.Taltedex.Operations
{
    internal class OperationViewProxy : BaseOperationViewProxy, IOperationView
    {
        /// <summary>
        /// JSON property names used by both OnWriteJson and OnReadJson; changing one changes the
        /// name written and the name matched on read.
        /// </summary>
        internal const string HeaderIDKey = "HeaderID";
        internal const string OperationCodeKey = "OperationCode";
        internal const string AllowedOperationTypesKey = "AllowedOperationTypes";
        internal const string RestrictionsKey = "Restrictions";

        public OperationViewProxy(Type viewType)
            : base(viewType)
        {
        }

        public int? HeaderID
        {
            get;
            set;
        }

        public string OperationCode
        {
            get;
            set;
        }

        public OperationTypes AllowedOperationTypes
        {
            get;
            set;
        }

        public OperationValidationResult Restrictions
        {
            get;
            set;
        }

        #region IOperationView Members

        UProductFilters IOperationView.ProductFilters
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only and assigned nowhere here, so it reads false, the default for bool.
        /// </summary>
        bool IOperationView.IsBarcodeModeEnabled
        {
            get;
        }

        /// <summary>
        /// The proxy only carries parameters, so view operations throw if called through the
        /// interface.
        /// </summary>
        void IOperationView.ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes)
        {
            throw new NotSupportedException();
        }

        void IOperationView.UpdateTotals(OperationTotals totals)
        {
            throw new NotSupportedException();
        }

        void IOperationView.SetGlobalDiscounts(IBindingListView dataSource)
        {
            throw new NotSupportedException();
        }


        #endregion

        #region JSON Serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base properties are written first, then this class's four properties follow in
            // the same JSON object.
            base.OnWriteJson(writer);

            writer.WritePropertyValue<int?>(HeaderIDKey, HeaderID);
            writer.WritePropertyValue<string>(OperationCodeKey, OperationCode);
            writer.WritePropertyValue<OperationTypes>(AllowedOperationTypesKey, AllowedOperationTypes);

            // Restrictions is a nested object, so it uses WritePropertyObject rather than
            // WritePropertyValue.
            writer.WritePropertyObject<OperationValidationResult>(RestrictionsKey, Restrictions);
        }

        /// <summary>
        /// Called once per property name; each handled key returns early, and any other name goes
        /// to the base reader.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case HeaderIDKey:
                    int? headerID;

                    // If the value can't be read, HeaderID keeps its previous value rather than
                    // being reset.
                    if (reader.TryReadPropertyValue<int?>(out headerID))
                    {
                        HeaderID = headerID;
                    }

                    return;

                case OperationCodeKey:
                    string operationCode;

                    if (reader.TryReadPropertyValue<string>(out operationCode))
                    {
                        OperationCode = operationCode;
                    }

                    return;

                case AllowedOperationTypesKey:
                    OperationTypes allowedOperationTypes;

                    if (reader.TryReadPropertyValue<OperationTypes>(out allowedOperationTypes))
                    {
                        AllowedOperationTypes = allowedOperationTypes;
                    }

                    return;

                case RestrictionsKey:
                    // Unlike the other keys, Restrictions is assigned without a success check, so
                    // whatever ReadPropertyObject returns replaces the current value.
                    Restrictions = reader.ReadPropertyObject<OperationValidationResult>();
                    return;
            }

            // Reached only for names not matched above, so the base class can restore its own
            // properties.
            base.OnReadJson(reader, currentProperty);
        }

        #endregion
    }
}
