/*
 * Registers custom attributes as dynamic properties on business-object types. The lazy path clears
 * a type's dynamic properties, reads every attribute defined for the type's entity and registers a
 * lazy value class that matches each attribute type. The eager path registers plain typed
 * properties from a list the caller supplies, typed by attribute or as strings when formatted is
 * set. Both bulk paths clear the type's dynamic properties first, so running one replaces what the
 * other registered. A separate overload adds one property with a given value to a single object
 * instance.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Model.Common
{
    public static class CustomAttributesHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (CustomAttributesHelper));

        /// <summary>
        /// Each call clears and re-reads the attribute definitions, so it can be run again to
        /// rebuild the properties for UProduct, ProductInfo and Customer.
        /// </summary>
        internal static void UpdateProperties()
        {
            AddCustomAttributeLazyProperties<UProduct>();
            AddCustomAttributeLazyProperties<ProductInfo>();

            AddCustomAttributeLazyProperties<Customer>();
        }

        public static void AddCustomAttributeProperty<T>(T businessObject, string propertyName, object value) where T : BusinessObject<T>
        {
            // Unknown names are ignored. The lookup uses the property name only, not the object's
            // type.
            var customAttribute = CustomAttributeInfo.GetByPropertyName(propertyName);
            if (customAttribute == null)
            {
                return;
            }

            // Text, hierarchy and list values are all exposed as strings. An attribute type not
            // listed here adds no property.
            switch (customAttribute.Type)
            {
                case CustomAttributeType.Text:
                case CustomAttributeType.Hierarchy:
                case CustomAttributeType.List:
                    businessObject.AddDynamicProperty(propertyName, typeof(string), null, value);
                    break;

                case CustomAttributeType.Decimal:
                    businessObject.AddDynamicProperty(propertyName, typeof(decimal), null, value);
                    break;
                
                case CustomAttributeType.Integer:
                    businessObject.AddDynamicProperty(propertyName, typeof(int), null, value);
                    break;
                
                case CustomAttributeType.Boolean:
                    businessObject.AddDynamicProperty(propertyName, typeof(bool), null, value);
                    break;

                case CustomAttributeType.Date:
                    businessObject.AddDynamicProperty(propertyName, typeof(DateTime), null, value);
                    break;
                
                case CustomAttributeType.Period:
                    businessObject.AddDynamicProperty(propertyName, typeof(TimePeriod), null, value);
                    break;
            }
        }

        public static void AddCustomAttributeProperties<T>(IList<CustomAttributeInfo> customAttributes, bool formatted = false) where T: BusinessObject<T>
        {
            Guard.ArgumentNull(customAttributes, "customAttributes");

            // All dynamic properties of T are cleared first, so repeated calls do not stack
            // duplicates.
            RemoveCustomAttributeProperties<T>();

            foreach (var customAttribute in customAttributes)
            {
                AddCustomAttributeProperty<T>(customAttribute, formatted);
            }
        }

        public static void AddCustomAttributeProperty<T>(CustomAttributeInfo customAttribute, bool formatted) where T: BusinessObject<T>
        {
            Guard.ArgumentNull(customAttribute, "customAttribute");

            Type propertyType;

            // Boolean is checked before formatted, so a formatted list still gives bool for it.
            // For example, a Decimal attribute gives decimal when not formatted and string when
            // formatted.
            if (customAttribute.Type == CustomAttributeType.Boolean)
            {
                propertyType = typeof (bool);
            }
            else if (formatted)
            {
                propertyType = typeof (string);
            }
            else
            {
                switch (customAttribute.Type)
                {
                    case CustomAttributeType.Decimal:
                        propertyType = typeof (decimal);
                        break;

                    case CustomAttributeType.Integer:
                        propertyType = typeof (int);
                        break;

                    case CustomAttributeType.Date:
                        propertyType = typeof(DateTime);
                        break;

                    case CustomAttributeType.Period:
                        propertyType = typeof(TimePeriod);
                        break;

                    // Text, List, Hierarchy and any other type fall back to string.
                    default:
                        propertyType = typeof (string);
                        break;
                }
            }

            BusinessObjectBase<T>.AddProperty(customAttribute.Name, propertyType);
        }

        public static void AddCustomAttributeLazyProperties<T>() where T : BusinessObject<T>
        {
            // IProductBO is tested first, so a type matching both checks gets the product
            // attributes. A type matching neither is left as it is, with nothing cleared.
            if (typeof (IProductBO).IsAssignableFrom(typeof (T)))
            {
                AddCustomAttributeLazyProperties<T>(CustomAttributeEntity.Product);
            }
 
            else if (typeof (Customer).IsAssignableFrom(typeof (T)))
            {
                  AddCustomAttributeLazyProperties<T>(CustomAttributeEntity.Customer);
            }
        }

        public static void AddCustomAttributeLazyProperties<T>(CustomAttributeEntity attributeEntity)
            where T : BusinessObject<T>
        {
            // checkExisting is passed as false because the full clear already removed every
            // dynamic property, so a removal by name would do nothing.
            RemoveCustomAttributeProperties<T>();
            foreach (var attribute in CustomAttributeInfo.GetByEntity(attributeEntity))
            {
            AddCustomAttributeLazyProperty<T>(attribute, false);
}
        }

        public static void AddCustomAttributeLazyProperty<T>(CustomAttributeInfo customAttribute, bool checkExisting = true)
            where T : BusinessObject<T>
        {
            if (checkExisting)
            {
                // Removes any property already registered under this name, so the attribute can be
                // added again without a duplicate name.
                BusinessObjectBase<T>.RemoveDynamicProperties(propertyName => propertyName == customAttribute.Name);
            }

            // Each attribute type maps to its own lazy value class. A type not listed registers
            // nothing, even after the removal above.
            switch (customAttribute.Type)
            {
                case CustomAttributeType.Hierarchy:
                    BusinessObjectBase<T>.AddLazyProperty<HierarchyAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.List:
                    BusinessObjectBase<T>.AddLazyProperty<ListAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Text:
                    BusinessObjectBase<T>.AddLazyProperty<TextAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Decimal:
                    BusinessObjectBase<T>.AddLazyProperty<DecimalAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Integer:
                    BusinessObjectBase<T>.AddLazyProperty<IntegerAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Boolean:
                    BusinessObjectBase<T>.AddLazyProperty<BooleanAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Date:
                    BusinessObjectBase<T>.AddLazyProperty<DateAttributeValue>(customAttribute.Name);
                    break;

                case CustomAttributeType.Period:
                    BusinessObjectBase<T>.AddLazyProperty<PeriodAttributeValue>(customAttribute.Name);
                    break;
            }
        }

        public static void RemoveCustomAttributeProperties<T>() where T : BusinessObject<T>
        {
            // Acts on the static property set of BusinessObjectBase<T>, not on one object.
            BusinessObjectBase<T>.ClearDynamicProperties();
        }
    }
}
