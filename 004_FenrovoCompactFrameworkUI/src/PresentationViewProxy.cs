/*
 * Stands in for a presentation view that is known only by its type. It exposes the view, dialog
 * and invoker interfaces, but their methods show nothing and return at once with a completed task,
 * ViewResult.None, null or a default value. What it does hold is the view type, the Result and
 * SavingResult values, display settings and a presenter reference. Its hash code is the view
 * type's hash, so a request code computed from the proxy matches one computed from its type. Only
 * ViewType, Result and SavingResult go through JSON, and OnWriteJson and OnReadJson are the
 * per-property hooks a subclass can extend.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Reflection;
using Fenrovo.CompactFramework.Serialization;
using TCF = Fenrovo.CompactFramework;

namespace Fenrovo.CompactFramework.UI
{
	public class PresentationViewProxy : IPresentationViewProxy, IPresentationView, IView, IDisposable, IPresentationViewInvoker, IDialogService, IJsonSerializable
	{
		public const string TitleKey = "Title";

		public System.Type ViewType { get; private set; }

		/// <summary>
		/// Hashing and serialization both read ViewType, so Guard.ArgumentNull checks it for null
		/// before it is stored.
		/// </summary>
		public PresentationViewProxy(System.Type viewType)
		{
			Guard.ArgumentNull(viewType, nameof(viewType));

			ViewType = viewType;
		}

		/// <summary>
		/// Depends on ViewType alone, so two proxies for the same view type hash alike whatever
		/// their results or titles.
		/// </summary>
		public override int GetHashCode()
		{
			return (ViewType).GetHashCode();
		}

		public void Dispose()
		{
		}

		public ViewResult Result { get; set; }

		public string Title { get; set; }

		public string Subtitle { get; set; }

		public bool NeedsSavingConfirmation { get; set; }

		public string SavingConfirmationMessage { get; set; }

		public ViewResult SavingResult { get; internal set; }

		public bool SaveTriggersClose { get; set; }

		/// <summary>
		/// Has no setter and the constructor never assigns it, so it always reads false.
		/// </summary>
		public bool IsConfigured { get; }

		public bool IsBusy { get; set; }

		public Task HandlePredefinedButtonAsync(PredefinedButtons button)
		{
			return Task.CompletedTask;
		}

		public void AddNavigationActions(IEnumerable<NavigationAction> actions, string imageName = null)
		{
		}

		public void ResetNavigationActions()
		{
		}

		public NavigationAction GetNavigationAction(string actionName)
		{
			return null;
		}

		public bool SuppressNavigationActionsChangeNotifications { get; set; }

		public Task HandleNavigationActionAsync(NavigationAction action)
		{
			return Task.CompletedTask;
		}

		public void ShowOverlayView(string message)
		{
		}

		public void UpdateOverlayView(string message)
		{
		}

		public Task HideOverlayViewAsync()
		{
			return Task.CompletedTask;
		}

		public Task HandleExceptionAsync(Exception ex)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// These explicit implementations are reachable only through the interface; they display no
		/// view and report ViewResult.None.
		/// </summary>
		Task<ViewResult> IPresentationViewInvoker.DisplayPresentationViewAsync(IPresentationView view)
		{
			return Task.FromResult(ViewResult.None);
		}

		Task<ViewResult> IPresentationViewInvoker.DisplayPresentationViewAsync(IPresentationView view, PredefinedButtons buttons, PresentationMode mode, NavigationAction popoverAction)
		{
			return Task.FromResult(ViewResult.None);
		}

		/// <summary>
		/// The dialog calls display nothing: message calls complete immediately and question calls
		/// answer ViewResult.None.
		/// </summary>
		Task IDialogService.ShowInfoAsync(string text, string title)
		{
			return Task.CompletedTask;
		}

		Task IDialogService.ShowWarningAsync(string text, string title)
		{
			return Task.CompletedTask;
		}

		Task IDialogService.ShowErrorAsync(string text, string title)
		{
			return Task.CompletedTask;
		}

		Task IDialogService.ShowNotificationAsync(string text)
		{
			return Task.CompletedTask;
		}

		Task<ViewResult> IDialogService.ShowYesNoQuestionAsync(string text, string title)
		{
			return Task.FromResult(ViewResult.None);
		}

		Task<ViewResult> IDialogService.ShowYesNoCancelQuestionAsync(string text, string title)
		{
			return Task.FromResult(ViewResult.None);
		}

		Task<ViewResult> IDialogService.ShowAlertDialogAsync(AlertDialogOptions options)
		{
			return Task.FromResult(ViewResult.None);
		}

		Task<InputDialogResult> IDialogService.ShowInputDialogAsync(InputDialogOptions options)
		{
			return Task.FromResult(default(InputDialogResult));
		}

		public IPresenter Presenter { get; set; }

		public void WriteJson(JsonTextWriter writer)
		{
			writer.WriteStartObject();
			OnWriteJson(writer);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Reads tokens until the first EndObject, remembering the last property name and handing
		/// every other token to OnReadJson under that name. A leading StartObject arrives while no
		/// name is set, so it is skipped; for {"Result":...} the reader yields PropertyName Result,
		/// then the value token passed with "Result", then EndObject, which stops the loop.
		/// </summary>
		public void ReadJson(JsonTextReader reader)
		{
			var isDone = false;
			string currentProperty = null;

			while (!isDone && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
					currentProperty = reader.Value.ToString();
				else if (reader.TokenType == JsonToken.EndObject)
					isDone = true;
				else if (currentProperty != null)
					OnReadJson(reader, currentProperty);
			}
		}

		protected virtual void OnWriteJson(JsonTextWriter writer)
		{
			// The type is stored by its assembly-qualified name so that Type.GetType can resolve
			// it again when the JSON is read back.
			writer.WritePropertyValue(nameof(ViewType), ViewType.AssemblyQualifiedName, (string)null);
			writer.WritePropertyValue(nameof(Result), Result, ViewResult.None);
			writer.WritePropertyValue(nameof(SavingResult), SavingResult, ViewResult.None);
		}

		protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case nameof(ViewType):
					string typeName;
					if (reader.TryReadPropertyValue(out typeName))
						ViewType = System.Type.GetType(typeName);
					break;

				case nameof(Result):
					ViewResult result;
					if (reader.TryReadPropertyValue(out result))
						Result = result;
					break;

				case nameof(SavingResult):
					ViewResult savingResult;
					if (reader.TryReadPropertyValue(out savingResult))
						SavingResult = savingResult;
					break;
			}
		}
	}
}
