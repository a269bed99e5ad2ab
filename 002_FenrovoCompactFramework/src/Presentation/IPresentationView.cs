/*
 * The main screen contract. A presentation view can display further views and show dialogs. It
 * holds a title, a subtitle, a result and a busy state, and it can ask for saving confirmation
 * with a message. It also manages navigation actions, shows, updates and hides an overlay with a
 * message, and handles exceptions asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IPresentationView : IView, IPresentationViewInvoker, IDialogService {

        ViewResult Result { get; set; }

        string Title { get; set; }
        string Subtitle { get; set; }

        bool NeedsSavingConfirmation { get; set; }
        string SavingConfirmationMessage { get; set; }
        ViewResult SavingResult { get; }

        bool SaveTriggersClose { get; set; }

        bool IsConfigured { get; }
        bool IsBusy { get; set; }

        Task HandlePredefinedButtonAsync(PredefinedButtons button);

        /// <summary>
        /// imageName is null when it is left out. GetNavigationAction finds an action again by its
        /// name.
        /// </summary>
        void AddNavigationActions(System.Collections.Generic.IEnumerable<NavigationAction> actions, string imageName = null);
        void ResetNavigationActions();

        NavigationAction GetNavigationAction(string actionName);

        bool SuppressNavigationActionsChangeNotifications { get; set; }

        Task HandleNavigationActionAsync(NavigationAction action);

        void ShowOverlayView(string message);
        void UpdateOverlayView(string message);
        Task HideOverlayViewAsync();

        Task HandleExceptionAsync(Exception ex);

    }

}
