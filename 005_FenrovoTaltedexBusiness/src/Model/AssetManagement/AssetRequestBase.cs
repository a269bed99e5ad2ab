/*
 * Serves as the shared base of install, service and uninstall requests, all stored in the
 * _AssetRequests table. The static readers GetByCustomerID and GetAll concatenate each subclass's
 * results in a fixed order: install, service, then uninstall. SaveComplete dispatches on the
 * runtime type to the matching subclass's static SaveComplete, and Save writes through
 * SaveBusinessObject and then reloads through the abstract GetByID. Initialize reads nine columns
 * by position. RequestedBy, RequestType, RequestStatusID and Comment have no public setters; they
 * are filled from the database or by subclasses through the protected fields.
 */
namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Fenrovo.Taltedex.Business.Data;
    using Fenrovo.CompactFramework.BusinessObjects;

    public abstract class AssetRequestBase : TaltedexBusinessObject<AssetRequestBase>, IDatabaseObject
    {
        #region Construction

        protected AssetRequestBase()
        {

        }

        /// <summary>
        /// Copy constructor for subclass clones; it copies all nine persisted fields, including the
        /// read-only ones.
        /// </summary>
        protected AssetRequestBase(AssetRequestBase instance) : base(instance)
        {
            _visitID = instance._visitID;
            _customerID = instance._customerID;
            _requestedBy = instance._requestedBy;
            _requestDate = instance._requestDate;
            _requestType = instance._requestType;
            _otherInfo = instance._otherInfo;
            _requestStatusID = instance._requestStatusID;
            _comment = instance._comment;
        }

        #endregion

        public const string VisitIDProperty = "VisitID";
        public const string CustomerIDProperty = "CustomerID";
        public const string RequestedByProperty = "RequestedBy";
        public const string RequestDateProperty = "RequestDate";
        public const string RequestTypeProperty = "RequestType";
        public const string OtherInfoProperty = "OtherInfo";
        public const string RequestStatusIDProperty = "RequestStatusID";
        public const string CommentProperty = "Comment";
        public const int CommentMaxLength = 255;

        /// <summary> This is the foreign key to the Visit table. </summary>
        protected int? _visitID;
        /// <summary>
        /// A null VisitID comes from a NULL database column, read in Initialize.
        /// </summary>
        public int? VisitID 
        {
            get { return _visitID; } 
            set
            {
                if(_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }

        /// <summary> This is the foreign key to the Customer table. </summary>
        protected int _customerID;
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        private string _requestedBy;
        /// <summary>
        /// Set only by Initialize; the insert query has no RequestedBy column, so a new request
        /// gets no value from this class.
        /// </summary>
        public string RequestedBy
        {
            get { return _requestedBy; }
        }

        protected DateTime _requestDate;
        public DateTime RequestDate 
        {
            get { return _requestDate; }
            set
            {
                if(_requestDate != value)
                {
                    _requestDate = value;
                    OnPropertyChanged(RequestDateProperty);
                }
            }
        }

        protected AssetRequestType _requestType;
        public AssetRequestType RequestType 
        { 
            get { return _requestType; }
        }

        private string _otherInfo;
        public string OtherInfo 
        { 
            get { return _otherInfo; }
            set
            {
                if(_otherInfo != value)
                {
                    _otherInfo = value;
                    // Example: OtherInfo of 256 characters is stored with a length error; the
                    // limit is shared with CommentMaxLength.
                    if (!string.IsNullOrEmpty(_otherInfo) && _otherInfo.Length > CommentMaxLength)
                        SetPropertyError(OtherInfoProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(OtherInfoProperty), CommentMaxLength));
                    else
                        SetPropertyError(OtherInfoProperty, string.Empty);

                    OnPropertyChanged(OtherInfoProperty);
                }
            }
        }

        protected int _requestStatusID;
        public int RequestStatusID 
        { 
            get { return _requestStatusID; }
        }

        /// <summary>
        /// Filled only from the database; neither the insert nor the update query writes it.
        /// </summary>
        private string _comment;
        public string Comment
        {
            get { return _comment; }
        }

        /// <summary>
        /// The result has no sorting: install requests come first, then service, then uninstall.
        /// </summary>
        public static List<AssetRequestBase> GetByCustomerID(int customerID)
        {
            List<AssetRequestBase> results = new List<AssetRequestBase>();
            results.AddRange(InstallRequest.GetByCustomerID(customerID));
            results.AddRange(ServiceRequest.GetByCustomerID(customerID));
            results.AddRange(UninstallRequest.GetByCustomerID(customerID));

            return results;
        }

        public static List<AssetRequestBase> GetAll()
        {
            List<AssetRequestBase> results = new List<AssetRequestBase>();
            results.AddRange(InstallRequest.GetAll());
            results.AddRange(ServiceRequest.GetAll());
            results.AddRange(UninstallRequest.GetAll());

            return results;
        }

        /// <summary>
        /// Reloads by calling the abstract GetByID on this instance, so the subclass decides which
        /// concrete type comes back; the result is null when no ID is returned.
        /// </summary>
        protected AssetRequestBase Save(AssetRequestBase instance)
        {
            if (instance.State == ObjectState.Clean)
                return instance;

            int? id = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue());
            if (!id.HasValue)
                return null;

            return GetByID(id.Value);
        }

        /// <summary>
        /// At most one branch applies to a given subclass; only the install request passes the
        /// extra true argument.
        /// </summary>
        public void SaveComplete()
        {
            if (this is InstallRequest)
                InstallRequest.SaveComplete(this as InstallRequest, true);

            if (this is ServiceRequest)
                ServiceRequest.SaveComplete(this as ServiceRequest);

            if (this is UninstallRequest)
                UninstallRequest.SaveComplete(this as UninstallRequest);
        }

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            // "new int?()" is a null VisitID.
            _visitID = record.IsDBNull(1) ? new int?() : record.GetInt32(1);
            _customerID = record.GetInt32(2);
            _requestedBy = record.IsDBNull(3) ? null : record.GetString(3);
            _requestDate = record.GetDateTime(4);
            // The integer is cast to the enum without checking its range, so a value with no named
            // member stays as a bare number.
            _requestType = (AssetRequestType)record.GetInt32(5);
            _otherInfo = record.IsDBNull(6) ? null : record.GetString(6);
            _requestStatusID = record.GetInt32(7);
            _comment = record.IsDBNull(8) ? null : record.GetString(8);
        }

        protected static string GetSelectQuery()
        {
            return "SELECT [ID], [VisitID], [CustomerID], [RequestedBy], [RequestDate], [RequestType], [OtherInfo], [RequestStatusID], [Comment] FROM [_AssetRequests]";
        }

        protected static string GetUpdateQuery()
        {
            // Only OtherInfo is written on update.
            return "UPDATE [_AssetRequests] SET [OtherInfo] = @OtherInfo, [_DIRTY] = 1 WHERE [ID] = @ID";
        }

        protected static string GetInsertQuery()
        {
            // RequestedBy and Comment are left out of the insert, so those columns take whatever
            // the table supplies.
            return "INSERT INTO [_AssetRequests] ([ID], [_DIRTY], [VisitID], [CustomerID], [RequestDate], [RequestType], [OtherInfo], [RequestStatusID]) VALUES (@ID, 1, @VisitID, @CustomerID, @RequestDate, @RequestType, @OtherInfo, @RequestStatusID)";
        }

        protected static string GetDeleteQuery()
        {
            return "DELETE FROM [_AssetRequests] WHERE [ID] = @ID";
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Lists the insert parameters; each name must also be resolved by GetParameterValue.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[]
            {
                "ID",
                VisitIDProperty,
                CustomerIDProperty,
                RequestDateProperty,
                RequestTypeProperty,
                OtherInfoProperty,
                RequestStatusIDProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case "ID":
                    return ID;
                case VisitIDProperty:
                    return VisitID;
                case CustomerIDProperty:
                    return CustomerID;
                case RequestDateProperty:
                    return RequestDate;
                case RequestTypeProperty:
                    // Returns the enum value itself, not its integer.
                    return RequestType;
                case OtherInfoProperty:
                    return OtherInfo;
                case RequestStatusIDProperty:
                    return RequestStatusID;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        #region Abstract Methods

        /// <summary>
        /// Declared for subclasses to implement; nothing in this class calls it.
        /// </summary>
        protected abstract void ResetDetail();

        /// <summary> Retrieves the AssetRequestBase by ID </summary>
        /// <param name="id"> The ID of the AssetRequest </param>
        public abstract AssetRequestBase GetByID(int id);

        #endregion
    }
}
