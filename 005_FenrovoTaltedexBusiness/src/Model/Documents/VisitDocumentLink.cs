/*
 * Records the link between a visit and a document in the _VisitDocumentLinks table, keyed by the
 * pair of visit ID and document ID. CreateNew builds a New, dirty link from a visit. The static
 * lookups hand a constructor and the SELECT text to the base class, and each row is filled through
 * Initialize. Save passes the instance and its two key property names to the shared database
 * helper, while the IDatabaseObject members supply the SQL text and the values looked up by
 * property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class VisitDocumentLink : TaltedexBusinessObject<VisitDocumentLink>, IDatabaseObject
    {
        #region - Factory methods -

        public static VisitDocumentLink CreateNew(Visit visit, int documentID)
        {
            // The private fields are set directly, so no change notification fires. The visit must
            // not be null, and EndTime stays null until it is set.
            var result = new VisitDocumentLink
                             {
                                 OriginalState = ObjectState.New,
                                 Dirty = true,
                                 _visitID = visit.ID,
                                 _customerID = visit.CustomerID,
                                 _documentID = documentID,
                                 _startTime = DateTime.Now,
                                 _endTime = null,
                                 _delete = false
                             };

            return result;
        }

        public static BindingList<VisitDocumentLink> GetByFilter(IFilterSpecification<VisitDocumentLink> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new VisitDocumentLink(), GetSelectQuery);
        }

        public static List<VisitDocumentLink> GetList(IFilterSpecification<VisitDocumentLink> filterSpecification)
        {
            return GetList(filterSpecification, () => new VisitDocumentLink(), GetSelectQuery);
        }

        public static VisitDocumentLink Save(VisitDocumentLink instance)
        {

            // The state is captured before saving so that the return value reflects the state the
            // object had on entry. Unchanged objects return at once without touching the database,
            // and null is returned after a delete.
            ObjectState stateBefore = instance.State;

            if (stateBefore == ObjectState.Unchanged)
                return instance;

            // VisitID and DocumentID are passed as the key properties, the same pair the update
            // and delete queries use in their WHERE clauses.
            DatabaseExtensions.SaveBusinessObject(DataContext.Database, instance, (Func<int>)null, VisitIDProperty, DocumentIDPropery);

            return stateBefore == ObjectState.Deleted ? null : instance;

        }

        public static VisitDocumentLink GetByVisitIDAndDocumentID(int visitID, int documentID)
        {
            // Requires both the visit and the document ID to match. Returns the first such link,
            // or null when there is none or the filter yields null.
            var result = GetByFilter(BusinessObjectBase<VisitDocumentLink>.PropertyEquals(VisitDocumentLink.VisitIDProperty, visitID)
                    .And(BusinessObjectBase<VisitDocumentLink>.PropertyEquals(VisitDocumentLink.DocumentIDPropery, documentID)));

            return result == null ? null : result.FirstOrDefault();

        }

        #endregion

        #region - Fields -

        private int _visitID;
        private int _documentID;
        private int _customerID;
        private DateTime _startTime;
        private DateTime? _endTime;
        private bool _delete;

        #endregion

        #region - Constructors -

        public VisitDocumentLink() { }

        #endregion

        #region - Properties -
        /// <summary>
        /// VisitID, DocumentID and CustomerID have no setters. They are assigned only in CreateNew
        /// and Initialize, and the update query never writes them.
        /// </summary>
        public int VisitID
        {
            get { return _visitID; }
        }

        public int DocumentID
        {
            get { return _documentID; }
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    OnPropertyChanged(StartTimePropery);
                }
            }
        }

        public DateTime? EndTime
        {
            get { return _endTime; }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    OnPropertyChanged(EndTimePropery);
                }
            }
        }

        public bool Delete
        {
            get { return _delete; }
            set
            {
                if (_delete != value)
                {
                    _delete = value;
                    OnPropertyChanged(DeletePropery);
                }
            }
        }

        #endregion

        #region - Implementation of IDatabaseObject -

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        /// <summary>
        /// Maps each column constant to its current value. Any other name, such as DirtyProperty,
        /// is resolved by the base class's GetPropertyValue. An unset EndTime comes back as null.
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case VisitIDProperty:
                    return VisitID;
                case DocumentIDPropery:
                    return DocumentID;
                case CustomerIDPropery:
                    return CustomerID;
                case StartTimePropery:
                    return StartTime;
                case EndTimePropery:
                    return EndTime;
                case DeletePropery:
                    return Delete;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
                       {
                           DirtyProperty, VisitIDProperty, DocumentIDPropery, CustomerIDPropery, StartTimePropery,
                           EndTimePropery, DeletePropery
                       };
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        #endregion

        #region - Database queries -

        private static string GetSelectQuery()
        {
            return "SELECT" +
                " [_DIRTY], [VisitID], [DocumentID], [CustomerID], [StartTime], [EndTime], [Delete] " +
                "FROM [_VisitDocumentLinks]";
        }

        private static string GetUpdateQuery()
        {
            // Only the dirty flag, the two times and the delete flag change. CustomerID keeps its
            // inserted value.
            return "UPDATE [_VisitDocumentLinks] SET" +
                " [_DIRTY] = @Dirty, [StartTime] = @StartTime, [EndTime] = @EndTime, [Delete] = @Delete " +
                "WHERE [VisitID] = @VisitID AND [DocumentID] = @DocumentID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_VisitDocumentLinks] ([_DIRTY], [VisitID], [DocumentID], [CustomerID], [StartTime], [EndTime], [Delete]) VALUES " +
                "(@Dirty, @VisitID, @DocumentID, @CustomerID, @StartTime, @EndTime, @Delete)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_VisitDocumentLinks] " +
                "WHERE [VisitID] = @VisitID AND [DocumentID] = @DocumentID";
        }

        /// <summary>
        /// Reads by column position, so this order must follow the SELECT list: 0 _DIRTY, 1
        /// VisitID, 2 DocumentID, 3 CustomerID, 4 StartTime, 5 EndTime, 6 Delete. A NULL EndTime
        /// becomes null and a NULL Delete becomes false. The first five columns are read without a
        /// NULL check.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _visitID = record.GetInt32(1);
            _documentID = record.GetInt32(2);
            _customerID = record.GetInt32(3);
            _startTime = record.GetDateTime(4);
            _endTime = !record.IsDBNull(5) ? record.GetDateTime(5) : default(DateTime?);
            _delete = !record.IsDBNull(6) && record.GetBoolean(6);
        }

        #endregion

        /// <summary>
        /// These values equal the column and @ parameter names in the queries, so renaming one
        /// means changing the SQL too.
        /// </summary>
        public const string VisitIDProperty = "VisitID";
        public const string DocumentIDPropery = "DocumentID";
        public const string CustomerIDPropery = "CustomerID";
        public const string StartTimePropery = "StartTime";
        public const string EndTimePropery = "EndTime";
        public const string DeletePropery = "Delete";
    }
}
