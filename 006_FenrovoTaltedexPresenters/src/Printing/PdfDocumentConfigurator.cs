/*
 * Builds the layout description used to print an order or a sale as a PDF: a built-in default set
 * of areas and items, merged with overrides read from custom settings. The constructor fills a
 * table from each area name to its ordered item names and builds the default layout for the
 * document type. ProvideDocumentConfiguration then runs three steps in a fixed order: read raw
 * setting strings into a dictionary, turn each area's strings into a custom PdfArea, and merge
 * those areas into the default configuration, which it returns. Setting names are the pdf
 * constants, looked up first with an "o" prefix for orders or "s" for any other operation, then
 * without the prefix; a "Label" suffix names an item's caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    /// <summary>
    /// One instance serves one document type and is built for a single ProvideDocumentConfiguration
    /// call; Dispose only clears and drops its own dictionaries and configuration references.
    /// </summary>
    public class PdfDocumentConfigurator : IDisposable
    {
        #region Custom PDF area and property names

        /// <summary>
        /// Each constant is both an item key in _documentAreas and the base name of a custom
        /// setting. When read, an "o" or "s" prefix is tried first and a "Label" suffix names the
        /// caption setting. For example, Number on an order is read as "opdfNo", then "pdfNo", and
        /// its caption as "opdfNoLabel", then "pdfNoLabel". Header items are read without captions.
        /// </summary>
        public const string HeaderArea = "pdfHeaderArea";
        public const string Header = "pdfHeader";
        /// <summary>
        /// Not listed in any area, so it is never read as a setting; the default header item
        /// carries it, with the type prefix, as its value, e.g. "opdfHeader.png" for orders.
        /// </summary>
        public const string HeaderImage = "pdfHeader.png";
        public const string Title = "pdfTitle";
        public const string Number = "pdfNo";
        public const string Series = "pdfSeries";
        public const string Date = "pdfDate";

        /// <summary>
        /// Supplier item settings hold "position:text", split on the colon in ProcessCustomArea.
        /// The area key itself holds "column:row" for the grid place, and the title setting becomes
        /// the area caption rather than an item.
        /// </summary>
        public const string SupplierArea = "pdfSupplierArea";
        public const string SupplierAreaTitle = "pdfSupplierTitle";
        public const string SupplierAreaName = "pdfSupplierName";
        public const string SupplierAreaAddress = "pdfSupplierAddress";
        public const string SupplierAreaFiscalInfo1 = "pdfSupplierFiscalInfo1";
        public const string SupplierAreaFiscalInfo2 = "pdfSupplierFiscalInfo2";
        public const string SupplierAreaFiscalInfo3 = "pdfSupplierFiscalInfo3";

        /// <summary>
        /// Customer item settings hold "position" or "position:n", where n is appended to the data
        /// member name. The area key holds "column:row", and the title setting becomes the area
        /// caption.
        /// </summary>
        public const string CustomerArea = "pdfCustomerArea";
        public const string CustomerAreaTitle = "pdfCustomerTitle";
        public const string CustomerAreaName = "pdfCustomerName";
        public const string CustomerAreaUniqueCode = "pdfCustomerUniqueCode";
        public const string CustomerAreaRegistrationNo = "pdfCustomerRegistrationNo";
        public const string CustomerAreaFiscalCode = "pdfCustomerFiscalCode";
        public const string CustomerAreaAddress = "pdfCustomerAddress";
        public const string CustomerAreaCity = "pdfCustomerCity";
        public const string CustomerAreaCounty = "pdfCustomerCounty";
        public const string CustomerAreaBank = "pdfCustomerBank";
        public const string CustomerAreaBankAccount = "pdfCustomerBankAccount";
        /// <summary>
        /// All ten attribute items map in GetDefaults to the Attribute data member with the
        /// custom-attributes caption. They are matched by substring before the switch, so the
        /// "position:n" suffix is how they are told apart.
        /// </summary>
        public const string CustomerAttribute1 = "pdfCustomerAttribute1";
        public const string CustomerAttribute2 = "pdfCustomerAttribute2";
        public const string CustomerAttribute3 = "pdfCustomerAttribute3";
        public const string CustomerAttribute4 = "pdfCustomerAttribute4";
        public const string CustomerAttribute5 = "pdfCustomerAttribute5";
        public const string CustomerAttribute6 = "pdfCustomerAttribute6";
        public const string CustomerAttribute7 = "pdfCustomerAttribute7";
        public const string CustomerAttribute8 = "pdfCustomerAttribute8";
        public const string CustomerAttribute9 = "pdfCustomerAttribute9";
        public const string CustomerAttribute10 = "pdfCustomerAttribute10";

        /// <summary>
        /// Employee item settings hold a plain integer position. A value such as "2:x" fails to
        /// parse and gives position 0, so that item then appears only if it has a caption.
        /// </summary>
        public const string EmployeeArea = "pdfEmployeeArea";
        public const string EmployeeAreaTitle = "pdfEmployeeTitle";
        public const string EmployeeAreaName = "pdfEmployeeName";
        public const string EmployeeAreaPhoneNumber = "pdfEmployeePhone";
        public const string EmployeeAreaEmail = "pdfEmployeeEmail";

        /// <summary>
        /// Document item settings hold a plain integer position. The sale defaults have no document
        /// area, so for sales a custom one is appended whole.
        /// </summary>
        public const string DocumentArea = "pdfDocumentArea";
        public const string DocumentAreaTitle = "pdfDocumentTitle";
        public const string DocumentAreaBank = "pdfDocumentBank";
        public const string DocumentAreaDepot = "pdfDocumentDepot";
        public const string DocumentAreaDistributorDepot = "pdfDocumentDistributorDepot";
        public const string DocumentAreaOperator = "pdfDocumentOperator";
        public const string DocumentAreaWeight = "pdfDocumentWeight";
        public const string DocumentAreaPaymentTerm = "pdfDocumentPaymentTerm";
        public const string DocumentAreaDeliveryAddress = "pdfDocumentDeliveryAddress";

        /// <summary>
        /// DetailsBorders holds a bool text and every other item holds an integer column position.
        /// This area has no grid key, and ApplyCustomConfiguration merges it by its own rules.
        /// </summary>
        public const string DetailsArea = "pdfDetailsArea";
        public const string DetailsBorders = "pdfDetailsBorders";
        public const string DetailsLineNo = "pdfDetailsLineNo";
        public const string DetailsProduct = "pdfDetailsProductName";
        public const string DetailsCode = "pdfDetailsProductCode";
        public const string DetailsPrice = "pdfDetailsPrice";
        public const string DetailsDiscount = "pdfDetailsDiscount";
        public const string DetailsDiscountedPrice = "pdfDetailsDiscountedPrice";
        public const string DetailsQuantity = "pdfDetailsQuantity";
        public const string DetailsMeasureUnit = "pdfDetailsMeasureUnit";
        public const string DetailsFormattedQuantity = "pdfDetailsFormattedQuantity";
        public const string DetailsValue = "pdfDetailsValue";
        public const string DetailsVATValue = "pdfDetailsVATValue";
        public const string DetailsTotalValue = "pdfDetailsTotalValue";

        /// <summary>
        /// The item setting names start with "pdfDetailsSubtotals", not with the area's
        /// "pdfSubtotals" prefix, so those are the names looked up.
        /// </summary>
        public const string SubtotalsArea = "pdfSubtotalsArea";
        public const string SubtotalsValue = "pdfDetailsSubtotalsValue";
        public const string SubtotalsVATValue = "pdfDetailsSubtotalsVATValue";
        public const string SubtotalsTotalValue = "pdfDetailsSubtotalsTotalValue";

        /// <summary>
        /// Footer items all get position 0 in ProcessCustomArea. Only ContactName and Signature
        /// have captions read for them.
        /// </summary>
        public const string FooterArea = "pdfFooterArea";
        public const string Disclaimer = "pdfDisclaimer";
        public const string Comment = "pdfComment";
        public const string ContactName = "pdfContactName";
        public const string Signature = "pdfSignature";
        public const string Footer = "pdfFooter";
        /// <summary>
        /// Like HeaderImage, this is in no area list; the default footer item uses the prefixed
        /// name, e.g. "spdfFooter.png" for a sale, as its value.
        /// </summary>
        public const string FooterImage = "pdfFooter.png";

        #endregion

        /// <summary>
        /// The source of every setting string, read through GetCustomSetting&lt;string&gt; with a
        /// prefixed name and then a generic one.
        /// </summary>
        private readonly IConfigurationManager _configurationManager;
        /// <summary>
        /// Fixed at construction. It picks the setting prefix, the default layout and the data
        /// members returned by GetDefaults.
        /// </summary>
        private readonly Operation _documentType;
        /// <summary>
        /// Stays null until ProcessCustomConfiguration sets it, and ApplyCustomConfiguration reads
        /// its DocumentAreas, so that order of calls is required.
        /// </summary>
        private PdfDocumentConfiguration _customDocumentConfiguration;
        /// <summary>
        /// Built in the constructor. ApplyCustomConfiguration adds, replaces and updates areas in
        /// this same object, and ProvideDocumentConfiguration returns it.
        /// </summary>
        private PdfDocumentConfiguration _defaultDocumentConfiguration;
        /// <summary>
        /// Keys are the unprefixed names even when the value came from the prefixed setting, so
        /// later lookups need not know which one matched. Only non-empty values are stored, and
        /// keys only accumulate until Dispose clears them.
        /// </summary>
        private Dictionary<string, string> _customRawConfiguration;
        /// <summary>
        /// Maps each area name to its item names in a fixed order. It is filled once in the
        /// constructor, and that order sets the order in which items are read and then built.
        /// </summary>
        private readonly Dictionary<string, List<string>> _documentAreas;

        #region CONSTRUCTORS

        /// <summary>
        /// Only builds the area table and the default layout. No custom setting is read until
        /// ProvideDocumentConfiguration, so a configuration manager whose settings change in
        /// between is seen at that later call.
        /// </summary>
        public PdfDocumentConfigurator(Operation documentType, IConfigurationManager configurationManager)
        {
            _customRawConfiguration = new Dictionary<string, string>();
            // Must exist before ConfigureCompleteDocumentAreas adds to it on the next lines.
            _documentAreas = new Dictionary<string, List<string>>();
            _documentType = documentType;
            _configurationManager = configurationManager;
            ConfigureCompleteDocumentAreas();
            InitializeDefaultConfiguration(documentType);
        }

        #endregion

        #region GETTERS

        public Operation DocumentType
        {
            get { return _documentType; }
        }

        #endregion

        #region FIELDS

        /// <summary>
        /// Example: Date becomes "opdfDate" for an order and "spdfDate" for any other operation.
        /// This uses the instance type, not the operation argument passed to ProcessCustomArea.
        /// </summary>
        private string GetSpecificProperty(string propertyName)
        {
            return (_documentType == Operation.Order ? "o" : "s") + propertyName;
        }

        /// <summary>
        /// Returns the type-specific setting when it is non-empty, otherwise the generic one. The
        /// generic one may itself be null or empty, and callers treat both as missing.
        /// </summary>
        private string ProvidePropertyValue(string propertyName)
        {
            var specificProperty = GetSpecificProperty(propertyName);
            var propertyValue = _configurationManager.GetCustomSetting<string>(specificProperty);

            // If custom value has not been specified, try to retrieve the generic configuration
            if (string.IsNullOrEmpty(propertyValue))
            {
                propertyValue = _configurationManager.GetCustomSetting<string>(propertyName);
            }

            return propertyValue;
        }

        /// <summary>
        /// Returns true only when the item's own value is found. A caption found alone is stored
        /// but not counted, so ReadCustomRawConfiguration does not read an area's grid key for
        /// captions only. Dictionary.Add throws ArgumentException on a repeated key, so each name
        /// can be read only once per instance.
        /// </summary>
        private bool TryReadAddToDictionary(string propertyName, bool alsoSearchForLabel = true)
        {
            string value = null;

            if (alsoSearchForLabel)
            {
                // Example: CustomerAreaBank gives "pdfCustomerBankLabel", which
                // ProvidePropertyValue then tries as "opdfCustomerBankLabel" or
                // "spdfCustomerBankLabel" first.
                var labelPropertyName = propertyName + "Label";

                value = ProvidePropertyValue(labelPropertyName);

                if (!string.IsNullOrEmpty(value))
                {
                    _customRawConfiguration.Add(labelPropertyName, value);
                }
            }

            // The value is read whether or not a caption was found. Only this result decides the
            // return value.
            value = ProvidePropertyValue(propertyName);

            if (!string.IsNullOrEmpty(value))
            {
                _customRawConfiguration.Add(propertyName, value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses a grid key as "column:row". Example: "2:3" gives column 2 and index 3; "3" gives
        /// index 3 and leaves column at -1; a missing key leaves both at -1. int.TryParse writes 0
        /// when it fails, so "x:3" gives column 0. Parts after the second one are ignored.
        /// </summary>
        private void ReadItemPosition(string itemName, out int index, out int column)
        {
            column = -1;
            index = -1;

            if (_customRawConfiguration.ContainsKey(itemName))
            {
                // Only the whole string is trimmed. int.TryParse still accepts spaces around each
                // part, so " 2 : 3 " parses as column 2, index 3.
                var positions = _customRawConfiguration[itemName].Trim().Split(':');

                if (positions.Length > 0)
                {
                    if (positions.Length > 1)
                    {
                        int.TryParse(positions[0], out column);
                        int.TryParse(positions[1], out index);
                    }
                    else
                    {
                        int.TryParse(positions[0], out index);
                    }
                }
            }
        }

        #endregion

        #region METHODS
        
        /// <summary>
        /// Builds one custom PdfArea for the named area from the raw dictionary. It returns null
        /// when no item qualifies. For the four grid areas it returns an empty, non-null area with
        /// grid (0,0) when the grid product is zero. An area name with no case returns null. The
        /// operation argument only picks affinity class names; data members come from GetDefaults,
        /// which uses the instance type.
        /// </summary>
        internal PdfArea ProcessCustomArea(string areaName, Operation operation)
        {
            var pdfItems = new List<PdfItem>();
            string areaItemsAffinityClass = null;
            // The header, footer, subtotals and details areas keep (0,0); the other areas set it
            // from their "column:row" key.
            var areaGridPosition = new Tuple<int, int>(0, 0);
            string areaTitle = null;
            // Stays true unless the details borders setting changes it, and it is passed into
            // every area this method returns.
            var hasBorders = true;

            // Check custom areas
            switch (areaName)
            {
                case HeaderArea:
                case FooterArea:
                case SubtotalsArea:
                    {
                        // The affinity class is the class name, as text, of the row item the
                        // area's data members belong to.
                        areaItemsAffinityClass = operation == Operation.Order
                            ? nameof(OrderRowItem)
                            : nameof(SaleRowItem);

                        // Header items were read without captions, so for them only values count
                        // here. Footer and subtotals items can match on a caption alone.
                        foreach (var headerName in _documentAreas[areaName])
                        {
                            string propertyValue = null;
                            string propertyLabel = null;

                            if (_customRawConfiguration.ContainsKey(headerName))
                            {
                                // The raw setting text is used as the value as it stands; in these
                                // areas it is not split into a position.
                                propertyValue = _customRawConfiguration[headerName];
                            }

                            if (_customRawConfiguration.ContainsKey(headerName + "Label"))
                            {
                                propertyLabel = _customRawConfiguration[headerName + "Label"];
                            }

                            // GetDefaults supplies the data member and a fallback caption. Header
                            // and Title get null for both, so they show only their text.
                            GetDefaults(headerName, out var propertyName, out var propertyDefaultValue);

                            // An item appears when it has a value or a custom caption. Example: a
                            // Comment setting with no caption falls back to GetDefaults' empty
                            // caption, so the item is shown with "" as its caption.
                            if (!string.IsNullOrEmpty(propertyValue) || !string.IsNullOrEmpty(propertyLabel))
                            {
                                // Every item in these three areas gets position 0, so
                                // ApplyCustomConfiguration matches them to default items by name
                                // only.
                                pdfItems.Add(new PdfItem(headerName, 0, propertyLabel ?? propertyDefaultValue, propertyValue) { DataMember = propertyName });
                            }
                        }

                        break;
                    }
                case SupplierArea:
                    {
                        ReadItemPosition(areaName, out var itemRow, out var itemColumn);

                        // The product is zero when either part is 0 or failed to parse, e.g. "0:2"
                        // or "a:2". Then an empty area with grid (0,0) is returned; it is not
                        // null, so it still reaches ApplyCustomConfiguration. A missing key gives
                        // -1 * -1 = 1, so the loop still runs, with grid (-1,-1).
                        if (itemRow * itemColumn == 0)
                        {
                            return new PdfArea(areaName, areaItemsAffinityClass, 
                                new Tuple<int, int>(0, 0), pdfItems, areaTitle, hasBorders);
                        }

                        // Column comes first. Example: "2:3" gives (2,3), in the same shape as the
                        // defaults (1,1) for customers and (2,1) for the document area.
                        areaGridPosition = new Tuple<int, int>(itemColumn, itemRow);

                        foreach (var supplierItem in _documentAreas[areaName])
                        {
                            // The title setting becomes the area caption and is not added as an
                            // item. It was read without a caption of its own.
                            if (supplierItem == SupplierAreaTitle && _customRawConfiguration.ContainsKey(supplierItem))
                            {
                                areaTitle = _customRawConfiguration[supplierItem];
                                continue;
                            }

                            string propertyValue = null;
                            string propertyLabel = null;
                            var propertyPosition = 0;

                            if (_customRawConfiguration.ContainsKey(supplierItem))
                            {
                                // Example: "2:Main St" gives position 2 and value "Main St". A
                                // text with no colon, or with more than one colon, gives no value,
                                // so that item then appears only if it has a caption. A failed
                                // position parse gives 0.
                                var positionAndValue = _customRawConfiguration[supplierItem].Split(':');

                                if (positionAndValue.Length == 2)
                                {
                                    int.TryParse(positionAndValue[0].Trim(), out propertyPosition);
                                    propertyValue = positionAndValue[1].Trim();
                                }
                            }

                            if (_customRawConfiguration.ContainsKey(supplierItem + "Label"))
                            {
                                propertyLabel = _customRawConfiguration[supplierItem + "Label"];
                            }

                            // Supplier item names have no case in GetDefaults, so the data member
                            // is null and the caption falls back to null. The item shows only its
                            // text and its custom caption.
                            GetDefaults(supplierItem, out var propertyName, out var propertyDefaultValue);

                            if (!string.IsNullOrEmpty(propertyValue) || !string.IsNullOrEmpty(propertyLabel))
                            {
                                pdfItems.Add(new PdfItem(supplierItem, propertyPosition, propertyLabel ?? propertyDefaultValue, propertyValue) { DataMember = propertyName });
                            }
                        }

                        break;
                    }
                case CustomerArea:
                    {
                        // Customer is the one grid area with a fixed affinity class; the supplier
                        // area keeps null.
                        areaItemsAffinityClass = nameof(Customer);
                        ReadItemPosition(areaName, out var itemRow, out var itemColumn);

                        // The same zero-product rule as the supplier area applies. Since this is a
                        // default area, an empty result here still reaches ReplaceArea in
                        // ApplyCustomConfiguration.
                        if (itemRow * itemColumn == 0)
                        {
                            return new PdfArea(areaName, areaItemsAffinityClass, 
                                new Tuple<int, int>(0, 0), pdfItems, areaTitle, hasBorders);
                        }

                        areaGridPosition = new Tuple<int, int>(itemColumn, itemRow);

                        foreach (var customerItem in _documentAreas[areaName])
                        {
                            if (customerItem == CustomerAreaTitle && _customRawConfiguration.ContainsKey(customerItem))
                            {
                                areaTitle = _customRawConfiguration[customerItem];
                                continue;
                            }

                            string propertyValue = null;
                            var propertyPosition = 0;
                            var customPrefixSize = 0;

                            if (_customRawConfiguration.ContainsKey(customerItem))
                            {
                                // The value is either "position" or "position:n". No text is taken
                                // from it, because customer data comes from the data member.
                                var positionAndValue = _customRawConfiguration[customerItem].Split(':');

                                if (positionAndValue.Length == 2)
                                {
                                    int.TryParse(positionAndValue[0].Trim(), out propertyPosition);
                                    // A second part that fails to parse gives 0, which leaves the
                                    // data member unchanged below.
                                    int.TryParse(positionAndValue[1].Trim(), out customPrefixSize);
                                }
                                else
                                {
                                    // With three or more parts, the whole string is parsed as a
                                    // single integer. That fails and gives position 0.
                                    int.TryParse(_customRawConfiguration[customerItem].Trim(), out propertyPosition);
                                }
                            }

                            if (_customRawConfiguration.ContainsKey(customerItem + "Label"))
                            {
                                // Here propertyValue holds the caption, not a value; it goes into
                                // the caption slot of the three-argument PdfItem below.
                                propertyValue = _customRawConfiguration[customerItem + "Label"];
                            }

                            GetDefaults(customerItem, out var propertyName, out var propertyDefaultValue);

                            // Example: CustomerAttribute3 = "4:2" gives position 4 and data member
                            // "Attribute2". With "4" or "4:0", the data member stays "Attribute".
                            if (customPrefixSize > 0)
                            {
                                propertyName += customPrefixSize;
                            }

                            // A caption alone is enough, and then the item is added with position
                            // 0. A position alone uses GetDefaults' caption, which is null for
                            // CustomerAreaName.
                            if (propertyPosition > 0 || !string.IsNullOrEmpty(propertyValue))
                            {
                                pdfItems.Add(new PdfItem(customerItem, propertyPosition, propertyValue ?? propertyDefaultValue) { DataMember = propertyName });
                            }
                        }

                        break;
                    }
                case EmployeeArea:
                    {
                        // Given as a literal string, not through nameof like the other affinity
                        // classes.
                        areaItemsAffinityClass = "EmployeeInfo";
                        ReadItemPosition(areaName, out var itemRow, out var itemColumn);

                        // The same zero-product rule applies. Employee areas are never in the
                        // defaults, so any non-null result is appended whole.
                        if (itemRow * itemColumn == 0)
                        {
                            return new PdfArea(areaName, areaItemsAffinityClass, 
                                new Tuple<int, int>(0, 0), pdfItems, areaTitle, hasBorders);
                        }

                        areaGridPosition = new Tuple<int, int>(itemColumn, itemRow);

                        foreach (var employeeItem in _documentAreas[areaName])
                        {
                            if (employeeItem == EmployeeAreaTitle && _customRawConfiguration.ContainsKey(employeeItem))
                            {
                                areaTitle = _customRawConfiguration[employeeItem];
                                continue;
                            }

                            string propertyValue = null;
                            var propertyPosition = 0;

                            if (_customRawConfiguration.ContainsKey(employeeItem))
                            {
                                // Only a plain integer counts. "2:1" fails to parse and gives
                                // position 0.
                                int.TryParse(_customRawConfiguration[employeeItem].Trim(), out propertyPosition);
                            }

                            if (_customRawConfiguration.ContainsKey(employeeItem + "Label"))
                            {
                                propertyValue = _customRawConfiguration[employeeItem + "Label"];
                            }

                            GetDefaults(employeeItem, out var propertyName, out var propertyDefaultValue);

                            if (propertyPosition > 0 || !string.IsNullOrEmpty(propertyValue))
                            {
                                pdfItems.Add(new PdfItem(employeeItem, propertyPosition, propertyValue ?? propertyDefaultValue) { DataMember = propertyName });
                            }
                        }

                        break;
                    }
                case DocumentArea:
                    {
                        // The document area takes its data members from the order or sale row
                        // item, like the header.
                        areaItemsAffinityClass = operation == Operation.Order
                            ? nameof(OrderRowItem)
                            : nameof(SaleRowItem);
                        ReadItemPosition(areaName, out var itemRow, out var itemColumn);

                        // The same zero-product rule applies. For orders an empty result replaces
                        // the default document area; for sales it is appended.
                        if (itemRow * itemColumn == 0)
                        {
                            return new PdfArea(areaName, areaItemsAffinityClass, 
                                new Tuple<int, int>(0, 0), pdfItems, areaTitle, hasBorders);
                        }

                        areaGridPosition = new Tuple<int, int>(itemColumn, itemRow);

                        foreach (var documentItem in _documentAreas[areaName])
                        {
                            if (documentItem == DocumentAreaTitle && _customRawConfiguration.ContainsKey(documentItem))
                            {
                                areaTitle = _customRawConfiguration[documentItem];
                                continue;
                            }

                            string propertyValue = null;
                            var propertyPosition = 0;

                            if (_customRawConfiguration.ContainsKey(documentItem))
                            {
                                int.TryParse(_customRawConfiguration[documentItem].Trim(), out propertyPosition);
                            }

                            if (_customRawConfiguration.ContainsKey(documentItem + "Label"))
                            {
                                propertyValue = _customRawConfiguration[documentItem + "Label"];
                            }

                            GetDefaults(documentItem, out var propertyName, out var propertyDefaultValue);

                            if (propertyPosition > 0 || !string.IsNullOrEmpty(propertyValue))
                            {
                                pdfItems.Add(new PdfItem(documentItem, propertyPosition, propertyValue ?? propertyDefaultValue) { DataMember = propertyName });
                            }
                        }
                        
                        break;
                    }
                // The details area reads no grid key, so its grid stays (0,0). It differs from the
                // other list areas in its borders item and in how ApplyCustomConfiguration merges
                // it.
                case DetailsArea:
                {
                    areaItemsAffinityClass = operation == Operation.Order
                        ? nameof(OrderDetailRowItem)
                        : nameof(SaleDetailRowItem);

                    foreach (var detailsItem in _documentAreas[areaName])
                    {
                        // The borders setting is kept as an item, not as a column. Without the
                        // setting, hasBorders stays true.
                        if (detailsItem == DetailsBorders && _customRawConfiguration.ContainsKey(detailsItem))
                        {
                            // bool.TryParse accepts "true" or "false" in any case. Any other text
                            // sets hasBorders to false.
                            bool.TryParse(_customRawConfiguration[detailsItem], out hasBorders);
                            // The item carries "True" or "False" at position 0. It makes the area
                            // non-empty, so a details area with only the borders setting is still
                            // returned.
                            pdfItems.Add(new PdfItem(detailsItem, 0, null, hasBorders.ToString()));
                        }
                        else
                        {
                            string propertyValue = null;
                            var propertyPosition = 0;

                            if (_customRawConfiguration.ContainsKey(detailsItem))
                            {
                                // A plain integer is the column position. A failed parse gives 0,
                                // so only a caption can then bring the item in.
                                int.TryParse(_customRawConfiguration[detailsItem].Trim(), out propertyPosition);
                            }

                            if (_customRawConfiguration.ContainsKey(detailsItem + "Label"))
                            {
                                propertyValue = _customRawConfiguration[detailsItem + "Label"];
                            }

                            GetDefaults(detailsItem, out var propertyName, out var propertyDefaultValue);

                            if (propertyPosition > 0 || !string.IsNullOrEmpty(propertyValue))
                            {
                                // The caption falls back to the GetDefaults caption, e.g. "#" for
                                // DetailsLineNo when only a position is given.
                                pdfItems.Add(new PdfItem(detailsItem, propertyPosition, propertyValue ?? propertyDefaultValue) { DataMember = propertyName });
                            }
                        }
                    }

                    break;
                }
            }

            // A title alone does not make an area: with no items, a title set for an area is
            // dropped and null is returned.
            if (pdfItems.Count > 0)
            {
                return new PdfArea(areaName, areaItemsAffinityClass, areaGridPosition, pdfItems, areaTitle, 
                    hasBorders);
            }

            return null;
        }

        /// <summary>
        /// Maps an item name to a data member path and a fallback caption for the instance's
        /// document type. Names with no case leave both null; these include supplier items, area
        /// titles, Header, Title, Disclaimer, ContactName, Signature, Footer and DetailsBorders.
        /// </summary>
        internal void GetDefaults(string propertyName, out string dataMember, out string label)
        {
            dataMember = null;
            label = null;

            // A substring test, so CustomerAttribute1 through CustomerAttribute10 all match here
            // before the switch is reached.
            if (propertyName.Contains("CustomerAttribute"))
            {
                dataMember = nameof(Attribute);
                label = Resources.Operations_CustomAttributes;
            }
            else
            {
                switch (propertyName)
                {
                    case Number:
                        // Custom Number items bind to ID for both types, whereas the default sale
                        // header binds Number to OrdinalNo.
                        dataMember = _documentType == Operation.Order ? nameof(Order.ID) : nameof(Sale.ID);
                        label = Resources.CommonTexts_Number;
                        break;
                    case Series:
                        dataMember = nameof(Sale.Series);
                        // Orders still get the Series data member but no caption, so a custom
                        // order Series item is shown without a caption unless one is set.
                        label = _documentType == Operation.Order ? null : Resources.CommonTexts_Series;
                        break;
                    case Date:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.FormattedOrderDateTime) : nameof(SaleRowItem.FormattedSaleDateTime);
                        label = Resources.CommonTexts_Date;
                        break;

                    // There is no caption here; the customer name shows with a custom caption
                    // only.
                    case CustomerAreaName:
                        dataMember = nameof(Customer.Name);
                        break;
                    case CustomerAreaAddress:
                        dataMember = nameof(Customer.AddressInfo);
                        label = Resources.Customer_AddressInfo;
                        break;
                    case CustomerAreaBank:
                        dataMember = nameof(Customer.Bank);
                        label = Resources.CommonTexts_Bank;
                        break;
                    case CustomerAreaBankAccount:
                        dataMember = nameof(Customer.BankAccount);
                        label = Resources.Customer_BankAccount;
                        break;
                    case CustomerAreaCity:
                        // A dotted path is used for nested members, where nameof would give only
                        // the last name.
                        dataMember = "Address.City.Name";
                        label = Resources.CommonTexts_City;
                        break;
                    case CustomerAreaCounty:
                        dataMember = "Address.City.County.Name";
                        label = Resources.CommonTexts_County;
                        break;
                    case CustomerAreaUniqueCode:
                        dataMember = nameof(Customer.UniqueCode);
                        label = Resources.Customer_UniqueCode;
                        break;
                    case CustomerAreaRegistrationNo:
                        dataMember = nameof(Customer.RegistrationNo);
                        label = Resources.Customer_RegistrationNo;
                        break;
                    case CustomerAreaFiscalCode:
                        dataMember = nameof(Customer.FiscalCode);
                        label = Resources.Customer_FiscalCode;
                        break;
                    case EmployeeAreaName:
                        dataMember = nameof(Employee.Name);
                        label = Resources.CustomPdf_SalesRepresentative;
                        break;
                    case EmployeeAreaEmail:
                        dataMember = nameof(Employee.Email);
                        label = Resources.CustomPdf_Email;
                        break;
                    case EmployeeAreaPhoneNumber:
                        dataMember = nameof(Employee.Phone);
                        label = Resources.CustomPdf_PhoneNumber;
                        break;

                    case DocumentAreaBank:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.Bank) : nameof(SaleRowItem.Bank);
                        label = Resources.CommonTexts_Bank;
                        break;
                    case DocumentAreaDepot:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.Depot) : nameof(SaleRowItem.Depot);
                        label = Resources.CommonTexts_Depot;
                        break;
                    case DocumentAreaDistributorDepot:
                        // nameof yields just "Distributor", so the same member name is used for
                        // both document types.
                        dataMember = nameof(OrderRowItem.Distributor);
                        label = Resources.Operations_DistributorDepot;
                        break;
                    case DocumentAreaOperator:
                        dataMember = nameof(OrderRowItem.Operator);
                        label = Resources.Operations_Operator;
                        break;
                    case DocumentAreaPaymentTerm:
                        // A path into the wrapped business object, written as text.
                        dataMember = "BusinessObject.PaymentTerm";
                        label = Resources.Operations_PaymentTerm;
                        break;
                    case DocumentAreaWeight:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.FormattedWeight) : nameof(SaleRowItem.FormattedWeight);
                        label = Resources.CommonTexts_Weight;
                        break;
                    case DocumentAreaDeliveryAddress:  
                        // Sales get neither a data member nor a caption, so a custom sale delivery
                        // address item needs its own caption to show a label.
                        dataMember = _documentType == Operation.Order ? nameof(Order.DeliveryAddress) : null;
                        label = _documentType == Operation.Order ? Resources.CommonTexts_DeliveryAddress : null; 
                        break;

                    case DetailsLineNo:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetail.LineNo) : nameof(SaleDetail.LineNo);
                        // A literal caption, not a resource.
                        label = "#";
                        break;
                    case DetailsProduct:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetail.Product) : nameof(SaleDetail.Product);
                        label = Resources.CommonTexts_Product;
                        break;
                    case DetailsCode:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.Code) : nameof(SaleDetailRowItem.Code);
                        label = Resources.CommonTexts_Code;
                        break;
                    case DetailsPrice:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedPrice) : nameof(SaleDetailRowItem.FormattedPrice);
                        label = Resources.CommonTexts_Price;
                        break;
                    case DetailsDiscount:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetail.Discount) : nameof(SaleDetail.Discount);
                        label = Resources.CommonTexts_Discount;
                        break;
                    case DetailsDiscountedPrice:
                        // Sales bind the discounted-price column to the plain formatted price;
                        // orders bind it to a separate discounted member. Both use the Price
                        // caption.
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedDiscountedPrice) : nameof(SaleDetailRowItem.FormattedPrice);
                        label = Resources.CommonTexts_Price;
                        break;
                    case DetailsQuantity:
                        // Orders bind the raw Quantity here, and sales bind the formatted
                        // quantity; DetailsFormattedQuantity binds the formatted quantity for
                        // both.
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetail.Quantity) : nameof(SaleDetailRowItem.FormattedQuantity);
                        label = Resources.Operations_Quantity;
                        break;
                    case DetailsMeasureUnit:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.MeasureUnit) : nameof(SaleDetail.MeasureUnit);
                        label = Resources.CommonTexts_MeasureUnit;
                        break;
                    case DetailsFormattedQuantity:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedQuantity) : nameof(SaleDetailRowItem.FormattedQuantity);
                        label = Resources.Operations_Quantity;
                        break;
                    case DetailsValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedValue) : nameof(SaleDetailRowItem.FormattedValue);
                        label = Resources.CommonTexts_Value;
                        break;
                    case DetailsVATValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedVATValue) : nameof(SaleDetailRowItem.FormattedVATValue);
                        label = Resources.CommonTexts_VATValue;
                        break;
                    case DetailsTotalValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderDetailRowItem.FormattedTotalValue) : nameof(SaleDetailRowItem.FormattedTotalValue);
                        label = Resources.CommonTexts_TotalValue;
                        break;

                    case SubtotalsValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.FormattedValue) : nameof(SaleRowItem.FormattedValue);
                        label = Resources.CommonTexts_Value;
                        break;
                    case SubtotalsVATValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.FormattedVATValue) : nameof(SaleRowItem.FormattedVATValue);
                        label = Resources.CommonTexts_VATValue;
                        break;
                    case SubtotalsTotalValue:
                        dataMember = _documentType == Operation.Order ? nameof(OrderRowItem.FormattedTotalValue) : nameof(SaleRowItem.FormattedTotalValue);
                        label = Resources.CommonTexts_TotalValue;
                        break;

                    case Comment:
                        dataMember = _documentType == Operation.Order ? nameof(Order.Comment) : nameof(Sale.Comment);
                        // An empty string rather than null, so the ?? fallbacks in
                        // ProcessCustomArea keep "" and do not go on to a later default.
                        label = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills _documentAreas once, and adding an existing key would throw, so it runs only from
        /// the constructor. List order sets the order in which ReadCustomRawConfiguration reads
        /// items and ProcessCustomArea builds them. Items appended to a default area in
        /// ApplyCustomConfiguration therefore arrive in this order.
        /// </summary>
        internal void ConfigureCompleteDocumentAreas()
        {
            _documentAreas.Add(HeaderArea, new List<string>()
            {
                Header,
                Title,
                Number,
                Series,
                Date,
            });
            // Title first, so the area caption is settled before any item; the same holds for the
            // customer, employee and document lists.
            _documentAreas.Add(SupplierArea, new List<string>()
            {
                SupplierAreaTitle,
                SupplierAreaName,
                SupplierAreaAddress,
                SupplierAreaFiscalInfo1,
                SupplierAreaFiscalInfo2,
                SupplierAreaFiscalInfo3,
            });
            _documentAreas.Add(CustomerArea, new List<string>()
            {
                CustomerAreaTitle,
                CustomerAreaName,
                CustomerAreaAddress,
                CustomerAreaBank,
                CustomerAreaBankAccount,
                CustomerAreaCity,
                CustomerAreaCounty,
                CustomerAreaUniqueCode,
                CustomerAreaRegistrationNo,
                CustomerAreaFiscalCode,
                CustomerAttribute1,
                CustomerAttribute2,
                CustomerAttribute3,
                CustomerAttribute4,
                CustomerAttribute5,
                CustomerAttribute6,
                CustomerAttribute7,
                CustomerAttribute8,
                CustomerAttribute9,
                CustomerAttribute10,
            });
            _documentAreas.Add(EmployeeArea, new List<string>()
            {
                EmployeeAreaTitle,
                EmployeeAreaName,
                EmployeeAreaEmail,
                EmployeeAreaPhoneNumber
            });
            _documentAreas.Add(DocumentArea, new List<string>()
            {
                DocumentAreaTitle,
                DocumentAreaBank,
                DocumentAreaDepot,
                DocumentAreaDistributorDepot,
                DocumentAreaOperator,
                DocumentAreaPaymentTerm,
                DocumentAreaWeight,
                DocumentAreaDeliveryAddress,
            });
            // Borders first, so hasBorders is parsed before the column items are built.
            _documentAreas.Add(DetailsArea, new List<string>()
            {
                DetailsBorders,
                DetailsLineNo,
                DetailsProduct,
                DetailsCode,
                DetailsPrice,
                DetailsDiscount,
                DetailsDiscountedPrice,
                DetailsQuantity,
                DetailsMeasureUnit,
                DetailsFormattedQuantity,
                DetailsValue,
                DetailsVATValue,
                DetailsTotalValue,
            });
            _documentAreas.Add(SubtotalsArea, new List<string>()
            {
                SubtotalsValue,
                SubtotalsVATValue,
                SubtotalsTotalValue,
            });
            // Comment is the one footer item with a GetDefaults data member; the others carry only
            // their setting text.
            _documentAreas.Add(FooterArea, new List<string>()
            {
                Disclaimer,
                Comment,
                ContactName,
                Signature,
                Footer,
            });
        }

        /// <summary>
        /// Builds the built-in layout. Supplier and employee areas are never included, and the sale
        /// layout has no document area, so custom versions of these are appended whole. Positions
        /// start at 1 for listed items; header images, titles and footers use 0.
        /// </summary>
        internal void InitializeDefaultConfiguration(Operation documentType)
        {
            var pdfNodeAreas = new List<PdfArea>();
            
            if (documentType == Operation.Order)
            {
                // Order header: the image and title items carry fixed values, and the rest bind to
                // order members.
                pdfNodeAreas.Add(new PdfArea(HeaderArea, nameof(OrderRowItem),
                    new Tuple<int, int>(0, 0),
                    new List<PdfItem>()
                    {
                        new PdfItem(Header, 0, null, GetSpecificProperty(HeaderImage)),
                        new PdfItem(Title, 0, null, Resources.CommonTexts_Order.ToUpper()),
                        new PdfItem(Number, 1, Resources.CommonTexts_Number) { DataMember = nameof(Order.ID) },
                        new PdfItem(Series, 2, Resources.CommonTexts_Status, Resources.Operations_Unfinished),
                        new PdfItem(Date, 3, Resources.CommonTexts_Date) { DataMember = nameof(OrderRowItem.FormattedOrderDateTime) },
                    },
                    null, false));
                // Grid (1,1), with only name and bank; a custom customer area replaces this whole.
                pdfNodeAreas.Add(new PdfArea(CustomerArea, nameof(Customer), 
                    new Tuple<int, int>(1, 1), new List<PdfItem>()
                    {
                        new PdfItem(CustomerAreaName, 1, Resources.CommonTexts_Customer) { DataMember = nameof(Customer.Name) },
                        new PdfItem(CustomerAreaBank, 2, Resources.CommonTexts_Bank) { DataMember = nameof(Customer.Bank) },
                    },
                    null, false));
                // Grid (2,1), with data members given as literal strings matching the row item
                // names GetDefaults uses.
                pdfNodeAreas.Add(new PdfArea(DocumentArea, nameof(OrderRowItem),
                    new Tuple<int, int>(2, 1), new List<PdfItem>()
                    {
                        new PdfItem(DocumentAreaBank, 1, Resources.CommonTexts_Bank) { DataMember = "Bank" },
                        new PdfItem(DocumentAreaDepot, 2, Resources.CommonTexts_Depot) { DataMember = "Depot" },
                        new PdfItem(DocumentAreaDistributorDepot, 3, Resources.Operations_DistributorDepot) { DataMember = "Distributor" },
                        new PdfItem(DocumentAreaOperator, 4, Resources.Operations_Operator) { DataMember = "Operator" },
                        new PdfItem(DocumentAreaWeight, 5, Resources.CommonTexts_Weight) { DataMember = "FormattedWeight" },
                        new PdfItem(DocumentAreaDeliveryAddress, 6, Resources.CommonTexts_DeliveryAddress) { DataMember = "DeliveryAddress" },
                    },
                    null, false));
                // The only default area created with borders on (last argument true); a details
                // borders setting can turn it off.
                pdfNodeAreas.Add(new PdfArea(DetailsArea, nameof(OrderDetailRowItem),
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(DetailsLineNo, 1, "#") { DataMember = nameof(OrderDetail.LineNo) },
                        new PdfItem(DetailsProduct, 2, Resources.CommonTexts_Product) { DataMember = nameof(OrderDetail.Product) },
                        new PdfItem(DetailsPrice, 3, Resources.CommonTexts_Price) { DataMember = nameof(OrderDetailRowItem.FormattedPrice) },
                        new PdfItem(DetailsQuantity, 4, Resources.Operations_Quantity) { DataMember = nameof(OrderDetailRowItem.FormattedQuantity) },
                        new PdfItem(DetailsDiscount, 5, Resources.CommonTexts_Discount) { DataMember = nameof(OrderDetail.Discount) },
                        new PdfItem(DetailsValue, 6, Resources.CommonTexts_Value) { DataMember = nameof(OrderDetailRowItem.FormattedValue) },
                        new PdfItem(DetailsVATValue, 7, Resources.CommonTexts_VATValue) { DataMember = nameof(OrderDetailRowItem.FormattedVATValue) },
                    },
                    null, true));
                // Order subtotals: value, VAT and total at positions 1 to 3, which custom items
                // update by name.
                pdfNodeAreas.Add(new PdfArea(SubtotalsArea, nameof(OrderRowItem),
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(SubtotalsValue, 1, Resources.CommonTexts_Value) { DataMember = nameof(OrderRowItem.FormattedValue) },
                        new PdfItem(SubtotalsVATValue, 2, Resources.CommonTexts_VATValue) { DataMember = nameof(OrderRowItem.FormattedVATValue) },
                        new PdfItem(SubtotalsTotalValue, 3, Resources.CommonTexts_TotalValue) { DataMember = nameof(OrderRowItem.FormattedTotalValue) },
                    },
                    null, false));
                // Just the prefixed footer image; custom footer items are appended to it by name.
                pdfNodeAreas.Add(new PdfArea(FooterArea, nameof(OrderRowItem),
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(Footer, 0, null, GetSpecificProperty(FooterImage)),
                    },
                    null, false));
            }
            else
            {
                // Sale header. Number binds to OrdinalNo here, while a custom Number item from
                // GetDefaults binds to ID.
                pdfNodeAreas.Add(new PdfArea(HeaderArea, nameof(SaleRowItem), 
                    new Tuple<int, int>(0, 0),
                    new List<PdfItem>()
                    {
                        new PdfItem(Header, 0, null, GetSpecificProperty(HeaderImage)),
                        new PdfItem(Title, 0, null, Resources.CommonTexts_Invoice.ToUpper()),
                        new PdfItem(Number, 1, Resources.CommonTexts_Number) { DataMember = nameof(SaleRowItem.OrdinalNo) },
                        new PdfItem(Series, 2, Resources.CommonTexts_Series) { DataMember = nameof(Sale.Series) },
                        new PdfItem(Date, 3, Resources.CommonTexts_Date) { DataMember = nameof(SaleRowItem.FormattedSaleDateTime) },
                    },
                    null, false));   
                // Grid (1,1) with eight customer items at positions 1 to 8.
                pdfNodeAreas.Add(new PdfArea(CustomerArea, nameof(Business.Model.Customers.Customer), 
                    new Tuple<int, int>(1, 1), new List<PdfItem>()
                    {
                        new PdfItem(CustomerAreaName, 1, Resources.CommonTexts_Customer) { DataMember = nameof(Customer.Name) },
                        new PdfItem(CustomerAreaFiscalCode, 2, Resources.Customer_FiscalCode) { DataMember = nameof(Customer.FiscalCode) },
                        new PdfItem(CustomerAreaRegistrationNo, 3, Resources.Customer_RegistrationNo) { DataMember = nameof(Customer.RegistrationNo) },
                        new PdfItem(CustomerAreaAddress, 4, Resources.Customer_AddressInfo) { DataMember = nameof(Customer.AddressInfo) },
                        new PdfItem(CustomerAreaCity, 5, Resources.CommonTexts_City) { DataMember = "Address.City.Name" },
                        new PdfItem(CustomerAreaCounty, 6, Resources.CommonTexts_County) { DataMember = "Address.City.County.Name" },
                        new PdfItem(CustomerAreaBank, 7, Resources.CommonTexts_Bank) { DataMember = nameof(Customer.Bank) },
                        new PdfItem(CustomerAreaBankAccount, 8, Resources.Customer_BankAccount) { DataMember = nameof(Customer.BankAccount) },
                    },
                    null, false));
                // The same seven columns as the order layout, bound to the sale detail members,
                // with borders on.
                pdfNodeAreas.Add(new PdfArea(DetailsArea, nameof(SaleDetailRowItem), 
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(DetailsLineNo, 1, "#") { DataMember = nameof(SaleDetail.LineNo) },
                        new PdfItem(DetailsProduct, 2, Resources.CommonTexts_Product) { DataMember = nameof(SaleDetail.Product) },
                        new PdfItem(DetailsPrice, 3, Resources.CommonTexts_Price) { DataMember = nameof(SaleDetailRowItem.FormattedPrice) },
                        new PdfItem(DetailsQuantity, 4, Resources.Operations_Quantity) { DataMember = nameof(SaleDetailRowItem.FormattedQuantity) },
                        new PdfItem(DetailsDiscount, 5, Resources.CommonTexts_Discount) { DataMember = nameof(SaleDetail.Discount) },
                        new PdfItem(DetailsValue, 6, Resources.CommonTexts_Value) { DataMember = nameof(SaleDetailRowItem.FormattedValue) },
                        new PdfItem(DetailsVATValue, 7, Resources.CommonTexts_VATValue) { DataMember = nameof(SaleDetailRowItem.FormattedVATValue) },
                    },
                    null, true));
                pdfNodeAreas.Add(new PdfArea(SubtotalsArea, nameof(SaleRowItem), 
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(SubtotalsValue, 1, Resources.CommonTexts_Value) { DataMember = nameof(SaleRowItem.FormattedValue) },
                        new PdfItem(SubtotalsVATValue, 2, Resources.CommonTexts_VATValue) { DataMember = nameof(SaleRowItem.FormattedVATValue) },
                        new PdfItem(SubtotalsTotalValue, 3, Resources.CommonTexts_TotalValue) { DataMember = nameof(SaleRowItem.FormattedTotalValue) },
                    },
                    null, false));
                pdfNodeAreas.Add(new PdfArea(FooterArea, nameof(SaleRowItem),
                    new Tuple<int, int>(0, 0), new List<PdfItem>()
                    {
                        new PdfItem(Footer, 0, null, GetSpecificProperty(FooterImage)),
                    },
                    null, false));
            }

            // Kept as the object ApplyCustomConfiguration changes and ProvideDocumentConfiguration
            // returns.
            _defaultDocumentConfiguration = new PdfDocumentConfiguration(pdfNodeAreas);
        }

        /// <summary>
        /// Fills _customRawConfiguration from the settings, area by area, in list order. For the
        /// supplier, customer, employee and document areas, the area's "column:row" key is read
        /// only when at least one item value was found. Because the dictionary uses Add, this can
        /// run only once per instance.
        /// </summary>
        internal void ReadCustomRawConfiguration()
        {
            foreach (var headerProperty in _documentAreas[HeaderArea])
            {
                // Header items never read captions, so a header "Label" setting is ignored.
                TryReadAddToDictionary(headerProperty, false);
            }

            var areaFound = false;
            foreach (var supplierProperty in _documentAreas[SupplierArea])
            {
                // |= still calls TryReadAddToDictionary for every item after the first hit, unlike
                // ||. The title reads no caption.
                areaFound |= TryReadAddToDictionary(supplierProperty, supplierProperty != SupplierAreaTitle);
            }
            if (areaFound) // add SupplierArea position only
            {
                TryReadAddToDictionary(SupplierArea, false);
            }
            areaFound = false;
            foreach (var customerProperty in _documentAreas[CustomerArea])
            {
                // Only CustomerAreaTitle contains "Title", so only it skips the caption lookup.
                areaFound |= TryReadAddToDictionary(customerProperty, !customerProperty.Contains("Title"));
            }
            if (areaFound)  // add CustomerArea position only
            {
                TryReadAddToDictionary(CustomerArea, false);
            }
            areaFound = false;
            foreach (var employeeProperty in _documentAreas[EmployeeArea])
            {
                areaFound |= TryReadAddToDictionary(employeeProperty, !employeeProperty.Contains("Title"));
            }
            if (areaFound) // add EmployeeArea position only
            {
                TryReadAddToDictionary(EmployeeArea, false);
            }
            areaFound = false;
            foreach (var documentProperty in _documentAreas[DocumentArea])
            {
                areaFound |= TryReadAddToDictionary(documentProperty, !documentProperty.Contains("Title"));
            }
            if (areaFound) // add DocumentArea position only
            {
                TryReadAddToDictionary(DocumentArea, false);
            }

            foreach (var detailsProperty in _documentAreas[DetailsArea])
            {
                TryReadAddToDictionary(detailsProperty, detailsProperty != DetailsBorders); // Entries need labels
            }
            foreach (var subtotalsProperty in _documentAreas[SubtotalsArea])
            {
                TryReadAddToDictionary(subtotalsProperty, true); // Entries need labels
            }
            foreach (var footerProperty in _documentAreas[FooterArea])
            {
                // The footer reads captions only for Signature and ContactName; the other footer
                // settings are plain values.
                TryReadAddToDictionary(footerProperty, footerProperty == Signature || footerProperty == ContactName);
            }
        }

        /// <summary>
        /// Runs ProcessCustomArea for every area key with the instance type and keeps the non-null
        /// results. It must follow ReadCustomRawConfiguration. With an empty dictionary, the grid
        /// areas get (-1,-1) from ReadItemPosition, find no items, and return null like the rest,
        /// which gives an empty custom configuration.
        /// </summary>
        internal void ProcessCustomConfiguration()
        {
            var customPdfNodeAreas = new List<PdfArea>();

            foreach (var customArea in _documentAreas.Keys)
            {
                var pdfNodeArea = ProcessCustomArea(customArea, _documentType);
                if (pdfNodeArea != null)
                {
                    customPdfNodeAreas.Add(pdfNodeArea);
                }
            }

            // Stored for ApplyCustomConfiguration, which reads it next.
            _customDocumentConfiguration = new PdfDocumentConfiguration(customPdfNodeAreas);
        }

        /// <summary>
        /// Merges the custom areas into the default configuration in place. It needs
        /// ProcessCustomConfiguration to have run, since _customDocumentConfiguration is null until
        /// then.
        /// </summary>
        internal void ApplyCustomConfiguration()
        {
            // With no custom areas, the defaults are returned unchanged.
            if (_customDocumentConfiguration.DocumentAreas.Count == 0)
            {
                return;
            }
            
            foreach (var customArea in _customDocumentConfiguration.DocumentAreas)
            {
                // An area missing from the defaults is appended whole: supplier and employee
                // always, and the document area for sales.
                if (!_defaultDocumentConfiguration.ContainsArea(customArea.AreaName))
                {
                    _defaultDocumentConfiguration.DocumentAreas.Add(customArea);
                }
                else if (customArea.AreaName != DetailsArea)
                {
                    // Customer and document areas are handed whole to ReplaceArea instead of being
                    // merged item by item. The custom area holds only items that had a position or
                    // caption, plus its own grid and title.
                    if (customArea.AreaName == CustomerArea || customArea.AreaName == DocumentArea)
                    {
                        _defaultDocumentConfiguration.ReplaceArea(customArea);
                    }
                    else
                    {
                        // Header, footer and subtotals areas are merged item by item, matched on
                        // PropertyName.
                        foreach (var customItem in customArea.AreaItems)
                        {
                            if (_defaultDocumentConfiguration.GetDocumentArea(customArea.AreaName).ContainsItem(customItem.PropertyName))
                            {
                                // Example: a custom Series value replaces the default sale Series
                                // item in the header.
                                _defaultDocumentConfiguration.GetDocumentArea(customArea.AreaName).UpdateItem(customItem);
                            }
                            else
                            {
                                // Example: a Disclaimer setting is added to the footer, after the
                                // default image item.
                                _defaultDocumentConfiguration.GetDocumentArea(customArea.AreaName).AreaItems.Add(customItem);
                            }
                        }
                    }
                }
                // DetailsArea requires extra handling
                else
                {
                    // Borders are applied first, whether or not the columns are replaced below; an
                    // invalid borders text has already become false.
                    _defaultDocumentConfiguration.GetDocumentArea(customArea.AreaName).UpdateBorders(customArea.HasBorders);
                    // Example: DetailsPrice = "3" gives a positioned item, so the whole custom
                    // details area, with its borders item and any caption-only items, goes to
                    // ReplaceArea. With only "pdfDetailsProductLabel" set, every position is 0 and
                    // only captions change.
                    if (customArea.AreaItems.Any(item => item.Position > 0))
                    {
                        _defaultDocumentConfiguration.ReplaceArea(customArea);
                    }
                    else
                    {
                        // Each item's caption is passed on by name, including the borders item's
                        // null caption.
                        foreach (var customItem in customArea.AreaItems)
                        {
                            _defaultDocumentConfiguration.GetDocumentArea(customArea.AreaName)
                                .UpdateItemLabel(customItem.PropertyName, customItem.Label);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The single public entry point. The three steps must run in this order, and the result is
        /// the same default configuration object after merging. A second call on the same instance
        /// throws from Dictionary.Add as soon as any setting is found again.
        /// </summary>
        public PdfDocumentConfiguration ProvideDocumentConfiguration()
        {
            ReadCustomRawConfiguration();
            ProcessCustomConfiguration();
            ApplyCustomConfiguration();
            return _defaultDocumentConfiguration;
        }
        
        /// <summary>
        /// Clears and drops this instance's references only. A configuration already returned to a
        /// caller is still usable, but this instance cannot run ProvideDocumentConfiguration again.
        /// </summary>
        public void Dispose()
        {
            _customRawConfiguration.Clear();
            _customRawConfiguration = null;
            _customDocumentConfiguration = null;
            _defaultDocumentConfiguration = null;
        }
        
        #endregion
    }
}
