/*
 * A view presenter that also applies sorting and filtering, works as an IEnumerator and loads list
 * data asynchronously.
 */
using System.Collections;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IListPresenter : IViewPresenter, ISortFilterApplier, IDelayedEnumerator, IEnumerator {

        Task LoadListDataAsync();

    }
}
