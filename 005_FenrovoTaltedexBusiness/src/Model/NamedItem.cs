/*
 * A concrete named object built directly from an ID and a name. Its fields are assigned directly,
 * so this constructor raises no change notifications.
 */
namespace Fenrovo.Taltedex.Business.Model
{
    public class NamedItem : NamedBusinessObject<NamedItem>
    {
        public NamedItem(int id, string name)
        {
            this._id = id;
            this._name = name;
        }

        protected NamedItem()
        {
        }

        protected NamedItem(NamedItem instance)
            : base(instance)
        {
        }

        protected override NamedItem CreateClone()
        {
            return new NamedItem(this);
        }
    }
}
