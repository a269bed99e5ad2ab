using System;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// An identifier with a name, for choices a list or combo box offers that are not stored
    /// records, such as the sort options of a list.
    /// </summary>
    [Serializable]
    public class NamedObject : BusinessObject<NamedObject>, INamedObject
    {
        public const string NameProperty = "Name";

        private string _name;

        public NamedObject()
        {
        }

        public NamedObject(int id, string name)
        {
            _id = id;
            _name = name;
        }

        protected NamedObject(NamedObject instance)
            : base(instance)
        {
            _name = instance._name;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(NameProperty);
                }
            }
        }

        public override string GetFriendlyName()
        {
            return _name;
        }

        public override string ToString()
        {
            return _name ?? string.Empty;
        }

        protected override NamedObject CreateClone()
        {
            return new NamedObject(this);
        }
    }
}
