/*
 * Holds the serial-number rows belonging to one detail, saving each item through
 * UDetailSNInfo.Save. It also finds an item by exact serial number and produces deep copies that
 * stay attached to the same parent detail.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailSNInfoCollection : TaltedexBusinessObjectCollection<UDetail, UDetailSNInfo>, IDeepCloneable<UDetailSNInfoCollection>
    {
        #region Constructors

        public UDetailSNInfoCollection(UDetail uDetail)
            : base(uDetail)
        {
        }

        public UDetailSNInfoCollection(UDetail uDetail, System.ComponentModel.BindingList<UDetailSNInfo> items)
            : base(uDetail, items)
        {
        }

        #endregion

        #region Protected methods

        protected override UDetailSNInfo SaveItem(UDetailSNInfo item)
        {
            return UDetailSNInfo.Save(item);
        }

        #endregion

        #region Public methods

        public UDetailSNInfo GetBySerialNumber(string serialNumber)
        {
            // Uses exact, case-sensitive string equality and returns the first match, or null when
            // none matches.
            var result = this.FirstOrDefault(d => d.SerialNumber == serialNumber);

            return result;
        }

        #endregion

        #region IDeepCloneable<UDetailSNInfoCollection> Members

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
        public UDetailSNInfoCollection DeepClone()
        {
            // Only the item list is deep-cloned; the clone keeps the same parent detail object.
            return new UDetailSNInfoCollection(this._parent, InnerList.DeepClone() as System.ComponentModel.BindingList<UDetailSNInfo>);
        }

        #endregion
    }
}
