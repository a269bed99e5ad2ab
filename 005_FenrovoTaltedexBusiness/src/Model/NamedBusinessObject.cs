/*
 * Gives Taltedex business objects a name that raises change notifications. The name also serves as
 * the friendly name, is copied by the copy constructor, and is saved and restored by the JSON
 * hooks under the key "_name".
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model
{
    public abstract class NamedBusinessObject<T> : TaltedexBusinessObject<T>, INamedObject
        where T : NamedBusinessObject<T>
    {
        protected string _name;
        public const string NameProperty = "Name";

        protected NamedBusinessObject()
        {
        }

        protected NamedBusinessObject(T instance)
            : base(instance)
        {
           // Copies only the name; the base constructor copies the rest of the state.
           this._name = instance._name;
        }

        public virtual string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                // The changing hook receives value by ref, so a handler can substitute another
                // name or return false to keep the old one. A stored change also marks the object
                // Dirty through the base OnPropertyChanged.
                if (this._name != value && this.OnPropertyChanging<string>(NameProperty, ref value))
                {
                    this._name = value;
                    this.OnPropertyChanged(NameProperty);
                }
            }
        }

        public override string GetFriendlyName()
        {
            return this.Name;
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_name", _name);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_name":
                    reader.ReadPropertyValue<string>(ref _name);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
