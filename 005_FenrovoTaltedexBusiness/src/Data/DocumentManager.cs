/*
 * Keeps a working table, _TDocuments, that decides which multimedia documents are shown, and also
 * counts, saves and deletes unfinished documents (_UHeaders), tracks active document series and
 * builds file paths. The multimedia flow runs in order: BuildMultimediaDocuments copies _Documents
 * into _TDocuments and marks which filters affect each row. PrepareMultimediaDocuments then raises
 * either the visit or the global context flag, and the filter methods set the InFilter1..5
 * columns. GetConnectorMultimediaDocuments reads the rows where all of these flags agree. The last
 * selected item of each filter is cached in static fields shared by every instance. Writes that
 * span several statements run inside DataContext.Database transactions, roll back on error and
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Data
{
	internal class DocumentManager : TaltedexManager, Interfaces.IDocumentManager
	{
		/// <summary>
		/// Last filter item written to each InFilterN column; zero stands for the "all" item. The
		/// fields are static, so a later instance skips a write that an earlier one already made.
		/// They start at 0 whatever the table holds, so the cache only matches _TDocuments after a
		/// forced write, as done by ResetMultimediaFilters or the five-argument
		/// PrepareMultimediaDocuments.
		/// </summary>
		private static int _filter1ID;
		private static int _filter2ID;
		private static int _filter3ID;
		private static int _filter4ID;
		private static int _filter5ID;

		// visit multimedia documents preparation
		public void ResetMultimediaFilters()
		{
			// The force flag matters here: the cached IDs may already be 0, and without forcing
			// nothing would be written to the table.
			CheckAndUpdateDocumentFilter1(0, true);
			CheckAndUpdateDocumentFilter2(0, true);
			CheckAndUpdateDocumentFilter3(0, true);
			CheckAndUpdateDocumentFilter4(0, true);
			CheckAndUpdateDocumentFilter5(0, true);
		}

		public List<DocumentFilterItem> GetFilter1Items()
		{
			// With a visit open, items are listed in the visit context, otherwise in the global
			// context. Filter 1 has no earlier filter to narrow it.
			return GetMultimediaDocumentFilterItems(1, ApplicationContext.Current.CurrentVisit != null);
		}

		public List<DocumentFilterItem> GetFilter2Items(int filter1ID)
		{
			// Each GetFilterNItems first applies the selections of every earlier filter, writing
			// to _TDocuments only where a selection changed. It then lists the items of filter N
			// among documents that pass those earlier filters.
			CheckAndUpdateDocumentFilter1(filter1ID);
			return GetMultimediaDocumentFilterItems(2, ApplicationContext.Current.CurrentVisit != null);
		}

		public List<DocumentFilterItem> GetFilter3Items(int filter1ID, int filter2ID)
		{
			// Example: GetFilter3Items(7, 0) rewrites InFilter1 only if filter 1 was not already
			// 7, and resets filter 2 to "all" only if it held another item. It then queries filter
			// 3 items with InFilter1 = 1 AND InFilter2 = 1.
			CheckAndUpdateDocumentFilter1(filter1ID);
			CheckAndUpdateDocumentFilter2(filter2ID);
			return GetMultimediaDocumentFilterItems(3, ApplicationContext.Current.CurrentVisit != null);
		}

		public List<DocumentFilterItem> GetFilter4Items(int filter1ID, int filter2ID, int filter3ID)
		{
			CheckAndUpdateDocumentFilter1(filter1ID);
			CheckAndUpdateDocumentFilter2(filter2ID);
			CheckAndUpdateDocumentFilter3(filter3ID);
			return GetMultimediaDocumentFilterItems(4, ApplicationContext.Current.CurrentVisit != null);
		}

		public List<DocumentFilterItem> GetFilter5Items(int filter1ID, int filter2ID, int filter3ID, int filter4ID)
		{
			CheckAndUpdateDocumentFilter1(filter1ID);
			CheckAndUpdateDocumentFilter2(filter2ID);
			CheckAndUpdateDocumentFilter3(filter3ID);
			CheckAndUpdateDocumentFilter4(filter4ID);
			// Filter 5's own selection is never applied on this path; only the five-argument
			// PrepareMultimediaDocuments overload writes it.
			return GetMultimediaDocumentFilterItems(5, ApplicationContext.Current.CurrentVisit != null);
		}

		public void PrepareMultimediaDocuments(int? customerID)
		{
			// Presentations qualify while their EndDate is on or after this converted date, so one
			// ending today still counts.
			DateTime todayDate = DateTimeUtils.GetStandardTime(DateTime.Today);

			try
			{
				DataContext.Database.BeginTransaction();
				// Clearing both flags first makes the two contexts exclusive: after a customer
				// call InGlobalContext is 0 everywhere, and after a global call InVisitContext is.
				// Without this, flags left from an earlier customer would stay set.
				DataContext.Database.ExecuteNonQuery("UPDATE [_TDocuments] SET InGlobalContext = 0, InVisitContext = 0");
				// With a customer, a presentation counts if it names that customer or has a
				// customer expression listed in _VCustomerExpressions. Without a customer, only
				// presentations with neither a customer nor an expression count.
				if (customerID != null)
					DataContext.Database.ExecuteNonQuery(
						@"UPDATE [_TDocuments] SET InVisitContext = 1 WHERE ID IN
                          (SELECT DISTINCT [_Documents].[ID] FROM [_Documents]
                            INNER JOIN [_PresentationDocumentLinks] ON [_Documents].[ID] = [_PresentationDocumentLinks].[DocumentID]
                            INNER JOIN [_Presentations] ON [_PresentationDocumentLinks].[PresentationID] = [_Presentations].[ID]
                            WHERE ( [_Presentations].[CustomerID] = @CustomerID OR ([_Presentations].[CustomerExpressionID] IS NOT NULL AND [_Presentations].[CustomerExpressionID] IN (SELECT [ExpressionID] FROM [_VCustomerExpressions])))
                                   AND [_Presentations].[EndDate] >= @EndDate)
                            ",
						DataContext.Database.CreateParameter("@EndDate", DbType.DateTime, todayDate),
						DataContext.Database.CreateParameter("@CustomerID", DbType.Int32, customerID.Value));
				else
					DataContext.Database.ExecuteNonQuery(
						@"UPDATE [_TDocuments] SET InGlobalContext = 1 WHERE ID IN
                          (SELECT DISTINCT [_Documents].[ID] FROM [_Documents]
                           INNER JOIN [_PresentationDocumentLinks] ON [_Documents].[ID] = [_PresentationDocumentLinks].[DocumentID]
                           INNER JOIN [_Presentations] ON [_PresentationDocumentLinks].[PresentationID] = [_Presentations].[ID]
                           WHERE [_Presentations].[CustomerExpressionID] IS NULL AND [_Presentations].[CustomerID] IS NULL AND [_Presentations].[EndDate] >= @EndDate)",
						DataContext.Database.CreateParameter("@EndDate", DbType.DateTime, todayDate));
				DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				// Rolling back before rethrowing leaves every flag as it was before the call, and
				// the caller sees the original exception.
				DataContext.Database.RollbackTransaction();
				throw;
			}
		}

		public void PrepareMultimediaDocuments(int filter1ID, int filter2ID, int filter3ID, int filter4ID, int filter5ID)
		{
			// Every column is rewritten even when the cached ID already matches, and the cache
			// then holds these five IDs.
			CheckAndUpdateDocumentFilter1(filter1ID, true);
			CheckAndUpdateDocumentFilter2(filter2ID, true);
			CheckAndUpdateDocumentFilter3(filter3ID, true);
			CheckAndUpdateDocumentFilter4(filter4ID, true);
			CheckAndUpdateDocumentFilter5(filter5ID, true);
		}

		public BusinessObjectConnector<MultimediaDocument> GetConnectorMultimediaDocuments(string searchText, int? customerID)
		{
			// Returns null, with no query run, when the multimedia folder cannot be ensured, so
			// callers must handle a null connector.
			if (!FileHelper.EnsureDirectoryExists(GetMultimediaDocumentsFolder()))
				return null;

			// The search clause and its parameter are added under the same non-empty test. Both
			// must change together, or the command would reference an unbound @SearchText.
			string searchClause = string.Empty;
			if (!string.IsNullOrEmpty(searchText))
				searchClause = string.Format(" AND ({0} LIKE {1})", DataContext.Database.PrepareComparison("[Name]"), DataContext.Database.PrepareComparison("@SearchText"));
			// This must pick the same flag that PrepareMultimediaDocuments raised for a customerID
			// with the same nullness. Otherwise no rows match.
			string viewClause = customerID != null ? "InVisitContext = 1" : "InGlobalContext = 1";
			// The shown code only ever writes 0 or 1 into the InFilter columns, so a product equal
			// to 1 means the document passes all five filters.
			string sqlText = string.Format(@"SELECT [ID], [Name], [DocumentLink], [PropertiesMask] FROM [_TDocuments]
                                   WHERE {0} AND InFilter1 * InFilter2 * InFilter3 * InFilter4 * InFilter5 = 1 {1}", viewClause, searchClause);
			DbCommand command = DataContext.Database.CreateSqlStringCommand(sqlText);
			if (!string.IsNullOrEmpty(searchText))
				DataContext.Database.AddParameter(command, "SearchText", DbType.String, DataContext.Database.PrepareFilterText(searchText, false, true));
			return DataContext.Database.GetConnector<MultimediaDocument>(command, true);
		}

		public int GetMultimediaDocumentsCount(bool customerContext)
		{
			// Queries the source tables directly rather than _TDocuments, so the count does not
			// depend on any earlier preparation.
			return FindMultimediaDocumentsCount(customerContext);
		}

		public bool IsPresentedAllMandatoryMultimediaDocuments()
		{
			// Counts mandatory visit-context documents (every Mandatory bit set in PropertiesMask)
			// that have no undeleted link to the current visit. A result of 0 means all were
			// presented. CurrentVisit.ID is read directly, so a visit must be open.
			int? remainingCount = DataContext.Database.ExecuteScalar<int?>(@"SELECT COUNT(*) FROM _TDocuments WHERE InVisitContext = 1 AND PropertiesMask & @Mandatory = @Mandatory AND  ID NOT IN (SELECT DocumentID FROM _VisitDocumentLinks WHERE VisitID = @VisitID AND [Delete] = 0) ",
				DataContext.Database.CreateParameter("Mandatory", DbType.Byte, MultimediaPropertiesMask.Mandatory),
				DataContext.Database.CreateParameter("VisitID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID));
			return remainingCount == 0;
		}

		public void SaveMultimediaDocumentData(MultimediaDocument document, byte[] data)
		{
			// File.WriteAllBytes overwrites any file already at the proposed name; the document is
			// then bound to the written file.
			string filePath = System.IO.Path.Combine(GetMultimediaDocumentsFolder(), document.GetProposedFileName());
			System.IO.File.WriteAllBytes(filePath, data);
			document.SetFileInfo(new System.IO.FileInfo(filePath));
		}

		public void ClearMultimediaDocumentData(MultimediaDocument document)
		{
			// Removes the same path that SaveMultimediaDocumentData writes to and unbinds the file
			// from the document.
			FileHelper.SafeDelete(System.IO.Path.Combine(GetMultimediaDocumentsFolder(), document.GetProposedFileName()));
			document.SetFileInfo(null);
		}

		public void ClearMultimediaDocumentsData()
		{
			// Deletes only the top-level files of the folder; no subfolder and no database row is
			// touched. DirectoryInfo.GetFiles throws if the folder is missing, since this method
			// does not create it.
			DirectoryInfo multimediaDocumentsDir = new DirectoryInfo(GetMultimediaDocumentsFolder());
			foreach (FileInfo info in multimediaDocumentsDir.GetFiles())
				FileHelper.SafeDelete(info.FullName);
		}

		public long GetMultimediaDocumentsTotalSize()
		{
			DirectoryInfo multimediaDocumentsDir = new DirectoryInfo(GetMultimediaDocumentsFolder());
			FileInfo[] files = multimediaDocumentsDir.GetFiles();
			// Total size in bytes of top-level files only; an empty folder gives 0.
			return files.Sum(x => x.Length);
		}

		// document management
		public int GetPendingDocumentsCount(int visitID, Operation operation, OperationTypes type)
		{
			// For orders only, the most recent derogated order of the visit bounds the count.
			// Example: if that order has ID 40 and non-derogated orders 35, 38 and 42 exist, only
			// 35 and 38 are counted.
			int? lastDerogatedDocumentID = GetLastDerogatedDocumentID(visitID, operation, type);
			// Orders exclude derogated headers; other operations exclude headers already linked in
			// _UHeaderSales. OperationTypes.All adds no Main test, Main requires Main = 1, and any
			// other value requires Main = 0.
			return DataContext.Database.ExecuteScalar<int>(
				string.Format(
					@"SELECT COUNT(*) FROM [_UHeaders] WHERE [_UHeaders].[VisitID] = @visitID AND {0} {1} {2} {3}",
					GetSaleTypeFilter(operation),
					operation == Operation.Order ? " AND [DerogationID] IS NULL" : "AND [_UHeaders].[ID] NOT IN (SELECT [_UHeaderSales].[UHeaderID] FROM [_UHeaderSales])",
					type == OperationTypes.All ? string.Empty : (type == OperationTypes.Main ? "AND [_UHeaders].[Main] = 1" : "AND [_UHeaders].[Main] = 0"),
					lastDerogatedDocumentID != null ? string.Format(" AND [_UHeaders].[ID] < {0}", lastDerogatedDocumentID.Value) : string.Empty),
				DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID));
		}

		public int GetUnfinishedDocumentsCount(Operation operation, OperationTypes type, int? visitID)
		{
			// The parameter array stays null when no visit is given. The visit condition is put
			// first so that the shared clause, which has no leading AND, can end the query.
			DbParameter[] parameters = null;
			if (visitID != null)
				parameters = new[] { DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID.Value) };
			StringBuilder query = new StringBuilder(@"SELECT COUNT(*) FROM [_UHeaders] WHERE ");
			if (visitID != null)
				query.Append("[_UHeaders].[VisitID] = @visitID AND ");
			query.Append(GetUnfinishedDocumentsWhereClause(operation, type));
			return DataContext.Database.ExecuteScalar<int>(query.ToString(), parameters);
		}

		public decimal GetUnfinishedDocumentsValue(Operation operation, int? customerID)
		{
			DbParameter[] parameters = null;
			if (customerID != null)
				parameters = new[] { DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID) };
			StringBuilder query = new StringBuilder("SELECT [_UHeaders].[ID] FROM [_UHeaders] WHERE ");
			if (customerID != null)
				query.Append("[_UHeaders].[CustomerID] = @customerID AND ");
			query.Append(GetUnfinishedDocumentsWhereClause(operation, OperationTypes.All));
			// Collects the IDs of unfinished headers, optionally for one customer, then loads
			// those headers and sums each one's GetValueThatAffectsCredit.
			IList<int> unfinishedUHeaderIDs = DataContext.Database.ExecuteList<int>(query.ToString(), parameters);
			// With no matching header, zero is returned before building an ID filter from an empty
			// list.
			if (unfinishedUHeaderIDs.Count == 0)
				return Decimal.Zero;
			return UHeader.GetByFilter(BusinessObjectBase<UHeader>.PropertyIn("ID", (System.Collections.IList)unfinishedUHeaderIDs))
				.Sum(h => h.GetValueThatAffectsCredit());
		}

		public int GetDocumentsCountMadeAfter(Operation[] operations, DateTime date, int customerID, int? exceptedUHeaderID, bool considerCreditRestrictions)
		{
			int resultCount = 0;
			// Orders combine finished orders from OrderManager with unfinished order headers.
			if (Array.IndexOf(operations, Operation.Order) != -1)
				resultCount +=
					(OrderManager.GetOrdersCountMadeAfter(date, customerID, considerCreditRestrictions) +
					 GetUnfinishedDocumentsCountMadeAfter(Operation.Order, date, customerID, exceptedUHeaderID, considerCreditRestrictions));
			if (Array.IndexOf(operations, Operation.Sale) != -1)
			{
				// Example: {Sale, Return} counts sales and returns from SaleManager, plus
				// unfinished sale headers, plus unfinished return headers. Return without Sale
				// adds nothing.
				bool includeReturn = Array.IndexOf(operations, Operation.Return) != -1;
				resultCount += (SaleManager.GetSalesCountMadeAfter(date, customerID, includeReturn, considerCreditRestrictions) +
				                GetUnfinishedDocumentsCountMadeAfter(Operation.Sale, date, customerID, exceptedUHeaderID, considerCreditRestrictions));
				if (includeReturn)
					resultCount += GetUnfinishedDocumentsCountMadeAfter(Operation.Return, date, customerID, exceptedUHeaderID, considerCreditRestrictions);
			}
			return resultCount;
		}

		public UHeader SaveUnfinishedDocument(UHeader header, bool updateTarget)
		{
			// Discount and bonus links are fixed on every detail before either save path runs.
			Guard.ArgumentNull(header, "header");
			// fix all discounts and PBonus links
			foreach (UDetail detail in header.Details)
				detail.FixDiscountLinkValues(false);
			// document is not approved yet
			if (header.SaleTypeID == 0)
			{
				// Unapproved documents are saved with the second argument true, outside any
				// transaction here, and no stock is touched.
				header = UHeader.SaveComplete(header, true);
				if (updateTarget)
					TargetManager.ComputeTargetValues(header);
				return header;
			}
			// documents has been approved
			try
			{
				IList<int> emptyProductIDs = new List<int>();
				// Sales take stock down; every other approved operation puts it back up.
				StockUpdateMode stockUpdateMode = header.Operation == Operation.Sale ? StockUpdateMode.Down : StockUpdateMode.Up;

				DataContext.Database.BeginTransaction();
				bool productOptionsChanged = false;
				// A deleted detail's stock is saved only when no remaining detail has the same
				// product. A product still present is left to the detail loop below.
				foreach (UDetail deleted in header.Details.DeletedItems)
				{
					int deletedProductID = deleted.ProductID;
					if (header.Details.FirstOrDefault(d => d.ProductID == deletedProductID) != null)
						continue;
					EmployeeStock stock = deleted.Product.EmployeeStock;
					stock.SetModified();
					stock = EmployeeStock.SaveComplete(stock);
					// AddUnique keeps each product with zero or negative available stock once.
					// This list decides whether promotions must be reset.
					if (stock.Available <= Decimal.Zero)
						emptyProductIDs.AddUnique(stock.ProductID);
					if (!productOptionsChanged && deleted.HasPromotion)
						// there is a deleted promotion product,
						// force promotion recalculation
						productOptionsChanged = true;
				}
				// Saved inside the transaction after the deleted-product stock and before the
				// per-detail stock updates, which then iterate the saved header's details.
				header = UHeader.SaveComplete(header, false);
				if (updateTarget)
					TargetManager.ComputeTargetValues(header);
				foreach (UDetail detail in header.Details)
				{
					// Stock changes only for details whose basic quantity or basic damaged
					// quantity differs from its original. Example: original 5 and new 3 with
					// damaged unchanged moves stock by the difference in the chosen mode.
					if (detail.BasicOriginalQuantity == detail.BasicQuantity && detail.BasicOriginalDamaged == detail.BasicDamaged)
						// nothing changed
						continue;
					EmployeeStock stock = detail.Product.EmployeeStock;
					if (stock == null)
					{
						stock = EmployeeStock.CreateNew();
						stock.ProductID = detail.ProductID;
					}
					stock = StockManager.UpdateEmployeeStock(stock, detail, stockUpdateMode);
					if (stock.Available <= Decimal.Zero)
						emptyProductIDs.AddUnique(stock.ProductID);
				}
				// Prepared promotions are cleared if a promoted product was deleted, or if a
				// product ran out and at least one such product is in _VPromotionProducts. The &&
				// keeps the count query from running on an empty list.
				if (productOptionsChanged ||
				    (emptyProductIDs.Count > 0 && DataContext.Database.ExecuteScalar<int>(
					     string.Format("SELECT COUNT([ProductID]) FROM [_VPromotionProducts] WHERE [ProductID] IN ({0})", TypeHelper.GetValuesList(emptyProductIDs.ToArray()))) > 0))
					PriceManager.ClearPreparedPromotions(header.Operation);
				ProductManager.UpdateVANProducts(true, false);
				DataContext.Database.CommitTransaction();
			}
			catch (Exception ex)
			{
				// If rollback itself fails, that error is thrown as a BugCheckException with the
				// original exception as its inner exception. Otherwise the original exception is
				// rethrown unchanged.
				try
				{
					DataContext.Database.RollbackTransaction();
				}
				catch (Exception rex)
				{
					throw new BugCheckException(rex.Message, ex);
				}
				throw;
			}
			// Callers should use this returned header, which comes from SaveComplete, rather than
			// the instance they passed in.
			return header;
		}

		// document series management
		public DocumentSeries GetActiveDocumentSeries(DocumentType documentType, int? printLayoutID = null)
		{
			DocumentTypeInfo info = DocumentTypeInfo.GetByDocumentType(documentType);
			// Series are keyed by document type and, for types not used for receipts, also by
			// print layout.
			var commandText = new StringBuilder("SELECT [DocumentSeriesID] FROM [_ActiveSeries] WHERE [DocumentTypeID] = @documentTypeID");
			IList<DbParameter> parameters = new List<DbParameter>
			{
				DataContext.Database.CreateParameter("documentTypeID", DbType.Byte, Convert.ToByte(documentType))
			};
			if (!info.UsedForReceipts)
			{
				// For a null layout "IS" is used, so rows whose layout is null match; "=" never
				// matches null.
				commandText.AppendFormat(" AND [PrintLayoutID] {0} @printLayoutID", (printLayoutID != null ? "=" : "IS"));
				parameters.Add(DataContext.Database.CreateParameter("printLayoutID", DbType.Int32, printLayoutID));
			}
			object value = DataContext.Database.ExecuteScalar(commandText.ToString(), parameters.ToArray());
			int? activeDocumentSeriesID = TypeHelper.ConvertValue(value, typeof (int?)) as int?;

			// When the scalar converts to no ID, null is returned instead of a series.
			return activeDocumentSeriesID == null ? null : DocumentSeries.GetByID(activeDocumentSeriesID.Value);
		}

		public IList<int> GetActiveDocumentSeriesIDs()
		{
			const string query = "SELECT [DocumentSeriesID] FROM [_ActiveSeries]";
			return DataContext.Database.ExecuteList<int>(query);
		}

		public void DeleteConsumedSeries(int documentSeriesID)
		{
			// Deletes by series ID alone, so every type and layout slot pointing at the series is
			// freed.
			const string query = "DELETE FROM [_ActiveSeries] WHERE [DocumentSeriesID] = @ID";
			DataContext.Database.ExecuteNonQuery(query, DataContext.Database.CreateParameter("ID", DbType.Int32, documentSeriesID));
		}

		public void ActivateDocumentSeries(DocumentSeries documentSeries)
		{
			Guard.ArgumentNull(documentSeries, "documentSeries");

			DocumentTypeInfo info = DocumentTypeInfo.GetByDocumentType(documentSeries.DocumentType);
			try
			{
				// The delete and insert form one transaction, leaving exactly one active series
				// for the key. For receipt types the delete ignores layout, removing all layouts
				// of that type, while the insert still stores the series' PrintLayoutID.
				var removeQuery = new StringBuilder("DELETE FROM [_ActiveSeries] WHERE [DocumentTypeID] = @documentTypeID");
				IList<DbParameter> parameters = new List<DbParameter>
				{
					DataContext.Database.CreateParameter("documentTypeID", DbType.Byte, Convert.ToByte(documentSeries.DocumentType))
				};
				if (!info.UsedForReceipts)
				{
					removeQuery.AppendFormat(" AND [PrintLayoutID] {0} @printLayoutID", (documentSeries.PrintLayoutID != null ? "=" : "IS"));
					parameters.Add(DataContext.Database.CreateParameter("printLayoutID", DbType.Int32, documentSeries.PrintLayoutID));
				}

				DataContext.Database.BeginTransaction();
				DataContext.Database.ExecuteNonQuery(removeQuery.ToString(), parameters.ToArray());
				DataContext.Database.ExecuteNonQuery(
					@"INSERT INTO [_ActiveSeries] ([DocumentTypeID], [PrintLayoutID], [DocumentSeriesID]) VALUES (@documentTypeID, @printLayoutID, @documentSeriesID)",
					DataContext.Database.CreateParameter("documentTypeID", DbType.Byte, Convert.ToByte(documentSeries.DocumentType)),
					DataContext.Database.CreateParameter("printLayoutID", DbType.Int32, documentSeries.PrintLayoutID),
					DataContext.Database.CreateParameter("documentSeriesID", DbType.Int32, documentSeries.ID));
				DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				DataContext.Database.RollbackTransaction();
				throw;
			}
		}

		public bool HasActiveDocumentSeries(DocumentType documentType, int? printLayoutID)
		{
			DocumentTypeInfo info = DocumentTypeInfo.GetByDocumentType(documentType);
			var countQuery = new StringBuilder("SELECT COUNT(*) FROM [_ActiveSeries] WHERE [DocumentTypeID] = @documentTypeID");
			IList<DbParameter> parameters = new List<DbParameter>
			{
				DataContext.Database.CreateParameter("documentTypeID", DbType.Byte, Convert.ToByte(documentType))
			};
			// Unlike GetActiveDocumentSeries, a null layout adds no condition. Example: a type
			// with a series only for layout 3 gives true here for null, while
			// GetActiveDocumentSeries(type, null) looks for a null layout.
			if (!info.UsedForReceipts && printLayoutID != null)
			{
				countQuery.AppendFormat(" AND [PrintLayoutID] = @printLayoutID");
				parameters.Add(DataContext.Database.CreateParameter("printLayoutID", DbType.Int32, printLayoutID));
			}
			return Convert.ToInt32(DataContext.Database.ExecuteScalar(countQuery.ToString(), parameters.ToArray())) > 0;
		}

		// printing
		public IPrintDocument SavePrintDocument(IPrintDocument printDocument, DocumentSeries activeDocumentSeries, DocumentSeries linkedDocumentSeries)
		{
			Guard.ArgumentNull(printDocument, "printDocument");
			IPrintDocument savedDocument;
			try
			{
				// The document save and both series increments commit or roll back together.
				// Either series may be null and is then skipped.
				DataContext.Database.BeginTransaction();
				savedDocument = printDocument.Save();
				ConsumeDocumentSeries(activeDocumentSeries);
				ConsumeDocumentSeries(linkedDocumentSeries);
				DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				DataContext.Database.RollbackTransaction();
				throw;
			}
			finally
			{
				// Runs on success and on failure, so cached commands never outlive this save.
				DataContext.Database.ClearCachedCommands();
			}
			return savedDocument;
		}

		public string ProvideNewSignaturePath()
		{
			string signatureFolder = LocalSettings.GetDocumentsFolder("Signatures", false);
			// Returns null if the folder cannot be ensured. Only a path is returned; no file is
			// created.
			if (!FileHelper.EnsureDirectoryExists(signatureFolder))
				return null;
			// The name is built from DateTime.Now.GetHashCode(), for example "signature123.png"
			// for a hash of 123.
			return Path.Combine(signatureFolder, string.Format("signature{0}.png", DateTime.Now.GetHashCode()));
		}

		public string ProvideBeltazoStampPath()
		{
			// Each of these lookups returns the path inside the current database folder only if
			// the file exists, and null otherwise.
			return ProvideFilePath("ferrostamp.png", true);
		}

		public string ProvideBeltazoLogoPath()
		{
			return ProvideFilePath("ferrologo.png", true);
		}
		
		public string ProvideBeltazoGDPRInfoPath()
		{
			return ProvideFilePath("InformareGDPR.pdf", true);
		}

		public string ProvideFullFilePath(string fileName, bool verify = true)
		{
			// With verify false the path is returned whether or not the file exists.
			return ProvideFilePath(fileName, verify);
		}

		// helper methods
		private void ConsumeDocumentSeries(DocumentSeries documentSeries)
		{
			// A null series is skipped. The counter is incremented and saved, and IsConsumed is
			// read on the saved instance. A consumed series leaves _ActiveSeries, so
			// GetActiveDocumentSeries no longer returns it.
			if (documentSeries == null)
				return;
			documentSeries.Counter++;
			documentSeries = DocumentSeries.Save(documentSeries);
			if (documentSeries.IsConsumed)
				DeleteConsumedSeries(documentSeries.ID);
		}

		// visit multimedia documents preparation
		private void CheckAndUpdateDocumentFilter1(int filterID, bool force = false)
		{
			// The cache is assigned only after the write succeeds, so a failed update keeps the
			// previous ID and the next call retries it.
			if ((_filter1ID != filterID) || force)
			{
				UpdateMultimediaDocumentFilter(1, filterID);
				_filter1ID = filterID;
			}
		}

		private void CheckAndUpdateDocumentFilter2(int filterID, bool force = false)
		{
			if ((_filter2ID != filterID) || force)
			{
				UpdateMultimediaDocumentFilter(2, filterID);
				_filter2ID = filterID;
			}
		}

		private void CheckAndUpdateDocumentFilter3(int filterID, bool force = false)
		{
			if ((_filter3ID != filterID) || force)
			{
				UpdateMultimediaDocumentFilter(3, filterID);
				_filter3ID = filterID;
			}
		}

		private void CheckAndUpdateDocumentFilter4(int filterID, bool force = false)
		{
			if ((_filter4ID != filterID) || force)
			{
				UpdateMultimediaDocumentFilter(4, filterID);
				_filter4ID = filterID;
			}
		}

		private void CheckAndUpdateDocumentFilter5(int filterID, bool force = false)
		{
			if ((_filter5ID != filterID) || force)
			{
				UpdateMultimediaDocumentFilter(5, filterID);
				_filter5ID = filterID;
			}
		}

		// helper methods
		private void UpdateMultimediaDocumentFilter(byte filterNo, int filterID)
		{
			// filterNo is formatted into column and table names, so it must be 1 to 5.
			Guard.ArgumentOutOfRange(filterNo, "filterNo", 1, 5);

			// Item 0 means "all": every document affected by this filter passes. In both branches
			// only rows with AffectedByFilterN = 1 are reset or set wholesale.
			if (filterID == 0)
			{
				string allUpdateText = string.Format(@"UPDATE _TDocuments SET InFilter{0} = 1 WHERE AffectedByFilter{0} = 1", filterNo);
				DataContext.Database.ExecuteNonQuery(allUpdateText);
				return;
			}
			// Reset first, then set; the reverse order would clear the selected documents.
			// Example: item 12 sets every affected row to 0, then rows linked to item 12 to 1.
			string resetUpdateText = string.Format(@"UPDATE _TDocuments SET InFilter{0} = 0 WHERE AffectedByFilter{0} = 1", filterNo);
			string itemUpdateText = string.Format(@"UPDATE _TDocuments SET InFilter{0} = 1 WHERE ID IN
                        (
                            SELECT DISTINCT DocumentID FROM _DocumentFilter{0}ItemLinks WHERE Filter{0}ItemID = @FilterItemID
                        )", filterNo);
			DataContext.Database.ExecuteNonQuery(resetUpdateText);
			DataContext.Database.ExecuteNonQuery(itemUpdateText, DataContext.Database.CreateParameter("FilterItemID", DbType.Int32, filterID));
		}

		private List<DocumentFilterItem> GetMultimediaDocumentFilterItems(byte filterNo, bool visitContext)
		{
			Guard.ArgumentOutOfRange(filterNo, "filterNo", 1, 5);

			// The context filter must match the flag raised by PrepareMultimediaDocuments, or no
			// item is listed.
			string documentContextFilter = visitContext ? "(InVisitContext = 1)" : "(InGlobalContext = 1)";
			string crossDocumentFilter = string.Empty;
			// Example: filterNo 3 yields " AND (InFilter1 = 1) AND (InFilter2 = 1)", so only items
			// of documents passing filters 1 and 2 appear.
			for (int i = 1; i < filterNo; i++)
			{
				crossDocumentFilter += string.Format(" AND (InFilter{0} = 1)", i);
			}
			string subquery = string.Format(@"SELECT DISTINCT Filter{0}ItemID 
                FROM _DocumentFilter{0}ItemLinks FilterLinks
                INNER JOIN _TDocuments D ON D.ID = FilterLinks.DocumentID
                WHERE {1} {2}", filterNo, documentContextFilter, crossDocumentFilter);
			List<DocumentFilterItem> items = DocumentFilterItem.GetListBySubqueryIDs(filterNo, subquery, new[] { new PropertySortDescriptor("Name", SortDirection.Ascending) });
			// A null result becomes an empty list, so the returned list always holds at least the
			// "all" item, placed first before the name-sorted items.
			if (items == null)
				items = new List<DocumentFilterItem>();
			items.Insert(0, DocumentFilterItem.CreateAllItem(filterNo));
			return items;
		}

		public string GetMultimediaDocumentsFolder()
		{
			return LocalSettings.GetDocumentsFolder("Multimedia", false);
		}

		private static string ProvideFilePath(string fileName, bool verify)
		{
			// Files are looked up in the current database folder, not in the documents folders.
			string filePath = Path.Combine(DatabaseManager.GetCurrentDatabaseFolder(), fileName);
			if (!verify)
				return filePath;
			return File.Exists(filePath) ? filePath : null;
		}

		internal static int FindMultimediaDocumentsCount(bool customerContext)
		{
			// Applies the same presentation rules as PrepareMultimediaDocuments but counts
			// distinct documents straight from the source tables.
			DateTime todayDate = DateTimeUtils.GetStandardTime(DateTime.Today);
			string commandText = @"SELECT COUNT(DISTINCT [_Documents].[ID]) FROM [_Documents]
                  INNER JOIN [_PresentationDocumentLinks] ON [_Documents].[ID] = [_PresentationDocumentLinks].[DocumentID]
                  INNER JOIN [_Presentations] ON [_PresentationDocumentLinks].[PresentationID] = [_Presentations].[ID] ";
			DbParameter[] parameters = null;
			if (customerContext)
			{
				commandText += " WHERE ";
				commandText += "(([_Presentations].[CustomerID] = @customerID) OR " +
				               "([_Presentations].[CustomerExpressionID] IS NOT NULL AND [_Presentations].[CustomerExpressionID] IN (SELECT [ExpressionID] FROM [_VCustomerExpressions])))";
				commandText += " AND ";
				commandText += "[_Presentations].[EndDate] >= @EndDate";
				parameters = new[]
				{
					DataContext.Database.CreateParameter("CustomerID", DbType.Int32, ApplicationContext.Current.CurrentVisit?.CustomerID),
					DataContext.Database.CreateParameter("EndDate", DbType.DateTime, todayDate)
				};
			}
			else
			{
				commandText += " WHERE ";
				commandText += "[_Presentations].[CustomerExpressionID] IS NULL AND [_Presentations].[CustomerID] IS NULL";
				commandText += " AND [_Presentations].[EndDate] >= @EndDate";
				parameters = new[] { DataContext.Database.CreateParameter("EndDate", DbType.DateTime, todayDate) };
			}
			return DataContext.Database.ExecuteScalar<int>(commandText, parameters);
		}

		internal static void PrepareVisitMultimediaDocuments()
		{
		}

		// visit multimedia documents preparation
		internal static void BuildMultimediaDocuments()
		{
			try
			{
				// Rebuilds _TDocuments from _Documents; columns other than the four copied take
				// their table defaults. This must run before the context and filter methods, which
				// only update rows already present here.
				DataContext.Database.BeginTransaction();
				DataContext.Database.ExecuteNonQuery("DELETE FROM [_TDocuments]");
				DataContext.Database.ExecuteNonQuery("INSERT INTO [_TDocuments] (ID, Name, DocumentLink, PropertiesMask) SELECT ID, Name, DocumentLink, PropertiesMask FROM [_Documents]");
				// For each filter, a document with at least one link in _DocumentFilterNItemLinks
				// gets AffectedByFilterN set. Example: a document with two filter-2 links and none
				// for filter 4 is marked for filter 2 only.
				string filterUpdateQuery = @"UPDATE _TDocuments SET AffectedByFilter{0} = @affectedByFilter WHERE ID IN
                                    (
                                    SELECT D.ID
                                    FROM _TDocuments D
                                    INNER JOIN _DocumentFilter{0}ItemLinks FilterLinks ON D.ID = FilterLinks.DocumentID
                                    GROUP BY D.ID
                                    HAVING COUNT(FilterLinks.Filter{0}ItemID) > 0
                                    )";
				// One parameter object is reused for all five statements.
				DbParameter affectedByFilterParam = DataContext.Database.CreateParameter("affectedByFilter", DbType.Boolean, true);
				DataContext.Database.ExecuteNonQuery(string.Format(filterUpdateQuery, 1), affectedByFilterParam);
				DataContext.Database.ExecuteNonQuery(string.Format(filterUpdateQuery, 2), affectedByFilterParam);
				DataContext.Database.ExecuteNonQuery(string.Format(filterUpdateQuery, 3), affectedByFilterParam);
				DataContext.Database.ExecuteNonQuery(string.Format(filterUpdateQuery, 4), affectedByFilterParam);
				DataContext.Database.ExecuteNonQuery(string.Format(filterUpdateQuery, 5), affectedByFilterParam);
				DataContext.Database.CommitTransaction();
			}
			catch
			{
				DataContext.Database.RollbackTransaction();
				throw;
			}
		}

		internal static void ClearVisitMultimediaDocuments()
		{
			// Only the visit flag is cleared; InGlobalContext stays as it was.
			DataContext.Database.ExecuteNonQuery(@"UPDATE [_TDocuments] SET InVisitContext = 0");
		}

		internal static void DeleteUHeader(int uHeaderID, bool updateEmployeeStock, bool updateTarget)
		{
			// Without a stock update the header is never loaded, so Order stays the operation used
			// for target deletion and promotion clearing.
			Operation operation = Operation.Order;
			if (updateEmployeeStock)
			{
				// rebuild employee stock
				UHeader header = UHeader.GetByID(uHeaderID);
				operation = header.Operation;
				// The header goes in the main slot when Main is set, otherwise in the retail slot.
				// Stock is then saved for every known product of its details.
				ProductManager.PrepareUProducts(operation, header.DepotID, 0, 0, 0, header.Main ? header : null, header.Main ? null : header, false, false, false);
				foreach (var detail in header.Details)
				{
					if (detail.Product.IsUnknown)
						continue;
					EmployeeStock.SaveComplete(detail.Product.EmployeeStock);
				}
			}
			if (updateTarget)
				TargetManager.DeleteTargetValues(uHeaderID, operation, true);
			PriceManager.ClearPreparedPromotions(operation);
			// Detail IDs are collected first. Dependent rows are deleted before the details, and
			// the header comes last.
			string detailIDsValue = TypeHelper.GetValuesList(DataContext.Database.ExecuteList<int>("SELECT [_UDetails].[ID] FROM [_UDetails] WHERE [_UDetails].[UHeaderID] = @UHeaderID", DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, uHeaderID)).ToArray());
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailBatchInfo] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailSNInfo] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailPriceDiscounts] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailsDiscountInfo] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailDiscountDetailLinks] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailPromotionConditionLinks] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailPromotionBonusLinks] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailsPromotionBonusInfo] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetailMeasureUnitLinks] WHERE [UDetailID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UDetails] WHERE [ID] IN ({0})", detailIDsValue));
			DataContext.Database.ExecuteNonQuery(string.Format("DELETE FROM [_UHeaders] WHERE [ID] = {0}", uHeaderID));
		}
		
		internal static void UpdateUnfinishedHeaders()
		{
			// Headers with a negative customer or visit ID are remapped to real IDs.
			var headers = DataContext.Database.ExecuteTupleList<int, int, int>("SELECT [ID], [CustomerID], [VisitID] FROM [_UHeaders] WHERE [CustomerID] < 0 OR [VisitID] < 0");
			if (headers.Count == 0)
				return;
			IDictionary<int, int> customerIDs = DataContext.Database.ExecuteDictionary<int, int>("SELECT [CustomerID], [ID] FROM [_Customers] WHERE [CustomerID] < 0");
			IDictionary<int, int> visitIDs = DataContext.Database.ExecuteDictionary<int, int>("SELECT [VisitID], [ID] FROM [_Visits] WHERE [VisitID] < 0");
			// Nothing to map when neither table holds negative keys.
			if (customerIDs.Count == 0 && visitIDs.Count == 0)
				return;
			// One command is built and reused; only its parameter values change per header.
			using (DbCommand updateCmd = DataContext.Database.CreateSqlStringCommand("UPDATE [_UHeaders] SET [CustomerID] = @CustomerID, [VisitID] = @VisitID WHERE [ID] = @ID"))
			{
				DataContext.Database.AddParameter(updateCmd, "CustomerID", DbType.Int32);
				DataContext.Database.AddParameter(updateCmd, "VisitID", DbType.Int32);
				DataContext.Database.AddParameter(updateCmd, "ID", DbType.Int32);
				foreach (var header in headers)
				{
					int currentID = header.Item1, customerID = header.Item2, visitID = header.Item3;
					// Example: a header with CustomerID -3 and a _Customers row with CustomerID -3
					// and ID 57 gets 57. Negative values without a match, and non-negative ones,
					// are written back unchanged.
					updateCmd.Parameters["@CustomerID"].Value = customerID < 0 && customerIDs.ContainsKey(customerID) ? customerIDs[customerID] : customerID;
					updateCmd.Parameters["@VisitID"].Value = visitID < 0 && visitIDs.ContainsKey(visitID) ? visitIDs[visitID] : visitID;
					updateCmd.Parameters["@ID"].Value = currentID;
					DataContext.Database.ExecuteNonQuery(updateCmd);
				}
			}
		}

		internal static string GetSaleTypeFilter(Operation operation)
		{
			// Orders are the headers with SaleTypeID 0; sales and returns each map to three types.
			// Any other operation throws.
			switch (operation)
			{
				case Operation.Order:
					return "[SaleTypeID] = 0";
				case Operation.Sale:
					return string.Format("[SaleTypeID] IN ({0})", TypeHelper.GetValuesList(SaleType.Invoice, SaleType.SaleNote, SaleType.DeliveryNote));
				case Operation.Return:
					return string.Format("[SaleTypeID] IN ({0})", TypeHelper.GetValuesList(ReturnType.Invoice, ReturnType.SaleNote, ReturnType.DeliveryNote));
				default:
					throw new BugCheckException("DocumentManager.GetSaleTypeFilter: Invalid operation provided.");
			}
		}

		private static int GetUnfinishedDocumentsCountMadeAfter(Operation operation, DateTime date, int customerID, int? exceptedUHeaderID, bool considerCreditRestrictions)
		{
			var query = new StringBuilder();
			// Counts the customer's unfinished headers whose Date or SavedDate is strictly later
			// than the given date, optionally excluding one header.
			query.AppendFormat(@"SELECT COUNT(*) FROM [_UHeaders] WHERE [CustomerID] = @customerID {0}
                AND (julianday([Date]) - julianday(@date) > 0 OR julianday([SavedDate]) - julianday(@date) > 0)
                AND {1}", exceptedUHeaderID != null ? "AND [ID] <> @UHeaderID" : string.Empty, GetUnfinishedDocumentsWhereClause(operation, OperationTypes.All));
			// The credit condition is appended only when the settings produce one. An empty filter
			// would leave "AND ()".
			if (considerCreditRestrictions)
			{
				string creditFilter = GetCreditRestrictionsFilter(operation);
				if (!string.IsNullOrEmpty(creditFilter))
					query.AppendFormat(" AND ({0})", creditFilter);
			}
			// The UHeaderID parameter is always bound, even when the clause that uses it was left
			// out.
			return DataContext.Database.ExecuteScalar<int>(query.ToString(), DataContext.Database.CreateParameter("date", DbType.DateTime, date), DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID), DataContext.Database.CreateParameter("UHeaderID", DbType.Int32, exceptedUHeaderID));
		}

		internal static string GetUnfinishedDocumentsWhereClause(Operation operation, OperationTypes type)
		{
			// A header is unfinished while it is absent from _UHeaderOrders (orders) or
			// _UHeaderSales (sales and returns). GetPendingDocumentsCount uses different order
			// rules.
			return string.Format("{0} AND [_UHeaders].[ID] NOT IN (SELECT [{1}].[UHeaderID] FROM [{1}]) {2}", GetSaleTypeFilter(operation), operation == Operation.Order ? "_UHeaderOrders" : "_UHeaderSales",
				type == OperationTypes.All ? string.Empty : (type == OperationTypes.Main ? "AND [_UHeaders].[Main] = 1" : "AND [_UHeaders].[Main] = 0"));
		}

		internal static int? GetLastDerogatedDocumentID(int visitID, Operation operation, OperationTypes operationTypes)
		{
			// Only orders can be derogated; every other operation returns null.
			if (operation != Operation.Order)
				return null;
			string filterValue;
			switch (operationTypes)
			{
				case OperationTypes.Main:
					filterValue = "AND [Main] = 1";
					break;
				case OperationTypes.Retail:
					filterValue = "AND [Main] = 0";
					break;
				default:
					filterValue = string.Empty;
					break;
			}
			// ORDER BY Date DESC makes the scalar the most recently dated derogated order. Null
			// when the visit has none.
			return
				DataContext.Database.ExecuteScalar<int?>(
					string.Format(@"SELECT [ID] FROM [_UHeaders] WHERE [VisitID] = @visitID AND [DerogationID] IS NOT NULL AND {0} {1} ORDER BY [Date] DESC", GetSaleTypeFilter(Operation.Order), filterValue), DataContext.Database.CreateParameter("visitID", DbType.Int32, visitID));
		}

		internal static string GetCreditRestrictionsFilter(Operation operation)
		{
			var query = new StringBuilder();
			// Order settings apply to orders and Sale settings to every other operation; each
			// defaults to false.
			bool advancePaymentInCredit = ApplicationContext.Current.GetSetting(operation == Operation.Order ? "OrderAdvancePaymentInCredit" : "SaleAdvancePaymentInCredit", false);
			bool downPaymentInCredit = ApplicationContext.Current.GetSetting(operation == Operation.Order ? "OrderDownPaymentInCredit" : "SaleDownPaymentInCredit", false);
			bool termPaymentInCredit = ApplicationContext.Current.GetSetting(operation == Operation.Order ? "OrderTermPaymentInCredit" : "SaleTermPaymentInCredit", false);
			// Enabled conditions are joined with OR. Example: down and term payments enabled give
			// "[PaymentTerm] = 0 OR ([PaymentTerm] > 0 OR [PaymentTerm] = -1000)". With all three
			// off the result is empty.
			if (advancePaymentInCredit)
				query.Append("([PaymentTerm] < 0 AND [PaymentTerm] <> -1000)");
			if (downPaymentInCredit)
			{
				if (advancePaymentInCredit)
					query.Append(" OR ");
				query.Append("[PaymentTerm] = 0");
			}
			if (termPaymentInCredit)
			{
				if (advancePaymentInCredit | downPaymentInCredit)
					query.Append(" OR ");
				query.Append("([PaymentTerm] > 0 OR [PaymentTerm] = -1000)");
			}
			return query.ToString();
		}

		internal static string GetValidDocumentStatusFilter()
		{
			// Keeps only documents whose status is neither Invalidated nor InvalidatedSeries.
			return
				string.Format(@"([DocumentStatusID] NOT IN ({0}))", TypeHelper.GetValuesList(DocumentStatus.Invalidated, DocumentStatus.InvalidatedSeries));
		}
	}
}
