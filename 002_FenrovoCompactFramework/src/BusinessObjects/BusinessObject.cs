/*
 * Adds a typed identifier to the business object base, raising a property-change notification when
 * it changes and carrying it through copying and JSON. The JSON hooks extend the base's own write
 * and read, so "_id" travels beside the base's properties.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    [System.Serializable]
    public abstract class BusinessObject<T, K> : BusinessObjectBase<T>, IIdentityObject<K>
        where T : BusinessObject<T, K>
    {
        protected K _id;

        protected BusinessObject() : base() { }

        protected BusinessObject(T instance) : base(instance)
        {
            _id = instance._id;
        }

        public virtual K ID
        {
            get { return _id; }
            set
            {
                // object.Equals also handles a null id, so setting the current value again raises
                // no notification.
                if (!object.Equals(_id, value))
                {
                    _id = value;
                    OnPropertyChanged(IDProperty);
                }
            }
        }

        /// <summary>
        /// The numeric form of the identifier (as ID gives it, overrides included); 0 when it has
        /// none.
        /// </summary>
        int IIdentityObject.ID
        {
            // A long ID of 7 yields 7, while a key type that is not IConvertible, such as Guid,
            // yields 0.
            get { return ID is IConvertible ? Convert.ToInt32(ID) : 0; }
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyName("_id");
            writer.WriteValue(_id);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                // Reading fills the field directly, so restoring an id raises no change
                // notification. Any other property name goes to the base.
                case "_id": reader.ReadPropertyValue(ref _id); break;
                default: base.OnReadJson(reader, currentProperty); break;
            }
        }
    }
}
