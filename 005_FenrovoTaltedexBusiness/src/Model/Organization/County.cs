/*
 * Maps county rows in the [_Counties] table to County business objects that carry a name, a status
 * mask and a Children count. Loading goes through the inherited GetByID and GetList helpers, which
 * take a factory for empty instances and the SELECT text; Initialize then fills each instance from
 * a record by column position. Save picks an INSERT or UPDATE statement from the object's state,
 * binds all five column values by name and reloads the row, so callers should keep the returned
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class County : NamedBusinessObject<County>
    {
        public const string ChildrenProperty = "Children";
        private int _children;

	    protected County() { }
        /// <summary>
        /// Used by CreateClone; the base copies the inherited fields and only the county-specific
        /// count is copied here.
        /// </summary>
        protected County(County instance) : base(instance)
        {
            _children = instance._children;
        }

        #region Properties

        public int Children
        {
            get
            {
                return _children;
            }
            // Only code in this assembly can set the count, and the change notification is raised
            // only when the value actually differs.
            internal set
            {
                if (_children != value)
                {
                    _children = value;
                    OnPropertyChanged(ChildrenProperty);
                }
            }
        }

        #endregion

        #region Overrides

        protected override County CreateClone()
        {
            return new County(this);
        }

        #endregion

        #region Public Methods

        public static County GetByID(int id)
        {
            return GetByID(id, () => new County(), GetSelectQuery, false);
        }

        /// <summary>
        /// The ID predicate can be narrowed to active objects; the result is keyed and ordered by
        /// ID, and ToDictionary throws if two loaded objects share an ID.
        /// </summary>
        public static SortedList<int, County> GetByIDs(int[] ids, bool onlyActive)
        {
            var predicate = PropertyIn("ID", ids);
            if(onlyActive)            
                predicate = predicate.And(ActiveObjectFilter);
            
            return new SortedList<int,County>(GetList(predicate, () => new County(), GetSelectQuery).ToDictionary(x => x.ID, x => x));
        }

        public static List<County> GetByFilter(IFilterSpecification<County> filterSpecification)
        {
            // Results are always sorted by Name ascending.
            return GetList(filterSpecification, () => new County(), GetSelectQuery, new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) });
        }

        public static County Save(County instance)
        {
            Guard.ArgumentNull(instance, "instance");
            // An already saved object is returned as is, with no database call.
            if (instance.State == ObjectState.Saved)
                return instance;
            if (instance.IsEdit)
                instance.EndEdit();

            var id = instance.ID;
            string query = null;
            // A new object receives its key from the shared counter before the INSERT runs, while
            // a dirty object keeps its existing ID, which the UPDATE uses in its WHERE clause.
            if (instance.State == ObjectState.New)
            {
                id = DbCounter.Current.GetNextValue();
                query = GetInsertQuery();
            }                
            else if (instance.State == ObjectState.Dirty)
                query = GetUpdateQuery();

            // Parameters are matched by name to the @ placeholders in both statements, so a
            // renamed property constant has to match the SQL text.
            var parameters = new List<System.Data.Common.DbParameter>
                             {
                                 DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                                 DataContext.Database.CreateParameter("ID", DbType.Int32, id),
                                 DataContext.Database.CreateParameter(NameProperty, DbType.String, instance.Name),
                                 DataContext.Database.CreateParameter(ChildrenProperty, DbType.Int32, instance.Children),
                                 DataContext.Database.CreateParameter(StatusMaskProperty, DbType.Byte, instance.StatusMask)
                             };

            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());

            // Reloads by ID so the returned object reflects the stored row; the instance that was
            // passed in is not refreshed.
            instance = GetByID(id);
            return instance;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Ordinals follow the column order in GetSelectQuery, from 0 for [_Dirty] to 4 for
        /// [StatusMask], so both must change together.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _children = record.GetInt32(3);
            _statusMask = (StatusMaskFlags)record.GetByte(4);
        }

        #endregion

        #region Non-Public Methods

        static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [Children], [StatusMask] FROM [_Counties]";
        }

        static string GetInsertQuery()
        {
            return @"INSERT INTO [_Counties]([_Dirty], [ID], [Name], [Children], [StatusMask]) VALUES (@Dirty, @ID, @Name, @Children, @StatusMask)";
        }

        static string GetUpdateQuery()
        {
            return @"UPDATE [_Counties] SET [_Dirty] = @Dirty, [Name] = @Name, [Children] = @Children, [StatusMask] = @StatusMask WHERE [ID] = @ID";
        }

        #endregion
    }
}
