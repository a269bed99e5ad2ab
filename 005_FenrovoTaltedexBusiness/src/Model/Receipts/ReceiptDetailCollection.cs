/*
 * Holds the detail rows of one Receipt and saves each row through ReceiptDetail.Save.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	/// <summary>
	/// Provides a collection of ReceiptDetail objects. Enhances <see cref="BindingList{T}"/> with database awareness.
	/// </summary> 
	[Serializable]
	public class ReceiptDetailCollection : TaltedexBusinessObjectCollection<Receipt, ReceiptDetail>, IDeepCloneable<ReceiptDetailCollection>
	{
	    public ReceiptDetailCollection(Receipt receipt)
            : base(receipt)
	    {
	        
	    }

	    public ReceiptDetailCollection(Receipt receipt, BindingList<ReceiptDetail> details)
            : base(receipt, details)
	    {
	        
	    }

        protected override ReceiptDetail SaveItem(ReceiptDetail item)
        {
            // Save returns the item unchanged when its State is None; otherwise it reloads the row
            // by the stored id, or returns null if no id comes back.
            return ReceiptDetail.Save(item);
        }

	    public ReceiptDetailCollection DeepClone()
	    {
	        // The clone keeps the same parent Receipt; only the inner list is cloned.
	        return new ReceiptDetailCollection(_parent, InnerList.DeepClone() as BindingList<ReceiptDetail>);
	    }
	}
}
