/*
 * Asynchronous dialogs. The info, warning and error messages take text and an optional title that
 * is null when left out. The notification takes text only. The yes/no and yes/no/cancel questions
 * and the option-based alert dialog return a ViewResult, while the input dialog returns an
 * InputDialogResult.
 */
using System.Threading.Tasks;
namespace Fenrovo.CompactFramework.Presentation {

    public interface IDialogService {

        Task ShowInfoAsync(string text, string title = null);
        Task ShowWarningAsync(string text, string title = null);
        Task ShowErrorAsync(string text, string title = null);
        Task ShowNotificationAsync(string text);
        Task<ViewResult> ShowYesNoQuestionAsync(string text, string title = null);
        Task<ViewResult> ShowYesNoCancelQuestionAsync(string text, string title = null);

        Task<ViewResult> ShowAlertDialogAsync(AlertDialogOptions options);
        Task<InputDialogResult> ShowInputDialogAsync(InputDialogOptions options);
    }
}
