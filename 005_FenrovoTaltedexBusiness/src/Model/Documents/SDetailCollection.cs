/*
 * Keeps an ordered list of SDetail items tied to one SHeader. Items added to the list are linked
 * to that header, and every add or delete renumbers LineNo. SetSHeader relinks all items when the
 * header changes.
 */
namespace Fenrovo.Taltedex.Business.Model.Documents
{
    using CompactFramework.BusinessObjects;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;

    public class SDetailCollection : BusinessObjectCollection<SDetail>{
        private SHeader _sHeader;

        public SDetailCollection(SHeader sHeader) : this(sHeader, new BindingList<SDetail>()) { }
        public SDetailCollection(SHeader sHeader, BindingList<SDetail> details) : base(details) {
            SetSHeader(sHeader);

            TrackDeletedItems = true;
        }

        protected override void OnListChanged(ListChangedEventArgs e) {
            // A newly added item at NewIndex is linked to the collection's header before the
            // renumbering below runs.
            if (e.ListChangedType == ListChangedType.ItemAdded) this[e.NewIndex].SetSHeader(_sHeader);

            // LineNo is renumbered from 1 and only written where it differs. For example, deleting
            // the second of three items makes the old third item LineNo 2.
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
                for (var i = 0; i < Count; i++)
                    if (this[i].LineNo != i + 1) this[i].LineNo = i + 1;

            base.OnListChanged(e);
        }

        public void SetSHeader(SHeader sHeader) {
            _sHeader = sHeader;
            foreach (var item in this) item.SetSHeader(_sHeader);
        }
        public void AddRange(IEnumerable<SDetail> items) {
            // A null sequence adds nothing. Each Add raises OnListChanged, so every added item is
            // linked and renumbered.
            if (items == null) return;
            foreach (var item in items) Add(item);
        }
        public bool IsDetailPresent(SDetail detail) {
            if (Contains(detail)) return true;
            // If Contains finds no match, the check falls back to SDetail.IsDetailPresent over
            // InnerList.
            return SDetail.IsDetailPresent(InnerList, detail);
        }
        public SDetail GetByProductID(int productID) {
            // Returns null when no item has this ProductID.
            return this.FirstOrDefault(d => d.ProductID == productID);
        }
    }
}
