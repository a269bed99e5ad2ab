/*
 * Extends BusinessObject<T> with a Dirty flag, a LUID and a status bit mask. The OnPropertyChanged
 * override sets Dirty to true whenever any other named property changes, and the Is... properties
 * each read and write one bit of StatusMask, so their changes go through the same path. Static
 * helpers build a SELECT from a caller-supplied query plus a translated filter and sort, then turn
 * each row into an object with a caller-supplied factory and Initialize. A static dictionary for
 * each type can cache objects loaded by ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Business.Model
{
    public abstract class TaltedexBusinessObject<T> : BusinessObject<T>, ITaltedexBusinessObject, IStatusObject
        where T : TaltedexBusinessObject<T>
    {
        /// <summary>
        /// Set to true by OnPropertyChanged after any other named property changes.
        /// </summary>
        protected bool _dirty;
        protected int _luid;
        /// <summary>
        /// New objects start with the Active bit set, so IsActive is true until that bit is
        /// cleared.
        /// </summary>
        protected StatusMaskFlags _statusMask = StatusMaskFlags.Active;
        
        #region Constants - Protected
        
        public const string DirtyProperty = "Dirty";

        public const string LUIDProperty = "LUID";

        public const string StatusMaskProperty = "StatusMask";

        public const string IsActiveProperty = "IsActive";

        public const string IsDefaultProperty = "IsDefault";

        public const string IsPredefinedProperty = "IsPredefined";
       
        public const string IsImportedProperty = "IsImported";

        public const string IsExportedProperty = "IsExported";

        #endregion

        protected TaltedexBusinessObject()
        {

        }

        /// <summary>
        /// Copies the dirty flag, LUID and status mask, so a clone reports the same state as its
        /// source; the base constructor copies the remaining state.
        /// </summary>
        protected TaltedexBusinessObject(T instance)
            : base(instance)
        {
            this._dirty = instance._dirty;
            this._luid = instance._luid;
            this._statusMask = instance._statusMask;
        }

        #region Properties - Public

        public bool Dirty
        {
            get
            {
                return this._dirty;
            }
            set
            {
                // Unlike the other setters, this one raises no changing notification, so a change
                // to Dirty cannot be vetoed.
                if (this._dirty != value)
                {
                    this._dirty = value;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.DirtyProperty);
                }
            }
        }

        public int LUID
        {
            get
            {
                return this._luid;
            }
            // Only derived types can assign LUID, and a real change still marks the object Dirty.
            protected set
            {
                if (this._luid != value)
                {
                    this._luid = value;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.LUIDProperty);
                }
            }
        }

        public bool IsSynchronized
        {
            get
            {
                // An ID of -1 or lower means not synchronized. For example, ID -1 gives false and
                // ID 0 gives true.
                return this.ID > -1;
            }
        }

        public StatusMaskFlags StatusMask
        {
            get
            {
                return this._statusMask;
            }
            set
            {
                // The changing hook can veto the new mask or replace it through ref. Every Is...
                // setter writes its result through this setter.
                if (this._statusMask != value && this.OnPropertyChanging<StatusMaskFlags>(TaltedexBusinessObject<T>.StatusMaskProperty, ref value))
                {
                    this._statusMask = value;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.StatusMaskProperty);
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return this.StatusMask.HasFlag(StatusMaskFlags.Active);
            }
            set
            {
                // Starts from the current mask and sets or clears only the Active bit, leaving the
                // other flags as they are.
                StatusMaskFlags statusMask = this.StatusMask;
                if (value)
                {
                    statusMask = statusMask | StatusMaskFlags.Active;
                }
                else
                {
                    statusMask = statusMask & ~StatusMaskFlags.Active;
                }
                
                // Acts only when the bit actually changes. The StatusMask setter raises
                // StatusMask, then IsActive is raised as well, so bindings on either name refresh.
                if (this.StatusMask != statusMask)
                {
                    this.StatusMask = statusMask;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.IsActiveProperty);
                }
            }
        }

        public bool IsDefault
        {
            get
            {
                return this.StatusMask.HasFlag(StatusMaskFlags.Default);
            }
            set
            {
                // Follows the IsActive pattern, applied to the Default bit.
                StatusMaskFlags statusMask = this.StatusMask;
                if (value)
                {
                    statusMask = statusMask | StatusMaskFlags.Default;
                }
                else
                {
                    statusMask = statusMask & ~StatusMaskFlags.Default;
                }

                if (this.StatusMask != statusMask)
                {
                    this.StatusMask = statusMask;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.IsDefaultProperty);
                }
            }
        }

        public bool IsPredefined
        {
            get
            {
                return this.StatusMask.HasFlag(StatusMaskFlags.Predefined);
            }
            set
            {
                // Follows the IsActive pattern, applied to the Predefined bit.
                StatusMaskFlags statusMask = this.StatusMask;
                if (value)
                {
                    statusMask = statusMask | StatusMaskFlags.Predefined;

                }
                else
                {
                    statusMask = statusMask & ~StatusMaskFlags.Predefined;
                }

                if (this.StatusMask != statusMask)
                {
                    this.StatusMask = statusMask;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.IsPredefinedProperty);
                }
            }
        }

        public bool IsImported
        {
            get
            {
                return this.StatusMask.HasFlag(StatusMaskFlags.Imported);
            }
            set
            {
                // Follows the IsActive pattern, applied to the Imported bit.
                StatusMaskFlags statusMask = this.StatusMask;
                if (value)
                {
                    statusMask = statusMask | StatusMaskFlags.Imported;
                }
                else
                {
                    statusMask = statusMask & ~StatusMaskFlags.Imported;
                }

                if (this.StatusMask != statusMask)
                {
                    this.StatusMask = statusMask;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.IsImportedProperty);
                }
            }
        }

        public bool IsExported
        {
            get
            {
                return this.StatusMask.HasFlag(StatusMaskFlags.Exported);
            }
            set
            {
                // Follows the IsActive pattern, applied to the Exported bit.
                StatusMaskFlags statusMask = this.StatusMask;
                if (value)
                {
                    statusMask = statusMask | StatusMaskFlags.Exported;
                }
                else
                {
                    statusMask = statusMask & ~StatusMaskFlags.Exported;
                }

                if (this.StatusMask != statusMask)
                {
                    this.StatusMask = statusMask;
                    this.OnPropertyChanged(TaltedexBusinessObject<T>.IsExportedProperty);
                }
            }
        }

        #endregion

        #region Properties - Protected    

        protected static ILicensingService LicensingService
        {
            get
            {
                // Resolved from the dependency provider on every access instead of being stored.
                return DependencyProvider.GetDependency<ILicensingService>();
            }
        }                        

        #endregion

        #region Methods - Public

        /// <summary>
        /// Maps a single flag to the name of its bool property; for example,
        /// StatusMaskFlags.Default gives "IsDefault". A combination of flags, or any other value,
        /// returns null.
        /// </summary>
        public static string GetBindingProperty(StatusMaskFlags statusMask)
        {
            switch (statusMask)
            {
                case StatusMaskFlags.Active:
                    return TaltedexBusinessObject<T>.IsActiveProperty;
                case StatusMaskFlags.Default:
                    return TaltedexBusinessObject<T>.IsDefaultProperty;
                case StatusMaskFlags.Predefined:
                    return TaltedexBusinessObject<T>.IsPredefinedProperty;
                case StatusMaskFlags.Imported:
                    return TaltedexBusinessObject<T>.IsImportedProperty;
                case StatusMaskFlags.Exported:
                    return TaltedexBusinessObject<T>.IsExportedProperty;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores a new property value through the changing/changed notifications; an equal value
        /// or a vetoed change leaves the field as it was.
        /// </summary>
        protected bool SetProperty<V>(ref V field, V value, string propertyName)
        {
            // Equality is tested on the incoming value. Because the changing hook gets value by
            // ref, the field receives whatever value the hook leaves. The method returns true only
            // when the field was written.
            if (EqualityComparer<V>.Default.Equals(field, value) || !OnPropertyChanging(propertyName, ref value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Resolves a display name. "ID" has its own resource. Any other property tries
        /// "PropertyNames_{TypeName}_{property}", then "PropertyNames_{property}", then falls back
        /// to the raw property name. For property "Name" on a type whose TypeName is "Item", the
        /// keys are PropertyNames_Item_Name, then PropertyNames_Name.
        /// </summary>
        public static string GetFriendlyName(string propertyName)
        {
            if (propertyName == "ID")
            {
                return Resources.PropertyNames_ID;
            }
            else
            {
                // Looked up in the assembly of T, so each derived type resolves names from its own
                // assembly's resources.
                string friendlyName = ResourceManager.GetStringResource(typeof(T).Assembly, String.Format("PropertyNames_{0}_{1}", BusinessObject<T>.TypeName, propertyName));
                if (String.IsNullOrEmpty(friendlyName))
                {
                    // The fallback to the raw name happens only when this second lookup returns
                    // null, because it uses ?? instead of the IsNullOrEmpty test above.
                    friendlyName = ResourceManager.GetStringResource(typeof(T).Assembly, String.Format("PropertyNames_{0}", propertyName)) ?? propertyName;
                }

                return friendlyName;
            }
        }

        public static IFilterSpecification<T> ActiveObjectFilter
        {
            get
            {
                // Builds a filter that matches the StatusMask column against the Active flag
                // through PropertyMatchMask, for use with GetByFilter or GetList.
                return BusinessObject<T>.PropertyMatchMask(TaltedexBusinessObject<T>.StatusMaskProperty, StatusMaskFlags.Active);
            }
        }

        public static IFilterSpecification<T> DefaultObjectFilter
        {
            get
            {
                return BusinessObject<T>.PropertyMatchMask(TaltedexBusinessObject<T>.StatusMaskProperty, StatusMaskFlags.Default);
            }
        }     

        #endregion

        #region Methods - Protected     

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Dirty is excluded because otherwise setting Dirty to false would raise a change that
            // immediately set it back to true. Null or empty property names also leave Dirty
            // unchanged.
            if (!String.IsNullOrEmpty(propertyName) && propertyName != TaltedexBusinessObject<T>.DirtyProperty)
            {
                this.Dirty = true;
            }
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Writes this level's fields after the base fields. The keys must match the cases in
            // OnReadJson.
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_dirty", _dirty);
            writer.WritePropertyValue("_luid", _luid);
            writer.WritePropertyValue("_statusMask", _statusMask);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Reads each known key straight into its field, bypassing the setters, so
            // deserializing raises no notifications and does not set Dirty. Unknown keys go to the
            // base reader.
            switch (currentProperty)
            {
                case "_dirty":
                    reader.ReadPropertyValue<bool>(ref _dirty);
                    break;
                case "_luid":
                    reader.ReadPropertyValue<int>(ref _luid);
                    break;
                case "_statusMask":
                    reader.ReadPropertyValue<StatusMaskFlags>(ref _statusMask);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }  

        #endregion

        #region Methods - Public | Static   

        /// <summary>
        /// Loads one object by ID. With searchCache true, the cache is checked first and a newly
        /// loaded object is added to it; otherwise the database is queried on every call. Only the
        /// first row is used, and null is returned when no row matches.
        /// </summary>
        public static T GetByID(int id, Func<T> instanceFactory, Func<string> selectQueryBuilder, bool searchCache = false)
        {
            T instance = null;

            if (searchCache)
            {
                instance = TaltedexBusinessObject<T>.GetFromCache(id);
            }

            if (instance == null)
            {
                IList<DbParameter> parameters = new List<DbParameter>();
                StringBuilder queryBuilder = new StringBuilder(selectQueryBuilder());
                // Turns an ID equality filter into a WHERE clause. TranslateFilterSpecification
                // adds the ID value to parameters through ref.
                string filterClause = DataContext.Database.TranslateFilterSpecification<T>(BusinessObject<T>.PropertyEquals(BusinessObjectBase<T>.IDProperty, id), ref parameters);

                if (!String.IsNullOrEmpty(filterClause))
                {
                    queryBuilder.AppendFormat(" WHERE {0}", filterClause);
                }

                using (IDataReader reader = DataContext.Database.ExecuteReader(queryBuilder.ToString(), parameters.ToArray()))
                {
                    if (reader.Read())
                    {
                        // The factory supplies an empty instance and Initialize fills it from the
                        // current row. The select query must therefore produce the columns that
                        // the type's Initialize reads.
                        instance = instanceFactory();
                        instance.Initialize(reader);

                        if (searchCache)
                        {
                            TaltedexBusinessObject<T>.AddToCache(instance);
                        }
                    }
                }
            }

            return instance;
        }

        public static BindingList<T> GetByFilter(IFilterSpecification<T> filterSpecification, Func<T> instanceFactory, Func<string> selectQueryBuilder)
        {
            return TaltedexBusinessObject<T>.GetByFilter(filterSpecification, instanceFactory, selectQueryBuilder, null);
        }
        /// <summary>
        /// Fill takes an IList, so the BindingList is created here and cast back after filling. The
        /// cast holds because Fill only adds to the list it receives.
        /// </summary>
        public static BindingList<T> GetByFilter(IFilterSpecification<T> filterSpecification, Func<T> instanceFactory, Func<string> selectQueryBuilder, IEnumerable<PropertySortDescriptor> sortDescriptors)
        {
            IList<T> container = new BindingList<T>();
            TaltedexBusinessObject<T>.Fill(ref container, filterSpecification, instanceFactory, selectQueryBuilder, sortDescriptors);
            return (BindingList<T>)container;
        }
           

        public static List<T> GetList(IFilterSpecification<T> filterSpecification, Func<T> instanceFactory, Func<string> selectQueryBuilder)
        {
            return TaltedexBusinessObject<T>.GetList(filterSpecification, instanceFactory, selectQueryBuilder, null);
        }
        public static List<T> GetList(IFilterSpecification<T> filterSpecification, Func<T> instanceFactory, Func<string> selectQueryBuilder, IEnumerable<PropertySortDescriptor> sortDescriptors)
        {
            IList<T> container = new List<T>();
            TaltedexBusinessObject<T>.Fill(ref container, filterSpecification, instanceFactory, selectQueryBuilder, sortDescriptors);
            return (List<T>)container;
        }

        /// <summary>
        /// Builds SELECT, then an optional WHERE, then an optional ORDER BY, runs the query, and
        /// appends one new instance per row in reader order. When the translated filter clause is
        /// null or empty, no WHERE is added.
        /// </summary>
        private static void Fill(ref IList<T> container, IFilterSpecification<T> filterSpecification, Func<T> instanceFactory, Func<string> selectQueryBuilder, IEnumerable<PropertySortDescriptor> sortDescriptors)
        {
            IList<DbParameter> parameters = new List<DbParameter>();
            StringBuilder queryBuilder = new StringBuilder(selectQueryBuilder());
            string filterClause = DataContext.Database.TranslateFilterSpecification<T>(filterSpecification, ref parameters);

            if (!String.IsNullOrEmpty(filterClause))
            {
                queryBuilder.AppendFormat(" WHERE {0}", filterClause);
            }

            if (!sortDescriptors.IsNullOrEmpty())
            {
                // Each descriptor becomes a bracketed column plus a direction: Descending gives
                // DESC and any other direction gives ASC. For example, Name ascending then ID
                // descending yields " ORDER BY [Name] ASC, [ID] DESC".
                string orderByColumns = String.Join(", ", sortDescriptors.Select(descriptor => String.Format("[{0}] {1}", descriptor.PropertyName, descriptor.Direction == SortDirection.Descending ? "DESC" : "ASC")).ToArray());
                queryBuilder.AppendFormat(" ORDER BY {0}", orderByColumns);
            }

            using (IDataReader reader = DataContext.Database.ExecuteReader(queryBuilder.ToString(), parameters.ToArray()))
            {
                while (reader.Read())
                {
                    T instance = instanceFactory();
                    instance.Initialize(reader);
                    container.Add(instance);
                }
            }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Static fields in a generic class exist once per closed type, so each T has its own
        /// dictionary keyed by ID. Entries stay until removed or until ClearCache runs.
        /// </summary>
        private static readonly Dictionary<int, T> _cache = new Dictionary<int, T>();
        private static readonly object _lockObject = new object();

        protected static void AddToCache(T businessObject)
        {
            Guard.ArgumentNull(businessObject, "businessObject");

            // The ID is checked, then checked again under the lock, so two threads adding the same
            // ID do not both call Add. When the ID is already present, the first object stays and
            // the new one is ignored.
            if (!TaltedexBusinessObject<T>._cache.ContainsKey(businessObject.ID))
            {
                lock (TaltedexBusinessObject<T>._lockObject)
                {
                    if (!TaltedexBusinessObject<T>._cache.ContainsKey(businessObject.ID))
                    {
                        TaltedexBusinessObject<T>._cache.Add(businessObject.ID, businessObject);
                    }
                }
            }
        }

        protected static T GetFromCache(int id)
        {
            // Returns null on a cache miss instead of throwing.
            if (!TaltedexBusinessObject<T>._cache.ContainsKey(id))
            {
                return null;
            }
            else
            {
                return TaltedexBusinessObject<T>._cache[id];
            }
        }

        protected static void RemoveFromCache(int id)
        {
            // Removing an ID that is not in the cache does nothing.
            if (TaltedexBusinessObject<T>._cache.ContainsKey(id))
            {
                TaltedexBusinessObject<T>._cache.Remove(id);
            }
        }

        public static void ClearCache()
        {
            TaltedexBusinessObject<T>._cache.Clear();
        }


        #endregion
    }
}
