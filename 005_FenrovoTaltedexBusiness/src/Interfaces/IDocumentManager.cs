/*
 * Contract for documents: a five-level filter cascade over multimedia documents, their stored data
 * and sizes, counts and values of pending and unfinished documents, document series, saved print
 * documents, and paths to signature, logo, stamp and GDPR files.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IDocumentManager {

        void ResetMultimediaFilters();
        /// <summary>
        /// The filter levels form a cascade: each level takes the IDs chosen at every earlier
        /// level, so GetFilter3Items needs filter1ID and filter2ID and GetFilter5Items needs the
        /// first four.
        /// </summary>
        List<DocumentFilterItem> GetFilter1Items();
        List<DocumentFilterItem> GetFilter2Items(int filter1ID);
        List<DocumentFilterItem> GetFilter3Items(int filter1ID, int filter2ID);
        List<DocumentFilterItem> GetFilter4Items(int filter1ID, int filter2ID, int filter3ID);
        List<DocumentFilterItem> GetFilter5Items(int filter1ID, int filter2ID, int filter3ID, int filter4ID);
        /// <summary>
        /// Overloaded to take either an optional customer ID or one ID from each of the five filter
        /// levels; both return nothing, and documents are read through
        /// GetConnectorMultimediaDocuments.
        /// </summary>
        void PrepareMultimediaDocuments(int? customerID);
        void PrepareMultimediaDocuments(int filter1ID, int filter2ID, int filter3ID, int filter4ID, int filter5ID);
        BusinessObjectConnector<MultimediaDocument> GetConnectorMultimediaDocuments(string searchText, int? customerID);

        int GetMultimediaDocumentsCount(bool forCurrentCustomer);
        bool IsPresentedAllMandatoryMultimediaDocuments();
        /// <summary>
        /// Takes the data as a raw byte array; ClearMultimediaDocumentData clears one document and
        /// ClearMultimediaDocumentsData takes no document.
        /// </summary>
        void SaveMultimediaDocumentData(MultimediaDocument document, byte[] data);
        void ClearMultimediaDocumentData(MultimediaDocument document);
        void ClearMultimediaDocumentsData();
        long GetMultimediaDocumentsTotalSize();
        string GetMultimediaDocumentsFolder();
        /// <summary>
        /// visitID comes first and is required here but last and nullable in
        /// GetUnfinishedDocumentsCount, so argument order differs between the two.
        /// </summary>
        int GetPendingDocumentsCount(int visitID, Operation operation, Model.OperationTypes type);
        int GetUnfinishedDocumentsCount(Operation operation, Model.OperationTypes type, int? visitID);
        decimal GetUnfinishedDocumentsValue(Operation operation, int? customerID);
        /// <summary>
        /// Takes several operations, a cutoff date and an optional header ID in exceptedUHeaderID.
        /// </summary>
        int GetDocumentsCountMadeAfter(Operation[] operations, DateTime date, int customerID, int? exceptedUHeaderID, bool considerCreditRestrictions);
        UHeader SaveUnfinishedDocument(UHeader header, bool updateTarget);

        /// <summary>
        /// printLayoutID is optional and defaults to null; HasActiveDocumentSeries takes the same
        /// pair but requires the layout argument.
        /// </summary>
        DocumentSeries GetActiveDocumentSeries(DocumentType documentType, int? printLayoutID = null);
        IList<int> GetActiveDocumentSeriesIDs();
        void DeleteConsumedSeries(int documentSeriesID);
        void ActivateDocumentSeries(DocumentSeries documentSeries);
        bool HasActiveDocumentSeries(DocumentType documentType, int? printLayoutID);

        /// <summary>
        /// Takes the active series together with a linked series.
        /// </summary>
        IPrintDocument SavePrintDocument(IPrintDocument printDocument, DocumentSeries activeDocumentSeries, DocumentSeries linkedDocumentSeries);

        string ProvideNewSignaturePath();
        string ProvideBeltazoLogoPath();
        string ProvideBeltazoStampPath();
        string ProvideBeltazoGDPRInfoPath();
        /// <summary>
        /// verify defaults to true when omitted.
        /// </summary>
        string ProvideFullFilePath(string fileName, bool verify = true);
    }

}
