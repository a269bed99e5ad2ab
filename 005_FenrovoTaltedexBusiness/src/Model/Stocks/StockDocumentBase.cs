/*
 * Provides the shared base for stock documents: Date and EmployeeDayID with change notification,
 * plus abstract type, series, status and details. Its explicit IDatabaseObject implementation
 * forwards each query, parameter and column-list request to protected Provide methods that
 * subclasses implement. StockDocument wraps any IStockDocument in this base, forwarding its reads,
 * Status and database members to the wrapped document.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public abstract class StockDocumentBase<T> : TaltedexBusinessObject<T>, IStockDocument, IDatabaseObject where T: StockDocumentBase<T>
    {
        protected DateTime _date;
        protected int? _employeeDayID;

        public const string DateProperty = "Date";
        public const string EmployeeDayIDProperty = "EmployeeDayID";
        public const string CommentProperty = "Comment";
        public const string SeriesProperty = "Series";

        public const int CommentMaxLength = 255;
        public const int SeriesMaxLength = 30;

        public abstract StockDocumentTypes DocumentType { get; }
        public abstract string DocumentSeries { get; }
        public abstract DocumentStatus Status { get; set; }

        protected StockDocumentBase()
        {
        }

        /// <summary>
        /// Copy constructor for clones; it carries only the two fields declared here.
        /// </summary>
        protected StockDocumentBase(T instance) :
            base(instance)
        {
            _date = instance._date;
            _employeeDayID = instance._employeeDayID;
        }

        public virtual DateTime Date
        {
            get { return _date; }
            set
            {
                // OnPropertyChanging gets value by ref, so a handler may change what is stored.
                // When it returns false, the assignment and PropertyChanged are skipped.
                if (_date != value &&
                    OnPropertyChanging(DateProperty, ref value))
                {
                    _date = value;
                    OnPropertyChanged(DateProperty);
                }
            }
        }

        public virtual int? EmployeeDayID
        {
            get { return _employeeDayID; }
            set
            {
                if (_employeeDayID != value &&
                    OnPropertyChanging(EmployeeDayIDProperty, ref value))
                {
                    _employeeDayID = value;
                    OnPropertyChanged(EmployeeDayIDProperty);
                }
            }
        }

        public abstract IEnumerable<IStockDocumentDetail> GetDetails();

        /// <summary>
        /// Dirty, Date and EmployeeDayID are read through their properties, so overrides of Date
        /// and EmployeeDayID are honoured. Any other name goes to GetPropertyValue.
        /// </summary>
        protected virtual object ProvideParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case DateProperty:
                    return Date;
                case EmployeeDayIDProperty:
                    return EmployeeDayID;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        #region IDatabaseObject Members

        /// <summary>
        /// Explicit implementation, so these members are reached only through an IDatabaseObject
        /// reference; each one forwards to the matching Provide method.
        /// </summary>
        string IDatabaseObject.GetSelectQuery()
        {
            return ProvideSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return ProvideUpdateQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return ProvideInsertQuery();
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return ProvideDeleteQuery();
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            return ProvideParameterValue(propertyName);
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return ProvideUpdateableProperties();
        }

        protected abstract string ProvideSelectQuery();
        protected abstract string ProvideUpdateQuery();
        protected abstract string ProvideInsertQuery();
        protected abstract string ProvideDeleteQuery();
        protected abstract string[] ProvideUpdateableProperties();

        #endregion
    }

    /// <summary>
    /// Adapts any IStockDocument to this base: reads, Status and database calls all go to the
    /// wrapped document.
    /// </summary>
    public class StockDocument : StockDocumentBase<StockDocument>
    {
        private readonly IStockDocument _document;

        /// <summary>
        /// The document is not checked; if it is null, every forwarded member throws
        /// NullReferenceException.
        /// </summary>
        public StockDocument(IStockDocument document)
        {
            _document = document;
        }

        public IStockDocument InnerDocument
        {
            get { return _document; }
        }

        public override int ID
        {
            get { return _document.ID; }
        }

        /// <summary>
        /// Only the getter is overridden, so the inherited setter still writes the base _date
        /// field, which this getter never reads.
        /// </summary>
        public override DateTime Date
        {
            get { return _document.Date; }
        }

        public override int? EmployeeDayID
        {
            get { return _document.EmployeeDayID; }
        }

        public override StockDocumentTypes DocumentType
        {
            get { return _document.DocumentType; }
        }

        public override string DocumentSeries
        {
            get { return _document.DocumentSeries; }
        }

        public override DocumentStatus Status
        {
            get { return _document.Status; }
            // Status is the one member whose setter also forwards, so setting it changes the
            // wrapped document.
            set { _document.Status = value; }
        }

        public override IEnumerable<IStockDocumentDetail> GetDetails()
        {
            return _document.GetDetails();
        }

        protected override string ProvideSelectQuery()
        {
            // Each cast needs the wrapped document to implement IDatabaseObject; otherwise these
            // members throw InvalidCastException.
            return ((IDatabaseObject)_document).GetSelectQuery();
        }

        protected override string ProvideUpdateQuery()
        {
            return ((IDatabaseObject)_document).GetUpdateQuery();
        }

        protected override string ProvideInsertQuery()
        {
            return ((IDatabaseObject)_document).GetInsertQuery();
        }

        protected override string ProvideDeleteQuery()
        {
            return ((IDatabaseObject)_document).GetDeleteQuery();
        }

        protected override string[] ProvideUpdateableProperties()
        {
            return ((IDatabaseObject)_document).GetUpdateableProperties();
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            return ((IDatabaseObject)_document).GetParameterValue(propertyName);
        }
    }
}
