/*
 * Detail view contract for one Message and its MessageCategories value.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;

namespace Fenrovo.Taltedex.Presenters.Messages
{
    public interface IEditMessageView : IDetailView
    {
        Message Message { get; set; }
        MessageCategories Category { get; set; }
    }
}
