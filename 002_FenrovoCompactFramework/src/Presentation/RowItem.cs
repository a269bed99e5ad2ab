/*
 * Wraps a business object in a row item that is itself a business object, so it can be listed,
 * sorted and stored as JSON. The wrapped object's runtime type is stored with it so reading JSON
 * can recreate the object. While TrackErrors is on, the row copies error changes from the wrapped
 * object into its own property errors. RowItem<R,T> narrows the wrapped object to a concrete
 * business object type.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
    public abstract class RowItem<R> : BusinessObject<R>, ICustomSortCallback
        where R : BusinessObject<R>
    {
        private IBusinessObject _businessObject;
        private bool _trackErrors;
        /// <summary>
        /// Kept with the object so OnReadJson knows which type to create when it reads
        /// _businessObject back.
        /// </summary>
        private Type _businessObjectType;

        public const string BusinessObjectProperty = nameof(BusinessObject);

        protected RowItem()
        {            
        }

        protected RowItem(IBusinessObject businessObject)
        {
            Guard.ArgumentNull(businessObject, nameof(businessObject));

            this._businessObject = businessObject;
            this._businessObjectType = this._businessObject.GetType();
        }

        public IBusinessObject BusinessObject
        {
            get => this._businessObject;
            set
            {
                Guard.ArgumentNull(value, nameof(value));

                // Tracking is switched off and then restored around the swap, so the handler is
                // removed from the old object and attached to the new one if that object raises
                // ErrorsChanged.
                var trackErrors = TrackErrors;

                TrackErrors = false;

                this._businessObject = value;
                this._businessObjectType = value.GetType();

                TrackErrors = trackErrors;

                OnPropertyChanged(BusinessObjectProperty);
            }
        }

        public override int ID
        {
            // Gives 0 when nothing is wrapped or the wrapped object has no identity; the setter
            // ignores values because the ID comes from the wrapped object.
            get => (BusinessObject as IIdentityObject)?.ID ?? 0;
            set { }
        }

        public bool TrackErrors
        {
            get => _trackErrors;
            set
            {
                if (_trackErrors != value)
                {
                    // The handler is detached before the flag changes and attached after it, and
                    // nothing happens when the value is unchanged, so turning tracking on twice
                    // does not subscribe twice.
                    if (_trackErrors)
                    {
                        if (this._businessObject is INotifyDataErrorInfo errorInfo)
                        {
                            errorInfo.ErrorsChanged -= OnBusinessObjectErrorsChanged; 
                        }
                    }

                    this._trackErrors = value;

                    if (_trackErrors)
                    {
                        if (this._businessObject is INotifyDataErrorInfo errorInfo)
                        {
                            errorInfo.ErrorsChanged += OnBusinessObjectErrorsChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the change notice for BusinessObject without replacing it, so bound consumers
        /// read it again.
        /// </summary>
        public void Refetch()
        {
            OnPropertyChanged(BusinessObjectProperty);
        }

        /// <summary>
        /// Sealed and empty: a row item takes its data from the wrapped object, not from a data
        /// record.
        /// </summary>
        protected sealed override void Initialize(System.Data.IDataRecord record)
        {}

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // Turning tracking off here unsubscribes from the wrapped object's ErrorsChanged
                // event.
                this.TrackErrors = false;
            }
            base.OnDispose(disposing);
        }

        public override string GetFriendlyName()
        {
            return BusinessObject.GetFriendlyName();
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue(nameof(_trackErrors), _trackErrors);
            // Written before the object because reading the object back needs this type name.
            writer.WritePropertyValue(nameof(_businessObjectType), _businessObjectType.AssemblyQualifiedName);
            writer.WritePropertyObject(nameof(_businessObject), _businessObject);

        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(_trackErrors):
                    reader.ReadPropertyValue(ref _trackErrors);
                    break;
                case nameof(_businessObjectType):
                    if (reader.TryReadPropertyValue(out string businessObjectType))
                    {
                        _businessObjectType = Type.GetType(businessObjectType);
                    }
                    break;
                case nameof(_businessObject):
                    // Depends on _businessObjectType having been read first; the result is null
                    // when what is read is not an IBusinessObject.
                    _businessObject = reader.ReadPropertyObject(_businessObjectType) as IBusinessObject;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        public virtual object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            return descriptor.GetValue(this);
        }

        private void OnBusinessObjectErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            // Track errors

            if (sender is INotifyDataErrorInfo errorInfo)
            {
                if (!String.IsNullOrEmpty(e.PropertyName))
                {
                    // Changes without a property name are ignored; the errors are cast to string,
                    // so the wrapped object must return a string or null here.
                    SetPropertyError(e.PropertyName, (string)errorInfo.GetErrors(e.PropertyName));
                }
            }
        }
    }

    public abstract class RowItem<R,T> : RowItem<R>
        where R : BusinessObject<R>
        where T : BusinessObject<T>
    {
        protected RowItem()
        { }

        protected RowItem(T businessObject):base(businessObject)
        {}

        /// <summary>
        /// Hides the base property with a typed one; the getter gives null when the wrapped object
        /// is not a T.
        /// </summary>
        public new T BusinessObject
        {
            get => base.BusinessObject as T;
            set
            {
                base.BusinessObject = value;
            }
        }
    }
}
