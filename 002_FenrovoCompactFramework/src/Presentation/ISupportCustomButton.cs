/*
 * An extra button with text and an image name. Pressing it is handled asynchronously and yields a
 * ViewResult.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface ISupportCustomButton {

        string CustomButtonText { get; set; }
        string CustomButtonImageName { get; set; }

        Task<ViewResult> HandleCustomButtonAsync();

    }

}
