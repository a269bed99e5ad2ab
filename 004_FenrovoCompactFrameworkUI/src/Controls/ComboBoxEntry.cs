namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// One entry of a DetailComboBoxItem's list: the ID of the business object, its name, and
    /// optionally a description and an icon name.
    /// </summary>
    public class ComboBoxEntry
    {
        public ComboBoxEntry(int id, string name, bool active)
        {
            Id = id;
            Name = name;
            Active = active;
        }

        public int Id { get; }

        public string Name { get; }

        public bool Active { get; }

        public string Description { get; set; }

        public string ImageName { get; set; }

        /// <summary>
        /// The spinner shows an entry by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
