/*
 * Defines the local working tables. Given a table name, the switch picks one fixed column list,
 * creates the table through DataContext.Database and adds whatever indexes that table needs. The
 * match is an exact, case-sensitive string comparison, and a null name falls through every case
 * just like an unknown name. Most cases pass literal columns in a single CreateTable call, while
 * three build a List<TableColumn> first, one of them from CustomAttributesDbHelper. Only the
 * _ApplicationState case writes data, seeding its parameters through ConfigurationManager right
 * after its unique index exists.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.CompactFramework.DataAccess;
using Convert = System.Convert;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Business.Data
{
	internal partial class DatabaseManager : TaltedexManager, IDatabaseManager
	{

        /// <summary>
        /// Creates one local table, plus its indexes, for the given name. A name that matches no
        /// case does nothing and raises no error. Because each case only calls CreateTable, the
        /// caller decides whether a table of that name must be dropped or checked first.
        /// </summary>
        internal static void CreateLocalTable(string tableName)
        {
            // Create local table 
            switch (tableName)
            {
                case "_ApplicationState":
                    // ID is filled automatically. Property is required and at most 64 characters,
                    // and Value is optional and at most 255.
                    DataContext.Database.CreateTable("_ApplicationState",
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, AutoIncrement = true },
                        new TableColumn("Property", DbType.String) { MaxLength = 64, IsNullable = false },
                        new TableColumn("Value", DbType.String) { MaxLength = 255 }
                        );
                    // The unique index allows only one row per Property name. Writing a second row
                    // with the same property name is rejected, so each parameter holds exactly one
                    // value.
                    DataContext.Database.CreateIndex("_ApplicationState", new IndexColumn("Property"), true);
                    // These initial values are written only in this case, right after the table
                    // and its index are created. Recreating _ApplicationState therefore resets the
                    // counter and the customer and visit values to -1, the password to an empty
                    // string, and IndexesCreated to false.
                    ConfigurationManager.SetApplicationStateParameter<int>("DbCounter", -1);
                    // The five parameter names are all distinct, so these five writes fit the
                    // one-row-per-Property rule of the index created just before them.
                    ConfigurationManager.SetApplicationStateParameter<string>("Password", string.Empty);
                    // IndexesCreated starts as false on every fresh state table, whatever indexes
                    // the other cases have already created.
                    ConfigurationManager.SetApplicationStateParameter<bool>("IndexesCreated", false);
                    ConfigurationManager.SetApplicationStateParameter<int>("VisitLUID", -1);
                    ConfigurationManager.SetApplicationStateParameter<int>("CustomerLUID", -1);
                    break;
                // ID is a primary key without AutoIncrement, so every insert must supply its own
                // unique ID. Amount columns use precision 19 and scale 6, which leaves 13 digits
                // before the point. VAT and Discount use 8 and 6, which keeps them below 100, so
                // 19.5 fits and 120 does not.
                case "_UDetails":
                    // Comment allows 500 characters here but only 255 in _UHeaders. ApplyDiscounts
                    // is an Int16, not a Boolean, so it can hold values other than 0 and 1.
                    DataContext.Database.CreateTable("_UDetails",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("UHeaderID", DbType.Int32) { IsNullable = false },
                        new TableColumn("LineNo", DbType.Int32) { IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32) { IsNullable = false },
                        new TableColumn("CurrencyPrice", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Price", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("VAT", DbType.Decimal) { Precision = 8, Scale = 6, IsNullable = false },
                        new TableColumn("CustomListID", DbType.Int32),
                        new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Damaged", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Rebate", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("BasicMeasureUnitID", DbType.Int32),
                        new TableColumn("BasicQuantity", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("BasicDamaged", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("BasicRebate", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Discount", DbType.Decimal) { Precision = 8, Scale = 6, IsNullable = false },
                        new TableColumn("ApplyDiscounts", DbType.Int16),
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("VATValue", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("PaymentTerm", DbType.Int32),
                        new TableColumn("ManagementUnitID", DbType.Int32),
                        new TableColumn("Comment", DbType.String) { MaxLength = 500 }
                    );
                    // This index is not unique. Two lines of the same header may share a LineNo,
                    // so any rule that line numbers are distinct is not enforced here.
                    DataContext.Database.CreateIndex("_UDetails", new IndexColumn[]{new IndexColumn("UHeaderID"), new IndexColumn("LineNo")}, false);
                    break;
                // Serial rows take a caller-supplied ID like _UDetails. SerialNumber is required
                // and at most 25 characters.
                case "_UDetailSNInfo":
                    DataContext.Database.CreateTable("_UDetailSNInfo",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("ID", DbType.Int32) {IsPrimaryKey = true, IsNullable = false},
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("SerialNumber", DbType.String) { IsNullable = false, MaxLength = 25 }
                        );
                    // The unique pair is (UDetailID, SerialNumber). A serial number can appear
                    // only once per detail line, but the same serial can still appear on different
                    // lines.
                    DataContext.Database.CreateIndex("_UDetailSNInfo", new IndexColumn[] { new IndexColumn("UDetailID"), new IndexColumn("SerialNumber") }, true);
                    break;
                // This table holds only a pair of IDs plus the _DIRTY flag, and both IDs are
                // required.
                case "_UHeaderOrders":
                    // This table has no key and no index, so a repeated (UHeaderID, OrderID) pair
                    // is stored twice. Lookups by UHeaderID scan the whole table.
                    DataContext.Database.CreateTable("_UHeaderOrders",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UHeaderID", DbType.Int32) { IsNullable = false },
                        new TableColumn("OrderID", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // This has the same shape as _UHeaderOrders, with SaleID in place of OrderID.
                case "_UHeaderSales":
                    // This table has no key and no index, so a repeated (UHeaderID, SaleID) pair
                    // is stored twice.
                    DataContext.Database.CreateTable("_UHeaderSales",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UHeaderID", DbType.Int32) { IsNullable = false },
                        new TableColumn("SaleID", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // Batch rows take a caller-supplied ID. Batch is required and at most 25
                // characters. ExpirationDate has no non-null flag, while hhc, Quantity and Damaged
                // must be given on every insert.
                case "_UDetailBatchInfo":
                    DataContext.Database.CreateTable("_UDetailBatchInfo",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Batch", DbType.String) { IsNullable = false, MaxLength = 25 },
                        new TableColumn("ExpirationDate", DbType.DateTime),
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6 , IsNullable = false},
                        new TableColumn("Damaged", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("hhc", DbType.Boolean) { IsNullable = false }
                        );
                    // The unique pair is (UDetailID, Batch). A line holds one row per batch, so
                    // quantities for a repeated batch must be merged into the existing row rather
                    // than inserted again.
                    DataContext.Database.CreateIndex("_UDetailBatchInfo", new IndexColumn[] { new IndexColumn("UDetailID"), new IndexColumn("Batch") }, true);
                    break;
                // Headers take a caller-supplied ID. SaleTypeID is a Byte, from 0 to 255, and
                // ExceptionsMask is an Int16, so at most 16 flag bits fit. Weight here is decimal
                // 19,6, while _UProducts keeps Weight as an integer.
                case "_UHeaders":
                    // The columns without IsNullable = false are _DIRTY, VisitID, DeliveryAddress,
                    // DeliveryDate, DistributorDepotID, OperatorID, Comment, SavedDate and
                    // DerogationID. No column has a default, so every other column must be set on
                    // insert.
                    DataContext.Database.CreateTable("_UHeaders",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("SaleTypeID", DbType.Byte) { IsNullable = false },
                        new TableColumn("VisitID", DbType.Int32),
                        new TableColumn("CustomerID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DeliveryAddress", DbType.String) { MaxLength = 255 },
                        new TableColumn("EmployeeID", DbType.Int32) { IsNullable = false },
                        new TableColumn("BankID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Date", DbType.DateTime) { IsNullable = false },
                        new TableColumn("DeliveryDate", DbType.DateTime),
                        new TableColumn("DepotID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DistributorDepotID", DbType.Int32),
                        new TableColumn("OperatorID", DbType.Int32),
                        new TableColumn("PaymentModeID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PaymentTypeID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PaymentTerm", DbType.Int32) { IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("VATValue", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("TotalValue", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Main", DbType.Boolean) { IsNullable = false },
                        new TableColumn("Weight", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("ViceTax", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Comment", DbType.String) { MaxLength = 255 },
                        new TableColumn("ProductsWithoutStock", DbType.Boolean) { IsNullable = false },
                        new TableColumn("SavedDate", DbType.DateTime),
                        new TableColumn("ExceptionsMask", DbType.Int16) { IsNullable = false },
                        new TableColumn("DerogationID", DbType.Int32),
                        new TableColumn("ProductsCount", DbType.Int32) { IsNullable = false}
                    );
                    // The CustomerID index is not unique, so one customer can have any number of
                    // headers while lookups by customer avoid a full scan.
                    DataContext.Database.CreateIndex("_UHeaders", new IndexColumn("CustomerID"), false);
                    break;
                // Position, MarkOut and Derogation are Bytes, from 0 to 255. Percent is 8,6 and
                // stays below 100, while Value and the optional Quantity are 19,6.
                case "_UDetailDiscountDetailLinks":
                    // Link rows have no primary key and no index. Nothing stops the same
                    // (UDetailID, DiscountDetailID) pair from being inserted twice.
                    DataContext.Database.CreateTable("_UDetailDiscountDetailLinks",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DiscountDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Position", DbType.Byte) { IsNullable = false },
                        new TableColumn("Percent", DbType.Decimal) { Precision = 8, Scale = 6, IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6, },
                        new TableColumn("MarkOut", DbType.Byte) { IsNullable = false },
                        new TableColumn("Counter", DbType.Int32) { IsNullable = false },
                        new TableColumn("Modified", DbType.Boolean) { IsNullable = false },
                        new TableColumn("Derogation", DbType.Byte) { IsNullable = false }
                        );
                    break;
                // Percent here is 19,6, wider than the 8,6 Percent of _UDetailDiscountDetailLinks.
                // A percent of 12.5 fits both tables, but 150 fits only this one.
                case "_UDetailsDiscountInfo":
                    // This table has no key or index. Rows for one detail line are told apart only
                    // by the values in its columns.
                    DataContext.Database.CreateTable("_UDetailsDiscountInfo",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DiscountID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Position", DbType.Byte) { IsNullable = false },
                        new TableColumn("MarkOut", DbType.Byte) { IsNullable = false },
                        new TableColumn("Percent", DbType.Decimal) { Precision = 19, Scale= 6, IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6 },
                        new TableColumn("Counter", DbType.Int32) { IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32),
                        new TableColumn("DiscountDetailID", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // The five value columns repeat the types and precisions of the same-named columns
                // in _UDetails, so values move between the tables without rounding. With no key or
                // index, a line can hold several price rows.
                case "_UDetailPriceDiscounts":
                    DataContext.Database.CreateTable("_UDetailPriceDiscounts",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("CurrencyPrice", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Price", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Discount", DbType.Decimal) { Precision = 8, Scale = 6, IsNullable = false }
                        );
                    break;
                // Value and Quantity are both required here, unlike the optional Quantity of the
                // discount tables.
                case "_UDetailPromotionConditionLinks":
                    // No key or index. Promotion condition rows for a line are found by scanning
                    // on UDetailID.
                    DataContext.Database.CreateTable("_UDetailPromotionConditionLinks",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PromotionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PromotionConditionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("MarkOut", DbType.Byte) { IsNullable = false },
                        new TableColumn("Counter", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // Percent, Value and Quantity are all required 19,6 decimals. With no key, the
                // same UDetailID, PromotionID and PromotionBonusID can appear on several rows.
                case "_UDetailPromotionBonusLinks":
                    DataContext.Database.CreateTable("_UDetailPromotionBonusLinks",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PromotionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PromotionBonusID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Percent", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("MarkOut", DbType.Byte) { IsNullable = false },
                        new TableColumn("Counter", DbType.Int32) { IsNullable = false }
                        );
                    break;
                case "_UDetailsPromotionBonusInfo":
                    // Quantity and ProductID may be null, unlike the other amounts in this table.
                    DataContext.Database.CreateTable("_UDetailsPromotionBonusInfo",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PromotionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Percent", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Value", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6 },
                        new TableColumn("Counter", DbType.Int32) { IsNullable = false },
                        new TableColumn("MarkOut", DbType.Byte) { IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32),
                        new TableColumn("PromotionBonusID", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // Quantity is a required 19,6 decimal on every row.
                case "_UDetailMeasureUnitLinks":
                    // No key is defined, so one detail line can hold several rows for the same
                    // MeasureUnitID.
                    DataContext.Database.CreateTable("_UDetailMeasureUnitLinks",
                        new TableColumn("_DIRTY", DbType.Boolean),
                        new TableColumn("UDetailID", DbType.Int32) { IsNullable = false },
                        new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6, IsNullable = false }
                        );
					break;
                case "_VCustomerExpressions":
                    // ExpressionID is the primary key, so each expression appears at most once.
                    DataContext.Database.CreateTable("_VCustomerExpressions",
                        new TableColumn("ExpressionID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false }
                        );
                    break;
                // _VFocusProducts and _VRecommendedProducts share one single-column shape.
                // ProductID is the key, so inserting a product a second time is rejected rather
                // than adding a row.
                case "_VFocusProducts":
                    DataContext.Database.CreateTable("_VFocusProducts",
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false }
                        );
                    break;
                case "_VRecommendedProducts":
                    DataContext.Database.CreateTable("_VRecommendedProducts",
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false }
                        );
                    break;
                // Position is required, so every inserted row must give one.
                case "_VProductListDetails":
                    // ID auto-increments. Position is a separate, caller-supplied ordering and is
                    // not kept unique.
                    DataContext.Database.CreateTable("_VProductListDetails",
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, AutoIncrement = true, IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Position", DbType.Int32) { IsNullable = false }
                    );
                    break;
                case "_VPromotionProducts":
                    // With no key, the same product can appear once for each (DepotID, BankID,
                    // Operation) combination, and also in exact duplicates.
                    DataContext.Database.CreateTable("_VPromotionProducts",
                        new TableColumn("ProductID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DepotID", DbType.Int32) { IsNullable = false },
                        new TableColumn("BankID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Operation", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // This has the same four required columns as _VPromotionProducts, with PromotionID
                // in place of ProductID. With no key or index, lookups by DepotID, BankID or
                // Operation scan the whole table.
                case "_VPromotionDepotLinks":
                    DataContext.Database.CreateTable("_VPromotionDepotLinks",
                        new TableColumn("PromotionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("DepotID", DbType.Int32) { IsNullable = false },
                        new TableColumn("BankID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Operation", DbType.Int32) { IsNullable = false }
                        );
                    break;
                case "_VProductsPaymentTerm":
                    // ProductID is the key, so each product has at most one payment term.
                    DataContext.Database.CreateTable("_VProductsPaymentTerm",
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("PaymentTerm", DbType.Int32) { IsNullable = false }
                        );
                    break;
                case "_VPriceOffers":
                    // ProductID is the key, so a product has only one offer row, whichever custom
                    // list it comes from.
                    DataContext.Database.CreateTable("_VPriceOffers",
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("Price", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
                        new TableColumn("VAT", DbType.Decimal) { IsNullable = false, Precision = 8, Scale = 6 },
                        new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false },
                        new TableColumn("CustomListID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Exclusive", DbType.Boolean) { IsNullable = false }
                    );
                    break;
				// Custom list rows take a caller-supplied ID. DepotID and ReferencePrice have no
				// non-null flag, and ReferencePrice is a Byte, from 0 to 255.
				case "_VCustomLists":
                    DataContext.Database.CreateTable("_VCustomLists",
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("StartDate", DbType.DateTime) { IsNullable = false },
                        new TableColumn("DepotID", DbType.Int32),
                        new TableColumn("ReferencePrice", DbType.Byte),
                        new TableColumn("HasCustomerExpression", DbType.Boolean) { IsNullable = false },
                        new TableColumn("Exclusive", DbType.Boolean) { IsNullable = false }
                    );
                    // This index has only two possible values, so it helps only when filtering on
                    // HasCustomerExpression.
                    DataContext.Database.CreateIndex("_VCustomLists", new IndexColumn("HasCustomerExpression"), false);
                    break;
                // The table has no primary key, so the unique index below is its only constraint.
                case "_VCustomListExpressionProductLinks":
                    DataContext.Database.CreateTable("_VCustomListExpressionProductLinks",
                        new TableColumn("ExpressionID", DbType.Int32) { IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32) { IsNullable = false }
                        );
                    // The unique pair prevents linking the same product to one expression twice.
                    DataContext.Database.CreateIndex("_VCustomListExpressionProductLinks", new IndexColumn[] {new IndexColumn("ExpressionID"), new IndexColumn("ProductID")}, true);
                    break;
                // Unlike _VPriceOffers, ProductID is not the key here. ID auto-increments, and the
                // non-unique ProductID index lets one product have several rows, for example one
                // per custom list or start date. Price, VAT and CurrencyID keep the precisions
                // used in _VPriceOffers.
                case "_VCustomListDetails":
                    DataContext.Database.CreateTable("_VCustomListDetails",
                        new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, AutoIncrement = true, IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Price", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
                        new TableColumn("VAT", DbType.Decimal) { IsNullable = false, Precision = 8, Scale = 6 },
                        new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false },
                        new TableColumn("CustomListID", DbType.Int32) { IsNullable = false },
                        new TableColumn("Exclusive", DbType.Boolean) { IsNullable = false },
                        new TableColumn("StartDate", DbType.DateTime) { IsNullable = false },
                        new TableColumn("Position", DbType.Int32) { IsNullable = false}
                    );
                    DataContext.Database.CreateIndex("_VCustomListDetails", new IndexColumn("ProductID"), false);
                    break;
                // A row that sets only ID, Name, DocumentLink and PropertiesMask gets false for
                // both context flags and all five AffectedByFilter flags, and true for all five
                // InFilter flags. Name is limited to 50 characters and DocumentLink to 255.
                case "_TDocuments":
                    // tableName equals "_TDocuments" here, so this is the same as passing the
                    // literal name.
                    DataContext.Database.CreateTable(tableName,
						new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("Name", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("DocumentLink", DbType.String) { MaxLength = 255, IsNullable = false },
						new TableColumn("PropertiesMask", DbType.Byte) { IsNullable = false },
						new TableColumn("InGlobalContext", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("InVisitContext", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("AffectedByFilter1", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("AffectedByFilter2", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("AffectedByFilter3", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("AffectedByFilter4", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("AffectedByFilter5", DbType.Boolean) { IsNullable = false, DefaultValue = false },
						new TableColumn("InFilter1", DbType.Boolean) { IsNullable = false, DefaultValue = true },
						new TableColumn("InFilter2", DbType.Boolean) { IsNullable = false, DefaultValue = true },
						new TableColumn("InFilter3", DbType.Boolean) { IsNullable = false, DefaultValue = true },
						new TableColumn("InFilter4", DbType.Boolean) { IsNullable = false, DefaultValue = true },
						new TableColumn("InFilter5", DbType.Boolean) { IsNullable = false, DefaultValue = true }
                        );
                    break;
                // ProductType is a required Byte. With no key, the same filter combination can be
                // stored more than once.
                case "_ProductFilters":
                    // Filter IDs may be null here, while _UProducts requires all three. Copying
                    // rows from this table into _UProducts needs a value for each of them.
                    DataContext.Database.CreateTable("_ProductFilters",
						new TableColumn("ProductType", DbType.Byte) { IsNullable = false },
						new TableColumn("Filter1ID", DbType.Int32) { IsNullable = true },
						new TableColumn("Filter2ID", DbType.Int32) { IsNullable = true },
						new TableColumn("Filter3ID", DbType.Int32) { IsNullable = true }
                        );
                    break;
				case "_ProductsPriceStock":
					// Variables declared in one case share the whole switch scope. The later cases
					// therefore reuse this list by assigning a new one, and declaring it again
					// would not compile.
					var columns = new List<TableColumn>();
					// ProductID is the key, so each product has one row holding its price, stock
					// and unit data.
					columns.Add(new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false});
					columns.Add(new TableColumn("ProductCode", DbType.String) { IsNullable = false, MaxLength = 50 });
					columns.Add(new TableColumn("ProductName", DbType.String) { IsNullable = false, MaxLength = 250 });
					// ProductNameSearch has the same 250-character limit as ProductName but no
					// index of its own, since only ProductName is indexed below.
					columns.Add(new TableColumn("ProductNameSearch", DbType.String) { IsNullable = false, MaxLength = 250 });
					columns.Add(new TableColumn("SortCode", DbType.String) { IsNullable = false, MaxLength = 50 });
					columns.Add(new TableColumn("CurrencyPrice", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 });
					columns.Add(new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false });
					// VAT here is 19,6, wider than the 8,6 used for VAT in the detail and price
					// tables. Values copied from those tables always fit.
					columns.Add(new TableColumn("VAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 });
					columns.Add(new TableColumn("Stock", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 });
					columns.Add(new TableColumn("ManagementUnitID", DbType.Int32) { IsNullable = false });
					columns.Add(new TableColumn("BaseMeasureUnitID", DbType.Int32) { IsNullable = false});
					columns.Add(new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false});
					// FromBaseQty and ToUpperQty are integers, so unit conversion factors cannot
					// be fractional in this table.
					columns.Add(new TableColumn("FromBaseQty", DbType.Int32) { IsNullable = false});
					columns.Add(new TableColumn("ToUpperQty", DbType.Int32) { IsNullable = false});
					columns.Add(new TableColumn("IsRecommended", DbType.Boolean) { IsNullable = false});
					columns.Add(new TableColumn("IsFocus", DbType.Boolean) { IsNullable = false});
					// CustomListID is the only column here without IsNullable = false, apart from
					// Position, which has a default instead.
					columns.Add(new TableColumn("CustomListID", DbType.Int32));
					columns.Add(new TableColumn("ExclusiveCustomList", DbType.Boolean) { IsNullable = false});
					// Position defaults to int.MaxValue. Products given no position therefore sort
					// after all positioned ones in an ascending order by Position.
					columns.Add(new TableColumn("Position", DbType.Int32) { DefaultValue = int.MaxValue });

					// The columns are passed as an array followed by true, the same call form the
					// other two list-built cases use.
					DataContext.Database.CreateTable("_ProductsPriceStock", columns.ToArray(), true);
					// The ProductName index is not unique, so two products may share a name.
					DataContext.Database.CreateIndex("_ProductsPriceStock", new IndexColumn("ProductName"), false);
					break;
				case "_ProductsColletQR":
					// A new list replaces the previous one, because the columns already passed to
					// CreateTable must not be carried into this table.
					columns = new List<TableColumn>();
					// ProductID is again the key. This table keeps fewer product columns than
					// _ProductsPriceStock and adds IsMandatory.
					columns.Add(new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false });
					columns.Add(new TableColumn("ProductCode", DbType.String) { IsNullable = false, MaxLength = 50 });
					columns.Add(new TableColumn("ProductName", DbType.String) { IsNullable = false, MaxLength = 250 });
					columns.Add(new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false });
					columns.Add(new TableColumn("SortCode", DbType.String) { IsNullable = false, MaxLength = 50 });
					// The flag columns default to false, so inserts may leave them out.
					columns.Add(new TableColumn("IsRecommended", DbType.Boolean) { IsNullable = false, DefaultValue = false });
					columns.Add(new TableColumn("IsFocus", DbType.Boolean) { IsNullable = false, DefaultValue = false });
					columns.Add(new TableColumn("IsMandatory", DbType.Boolean) { IsNullable = false, DefaultValue = false });

					DataContext.Database.CreateTable("_ProductsColletQR", columns.ToArray(), true);
					DataContext.Database.CreateIndex("_ProductsColletQR", new IndexColumn("ProductName"), false);
					break;
				case "_ProductValueAttributes":
					// The columns after ProductID come from CustomAttributesDbHelper. The schema
					// of this table changes whenever the product attribute definitions change, so
					// it must be recreated to pick them up.
					columns = new List<TableColumn>();
					// ProductID is added before the attribute columns, so it is the first column
					// and the key whatever the helper returns. With no attribute columns the table
					// holds ProductID alone. List.AddRange throws ArgumentNullException if the
					// helper returns null.
					columns.Add(new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false });
					columns.AddRange(CustomAttributesDbHelper.GetTableColumnsDefinitions(CustomAttributeEntity.Product));
					DataContext.Database.CreateTable("_ProductValueAttributes", columns.ToArray(), true);
					break;
				// Weight is an Int32 here, so a product's weight cannot hold fractions, while
				// header Weight is decimal 19,6. VAT is 8,6 and Position defaults to int.MaxValue,
				// as in _ProductsPriceStock. CurrencyMinPrice is required next to CurrencyPrice.
				case "_UProducts":
					// Filter1ID to Filter3ID are required here, unlike in _ProductFilters.
					DataContext.Database.CreateTable("_UProducts",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("ProductCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("ProductName", DbType.String) { IsNullable = false, MaxLength = 250 },
						new TableColumn("ProductNameSearch", DbType.String) { IsNullable = false, MaxLength = 250 },
						new TableColumn("SortCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("BaseMeasureUnitID", DbType.Int32) { IsNullable = false },
						new TableColumn("Weight", DbType.Int32) { IsNullable = false },
						new TableColumn("CurrencyID", DbType.Int32) { IsNullable = false },
						new TableColumn("CurrencyPrice", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("CurrencyMinPrice", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("VAT", DbType.Decimal) { IsNullable = false, Precision = 8, Scale = 6 },
						new TableColumn("Stock", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("TotalStock", DbType.Decimal) { Precision = 19, Scale = 6 },
						new TableColumn("Quantity", DbType.Decimal) { Precision = 19, Scale = 6 },
						new TableColumn("RetailQuantity", DbType.Decimal) { Precision = 19, Scale = 6 },
						new TableColumn("Damaged", DbType.Decimal) { Precision = 19, Scale = 6 },
						new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false },
						new TableColumn("ManagementUnitID", DbType.Int32),
						new TableColumn("IsFocus", DbType.Boolean) { IsNullable = false },
						new TableColumn("IsRecommended", DbType.Boolean) { IsNullable = false },
						new TableColumn("HasPromotion", DbType.Boolean) { IsNullable = false },
						new TableColumn("CustomListID", DbType.Int32),
						new TableColumn("ExclusiveCustomList", DbType.Boolean) { IsNullable = false },
						new TableColumn("PaymentTerm", DbType.Int32),
						new TableColumn("PropertiesMask", DbType.Byte) { IsNullable = false },
						new TableColumn("Filter1ID", DbType.Int32) { IsNullable = false},
						new TableColumn("Filter2ID", DbType.Int32) { IsNullable = false},
						new TableColumn("Filter3ID", DbType.Int32) { IsNullable = false},
						new TableColumn("Comment", DbType.String) { MaxLength = 100 },
						new TableColumn("RetailComment", DbType.String) { MaxLength = 100 },
						new TableColumn("ImageLink", DbType.String) { MaxLength = 255 },
						new TableColumn("Position", DbType.Int32) { DefaultValue = int.MaxValue }
						);
					DataContext.Database.CreateIndex("_UProducts", new IndexColumn("ProductName"), false);
                    // Index column order matters. These composite indexes serve sorts by Position
                    // and then name, or by Position, then SortCode, then name. A query sorting by
                    // name alone uses the single-column index above.
                    DataContext.Database.CreateIndex("_UProducts", new IndexColumn[] {new IndexColumn("Position"), new IndexColumn("ProductName")}, false);
                    // Products without a position all hold int.MaxValue. Within that group, these
                    // indexes order rows by SortCode and then name, or by name alone.
                    DataContext.Database.CreateIndex("_UProducts", new IndexColumn[] {new IndexColumn("Position"), new IndexColumn("SortCode"), new IndexColumn("ProductName")}, false);
                    // This index serves filtering by the three filter IDs in this order. A query
                    // that filters on Filter2ID or Filter3ID without Filter1ID cannot use its
                    // leading columns.
                    DataContext.Database.CreateIndex("_UProducts", new IndexColumn[] {new IndexColumn("Filter1ID"), new IndexColumn("Filter2ID"), new IndexColumn("Filter3ID"), new IndexColumn("ProductID")}, false);
					break;
				// DocumentTypeID is a required Byte, while PrintLayoutID is explicitly nullable.
				case "_ActiveSeries":
					// No key is defined, so one DocumentTypeID can have several series rows.
					DataContext.Database.CreateTable("_ActiveSeries",
						new TableColumn("DocumentTypeID", DbType.Byte) { IsNullable = false },
						new TableColumn("PrintLayoutID", DbType.Int32) { IsNullable = true },
						new TableColumn("DocumentSeriesID", DbType.Int32) { IsNullable = false }
					);
					break;
				// Survey rows take a caller-supplied ID. Name is at most 26 characters and
				// ProductExpressionID may be null. Importance and PropertiesMask are Bytes, from 0
				// to 255.
				case "_VCustomerSurveys":
					DataContext.Database.CreateTable("_VCustomerSurveys",
						new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("Name", DbType.String) { IsNullable = false, MaxLength = 26 },
						new TableColumn("ProductExpressionID", DbType.Int32) { IsNullable = true },
						new TableColumn("Importance", DbType.Byte) { IsNullable = false },
						new TableColumn("PropertiesMask", DbType.Byte) { IsNullable = false }
					);
					break;
				// ProductID is the key. Stock, Price and Packagings are explicitly nullable, while
				// MaskFields is a required Int32. Unlike _ProductsPriceStock, no ProductName index
				// is created.
				case "_SurveyProducts":
					DataContext.Database.CreateTable("_SurveyProducts",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("ProductCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("ProductName", DbType.String) { IsNullable = false, MaxLength = 250 },
						new TableColumn("ProductType", DbType.Byte) { IsNullable = false },
						new TableColumn("SortCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("Stock", DbType.Decimal) { IsNullable = true, Precision = 19, Scale = 6 },
						new TableColumn("Price", DbType.Decimal) { IsNullable = true, Precision = 19, Scale = 6 },
						new TableColumn("Packagings", DbType.Decimal) { IsNullable = true, Precision = 19, Scale = 6 },
						new TableColumn("MaskFields", DbType.Int32) { IsNullable = false },
						new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false },
						new TableColumn("IsRecommended", DbType.Boolean) { IsNullable = false },
						new TableColumn("IsFocus", DbType.Boolean) { IsNullable = false }
					);
					break;
				case "_VCustomerSurveysQuestions":
					// With no key, a question can be listed more than once for the same survey.
					DataContext.Database.CreateTable("_VCustomerSurveysQuestions",
						new TableColumn("SurveyID", DbType.Int32) { IsNullable = false },
						new TableColumn("QuestionID", DbType.Int32) { IsNullable = false },
						new TableColumn("Importance", DbType.Byte) { IsNullable = false }
					);
					break;
				case "_ROrders":
					// ProductID is the key, so each product has a single aggregated row for
					// ordered and delivered totals.
					DataContext.Database.CreateTable("_ROrders",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("Quantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueWithVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueNoVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("DeliveredQuantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("DeliveredValueWithVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("DeliveredValueNoVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 }
					);
					break;
				// This is the same layout as _ROrders without the delivered columns, and ProductID
				// as the key gives one row per product.
				case "_RSales":
					DataContext.Database.CreateTable("_RSales",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("Quantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueWithVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueNoVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 }
					);
					break;
				// The columns are identical to those of _RSales.
				case "_RReturns":
					DataContext.Database.CreateTable("_RReturns",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("Quantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueWithVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("ValueNoVAT", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 }
					);
					break;
				case "_Target1AchievedValues":
					// No column is a key here, so a target can hold many rows, one per operation
					// or more.
					DataContext.Database.CreateTable("_Target1AchievedValues",
						new TableColumn("TargetID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("OperationID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("Operation", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("IsUnfinished", DbType.Boolean) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("Value", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 }
					);
					break;
				// As in _Target1AchievedValues, no column is a key. This table records CustomerID
				// and ProductID, both required, in place of a Value amount.
				case "_Target3AchievedValues":
					DataContext.Database.CreateTable("_Target3AchievedValues",
						new TableColumn("TargetID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("OperationID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("Operation", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("IsUnfinished", DbType.Boolean) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("CustomerID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false }
					);
					break;
                // The three _TGroupQuestions tables share one shape: a required GroupID and
                // QuestionID with no key or index. The same pair can therefore be stored more than
                // once in each.
                case "_TGroupQuestionsWithDefaultAnswers":
                    DataContext.Database.CreateTable("_TGroupQuestionsWithDefaultAnswers",
                        new TableColumn("GroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
                        new TableColumn("QuestionID", DbType.Int32) { IsNullable = false }
                    );
                    break;
                case "_TGroupQuestionsWithResponses":
                    DataContext.Database.CreateTable("_TGroupQuestionsWithResponses",
                        new TableColumn("GroupID", DbType.Int32) { IsNullable = false },
                        new TableColumn("QuestionID", DbType.Int32) { IsNullable = false }
                    );
                    break;
                case "_TGroupQuestionsWithDeleteDefaultAnswers":
                    DataContext.Database.CreateTable("_TGroupQuestionsWithDeleteDefaultAnswers",
                        new TableColumn("GroupID", DbType.Int32) { IsNullable = false },
                        new TableColumn("QuestionID", DbType.Int32) { IsNullable = false }
                    );
                    break;
                case "_TLeafGroupCountResponses":
                    // LeafGroupID is the key. The IR counters default to 0, so inserts that set
                    // only the plain counts still satisfy the non-null rule.
                    DataContext.Database.CreateTable("_TLeafGroupCountResponses",
                        new TableColumn("LeafGroupID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("CountQuestions", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountResponses", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountQuestionsIR", DbType.Int32) { IsNullable = false, DefaultValue = 0 },
                        new TableColumn("CountResponsesIR", DbType.Int32) { IsNullable = false, DefaultValue = 0 }
                        );
                    break;
                // With no key, one LeafGroupID can have rows for several QuestionnaireResultIDs.
                // Unlike _TLeafGroupCountResponses, the IR counters have no default here and must
                // be set on insert. TakenPictures defaults to 0.
                case "_TLeafGroupResultInfo":
                    DataContext.Database.CreateTable("_TLeafGroupResultInfo",
                        new TableColumn("QuestionnaireResultID", DbType.Int32) { IsNullable = false },
                        new TableColumn("LeafGroupID", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountQuestions", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountResponses", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountQuestionsIR", DbType.Int32) { IsNullable = false },
                        new TableColumn("CountResponsesIR", DbType.Int32) { IsNullable = false },
                        new TableColumn("Mandatory", DbType.Int32) { IsNullable = false, DefaultValue = false },
                        new TableColumn("CanTakePictures", DbType.Int32) { IsNullable = false, DefaultValue = false },
                        new TableColumn("MustTakePictures", DbType.Int32) { IsNullable = false, DefaultValue = false },
                        new TableColumn("TakenPictures", DbType.Int32) { IsNullable = false, DefaultValue = 0 }
                        );
                    break;
                // Context is required and at most 512 characters. JSONResult is explicitly
                // nullable and allows up to 64000 characters.
                case "_TJSONResultsIR":
                    DataContext.Database.CreateTable("_TJSONResultsIR",
						new TableColumn("Date", DbType.DateTime) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("CustomerID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("Context", DbType.String) { IsNullable = false, MaxLength = 512},
						new TableColumn("JSONResult", DbType.String) { IsNullable = true, MaxLength = 64000 }
						);
					// The unique index allows one result per date, customer and context. A second
					// save for the same combination must update the existing row instead of
					// inserting.
					DataContext.Database.CreateIndex("_TJSONResultsIR", new IndexColumn[] { new IndexColumn("Date"), new IndexColumn("CustomerID"), new IndexColumn("Context") }, true);
                    break;
                // PrevQuestionnaireID and HistoryQuestionnaireResultID are explicitly nullable.
                // PropertiesMask is an Int32 here, unlike the Byte masks of _TDocuments and
                // _VCustomerSurveys.
                case "_TVisitInfoQuestionnaires":
                    // No key is defined, so a customer can have several rows for the same
                    // questionnaire.
                    DataContext.Database.CreateTable("_TVisitInfoQuestionnaires",
                        new TableColumn("CustomerID", DbType.Int32) { IsNullable = false },
                        new TableColumn("QuestionnaireID", DbType.Int32) { IsNullable = false },
                        new TableColumn("PrevQuestionnaireID", DbType.Int32) { IsNullable = true },
                        new TableColumn("PropertiesMask", DbType.Int32) { IsNullable = false },
                        new TableColumn("HistoryQuestionnaireResultID", DbType.Int32) { IsNullable = true }
                        );
                    break;
                // Two required IDs with no key or index, so the same pair can repeat.
                case "_TExpressionProductReunions":
					DataContext.Database.CreateTable("_TExpressionProductReunions",
                        new TableColumn("ExpressionReunionID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false }
						);
                    break;
                // PreserveAnswers and Mandatory are Bytes that default to 0, so a link that sets
                // only ProductID and ProductInfoID is accepted. With no key, one product can link
                // to several ProductInfoIDs.
                case "_TVisitQProductInfoLinks":
                    DataContext.Database.CreateTable("_TVisitQProductInfoLinks",
                        new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
                        new TableColumn("ProductInfoID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
                        new TableColumn("PreserveAnswers", DbType.Byte) { IsNullable = false, DefaultValue = 0},
                        new TableColumn("Mandatory", DbType.Byte) { IsNullable = false, DefaultValue = 0}
                        );
                    break;
                // ProductInfoID is the key, so each product info has at most one result row. Both
                // result IDs may be null.
                case "_TVisitQProductInfoResult":
                    DataContext.Database.CreateTable("_TVisitQProductInfoResult",
                        new TableColumn("ProductInfoID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
                        new TableColumn("ProductInfoResultID", DbType.Int32) { IsPrimaryKey = false, IsNullable = true },
                        new TableColumn("HistoryProductInfoResultID", DbType.Int32) { IsPrimaryKey = false, IsNullable = true }
                        );
                    break;
				// Leaf group rows have no key, and all four IDs are required.
				case "_LeafGroups":
					DataContext.Database.CreateTable("_LeafGroups",
						new TableColumn("QuestionnaireID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("GroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("LeafGroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("LeafLevel", DbType.Int32) { IsPrimaryKey = false, IsNullable = false }
						);
					break;
				// Five required Int32 columns with no key, so identical mapping rows may repeat.
				case "_MatchingGroups":
					DataContext.Database.CreateTable("_MatchingGroups",
						new TableColumn("QuestionnaireID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("SourceQuestionnaireID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("GroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("SourceGroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("Level", DbType.Int32) { IsPrimaryKey = false, IsNullable = false } 
						);
					break;
				// GroupSourceID, GroupSourceType, SourceID and SourceType are explicitly nullable,
				// and the two type columns are Bytes. ValueResponse is a nullable 19,6 decimal,
				// and the other four IDs are required.
				case "_QuestionValueResults":
					DataContext.Database.CreateTable("_QuestionValueResults",
						new TableColumn("QuestionnaireResultID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("QuestionnaireID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("QuestionnaireClassID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("LeafGroupID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("GroupSourceID", DbType.Int32) { IsPrimaryKey = false, IsNullable = true },
						new TableColumn("GroupSourceType", DbType.Byte) { IsPrimaryKey = false, IsNullable = true },
						new TableColumn("QuestionID", DbType.Int32) { IsPrimaryKey = false, IsNullable = false },
						new TableColumn("SourceID", DbType.Int32) { IsPrimaryKey = false, IsNullable = true },
						new TableColumn("SourceType", DbType.Byte) { IsPrimaryKey = false, IsNullable = true },
						new TableColumn("ValueResponse", DbType.Decimal) { IsPrimaryKey = false, IsNullable = true, Precision = 19, Scale = 6 }
						);
					break;
				// ProductID is the key. Quantity, Damaged, RQuantity and RDamaged are required
				// 19,6 decimals, and FromBaseQty and ToUpperQty are integers as in
				// _ProductsPriceStock.
				case "_EmployeeProductsStock":
					DataContext.Database.CreateTable("_EmployeeProductsStock",
						new TableColumn("ProductID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("ProductCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("ProductType", DbType.Byte) { IsNullable = false},
						new TableColumn("ProductName", DbType.String) { IsNullable = false, MaxLength = 250 },
						new TableColumn("SortCode", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("MeasureUnitID", DbType.Int32) { IsNullable = false },
						new TableColumn("ManagementUnitID", DbType.Int32),
						new TableColumn("Quantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("Damaged", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("RQuantity", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("RDamaged", DbType.Decimal) { IsNullable = false, Precision = 19, Scale = 6 },
						new TableColumn("FromBaseQty", DbType.Int32) { IsNullable = false },
						new TableColumn("ToUpperQty", DbType.Int32) { IsNullable = false }
						);
					// As in _ProductsPriceStock, the ProductName index is not unique.
					DataContext.Database.CreateIndex("_EmployeeProductsStock", new IndexColumn("ProductName"), false);
					break;
                // AttributeID is the key, so each attribute maps to exactly one list item, group
                // source, question and answer. All five columns are required.
                case "_PhotoPresenceMap":
					DataContext.Database.CreateTable("_PhotoPresenceMap",
						new TableColumn("AttributeID", DbType.Int32) { IsPrimaryKey = true, IsNullable = false },
						new TableColumn("ListItemID", DbType.Int32) { IsNullable = false },
						new TableColumn("GroupSourceID", DbType.Int32) { IsNullable = false },
						new TableColumn("QuestionID", DbType.Int32) { IsNullable = false },
						new TableColumn("AnswerID", DbType.Int32) { IsNullable = false }
                        );
                    break;
                // There is no key. The first five columns are required, while ResultDate,
                // QuestionID, ResponseAnswerID, Present and Pictures are explicitly nullable.
                case "_ReportPresence":
					DataContext.Database.CreateTable("_ReportPresence",
						new TableColumn("QuestionnaireID", DbType.Int32) { IsNullable = false },
						new TableColumn("CustomerID", DbType.Int32) { IsNullable = false },
						new TableColumn("AttributeID", DbType.Int32) { IsNullable = false },
						new TableColumn("ListItemID", DbType.Int32) { IsNullable = false },
						new TableColumn("Contracted", DbType.Boolean) { IsNullable = false },
						new TableColumn("ResultDate", DbType.DateTime) { IsNullable = true },
						new TableColumn("QuestionID", DbType.Int32) { IsNullable = true },
						new TableColumn("ResponseAnswerID", DbType.Int32) { IsNullable = true },
						new TableColumn("Present", DbType.Int32) { IsNullable = true },
						new TableColumn("Pictures", DbType.Int32) { IsNullable = true }
						);
					break;
                // The key is QuestionnaireGroupID, not QuestionnaireID, so one questionnaire can
                // have many rows but each group appears only once. GroupName and Response allow 50
                // characters and Question 255, and only Response may be null.
                case "_SummaryPhotoPresences":
					DataContext.Database.CreateTable("_SummaryPhotoPresences",
						new TableColumn("QuestionnaireID", DbType.Int32) { IsNullable = false },
						new TableColumn("QuestionnaireGroupID", DbType.Int32) { IsPrimaryKey = true , IsNullable = false},
						new TableColumn("GroupName", DbType.String) { IsNullable = false, MaxLength = 50 },
						new TableColumn("Question", DbType.String) { IsNullable = false, MaxLength = 255 },
						new TableColumn("Response", DbType.String) { IsNullable = true, MaxLength = 50 },
						new TableColumn("Presence", DbType.Byte) { IsNullable = false },
						new TableColumn("Pictures", DbType.Int32) { IsNullable = false }
						);
					break;
                // Four required Int32 columns with no key or index.
                case "_CylerexDetails":
					DataContext.Database.CreateTable("_CylerexDetails",
						new TableColumn("GruppoID", DbType.Int32) { IsNullable = false },
						new TableColumn("InsegnaID", DbType.Int32) { IsNullable = false },
						new TableColumn("BigEventID", DbType.Int32) { IsNullable = false },
						new TableColumn("Nr", DbType.Int32) { IsNullable = false }
						);
					break;
                // _CylerexGrouped1 and _CylerexGrouped2 have identical columns: six required Int32
                // values with no key or index.
                case "_CylerexGrouped1":
					DataContext.Database.CreateTable("_CylerexGrouped1",
						new TableColumn("GruppoID", DbType.Int32) { IsNullable = false },
						new TableColumn("InsegnaID", DbType.Int32) { IsNullable = false },
						new TableColumn("Potenziale", DbType.Int32) { IsNullable = false },
						new TableColumn("Concordato", DbType.Int32) { IsNullable = false },
						new TableColumn("Allestito", DbType.Int32) { IsNullable = false },
						new TableColumn("ExecutionOK", DbType.Int32) { IsNullable = false }
						);
					break;
                case "_CylerexGrouped2":
					DataContext.Database.CreateTable("_CylerexGrouped2",
						new TableColumn("GruppoID", DbType.Int32) { IsNullable = false },
						new TableColumn("InsegnaID", DbType.Int32) { IsNullable = false },
						new TableColumn("Potenziale", DbType.Int32) { IsNullable = false },
						new TableColumn("Concordato", DbType.Int32) { IsNullable = false },
						new TableColumn("Allestito", DbType.Int32) { IsNullable = false },
						new TableColumn("ExecutionOK", DbType.Int32) { IsNullable = false }
						);
					break;
                // Name and Insegna allow 100 characters each, and all eight columns are required.
                case "_CylerexResults":
					// ID is not declared as a key here, so repeated IDs are accepted.
					DataContext.Database.CreateTable("_CylerexResults",
						new TableColumn("ID", DbType.Int32) { IsNullable = false },
						new TableColumn("Name", DbType.String) { IsNullable = false, MaxLength = 100 },
						new TableColumn("InsegnaID", DbType.Int32) { IsNullable = false },
						new TableColumn("Insegna", DbType.String) { IsNullable = false, MaxLength = 100 },
						new TableColumn("Potenziale", DbType.Int32) { IsNullable = false },
						new TableColumn("Concordato", DbType.Int32) { IsNullable = false },
						new TableColumn("Allestito", DbType.Int32) { IsNullable = false },
						new TableColumn("ExecutionOK", DbType.Int32) { IsNullable = false }
						);
					break;
            }
        }
    }
}
