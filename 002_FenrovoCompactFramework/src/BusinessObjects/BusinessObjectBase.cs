/*
 * Provides a generic base for record-like business objects whose property set is the reflected
 * properties of T plus dynamic properties, added either for every instance of T through static
 * methods or for a single instance. Every by-name access goes through FindProperty, which searches
 * the instance descriptor collection: the shared static Properties until dynamic properties exist,
 * then a per-instance copy. Property changes raise PropertyChanging/PropertyChanged and move the
 * current ObjectState to Modified, with Added kept and Deleted sticky. Edit sessions and explicit
 * snapshots record writable property values in dictionaries and write them back through
 * SetPropertyValue. Static factories build PropertyFilterSpecification objects that test one named
 * property of a T against a value with an operator.
 */
using Newtonsoft.Json;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// The constraint T : BusinessObjectBase&lt;T&gt; gives static members such as Properties,
    /// TypeName and the filter factories the concrete type. Each closed type T has its own static
    /// fields, so type-wide dynamic properties added for one T never appear on another.
    /// </summary>
    [Serializable]
    public abstract class BusinessObjectBase<T> : DependencyProvider, IDataErrorInfo, INotifyDataErrorInfo, ICustomTypeDescriptor, IBusinessObject, IDynamicObject, IStateObject, IDataRecordObject, IEditableObject, INotifyPropertyChanged, INotifyPropertyChangingEx, IJsonSerializable, IDisposable, IDeepCloneable<T>, IDeepCloneable, IStoredRecord
        where T : BusinessObjectBase<T>
    {
        #region members

        public const string IDProperty = "ID";

        /// <summary>
        /// Name-to-value map of writable properties, created lazily by TakeSnapshot. When it is
        /// null or empty there is no snapshot, and the IsPropertyValueChanged methods throw.
        /// </summary>
        private Dictionary<string, object> _snapshotValues;
        /// <summary>
        /// Values captured by OnBeginEdit(true) and written back by OnCancelEdit(true). It is
        /// created eagerly because TakeSnapshot(ref) calls Clear on it without a null check;
        /// OnDispose sets it to null.
        /// </summary>
        private Dictionary<string, object> _edits = new Dictionary<string, object>();
        /// <summary>
        /// Property name to error message; created on first use by the Errors getter, so read it
        /// through Errors rather than directly.
        /// </summary>
        private Dictionary<string, string> _errors;
        /// <summary>
        /// Static per closed type T; caches typeof(T).Name for the messages thrown by FindProperty.
        /// </summary>
        private static string _typeName;
        /// <summary>
        /// Per-instance storage for dynamic property values. DynamicPropertyDescriptor finds the
        /// entry here by exact name on every get and set, so a descriptor without an entry here
        /// reads as null and ignores writes.
        /// </summary>
        private List<DynamicPropertyInfo> _dynamicProperties;

        /// <summary>
        /// Shared by all instances of the same T and holding the reflected properties plus
        /// type-wide dynamic ones. It is rebuilt on next access after ClearDynamicProperties sets
        /// it to null.
        /// </summary>
        [NonSerialized]
        private static PropertyDescriptorCollection _properties;
        /// <summary>
        /// Per-instance copy of the descriptors, built by GetProperties only once dynamic
        /// properties exist and then reused for the object's lifetime.
        /// </summary>
        [NonSerialized]
        private PropertyDescriptorCollection _instanceProperties;

        /// <summary>
        /// Baseline state set by SetAdded, SetModified, AcceptChanges and OriginalState;
        /// RejectChanges copies it back into _currentState.
        /// </summary>
        private ObjectState _originalState;
        /// <summary>
        /// Reported state; the State setter keeps it at Deleted once deleted and at Added when the
        /// baseline is Added.
        /// </summary>
        private ObjectState _currentState;
        /// <summary>
        /// State saved by OnBeginEdit(true) and put back by OnCancelEdit(true).
        /// </summary>
        private ObjectState _beforeEditState;

        /// <summary>
        /// Holds every event handler of this object under static keys; created on first use by the
        /// Events property.
        /// </summary>
        [NonSerialized]
        private EventHandlerList _events;
        #endregion

        #region ctors

        /// <summary>
        /// A new object starts with both original and current state Unchanged.
        /// </summary>
        protected BusinessObjectBase()
        {
            this._originalState = ObjectState.Unchanged;
            this._currentState = ObjectState.Unchanged;
        }

        /// <summary>
        /// Copies edit buffer, errors and all three states from the source; snapshot values,
        /// dynamic properties, IsEdit and handlers are not copied here. CreateClone throws unless
        /// overridden, and an override can build its copy with this constructor.
        /// </summary>
        protected BusinessObjectBase(T instance)
        {
            Guard.ArgumentNull(instance, "instance");

            this._edits = instance._edits.DeepClone();
            this._errors = instance._errors.DeepClone();
            this._originalState = instance._originalState;
            this._currentState = instance._currentState;
            this._beforeEditState = instance._beforeEditState;
        }

        #endregion

        #region Events NotifyPropertyChanged

        /// <summary>
        /// Static key object: every instance stores its PropertyChanged handlers in its own
        /// EventHandlerList under this same key.
        /// </summary>
        private static readonly object EVENT_PROPERTY_CHANGED = new object();

        /// <summary>
        /// Handlers go into the EventHandlerList instead of a delegate field, which keeps them out
        /// of the [Serializable] field set since _events is NonSerialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { Events.AddHandler(EVENT_PROPERTY_CHANGED, value); }
            remove { Events.RemoveHandler(EVENT_PROPERTY_CHANGED, value); }
        }

        /// <summary>
        /// The event is raised first and the state is changed afterwards.
        /// SuppressChangeNotifications only silences the event, so a suppressed change still marks
        /// the object Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

            // An empty name is the reset notification from FireResetEvent and must not mark the
            // object Modified; edit cancel and end rely on that.
            if (!string.IsNullOrEmpty(propertyName))
            {
                this.State = ObjectState.Modified;
            }
        }

        /// <summary>
        /// Raises the event with the handlers currently registered under EVENT_PROPERTY_CHANGED;
        /// nothing happens while notifications are suppressed.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.SuppressChangeNotifications) return;

            PropertyChangedEventHandler eventHandler = (PropertyChangedEventHandler)Events[EVENT_PROPERTY_CHANGED];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// An empty property name tells binding clients that all properties may have changed; State
        /// is left as it is.
        /// </summary>
        protected void FireResetEvent()
        {
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region Events NotifyPropertyChanging

        private static readonly object EVENT_PROPERTY_CHANGING = new Object();

        public event PropertyChangingExEventHandler PropertyChanging
        {
            add { Events.AddHandler(EVENT_PROPERTY_CHANGING, value); }
            remove { Events.RemoveHandler(EVENT_PROPERTY_CHANGING, value); }
        }

        /// <summary>
        /// Lets PropertyChanging handlers veto or rewrite a proposed value. It returns false when a
        /// handler set Cancel. With notifications suppressed it returns true without asking anyone,
        /// so the change goes ahead.
        /// </summary>
        protected virtual bool OnPropertyChanging<V>(
            string propertyName,
            ref V proposedValue)
        {
            if (this.SuppressChangeNotifications) return true;

            var e = new PropertyChangingExEventArgs(propertyName, proposedValue);

            this.OnPropertyChanging(e);

            // A handler may put a value of another type into ProposedValue, so it is converted
            // back to V before being handed to the caller through the ref parameter.
            proposedValue = (V)e.ProposedValue.ConvertValue(typeof(V));

            return !e.Cancel;
        }

        protected void OnPropertyChanging(PropertyChangingExEventArgs e)
        {
            if (this.SuppressChangeNotifications) return;

            PropertyChangingExEventHandler eventHandler =
                (PropertyChangingExEventHandler)Events[EVENT_PROPERTY_CHANGING];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created on demand because _events is NonSerialized and so is not carried by
        /// [Serializable] serialization; this getter recreates the list whenever the field is null.
        /// </summary>
        protected EventHandlerList Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new EventHandlerList();
                }

                return _events;
            }
        }

        /// <summary>
        /// Static and cached per closed type; used only to name the type in FindProperty's error
        /// message.
        /// </summary>
        protected static string TypeName
        {
            get { return _typeName ?? (_typeName = typeof(T).Name); }
        }

        /// <summary>
        /// Built once per T and shared by every instance that has no dynamic properties.
        /// </summary>
        public static PropertyDescriptorCollection Properties
        {
            get
            {
                if (_properties == null)
                {
                    // Ensure static _properties has a cloned copy.
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(T));
                    // The collection returned by TypeDescriptor is read-only; a collection built
                    // from a copied array can be changed, which AddProperty, AddLazyProperty and
                    // RemoveProperty need.
                    PropertyDescriptor[] properties = new PropertyDescriptor[pdc.Count];
                    pdc.CopyTo(properties, 0);
                    _properties = new PropertyDescriptorCollection(properties);
                }

                return _properties;
            }
        }

        /// <summary>
        /// Always resolves through the ICustomTypeDescriptor implementation, so it yields either
        /// the shared static collection or this object's own copy.
        /// </summary>
        protected PropertyDescriptorCollection InstanceProperties
        {
            get { return ((ICustomTypeDescriptor)this).GetProperties(); }
        }

        /// <summary>
        /// The Errors Dictionary
        /// </summary>
        protected Dictionary<string, string> Errors
        {
            // Lazily creates the dictionary, so callers never see null even after OnDispose
            // cleared the field.
            get
            {
                return this._errors ?? (_errors = new Dictionary<string, string>());
            }
        }

        /// <summary>
        /// True between BeginEdit and CancelEdit/EndEdit; the cancel and end handlers do nothing
        /// while it is false.
        /// </summary>
        public bool IsEdit
        {
            get; private set;
        }

        #endregion

        #region IEditableObject

        /// <summary>
        /// Public entry point that saves state and values. Code calling through the IEditableObject
        /// interface gets the variant that saves nothing.
        /// </summary>
        public void BeginEdit()
        {
            this.OnBeginEdit(true);
        }

        /// <summary>
        /// Public cancel writes the saved values back and restores the pre-edit state.
        /// </summary>
        public void CancelEdit()
        {
            this.OnCancelEdit(true);
        }

        public void EndEdit()
        {
            this.EndEdit(true);
        }

        /// <summary>
        /// With fireReset false the edit ends silently, even when values were captured.
        /// </summary>
        public void EndEdit(bool fireReset)
        {
            this.OnEndEdit(fireReset);
        }

        /// <summary>
        /// Interface call from binding infrastructure: marks the object as editing without
        /// capturing values or state, so a later interface CancelEdit has nothing to restore.
        /// </summary>
        void IEditableObject.BeginEdit()
        {
            this.OnBeginEdit(false);
        }

        void IEditableObject.CancelEdit()
        {
            // Interface cancel discards captured values without writing them back and leaves State
            // as it is, but still fires the reset event.
            this.OnCancelEdit(false);
        }

        void IEditableObject.EndEdit()
        {
            this.OnEndEdit(true);
        }

        /// <summary>
        /// With saveState the current State and every writable property value, dynamic ones
        /// included, are captured. A second call overwrites the first capture because
        /// TakeSnapshot(ref) clears the dictionary before filling it.
        /// </summary>
        protected virtual void OnBeginEdit(bool saveState)
        {
            this.IsEdit = true;

            if (saveState)
            {
                this._beforeEditState = this.State;

                // Reading values through descriptors runs lazy initialization for dynamic
                // properties that have not been read yet.
                this.TakeSnapshot(ref this._edits);
            }
        }

        /// <summary>
        /// Does nothing unless an edit is active. With restoreState each captured value is written
        /// back through its descriptor, then State is set back to what it was at BeginEdit.
        /// </summary>
        protected virtual void OnCancelEdit(bool restoreState)
        {
            if (this.IsEdit)
            {
                if (this._edits.Count > 0)
                {
                    if (restoreState)
                    {
                        // Notifications are forced on during the write-back so bindings see the
                        // values return, and the caller's setting is restored afterwards.
                        var suppressChangeNotifications = this.SuppressChangeNotifications;

                        this.SuppressChangeNotifications = false;

                        foreach (var item in this._edits)
                        {
                            // The object overload converts each value to the property type;
                            // read-only properties are skipped inside SetPropertyValue.
                            this.SetPropertyValue(item.Key, item.Value);
                        }

                        this.SuppressChangeNotifications = suppressChangeNotifications;
                    }

                    this._edits.Clear();
                }

                this.IsEdit = false;

                if (restoreState)
                {
                    // Runs after the write-back because those writes raise PropertyChanged, which
                    // sets State to Modified. The State setter ignores this assignment when the
                    // object is Deleted.
                    this.State = this._beforeEditState;
                } 

                // Fires on every cancel of an active edit, restored or not, so bound controls
                // re-read all values.
                this.FireResetEvent();
            }
        }

        /// <summary>
        /// Commits by forgetting the captured values. The reset event fires only when values had
        /// been captured, so an edit begun through the interface ends without one.
        /// </summary>
        protected virtual void OnEndEdit(bool fireReset)
        {
            if (this.IsEdit)
            {
                this.IsEdit = false;

                if (this._edits.Count > 0)
                {            
                    this._edits.Clear();

                    if (fireReset)
                    {
                        this.FireResetEvent();
                    }
                }
            }
        }

        #endregion

        #region IDataErrorInfo & INotifyDataErrorInfo

        /// <summary>
        /// Passing null makes GetPropertyError join all messages, so this is the whole-object error
        /// text.
        /// </summary>
        public string Error
        {
            get { return this.GetPropertyError(null); }
        }

        /// <summary>
        /// Per-column error used by IDataErrorInfo consumers; an empty string means no error.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get { return this.GetPropertyError(columnName); }
        }

        /// <summary>
        /// A null or empty error removes the entry and a non-empty one adds or replaces it.
        /// ErrorsChanged is raised only on a real change, so setting "Required" twice on the same
        /// property raises it once.
        /// </summary>
        protected internal void SetPropertyError(string propertyName, string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                if (this.Errors.ContainsKey(propertyName))
                {
                    this.Errors.Remove(propertyName);

                    this.OnErrorsChanged(propertyName);
                }
            }
            else
            {
                if (!this.Errors.ContainsKey(propertyName))
                {
                    this.Errors.Add(propertyName, error);

                    this.OnErrorsChanged(propertyName);
                }
                else
                {
                    if (this.Errors[propertyName] != error)
                    {
                        this.Errors[propertyName] = error;

                        this.OnErrorsChanged(propertyName);
                    }
                }
            }
        }

        /// <summary>
        /// For a null or empty name it returns every message, sorted by property name and joined
        /// with newlines. For example, errors {B:"b", A:"a"} give "a" then "b" on separate lines.
        /// An unknown name gives an empty string.
        /// </summary>
        protected string  GetPropertyError(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                if (this.Errors.Count > 0)
                {
                    return string.Join(Environment.NewLine, 
                        this.Errors.OrderBy(e => e.Key).Select(
                            e => e.Value).ToArray());
                }

                return string.Empty;
            }

            if (!this.Errors.ContainsKey(propertyName))
            {
                return string.Empty;
            }

            return this.Errors[propertyName];
        }

        public bool HasErrors
        {
            get { return this.Errors.Count > 0; }
        }

        /// <summary>
        /// A null or empty name yields the Errors dictionary itself, which enumerates key/value
        /// pairs; a property name yields the string from GetPropertyError.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return this.Errors;
            }

            return this.GetPropertyError(propertyName);
        }

        /// <summary>
        /// Shares the EventHandlerList with the change events under its own static key.
        /// </summary>
        private static readonly object EVENT_ERRORS_CHANGED = new object();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { Events.AddHandler(EVENT_ERRORS_CHANGED, value); }
            remove { Events.RemoveHandler(EVENT_ERRORS_CHANGED, value); }
        }

        /// <summary>
        /// Not affected by SuppressChangeNotifications, unlike the property change events.
        /// </summary>
        protected virtual void OnErrorsChanged(string propertyName)
        {
            var eventHandler = (EventHandler<DataErrorsChangedEventArgs>)Events[EVENT_ERRORS_CHANGED];
            if (eventHandler != null)
            {
                eventHandler(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IBusinessObject

        /// <summary>
        /// Reads report the current state only; the baseline is exposed through OriginalState.
        /// </summary>
        public ObjectState State
        {
            get
            {
                return this._currentState;
            }
            protected set
            {
                // Deleted is terminal for this setter; only SetAdded, SetModified, AcceptChanges,
                // RejectChanges, MarkStored and OriginalState, which write the fields directly,
                // can leave it.
                if (this._currentState != ObjectState.Deleted)
                {
                    this._currentState = value;

                    // A new object stays new when edited: after SetAdded, a property change asks
                    // for Modified and the state is put back to Added.
                    if (this._originalState == ObjectState.Added && value == ObjectState.Modified)
                    {
                        this._currentState = ObjectState.Added;
                    }
                }
            }
        }

        /// <summary>
        /// Sets both baseline and current state, so later edits keep the state at Added through the
        /// State setter rule.
        /// </summary>
        public void SetAdded()
        {
            this._originalState = ObjectState.Added;
            this._currentState = ObjectState.Added;

            this.OnSetAdded();
        }

        protected virtual void OnSetAdded() { }

        public void SetModified()
        {
            this._originalState = ObjectState.Modified;
            this._currentState = ObjectState.Modified;

            this.OnSetModified();
        }

        protected virtual void OnSetModified() { }

        /// <summary>
        /// Changes only the current state, so RejectChanges can return the object to its baseline.
        /// </summary>
        public void SetDeleted()
        {
            this._currentState = ObjectState.Deleted;

            this.OnSetDeleted();
        }

        protected virtual void OnSetDeleted() { }

        /// <summary>
        /// The setter moves baseline and current state together to the same value.
        /// </summary>
        protected ObjectState OriginalState
        {
            get { return this._originalState; }
            set { this._originalState = this._currentState = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return this.FindProperty(propertyName, false) != null;
        }

        /// <summary>
        /// Throws through FindProperty when the name is unknown, unlike HasProperty.
        /// </summary>
        public Type GetPropertyType(string propertyName)
        {
            return this.FindProperty(propertyName, true).PropertyType;
        }

        /// <summary>
        /// A plain name reads one property. A dotted path is split at its first dot and the rest is
        /// resolved on the child. For example, "Customer.Address.City" reads Customer, then asks it
        /// for "Address.City". The lookup is case-insensitive.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            Guard.ArgumentNullOrEmpty(propertyName, "propertyName");

            // When "." is used the value of the last property is expected.
            var ix = propertyName.IndexOf('.');
            if (ix < 0)
            {
                var property = this.FindProperty(propertyName, true);

                return property.GetValue(this);
            }
            else
            {
                // A leading or trailing dot, as in ".Name" or "Customer.", leaves an empty
                // segment, so it is rejected.
                if (ix == 0 || ix == propertyName.Length - 1)
                {
                    throw new BugCheckException("Property name is invalid.");
                }

                // Assure that the parent property exists and follow the path.
                var firstPart = propertyName.Substring(0, ix);
                // The parent value must implement IBusinessObject; a null parent value fails the
                // same check and throws below.
                var property = (IDynamicObject)(this.FindProperty(firstPart, true).GetValue(this) as IBusinessObject);
                if (property == null)
                {
                    throw new BugCheckException(string.Format("Property '{0}' should return an object that implements IBusinessObject", firstPart));
                }

                return property.GetPropertyValue(propertyName.Substring(ix + 1));
            }
        }

        /// <summary>
        /// The raw value is converted to V with ConvertValue, so a property can be read as a
        /// compatible type.
        /// </summary>
        public V GetPropertyValue<V>(string propertyName)
        {
            return (V)this.GetPropertyValue(propertyName).ConvertValue(typeof(V));
        }

        /// <summary>
        /// Read-only properties are skipped without an error. The value is converted to the
        /// property type, so a string such as "5" can set an int property.
        /// </summary>
        public void SetPropertyValue(string propertyName, object value)
        {
            var property = this.FindProperty(propertyName, true);

            if (!property.IsReadOnly)
            {
                property.SetValue(this, value.ConvertValue(property.PropertyType));
            }
        }

        /// <summary>
        /// No conversion here: the value goes to the descriptor as it is, so V should match the
        /// property type.
        /// </summary>
        public void SetPropertyValue<V>(string propertyName, V value)
        {
            var property = this.FindProperty(propertyName, true);

            if (!property.IsReadOnly)
            {
                property.SetValue(this, value);
            }
        }

        /// <summary>
        /// Sets the suppress flag only for this one write and then puts back the previous setting.
        /// The value is converted as in the object overload.
        /// </summary>
        public void SetPropertyValue<V>(string propertyName, V value, bool suppressChangeNotifications)
        {
            var property = this.FindProperty(propertyName, true);

            if (!property.IsReadOnly)
            {
                bool oldsuppressChangeNotifications = this.SuppressChangeNotifications;
                this.SuppressChangeNotifications = suppressChangeNotifications;

                property.SetValue(this, ((object)value).ConvertValue(property.PropertyType));

                this.SuppressChangeNotifications = oldsuppressChangeNotifications;
            }
        }

        public virtual string GetFriendlyName()
        {
            return this.ToString();
        }

        /// <summary>
        /// When true, PropertyChanging and PropertyChanged are not raised and vetoes are skipped,
        /// but State still moves to Modified.
        /// </summary>
        public bool SuppressChangeNotifications { get; set; }

        /// <summary>
        /// Writes the fields directly, so it also clears a Deleted state; derived classes extend it
        /// through OnAcceptChanges.
        /// </summary>
        public void AcceptChanges()
        {
            this._originalState = ObjectState.Unchanged;
            this._currentState = ObjectState.Unchanged;

            this.OnAcceptChanges();
        }

        protected virtual void OnAcceptChanges() { }

        /// <summary>
        /// Makes the current state the baseline for this record alone (OnAcceptChanges, which
        /// accepts the records it owns, is not called).
        /// </summary>
        void IStoredRecord.MarkStored()
        {
            this._originalState = ObjectState.Unchanged;
            this._currentState = ObjectState.Unchanged;
        }

        /// <summary>
        /// Returns the current state to the baseline; property values are not touched.
        /// </summary>
        public void RejectChanges()
        {
            this._currentState = this._originalState;

            this.OnRejectChanges();
        }

        protected virtual void OnRejectChanges() { }

        /// <summary>
        /// Replaces any earlier snapshot with the current values of every writable property.
        /// </summary>
        public void TakeSnapshot()
        {
            if (this._snapshotValues == null)
            {
                this._snapshotValues = new Dictionary<string, object>();
            }

            this.TakeSnapshot(ref this._snapshotValues);
        }

        /// <summary>
        /// Adds or refreshes one entry without clearing the others. An unknown name throws, and a
        /// read-only property is skipped.
        /// </summary>
        public void TakeSnapshot(string propertyName)
        {
            if (this._snapshotValues == null)
            {
                this._snapshotValues = new Dictionary<string, object>();
            }

            var property = this.FindProperty(propertyName, true);

            if (!property.IsReadOnly)
            {
                var value = property.GetValue(this);

                if (this._snapshotValues.ContainsKey(propertyName))
                {
                    this._snapshotValues[propertyName] = value;
                }
                else
                {
                    this._snapshotValues.Add(propertyName, value);
                }
            }
        }

        /// <summary>
        /// Clears the target dictionary, then records every writable descriptor in
        /// InstanceProperties, reflected and dynamic; it serves both edit capture and snapshots.
        /// </summary>
        private void TakeSnapshot(ref Dictionary<string, object> dictionary)
        {
            dictionary.Clear();

            foreach (PropertyDescriptor property in this.InstanceProperties)
            {
                if (!property.IsReadOnly)
                {
                    dictionary.Add(property.Name, property.GetValue(this));
                }
            }
        }

        /// <summary>
        /// Throws when no snapshot exists and returns false for properties that were not in it.
        /// Both values are converted to V before comparing with object.Equals, so reference types
        /// without an Equals override compare by reference.
        /// </summary>
        public bool IsPropertyValueChanged<V>(string propertyName)
        {
            if (this._snapshotValues.IsNullOrEmpty())
            {
                throw new BugCheckException("Before using this method you must take a snapshot of the current instance.");
            }

            if (!this._snapshotValues.ContainsKey(propertyName))
            {
                return false;
            }

            var oldValue = (V)this._snapshotValues[propertyName].ConvertValue(typeof(V));
            var newValue = this.GetPropertyValue<V>(propertyName);

            return !object.Equals(oldValue, newValue);
        }

        /// <summary>
        /// Compares the stored value with the current one with object.Equals, without conversion.
        /// </summary>
        public bool IsPropertyValueChanged(string propertyName)
        {
            if (this._snapshotValues.IsNullOrEmpty())
            {
                throw new BugCheckException("Before using this method you must take a snapshot of the current instance.");
            }

            if (!this._snapshotValues.ContainsKey(propertyName))
            {
                return false;
            }

            var oldValue = this._snapshotValues[propertyName];
            var newValue = this.GetPropertyValue(propertyName);

            return !object.Equals(oldValue, newValue);
        }

        /// <summary>
        /// Writes back only the properties whose value differs from the snapshot, then clears the
        /// snapshot, so a second call does nothing.
        /// </summary>
        public void RestoreSnapshot(bool suppressChangeNotifications)
        {
            if (this._snapshotValues.IsNullOrEmpty())
            {
                return;
            }

            foreach (var item in this._snapshotValues)
            {
                if (this.IsPropertyValueChanged(item.Key))
                {
                    // Goes through the generic three-argument overload with V as object, so the
                    // value is converted and notifications follow the caller's flag.
                    this.SetPropertyValue(item.Key, item.Value, suppressChangeNotifications);
                }
            }

            this._snapshotValues.Clear();
        }

        /// <summary>
        /// Unlike the full restore, this keeps the snapshot entry, so the same property can be
        /// restored again.
        /// </summary>
        public void RestoreSnapshot(string propertyName, bool suppressChangeNotifications)
        {
            if (this._snapshotValues == null) return;

            // The ContainsKey test runs first, so an empty snapshot returns here without reaching
            // the throw in IsPropertyValueChanged.
            if (this._snapshotValues.ContainsKey(propertyName)
                && this.IsPropertyValueChanged(propertyName))
            {
                this.SetPropertyValue(propertyName,
                    this._snapshotValues[propertyName], suppressChangeNotifications);
            }
        }

        #endregion

        #region Filter & Search helpers

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad es igual a un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor esperado.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyEquals(string propertyName, object value)
        {
            // Passes a null alias; the alias takes part in equality of specifications but not in
            // matching.
            return PropertyEquals(propertyName, null, value);
        }

        /// <summary>
        /// The descriptor is looked up case-insensitively in the type-wide Properties, not in any
        /// instance collection, so per-instance dynamic properties cannot be named here.
        /// </summary>
        public static IFilterSpecification<T> PropertyEquals(string propertyName, string propertyNameAlias, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.Equals,
                propertyNameAlias);
        }

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad es NO igual a un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor esperado.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyNotEquals(string propertyName, object value)
        {
            return PropertyNotEquals(propertyName, null, value);
        }

        public static IFilterSpecification<T> PropertyNotEquals(string propertyName, string propertyNameAlias, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.NotEquals,
                propertyNameAlias);
        }

        /// <summary>
        /// Crea un filtro para evaluar si el valor de una propiedad es menor al
        /// valor proporcionado.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyLessThan(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.LessThan);
        }

        /// <summary>
        /// Crea un filtro para evaluar si el valor de una propiedad es mayor al
        /// valor proporcionado.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyGreaterThan(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.GreaterThan);
        }

        /// <summary>
        /// Crea un filtro para evaluar si el valor de una propiedad es menor o igual 
        /// al valor proporcionado.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyLessOrEqualThan(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.LessOrEqualThan);
        }

        /// <summary>
        /// Crea un filtro para evaluar si el valor de una propiedad es mayor o 
        /// igual al valor proporcionado.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyGreaterOrEqualThan(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.GreaterOrEqualThan);
        }

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "contiene" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor esperado.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyContains(string propertyName, object value)
        {
            return PropertyContains(propertyName, value, false);
        }
        
        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "contiene" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <param name="ignoreDiacritics">Indica si se deben considerar los acentos.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyContains(
            string propertyName, 
            object value,
            bool ignoreDiacritics)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                ignoreDiacritics 
                    ? FilterOperator.ContainsIgnoreDiacritics
                    : FilterOperator.Contains);
        }
        
        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "comienza con" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor esperado.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyStartsWith(
            string propertyName, 
            object value)
        {
            return PropertyStartsWith(propertyName, value, false);
        }

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "comienza con" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <param name="ignoreDiacritics">Indica si se deben considerar los acentos.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyStartsWith(
            string propertyName,
            object value,
            bool ignoreDiacritics)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                ignoreDiacritics
                    ? FilterOperator.StartsWithIgnoreDiacritics
                    : FilterOperator.StartsWith);
        }
        
        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "termina con" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor esperado.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyEndsWith(string propertyName, object value)
        {
            return PropertyEndsWith(propertyName, value, false);
        }

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad "termina con" un valor.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <param name="ignoreDiacritics">Indica si se deben considerar los acentos.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyEndsWith(
            string propertyName,
            object value,
            bool ignoreDiacritics)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                ignoreDiacritics
                    ? FilterOperator.EndsWithIgnoreDiacritics
                    : FilterOperator.EndsWith);
        }

        /// <summary>
        /// Crea un filtro para evaluar si una propiedad contiene un valor en una lista.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="list">Lista de valores.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyIn(string propertyName, IList list)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                list,
                FilterOperator.In);
        }
        
        /// <summary>
        /// Crea un filtro para coincidir con una mascara de bits.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyMatchMask(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.MatchMask);
        }

        /// <summary>
        /// Crea un filtro para evaluar si el valor de una propiedad no coincide con 
        /// una máscara de bits.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="value">Valor a comparar.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyDoesNotMatchMask(string propertyName, object value)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                value,
                FilterOperator.DoesNotMatchMask);
        }

        /// <summary>
        /// Crea un filtro para evaluar que la propiedad sea nula.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyIsNull(string propertyName)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                null, 
                FilterOperator.IsNull);
        }

        /// <summary>
        /// Crea un filtro para evaluar que la propiedad no sea nula.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <returns>Un filtro de comparación.</returns>
        public static IFilterSpecification<T> PropertyIsNotNull(string propertyName)
        {
            return new PropertyFilterSpecification(
                Properties.Find(propertyName, true),
                null,
                FilterOperator.IsNotNull);
        }

        /// <summary>
        /// A leading "%" or "*", or non-strict mode, gives a Contains filter with one leading
        /// wildcard removed; strict mode without one gives StartsWith. For example, "*ana" or "ana"
        /// in non-strict mode match "Mariana", while "ana" in strict mode matches "Anabel" only.
        /// </summary>
        public static IFilterSpecification<T> PropertyFilteredBy(
            string propertyName,
            string filter,
            bool strictMode = false,
            bool ignoreDiacritics = true)
        {
            IFilterSpecification<T> filterSpecification;
            if (filter.StartsWith("%") || filter.StartsWith("*") || !strictMode)
            {
                // The length test covers the empty filter in non-strict mode. That case yields
                // Contains "", which matches every non-null value. A trailing wildcard is kept as
                // part of the search text.
                if (filter.Length > 0 && (filter[0] == '%' || filter[0] == '*'))
                {
                    filter = filter.Substring(1);
                }
                filterSpecification = BusinessObjectBase<T>.PropertyContains(propertyName, filter, ignoreDiacritics);
            }
            else
            {
                filterSpecification = BusinessObjectBase<T>.PropertyStartsWith(propertyName, filter, ignoreDiacritics);
            }

            return filterSpecification;
        }

        /// <summary>
        /// A filter no record satisfies, for a view that must show nothing.
        /// </summary>
        public static readonly IFilterSpecification<T> NoMatchingFilter = new NoMatchFilterSpecification<T>();

        #endregion IFilterSpecification

        #region IDataRecordObject

        /// <summary>
        /// Loading a row is delegated to Initialize, which derived classes override to read their
        /// columns.
        /// </summary>
        void IDataRecordObject.LoadFrom(IDataRecord record)
        {
            Initialize(record);
        }

        protected virtual void Initialize(IDataRecord record) { }

        #endregion

        #region ICustomTypeDescriptor - props

        /// <summary>
        /// Only GetProperties and GetPropertyOwner give real data; the other descriptor members
        /// return null or empty collections.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return new AttributeCollection(null);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return null;
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return null;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return null;
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return null;
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return null;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return new EventDescriptorCollection(null);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return new EventDescriptorCollection(null);
        }

        /// <summary>
        /// The attributes argument is ignored. Without type-wide or per-instance dynamic properties
        /// the shared static collection is returned. Otherwise a per-instance copy is built once
        /// and reused, so it reflects the static collection as it was at that time.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            if (!HasDynamicProperties() && _dynamicProperties.IsNullOrEmpty())
            {
                return Properties;
            }

            if (this._instanceProperties == null)
            {
                var pdc = new PropertyDescriptor[Properties.Count];
                Properties.CopyTo(pdc, 0);

                if (this._dynamicProperties == null)
                {
                    this._dynamicProperties = new List<DynamicPropertyInfo>();
                }

                // Discover new properties
                for (var i = 0; i < pdc.Length; i++)
                {
                    var p = pdc[i] as DynamicPropertyDescriptor;
                    if (p != null)
                    {
                        // New entries start uninitialized, so the first read of a lazy property
                        // triggers ILazyObject initialization.
                        this._dynamicProperties.Add(
                            new DynamicPropertyInfo(p.Name, p.PropertyType, p.DefaultValue, p.IsLazy));
                    }
                }

                this._instanceProperties = new PropertyDescriptorCollection(pdc);
            }

            return this._instanceProperties;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        /// <summary>
        /// Descriptors act on this object itself, so the owner is always this instance.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion ICustomTypeDescriptor - props

        #region IDisposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls do nothing after the first. With disposing true, the edit, snapshot,
        /// error and dynamic property collections are cleared and dropped.
        /// </summary>
        protected virtual void OnDispose(bool disposing)
        {
            if (this.IsDisposed) return;

            if (disposing)
            {
                if (this._edits != null)
                {
                    this._edits.Clear();

                    this._edits = null;
                }

                if (this._snapshotValues != null)
                {
                    this._snapshotValues.Clear();

                    this._snapshotValues = null;
                }

                if (this._errors != null)
                {
                    this._errors.Clear();

                    this._errors = null;
                }

                if (this._instanceProperties != null)
                {
                    // Clearing the copied collection does not touch the shared static Properties,
                    // because the copy has its own array.
                    this._instanceProperties.Clear();

                    this._instanceProperties = null;
                }

                if (this._dynamicProperties != null)
                {
                    this._dynamicProperties.Clear();

                    this._dynamicProperties = null; 
                }
            }

            this.IsDisposed = true;
        }

        /// <summary>
        /// No finalizer is declared here, so the disposing false path runs only when a derived
        /// class calls OnDispose(false).
        /// </summary>
        public void Dispose()
        {
            this.OnDispose(true);
        }

        #endregion

        #region IDeepCloneable

        /// <summary>
        /// Cloning is delegated to CreateClone, which derived classes override.
        /// </summary>
        public T DeepClone()
        {
            return this.CreateClone();
        }

        /// <summary>
        /// The base throws, so every T that is cloned must override this, usually by calling its
        /// copy constructor.
        /// </summary>
        protected virtual T CreateClone()
        {
            throw new BugCheckException("You should create a clone using copy constructor.");
        }

        object IDeepCloneable.DeepClone()
        {
            return this.DeepClone();
        }

        #endregion

        #region IJsonSerializable

        /// <summary>
        /// Wraps whatever OnWriteJson emits in one JSON object.
        /// </summary>
        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();

            this.OnWriteJson(writer);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads tokens until the first EndObject. Each property name is remembered and the
        /// following value tokens are passed to OnReadJson. A nested object inside a value must
        /// therefore be consumed by OnReadJson, or its EndObject stops the loop early.
        /// </summary>
        public void ReadJson(JsonTextReader reader)
        {
            var isEnd = false;

            string currentProperty = null;
            while (!isEnd && reader.Read())
            {
                // The opening StartObject is skipped because no property name has been seen yet.
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    isEnd = true;
                }
                else if (currentProperty != null)
                {
                    this.OnReadJson(reader, currentProperty);
                }
            }
        }

        /// <summary>
        /// Derived classes override and call the base to add their own fields; the names written
        /// here must match the cases in OnReadJson.
        /// </summary>
        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            writer.WritePropertyValue<ObjectState>("_originalState", this._originalState, ObjectState.Unchanged);
            writer.WritePropertyValue<ObjectState>("_currentState", this._currentState, ObjectState.Unchanged);
            writer.WritePropertyValue<ObjectState>("_beforeEditState", this._beforeEditState, ObjectState.Unchanged);

            writer.WritePropertyValue<bool>("IsEdit", this.IsEdit, false);
            writer.WritePropertyValue<bool>("IsDisposed", this.IsDisposed, false);
        }

        /// <summary>
        /// Names without a case are ignored, so derived overrides handle their own names and call
        /// the base for these.
        /// </summary>
        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_originalState":
                    reader.ReadPropertyValue<ObjectState>(ref this._originalState); break;
                case "_currentState":
                    reader.ReadPropertyValue<ObjectState>(ref this._currentState); break;
                case "_beforeEditState":
                    reader.ReadPropertyValue<ObjectState>(ref this._beforeEditState); break;
                case "IsEdit":
                    if (reader.TryReadPropertyValue<bool>(out var _isEdit))
                    {
                        this.IsEdit = _isEdit;
                    }
                    break;
                case "IsDisposed":
                    if (reader.TryReadPropertyValue<bool>(out var _isDisposed))
                    {
                        this.IsDisposed = _isDisposed;
                    } break;
            }
        }

        #endregion IJsonSerializable

        #region private helpers

        /// <summary>
        /// Searches the instance collection case-insensitively, so "name" finds "Name". Missing
        /// names throw only when asked to.
        /// </summary>
        private PropertyDescriptor FindProperty(string propertyName, bool throwIfMissing)
        {
            var property = this.InstanceProperties.Find(propertyName, true);

            if (property == null && throwIfMissing)
            {
                throw new BugCheckException("Property '" + propertyName + "' not found on object of type '" + TypeName + "'");
            }

            return property;
        }

        /// <summary>
        /// True when the name resolves, case-insensitively, in this object's collection, reflected
        /// properties included.
        /// </summary>
        private bool InstancePropertyExists(string propertyName)
        {
            var property = this.FindProperty(propertyName, false);
            var index = property != null ? this.InstanceProperties.IndexOf(property) : -1;
            return property != null && index >= 0;
        }

        /// <summary>
        /// Checks the shared static collection, reflected and dynamic properties alike.
        /// </summary>
        private static bool GlobalPropertyExists(string propertyName)
        {
            var property = Properties.Find(propertyName, true);
            var index = property != null ? Properties.IndexOf(property) : -1;
            return property != null && index >= 0;
        }

        #endregion private helpers

        #region IDynamicObject

        #region Manager properties helpers (Global)

        public static void AddProperty<TType>(string propertyName)
        {
            AddProperty(propertyName, typeof(TType));
        }

        /// <summary>
        /// Adds a non-lazy property with no default value to the shared collection for every
        /// instance of T. An existing name, compared case-insensitively, throws. An instance whose
        /// copy was already built does not see the new property.
        /// </summary>
        public static void AddProperty(string propertyName, Type propertyType)
        {
            Guard.ArgumentNullOrEmpty(propertyName, "propertyName");
            Guard.ArgumentNull(propertyType, "propertyType");

            if (GlobalPropertyExists(propertyName))
            {
                throw new BugCheckException(string.Format(
                    "Property '{0}' already exists.", propertyName));
            }

            Properties.Add(
                new DynamicPropertyDescriptor(
                    new DynamicPropertyInfo(propertyName, propertyType, null, false)));
        }

        /// <summary>
        /// Lazy properties get their value from ILazyObject.InitializePropertyValue on first read;
        /// the class constraint keeps their type a reference type.
        /// </summary>
        public static void AddLazyProperty<TType>(string propertyName)
            where TType : class
        {
            Guard.ArgumentNullOrEmpty(propertyName, "propertyName");

            if (GlobalPropertyExists(propertyName))
            {
                throw new BugCheckException(string.Format(
                    "Property '{0}' already exists.", propertyName));
            }

            Properties.Add(
                new DynamicPropertyDescriptor(
                    new DynamicPropertyInfo(propertyName, typeof(TType), null, true)));
        }

        /// <summary>
        /// Removes any descriptor from the shared collection, reflected or dynamic; an unknown name
        /// throws.
        /// </summary>
        public static void RemoveProperty(string propertyName)
        {
            if (!GlobalPropertyExists(propertyName))
            {
                throw new BugCheckException(string.Format(
                    "Property '{0}' doesn't exists.", propertyName));
            }

            var item = Properties.Find(propertyName, true);
            Properties.Remove(item);
        }

        /// <summary>
        /// Scans from the end, so names come back in reverse order of the collection.
        /// </summary>
        public static IList<string> DiscoverDynamicProperties()
        {
            IList<string> properties = new List<string>();

            for (var i = Properties.Count - 1; i >= 0; i--)
            {
                var propertyDescriptor = Properties[i] as DynamicPropertyDescriptor;

                if (propertyDescriptor != null)
                {
                    properties.Add(propertyDescriptor.Name);
                }
            }

            return properties;
        }

        /// <summary>
        /// Remove all the dynamic properties.
        /// </summary>
        /// <param name="match">A function used to identify dynamic properties to remove.</param>
        public static void RemoveDynamicProperties(Predicate<string> match)
        {
            foreach (var propertyName in DiscoverDynamicProperties())
            {
                if (match == null || match(propertyName))
                {
                    RemoveProperty(propertyName);
                }
            }
        }

        /// <summary>
        /// Drops the whole shared collection; the next access rebuilds it from TypeDescriptor
        /// without any type-wide dynamic property. Instance copies already built keep theirs.
        /// </summary>
        public static void ClearDynamicProperties()
        {
            _properties = null;
        }

        /// <summary>
        /// Compares names case-sensitively, unlike the case-insensitive lookups in FindProperty and
        /// Properties.Find.
        /// </summary>
        public static bool HasDynamicProperty(string propertyName)
        {
            for (var i = Properties.Count - 1; i >= 0; i--)
            {
                if (Properties[i] is DynamicPropertyDescriptor dynamicProperty && dynamicProperty.Name == propertyName)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool HasDynamicProperties()
        {
            for (var i = Properties.Count - 1; i >= 0; i--)
            {
                if (Properties[i] is DynamicPropertyDescriptor)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion end Global

        #region Manager Properties helpers (By instance)

        /// <summary>
        /// Adds a new instance property.
        /// </summary>
        /// <typeparam name="TType">The type of the property value.</typeparam>
        /// <param name="propertyName">The name of the property to add.</param>
        public void AddDynamicProperty<TType>(string propertyName)
        {
            this.AddDynamicProperty<TType>(propertyName, default(TType), default(TType));
        }

        /// <summary>
        /// Adds a new instance property.
        /// </summary>
        /// <typeparam name="TType">The type of the property value.</typeparam>
        /// <param name="propertyName">The name of the property to add.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="value">The initial property's value.</param>
        public void AddDynamicProperty<TType>(string propertyName, TType defaultValue, TType value)
        {
            this.AddDynamicProperty(propertyName, typeof(TType), defaultValue, value);
        }

        /// <summary>
        /// Adds a new instance property.
        /// </summary>
        /// <param name="propertyName">The name of the property to add.</param>
        /// <param name="propertyType">The type of the property value.</param>
        public void AddDynamicProperty(string propertyName, Type propertyType)
        {
            this.AddDynamicProperty(propertyName, propertyType, null, null);
        }

        /// <summary>
        /// Adds a new instance property.
        /// </summary>
        /// <param name="propertyName">The name of the property to add.</param>
        /// <param name="propertyType">The type of the property value.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="value">The initial property's value.</param>
        public void AddDynamicProperty(string propertyName, Type propertyType, object defaultValue, object value)
        {
            Guard.ArgumentNullOrEmpty(propertyName, "propertyName");
            Guard.ArgumentNull(propertyType, "propertyType");

            // The duplicate check covers every property visible to this instance, reflected ones
            // included, ignoring case.
            if (this.InstancePropertyExists(propertyName))
            {
                throw new BugCheckException(string.Format(
                    "Property '{0}' already exists.", propertyName));
            }

            if (this._dynamicProperties == null)
            {
                this._dynamicProperties = new List<DynamicPropertyInfo>();
            }

            var p = new DynamicPropertyInfo(propertyName, propertyType, defaultValue, false)
            {
                Value = value,
                IsValueInitialized = value != null
            };
            // Adding the entry first matters: it makes GetProperties build and return this
            // instance's copy, so the descriptor is added to the copy and not to the shared static
            // collection.
            this._dynamicProperties.Add(p);
            this.InstanceProperties.Add(new DynamicPropertyDescriptor(p));
        }

        /// <summary>
        /// The name must be visible on this instance and have an entry in _dynamicProperties.
        /// Type-wide dynamic properties also get entries when the copy is built, so they can be
        /// removed from one instance alone.
        /// </summary>
        public void RemoveDynamicProperty(string propertyName)
        {
            Guard.ArgumentNullOrEmpty(propertyName, "propertyName");

            if (!this.InstancePropertyExists(propertyName))
            {
                throw new BugCheckException(string.Format(
                 "The property '{0}' doesn't belong to this instance.", propertyName));
            }

            // This lookup compares names exactly, while InstancePropertyExists ignores case; the
            // name must match the stored case to get past here.
            if (this._dynamicProperties == null ||
                this._dynamicProperties.Find(p => p.Name == propertyName) == null)
            {
                throw new BugCheckException(string.Format(
                  "The property '{0}' doesn't belong to this instance.", propertyName));
            }

            this.InstanceProperties.Remove(this.FindProperty(propertyName, false));
            this._dynamicProperties.RemoveAll(p => p.Name == propertyName);
        }

        /// <summary>
        /// Works on the array from GetDynamicProperties, so removing entries does not change the
        /// collection being iterated.
        /// </summary>
        public void RemoveDynamicProperties()
        {
            var properties = this.GetDynamicProperties();
            if (properties == null || properties.Length == 0)
            {
                return;
            }

            foreach (var propertyName in properties)
            {
                this.RemoveDynamicProperty(propertyName);
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when no dynamic property was ever added or discovered.
        /// </summary>
        public string[] GetDynamicProperties()
        {
            if (this._dynamicProperties == null)
            {
                return null;
            }

            return this._dynamicProperties.Select(p => p.Name).ToArray();
        }

        /// <summary>
        /// Each property is set back to its default and marked uninitialized, so an ILazyObject
        /// re-initializes it on the next read.
        /// </summary>
        public void ResetDynamicPropertiesValues()
        {
            var properties = this.GetDynamicProperties();
            if (!properties.IsNullOrEmpty())
            {
                foreach (var propertyName in properties)
                {
                    var property = this.FindProperty(propertyName, true);
                    if (!property.IsReadOnly)
                    {
                        property.ResetValue(this);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Filter classes

        /// <summary>
        /// Tests one property of a T against a fixed value with one operator. Descriptor, value and
        /// operator are readonly; only the alias can change after construction.
        /// </summary>
        [Serializable]
        protected internal class PropertyFilterSpecification : FilterSpecification<T>, IEquatable<PropertyFilterSpecification>
        {
            #region members

            private readonly PropertyDescriptor _propertyDescriptor;
            private readonly object _value;
            private readonly FilterOperator _filterOperator;
            private string _propertyNameAlias;
            
            #endregion

            #region ctors

            public PropertyFilterSpecification(
                PropertyDescriptor propertyDescriptor,
                object value,
                FilterOperator filterOperator)
                : this(propertyDescriptor, value, filterOperator, null)
            { }

            public PropertyFilterSpecification(
                PropertyDescriptor propertyDescriptor,
                object value,
                FilterOperator filterOperator,
                string propertyNameAlias)
            {
                this._propertyDescriptor = propertyDescriptor;
                this._value = value;
                this._filterOperator = filterOperator;
                this._propertyNameAlias = propertyNameAlias;
            }

            #endregion

            #region IEquatable

            /// <summary>
            /// Two specifications are equal when descriptor, value, operator and alias are all
            /// equal.
            /// </summary>
            public bool Equals(PropertyFilterSpecification obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                return
                    Equals(obj._propertyDescriptor, this._propertyDescriptor) &&
                    Equals(obj._value, this._value) &&
                    Equals(obj._filterOperator, this._filterOperator) &&
                    Equals(obj._propertyNameAlias, this._propertyNameAlias);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // An exact type check, so an instance of a derived specification type never equals
                // this one.
                if (obj.GetType() != typeof(PropertyFilterSpecification))
                {
                    return false;
                }

                return this.Equals((PropertyFilterSpecification)obj);
            }

            /// <summary>
            /// The alias is left out of the hash; equal specifications still hash alike because
            /// Equals only adds conditions.
            /// </summary>
            public override int GetHashCode()
            {
                return HashHelper.GetHashCode(this._propertyDescriptor, this._value, this._filterOperator);
            }

            #endregion

            #region FilterSpecification

            /// <summary>
            /// Reads the current value through GetPropertyValue with the descriptor's name, so
            /// dynamic values and lazy initialization apply.
            /// </summary>
            public override bool IsSatisfiedBy(T item)
            {
                var value = item.GetPropertyValue(this._propertyDescriptor.Name);

                //Null es un caso especial y su validación debe hacerse desde aquí
                switch (this._filterOperator)
                {
                    // Comparable values use CompareTo, which for framework primitives throws when
                    // the filter value has a different type, so the value should have the
                    // property's runtime type. A null filter value compares as smaller, so it
                    // never equals a comparable value.
                    case FilterOperator.Equals:
                        if (value is IComparable comparable)
                            return comparable.CompareTo(this._value) == 0;
                        else
                            return Equals(value, this._value);
                    case FilterOperator.NotEquals:
                        if (value is IComparable comparable2)
                            return comparable2.CompareTo(this._value) != 0;
                        else
                            return !Equals(value, this._value);
                    // A null property value is not IComparable, so every ordering comparison
                    // yields false for it.
                    case FilterOperator.GreaterThan:
                        return
                            value is IComparable comparable3 && 
                            comparable3.CompareTo(this._value) > 0;
                    case FilterOperator.GreaterOrEqualThan:
                        return
                            value is IComparable comparable4 && 
                            comparable4.CompareTo(this._value) >= 0;
                    case FilterOperator.LessThan:
                        return
                            value is IComparable comparable5 && 
                            comparable5.CompareTo(this._value) < 0;
                    case FilterOperator.LessOrEqualThan:
                        return 
                            value is IComparable comparable6 && 
                            comparable6.CompareTo(this._value) <= 0;
                    // Both sides are lowercased with the current culture and compared as strings;
                    // for example, "Mariana" contains "ANA". A null on either side never matches.
                    case FilterOperator.Contains:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().Contains(this._value.ToString().ToLower());
                    case FilterOperator.StartsWith:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().StartsWith(this._value.ToString().ToLower());
                    case FilterOperator.EndsWith:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().EndsWith(this._value.ToString().ToLower());
                    // Both sides are lowercased and passed through RemoveDiacritics before the
                    // substring test.
                    case FilterOperator.ContainsIgnoreDiacritics:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().RemoveDiacritics().Contains(
                                this._value.ToString().ToLower().RemoveDiacritics());
                    case FilterOperator.StartsWithIgnoreDiacritics:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().RemoveDiacritics().StartsWith(
                                this._value.ToString().ToLower().RemoveDiacritics());
                    case FilterOperator.EndsWithIgnoreDiacritics:
                        return
                            value != null && this._value != null &&
                            value.ToString().ToLower().RemoveDiacritics().EndsWith(
                                this._value.ToString().ToLower().RemoveDiacritics());
                    // IList.IndexOf uses Equals, so boxed types must match exactly: an int 5 is
                    // not found in a list holding the long 5.
                    case FilterOperator.In:
                        var list = this._value as IList;
                        return list != null && list.IndexOf(value) >= 0;
                    // Matches when every bit of the mask is set in the value. For example, value
                    // 13 (1101) with mask 5 (0101) gives 13 & 5 = 5, a match; with mask 6 (0110)
                    // it gives 4, no match. Convert.ToInt32 turns null into 0.
                    case FilterOperator.MatchMask:
                        var maskedValueA = Convert.ToInt32(value);
                        var maskedValueB = Convert.ToInt32(this._value);
                        return (maskedValueA & maskedValueB) == maskedValueB;
                    // The negation of MatchMask: true when at least one mask bit is missing; for
                    // example, value 13 with mask 6 matches.
                    case FilterOperator.DoesNotMatchMask:
                        var notMaskedValueA = Convert.ToInt32(value);
                        var notMaskedValueB = Convert.ToInt32(this._value);
                        return !((notMaskedValueA & notMaskedValueB) == notMaskedValueB);
                    // DBNull from data records counts as null, like a real null.
                    case FilterOperator.IsNull:
                        return value == null || value == DBNull.Value;
                    case FilterOperator.IsNotNull:
                        return value != null && value != DBNull.Value;
                }

                // Any operator without a case matches nothing.
                return false;
            }

            public PropertyDescriptor Property
            {
                get { return this._propertyDescriptor; }
            }

            public object Value
            {
                get { return this._value; }
            }

            public FilterOperator FilterOperator
            {
                get { return this._filterOperator; }
            }

            public string PropertyNameAlias
            {
                get { return this._propertyNameAlias; }
                set { this._propertyNameAlias = value; }
            }

            #endregion FilterSpecification
        }

        #endregion

        #region Property descriptors

        /// <summary>
        /// Describes a dynamic property and carries its value. The same class serves as the
        /// definition inside descriptors and as the per-instance value holder in
        /// _dynamicProperties.
        /// </summary>
        protected class DynamicPropertyInfo
        {
            public DynamicPropertyInfo(string name, Type type, object defaultValue, bool isLazy)
            {
                this.Name = name;
                this.Type = type;
                this.DefaultValue = defaultValue;
                this.IsLazy = isLazy;
            }

            public string Name { get; private set; }

            public Type Type { get; private set; }

            public bool IsLazy { get; private set; }

            public object DefaultValue{ get; private set; }

            public object Value { get; set; }

            public bool IsValueInitialized { get; set; }

            /// <summary>
            /// Value and IsValueInitialized are left out of the hash, so it stays fixed while the
            /// value changes.
            /// </summary>
            public override int GetHashCode()
            {
                return HashHelper.GetHashCode(this.Name, this.Type, this.DefaultValue, this.IsLazy);
            }
        }

        /// <summary>
        /// Descriptor for a dynamic property. Values live in each component's _dynamicProperties
        /// entry, found by exact name. The descriptor may be shared by many instances, and the copy
        /// it receives in its own _propertyInfo is never read back by GetValue.
        /// </summary>
        protected class DynamicPropertyDescriptor : PropertyDescriptor, IEquatable<DynamicPropertyDescriptor>
        {
            private readonly DynamicPropertyInfo _propertyInfo;

            public DynamicPropertyDescriptor(DynamicPropertyInfo propertyInfo) : base(propertyInfo.Name, null)
            {
                Guard.ArgumentNull(propertyInfo, "propertyInfo");

                this._propertyInfo = propertyInfo;
            }

            /// <summary>
            /// Without a default value a reset is never offered; otherwise only when the current
            /// value differs from the default.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                if (this._propertyInfo.DefaultValue == null)
                {
                    return false;
                }

                return !Equals(this.GetValue(component), this._propertyInfo.DefaultValue);
            }

            public override Type ComponentType
            {
                get { return typeof(T); }
            }

            /// <summary>
            /// Throws for components that are not BusinessObjectBase&lt;T&gt; and returns null when
            /// the component has no entry with this name.
            /// </summary>
            public override object GetValue(object component)
            {
                if (!(component is BusinessObjectBase<T> businessObject))
                {
                    throw new BugCheckException("DynamicPropertyDescriptor works only with business objects.");
                }

                var p = businessObject._dynamicProperties.Find(prop => prop.Name == this._propertyInfo.Name);
                if (p != null)
                {
                    // When the stored value is not initialized and the instance is ILazyObject it should be initialized
                    object value = p.Value;
                    // An uninitialized lazy property requires the object to implement ILazyObject
                    // and throws otherwise. A non-lazy one is initialized only when the object
                    // happens to implement ILazyObject. Otherwise the stored value is returned.
                    if (!p.IsValueInitialized)
                    {
                        if (p.IsLazy)
                        {
                            // The business object must implement ILazyObject
                            if (!(businessObject is ILazyObject lazyObject))
                            {
                                throw new BugCheckException("When using lazy dynamic properties the business object must implement ILazyObject interface.");
                            }

                            value = lazyObject.InitializePropertyValue(p.Name, p.Type);
                            this._propertyInfo.Value = p.Value = value;
                            p.IsValueInitialized = true;
                            this._propertyInfo.IsValueInitialized = true;
                        } 
                        else if (businessObject is ILazyObject lazyObject)
                        {
                            value = lazyObject.InitializePropertyValue(p.Name, p.Type);
                            this._propertyInfo.Value = p.Value = value;
                            p.IsValueInitialized = true;
                            this._propertyInfo.IsValueInitialized = true;
                        }
                    }

                    return value;
                }

                return null;
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return this._propertyInfo.Type; }
            }

            /// <summary>
            /// SetValue runs first and may mark the value initialized; the flag is cleared
            /// afterwards so the next read initializes again.
            /// </summary>
            public override void ResetValue(object component)
            {
                this.SetValue(component, this._propertyInfo.DefaultValue);

                if (!(component is BusinessObjectBase<T> businessObject))
                {
                    throw new BugCheckException("DynamicPropertyDescriptor works only with business objects.");
                }

                var p = businessObject._dynamicProperties.Find(prop => prop.Name == this._propertyInfo.Name);

                this._propertyInfo.IsValueInitialized = p.IsValueInitialized = false;
            }

            /// <summary>
            /// The component's entry is updated only after PropertyChanging agrees. PropertyChanged
            /// then follows, which also moves State to Modified under the State setter rules.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                if (!(component is BusinessObjectBase<T> businessObject))
                {
                    throw new BugCheckException("DynamicPropertyDescriptor works only with business objects.");
                }

                var p = businessObject._dynamicProperties.Find(prop => prop.Name == this._propertyInfo.Name);
                if (p != null)
                {
                    // Null for a type that TypeHelper.IsNullable rejects is replaced by the
                    // default value before comparing.
                    if (value == null && !TypeHelper.IsNullable(this._propertyInfo.Type))
                    {
                        value = this._propertyInfo.DefaultValue;
                    }

                    // An equal value raises no events and leaves State unchanged.
                    if (!Equals(p.Value, value))
                    {
                        // Suppose that there's a real change
                        var raiseEvent = true;

                        // When ILazyObject is implemented convert the proposed value into a value aware of lazy properties
                        if (p.IsLazy && businessObject is ILazyObject lazyObject)
                        {
                            // ILazyObject may turn the proposed value into another one. raiseEvent
                            // is then true only when the prepared value still differs from the
                            // stored one.
                            value = lazyObject.PreparePropertyValue(p.Name, p.Type, p.Value, value);
                            raiseEvent = !Equals(p.Value, value);
                        }

                        // A handler may veto the change or rewrite the value through the ref
                        // parameter; a veto leaves the stored value untouched.
                        if (businessObject.OnPropertyChanging(p.Name, ref value))
                        {
                            this._propertyInfo.Value = p.Value = value;
                            // raiseEvent only decides the IsValueInitialized flag;
                            // OnPropertyChanged below runs whenever OnPropertyChanging returned
                            // true.
                            this._propertyInfo.IsValueInitialized = p.IsValueInitialized = raiseEvent;
                            businessObject.OnPropertyChanged(p.Name);
                        }
                    }
                }
            }

            /// <summary>
            /// Reading through GetValue can trigger lazy initialization. A null value with a null
            /// default is not serialized, and otherwise the value is serialized when it differs
            /// from the default.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                var currentValue = this.GetValue(component);

                if (this._propertyInfo.DefaultValue == null && currentValue == null)
                {
                    return false;
                }

                return !Equals(currentValue, this._propertyInfo.DefaultValue);
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as DynamicPropertyDescriptor);
            }

            public override int GetHashCode()
            {
                return HashHelper.Hash(
                    base.GetHashCode(),
                    this._propertyInfo);
            }

            public object DefaultValue
            {
                get { return this._propertyInfo.DefaultValue; }
            }

            public bool IsLazy
            {
                get { return this._propertyInfo.IsLazy; }
            }

            /// <summary>
            /// Descriptors are equal when name, compared case-sensitively, and property type match;
            /// default value and laziness are ignored.
            /// </summary>
            public bool Equals(DynamicPropertyDescriptor other)
            {
                if (other == null)
                {
                    return false;
                }

                return
                    Name == other.Name && 
                    PropertyType == other.PropertyType;
            }
        }

        #endregion Property descriptors
    }
}
