/*
 * Option classes for alert and input dialogs, plus the result of an input dialog. Each option
 * class writes itself as one JSON object: WriteJson writes the braces and OnWriteJson writes one
 * property per backing field. ReadJson walks the tokens until the closing brace. For each value
 * token it passes the last property name to OnReadJson, which sets the matching field. Subclasses
 * can override both hooks to add their own fields.
 */
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
	/// <summary>
	/// A class containing all options for creating alert dialogs.
	/// </summary>
	public class AlertDialogOptions : IJsonSerializable
	{
		private string _title;
		private string _message;
		private ViewResult _positiveResult;
		private string _positiveButton;
		private string _negativeButton;
		private string _neutralButton;

		public AlertDialogOptions()
		{
			// New alerts default to an OK positive result.
			PositiveResult = ViewResult.OK;
		}

		public string Title 
		{ 
			get => _title;
			set => _title = value;
		}
		public string Message
		{
			get => _message;
			set => _message = value;
		}
		public ViewResult PositiveResult
		{
			get => _positiveResult;
			set => _positiveResult = value;
		}
		public string PositiveButton
		{
			get => _positiveButton;
			set => _positiveButton = value;
		}
		public string NegativeButton
		{
			get => _negativeButton;
			set => _negativeButton = value;
		}
		public string NeutralButton
		{
			get => _neutralButton;
			set => _neutralButton = value;
		}

		public void WriteJson(JsonTextWriter writer)
		{
			writer.WriteStartObject();
			OnWriteJson(writer);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Expects the reader to be at or before this object's start. For {"_title":"Hi"}, the
		/// first Read gives StartObject, which is skipped because no name is set yet. Then "_title"
		/// is stored as the name, and the string token "Hi" is passed to OnReadJson with that name.
		/// </summary>
		public void ReadJson(JsonTextReader reader)
		{
			bool done = false;
			string currentProperty = null;
			while (!done && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
				{
					currentProperty = reader.Value.ToString();
				}
				else if (reader.TokenType == JsonToken.EndObject)
				{
					// The first EndObject ends the loop, leaving the reader on this object's
					// closing brace.
					done = true;
				}
				else if (currentProperty != null)
				{
					// The name is not cleared after use, so every later value token is also sent
					// under the last name until a new name arrives.
					OnReadJson(reader, currentProperty);
				}
			}
		}

		protected virtual void OnWriteJson(JsonTextWriter writer)
		{
			// JSON keys are the field names taken with nameof, e.g. "_title". Renaming a field
			// changes its key on both the write and the read side.
			writer.WritePropertyValue(nameof(_title), _title);
			writer.WritePropertyValue(nameof(_message), _message);
			writer.WritePropertyValue(nameof(_positiveResult), _positiveResult, ViewResult.None);
			writer.WritePropertyValue(nameof(_positiveButton), _positiveButton);
			writer.WritePropertyValue(nameof(_negativeButton), _negativeButton);
			writer.WritePropertyValue(nameof(_neutralButton), _neutralButton);
		}

		protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			// Unknown property names match no case and are skipped without error.
			switch(currentProperty)
			{
				case nameof(_title):
					reader.ReadPropertyValue(ref _title);
					break;
				case nameof(_message):
					reader.ReadPropertyValue(ref _message);
					break;
				case nameof(_positiveResult):
					reader.ReadPropertyValue(ref _positiveResult);
					break;
				case nameof(_positiveButton):
					reader.ReadPropertyValue(ref _positiveButton);
					break;
				case nameof(_negativeButton):
					reader.ReadPropertyValue(ref _negativeButton);
					break;
				case nameof(_neutralButton):
					reader.ReadPropertyValue(ref _neutralButton);
					break;
			}
		}
	}

	/// <summary>
	/// A class containing all options for creating input dialogs.
	/// </summary>
	public class InputDialogOptions : IJsonSerializable
	{
		private string _title;
		private string _message;
		private string _helperText;
		private string _inputText;
		private TextInputType _inputType;
		private PredefinedButtons _buttons;

		public InputDialogOptions()
		{
			// New input dialogs default to a single OK button set.
			Buttons = PredefinedButtons.OK;
		}

		public string Title
		{
			get => _title;
			set => _title = value;
		}
		public string Message
		{
			get => _message;
			set => _message = value;
		}
		public string HelperText
		{
			get => _helperText;
			set => _helperText = value;
		}
		public string InputText
		{
			get => _inputText;
			set => _inputText = value;
		}
		public TextInputType InputType
		{
			get => _inputType;
			set => _inputType = value;
		}
		public PredefinedButtons Buttons
		{
			get => _buttons;
			set => _buttons = value;
		}

		public void WriteJson(JsonTextWriter writer)
		{
			writer.WriteStartObject();
			OnWriteJson(writer);
			writer.WriteEndObject();
		}

		public void ReadJson(JsonTextReader reader)
		{
			bool done = false;
			string currentProperty = null;
			while (!done && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
				{
					currentProperty = reader.Value.ToString();
				}
				else if (reader.TokenType == JsonToken.EndObject)
				{
					done = true;
				}
				else if (currentProperty != null)
				{
					OnReadJson(reader, currentProperty);
				}
			}
		}

		protected virtual void OnWriteJson(JsonTextWriter writer)
		{
			writer.WritePropertyValue(nameof(_title), _title);
			writer.WritePropertyValue(nameof(_message), _message);
			writer.WritePropertyValue(nameof(_helperText), _helperText);
			writer.WritePropertyValue(nameof(_inputText), _inputText);
			writer.WritePropertyValue(nameof(_inputType), _inputType, TextInputType.Default);
			writer.WritePropertyValue(nameof(_buttons), _buttons, PredefinedButtons.None);
		}

		/// <summary>
		/// The cases must use the same nameof keys as OnWriteJson for values to round-trip.
		/// </summary>
		protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case nameof(_title):
					reader.ReadPropertyValue(ref _title);
					break;
				case nameof(_message):
					reader.ReadPropertyValue(ref _message);
					break;
				case nameof(_helperText):
					reader.ReadPropertyValue(ref _helperText);
					break;
				case nameof(_inputText):
					reader.ReadPropertyValue(ref _inputText);
					break;
				case nameof(_inputType):
					reader.ReadPropertyValue(ref _inputType);
					break;
				case nameof(_buttons):
					reader.ReadPropertyValue(ref _buttons);
					break;
			}
		}
	}

	/// <summary>
	/// Pairs how an input dialog was closed with the text the user entered.
	/// </summary>
	public struct InputDialogResult
	{
		public InputDialogResult(ViewResult dialogResult, string inputText)
		{
			DialogResult = dialogResult;
			InputText = inputText;
		}

		public ViewResult DialogResult { get; set; }
		public string InputText { get; set; }
	}
}
