/*
 * Describes editable detail items as property bags (caption, bound member, value, display state)
 * and turns each one into a JSON object and back. The base class writes the object braces and a
 * "$type" member. Each subclass extends the virtual write hook by calling the base first and then
 * adding its own members. Reading walks tokens, remembers the last property name, and hands each
 * value token to the read hook. A subclass switch handles its own names and passes the rest down
 * to its base. Each subclass also has a constructor that copies the shared properties from an
 * existing base descriptor.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Presentation
{
	/// <summary>
	/// Holds the properties every item kind shares. WriteJson and ReadJson are the public entry
	/// points and wrap the virtual OnWriteJson and OnReadJson hooks that subclasses extend.
	/// </summary>
	public class DetailItemDescriptor: IJsonSerializable
	{
		/// <summary>
		/// Visible and Enabled start true, matching the defaults passed for them in OnWriteJson;
		/// every other base property starts at its type default.
		/// </summary>
		public DetailItemDescriptor()
		{
			Visible = true;
			Enabled = true;
			TextColor = UXColor.Empty;
		}

		/// <summary>
		/// Chains to this() so Visible, Enabled and TextColor are set before the caption and data
		/// member are assigned.
		/// </summary>
		public DetailItemDescriptor( string caption, string dataMember = null ): this()
		{
			Caption = caption;
			DataMember = dataMember;
		}

		public string Name { get; set; }
		public string Caption { get; set; }
		public string DataMember { get; set; }
		public object Value { get; set; }
		public string Text { get; set; }
		public bool TextDetached { get; set; }
		public UXColor TextColor { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public bool Mandatory { get; set; }
		public string ErrorMessage { get; set; }
		public string Description { get; set; }
		public string ImageName { get; set; }

		/// <summary>
		/// The start and end of the object are written only here, so an OnWriteJson override must
		/// write property pairs only, never its own braces.
		/// </summary>
		public void WriteJson( JsonTextWriter writer )
		{
			writer.WriteStartObject();
			OnWriteJson( writer );
			writer.WriteEndObject();
		}

		/// <summary>
		/// Expects the reader to be before or on the object's opening token. Values for names that
		/// no switch case handles are passed on but never assigned.
		/// </summary>
		public void ReadJson( JsonTextReader reader )
		{
			bool readDone = false;
			string currentProperty = null;

			// Stops at the first EndObject or when the reader runs out of tokens. A missing
			// closing brace simply ends the loop without an error.
			while( !readDone && reader.Read())
			{
				// A property name is only remembered here; its value arrives as the next token on
				// the following pass.
				if( reader.TokenType == JsonToken.PropertyName )
				{
					currentProperty = reader.Value.ToString();
					continue;
				}
				// Any EndObject ends reading, so a handler that reads a nested object must consume
				// it through its own closing token. Otherwise that inner brace would end the outer
				// read early.
				if( reader.TokenType == JsonToken.EndObject )
				{
					readDone = true;
					break;
				}

				// Tokens seen before any name, such as the opening StartObject, are skipped.
				// Example: {"Name":"A"} gives StartObject (skipped), PropertyName Name (stored),
				// String A (handled as "Name"), then EndObject (stop).
				if( currentProperty != null )
					OnReadJson( reader, currentProperty );
			}
		}

		protected virtual void OnWriteJson( JsonTextWriter writer )
		{
			// The runtime type's full name goes first, because every override calls the base
			// before adding members. No OnReadJson case reads "$type" back.
			writer.WritePropertyValue( "$type", GetType().FullName );
			writer.WritePropertyValue( "Name", Name );
			writer.WritePropertyValue( "Caption", Caption );
			writer.WritePropertyValue( "DataMember", DataMember );
			writer.WritePropertyCustomObject( "Value", Value );
			writer.WritePropertyValue( "Text", Text );
			// The third argument is the default value for the property. For each one in this class
			// it equals what the constructors set, keeping writer and constructor in step.
			writer.WritePropertyValue( "TextDetached", TextDetached, false );
			writer.WritePropertyObject( "TextColor", TextColor );
			writer.WritePropertyValue( "Visible", Visible, true );
			writer.WritePropertyValue( "Enabled", Enabled, true );
			writer.WritePropertyValue( "Mandatory", Mandatory, false );
			writer.WritePropertyValue( "ErrorMessage", ErrorMessage );
			writer.WritePropertyValue( "Description", Description );
			writer.WritePropertyValue( "ImageName", ImageName );
		}

		/// <summary>
		/// On a failed TryReadPropertyValue the property keeps its current value, which is the
		/// constructor default when reading into a new instance. Value and TextColor are assigned
		/// from the object readers without such a check.
		/// </summary>
		protected virtual void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			string stringValue;
			bool boolValue;

			switch( currentProperty )
			{
				case "Name":
					if( reader.TryReadPropertyValue( out stringValue ))
						Name = stringValue;
					break;
				case "Caption":
					if( reader.TryReadPropertyValue( out stringValue ))
						Caption = stringValue;
					break;
				case "DataMember":
					if( reader.TryReadPropertyValue( out stringValue ))
						DataMember = stringValue;
					break;
				case "Value":
					Value = reader.ReadPropertyCustomObject();
					break;
				case "Text":
					if( reader.TryReadPropertyValue( out stringValue ))
						Text = stringValue;
					break;
				case "TextDetached":
					if( reader.TryReadPropertyValue( out boolValue ))
						TextDetached = boolValue;
					break;
				case "TextColor":
					TextColor = reader.ReadPropertyObject<UXColor>();
					break;
				case "Visible":
					if( reader.TryReadPropertyValue( out boolValue ))
						Visible = boolValue;
					break;
				case "Enabled":
					if( reader.TryReadPropertyValue( out boolValue ))
						Enabled = boolValue;
					break;
				case "Mandatory":
					if( reader.TryReadPropertyValue( out boolValue ))
						Mandatory = boolValue;
					break;
				case "ErrorMessage":
					if( reader.TryReadPropertyValue( out stringValue ))
						ErrorMessage = stringValue;
					break;
				case "Description":
					if( reader.TryReadPropertyValue( out stringValue ))
						Description = stringValue;
					break;
				case "ImageName":
					if( reader.TryReadPropertyValue( out stringValue ))
						ImageName = stringValue;
					break;
			}
		}
	}

	/// <summary>
	/// Adds text editing options on top of the base properties. The numeric descriptor builds on
	/// this class too.
	/// </summary>
	public class DetailTextItemDescriptor: DetailItemDescriptor
	{
		public DetailTextItemDescriptor()
		{
			MaxLength = -1;
			Lines = 1;
		}

		public DetailTextItemDescriptor( string caption, string dataMember = null, int maxLength = -1 ) : base( caption, dataMember )
		{
			MaxLength = maxLength;
			Lines = 1;
		}

		/// <summary>
		/// Caption and DataMember come through the base constructor and the other shared properties
		/// are copied one by one. The text-only options start fresh rather than being copied,
		/// because the source is typed as the base class.
		/// </summary>
		public DetailTextItemDescriptor( DetailItemDescriptor descriptor ): base( descriptor.Caption, descriptor.DataMember )
		{
			Name = descriptor.Name;
			Value = descriptor.Value;
			Text = descriptor.Text;
			TextDetached = descriptor.TextDetached;
			TextColor = descriptor.TextColor;
			Visible = descriptor.Visible;
			Enabled = descriptor.Enabled;
			Mandatory = descriptor.Mandatory;
			ErrorMessage = descriptor.ErrorMessage;
			Description = descriptor.Description;
			ImageName = descriptor.ImageName;
			// Set explicitly because this constructor does not chain to the parameterless one,
			// which sets these values.
			MaxLength = -1;
			Lines = 1;
		}

		public int MaxLength { get; set; }
		public bool Multiline { get; set; }
		public int Lines { get; set; }
		public string Hint { get; set; }
		public TextInputType InputType { get; set; }
		public bool PasswordInput { get; set; }
		public string EditorImageName { get; set; }
		public string EditorCommandName { get; set; }

		/// <summary>
		/// The base members are written first, then the text options, so "$type" stays the first
		/// member.
		/// </summary>
		protected override void OnWriteJson( JsonTextWriter writer )
		{
			base.OnWriteJson( writer );
			writer.WritePropertyValue( "MaxLength", MaxLength, -1 );
			writer.WritePropertyValue( "Multiline", Multiline, false );
			writer.WritePropertyValue( "Lines", Lines, 1 );
			writer.WritePropertyValue( "Hint", Hint );
			writer.WritePropertyValue( "InputType", InputType, TextInputType.Default );
			writer.WritePropertyValue( "PasswordInput", PasswordInput, false );
			writer.WritePropertyValue( "EditorImageName", EditorImageName );
			writer.WritePropertyValue( "EditorCommandName", EditorCommandName );
		}

		/// <summary>
		/// Names listed here take priority. Any other name falls to the base switch, so one JSON
		/// object fills both levels.
		/// </summary>
		protected override void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			switch( currentProperty )
			{
				case "MaxLength":
					if( reader.TryReadPropertyValue<int>( out int intVal ))
						MaxLength = intVal;
					break;
				case "Multiline":
					if( reader.TryReadPropertyValue<bool>( out bool boolVal ))
						Multiline = boolVal;
					break;
				case "Lines":
					if( reader.TryReadPropertyValue<int>( out intVal ))
						Lines = intVal;
					break;
				case "Hint":
					if( reader.TryReadPropertyValue<string>( out string stringVal ))
						Hint = stringVal;
					break;
				case "InputType":
					if( reader.TryReadPropertyValue<TextInputType>( out TextInputType inputVal ))
						InputType = inputVal;
					break;
				case "PasswordInput":
					if( reader.TryReadPropertyValue<bool>( out boolVal ))
						PasswordInput = boolVal;
					break;
				case "EditorImageName":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						EditorImageName = stringVal;
					break;
				case "EditorCommandName":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						EditorCommandName = stringVal;
					break;
				default:
					base.OnReadJson( reader, currentProperty );
					break;
			}
		}
	}

	/// <summary>
	/// Inherits the text options as well, so a numeric item is written with the base, text and
	/// numeric members in that order.
	/// </summary>
	public class DetailNumericItemDescriptor: DetailTextItemDescriptor
	{
		/// <summary>
		/// Initializers run before any constructor body, so every constructor starts with the
		/// widest decimal range. These are also the defaults passed when writing.
		/// </summary>
		public decimal MinValue { get; set; } = decimal.MinValue;
		public decimal MaxValue { get; set; } = decimal.MaxValue;

		public DetailNumericItemDescriptor()
		{
			Lines = 1;
		}

		/// <summary>
		/// Passes -1 for maxLength, the same value the text constructor uses by default.
		/// </summary>
		public DetailNumericItemDescriptor( string caption, string dataMember = null, int decimalPlaces = 0 ): 
			base( caption, dataMember, -1 )
		{
			Lines = 1;
			DecimalPlaces = decimalPlaces;
		}

		/// <summary>
		/// Copies the shared base properties. Text and numeric options come from the base
		/// constructor chain and the initializers, not from the source.
		/// </summary>
		public DetailNumericItemDescriptor( DetailItemDescriptor descriptor ): 
			base( descriptor.Caption, descriptor.DataMember, -1 )
		{
			Name = descriptor.Name;
			Value = descriptor.Value;
			Text = descriptor.Text;
			TextDetached = descriptor.TextDetached;
			TextColor = descriptor.TextColor;
			Visible = descriptor.Visible;
			Enabled = descriptor.Enabled;
			Mandatory = descriptor.Mandatory;
			ErrorMessage = descriptor.ErrorMessage;
			Description = descriptor.Description;
			ImageName = descriptor.ImageName;
			Lines = 1;
			MinValue = decimal.MinValue;
			MaxValue = decimal.MaxValue;
		}

		public int DecimalPlaces { get; set; }
		public bool AllowEmptyValue { get; set; }
		public string EmptyText { get; set; }
		public string DisplayFormat { get; set; }
		public bool UsePercentFormat { get; set; }

		/// <summary>
		/// DecimalPlaces defaults to 0 here, matching the int default when no constructor value is
		/// given.
		/// </summary>
		protected override void OnWriteJson( JsonTextWriter writer )
		{
			base.OnWriteJson( writer );
			writer.WritePropertyValue( "DecimalPlaces", DecimalPlaces, 0 );
			writer.WritePropertyValue( "MinValue", MinValue, decimal.MinValue );
			writer.WritePropertyValue( "MaxValue", MaxValue, decimal.MaxValue );
			writer.WritePropertyValue( "AllowEmptyValue", AllowEmptyValue, false );
			writer.WritePropertyValue( "EmptyText", EmptyText );
			writer.WritePropertyValue( "DisplayFormat", DisplayFormat );
			writer.WritePropertyValue( "UsePercentFormat", UsePercentFormat, false );
		}

		/// <summary>
		/// Numeric names are checked first and anything else goes to the text switch, then to the
		/// base switch.
		/// </summary>
		protected override void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			switch( currentProperty )
			{
				case "DecimalPlaces":
					if( reader.TryReadPropertyValue<int>( out int intVal ))
						DecimalPlaces = intVal;
					break;
				case "MinValue":
					if( reader.TryReadPropertyValue<decimal>( out decimal decVal ))
						MinValue = decVal;
					break;
				case "MaxValue":
					if( reader.TryReadPropertyValue<decimal>( out decVal ))
						MaxValue = decVal;
					break;
				case "AllowEmptyValue":
					if( reader.TryReadPropertyValue<bool>( out bool boolVal ))
						AllowEmptyValue = boolVal;
					break;
				case "EmptyText":
					if( reader.TryReadPropertyValue<string>( out string stringVal ))
						EmptyText = stringVal;
					break;
				case "DisplayFormat":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						DisplayFormat = stringVal;
					break;
				case "UsePercentFormat":
					if( reader.TryReadPropertyValue<bool>( out boolVal ))
						UsePercentFormat = boolVal;
					break;
				default:
					base.OnReadJson( reader, currentProperty );
					break;
			}
		}
	}

	/// <summary>
	/// Describes a selection item bound to a list. It names the members for the stored value, shown
	/// text, description and image of each entry.
	/// </summary>
	public class DetailComboBoxItemDescriptor: DetailItemDescriptor
	{
		public DetailComboBoxItemDescriptor()
		{
		}

		public DetailComboBoxItemDescriptor( 
			string caption, 
			string dataMember = null,
			string valueMember = null, 
			string displayMember = null,
			IList dataSource = null
		): base( caption, dataMember )
		{
			ValueMember = valueMember;
			DisplayMember = displayMember;
			DataSource = dataSource;
		}

		/// <summary>
		/// Copies only the shared base properties. The list bindings and selection options stay
		/// unset.
		/// </summary>
		public DetailComboBoxItemDescriptor( DetailItemDescriptor descriptor ): 
			base( descriptor.Caption, descriptor.DataMember )
		{
			Name = descriptor.Name;
			Value = descriptor.Value;
			Text = descriptor.Text;
			TextDetached = descriptor.TextDetached;
			TextColor = descriptor.TextColor;
			Visible = descriptor.Visible;
			Enabled = descriptor.Enabled;
			Mandatory = descriptor.Mandatory;
			ErrorMessage = descriptor.ErrorMessage;
			Description = descriptor.Description;
			ImageName = descriptor.ImageName;
		}

		public string ValueMember { get; set; }
		public string DisplayMember { get; set; }
		public string DescriptionMember { get; set; }
		public string ImageMember { get; set; }
		public IList DataSource { get; set; }
		public bool AllowEmptySelection { get; set; }
		public string EmptySelectionText { get; set; }
		public string EmptyItemText { get; set; }
		public bool HideInactiveEntries { get; set; }
		public ComboBoxEditorStyle EditorStyle { get; set; }
		/// <summary>
		/// The command is not written in OnWriteJson, so it is lost after a JSON round trip.
		/// </summary>
		public IStandardCommand CustomEditorCommand { get; set; }

		protected override void OnWriteJson( JsonTextWriter writer )
		{
			base.OnWriteJson( writer );
			writer.WritePropertyValue( "ValueMember", ValueMember );
			writer.WritePropertyValue( "DisplayMember", DisplayMember );
			writer.WritePropertyValue( "DescriptionMember", DescriptionMember );
			writer.WritePropertyValue( "ImageMember", ImageMember );
			// The data source is written as a list and read back with ReadList, which replaces any
			// list already assigned.
			writer.WritePropertyList( "DataSource", DataSource );
			writer.WritePropertyValue( "AllowEmptySelection", AllowEmptySelection, false );
			writer.WritePropertyValue( "EmptySelectionText", EmptySelectionText );
			writer.WritePropertyValue( "EmptyItemText", EmptyItemText );
			writer.WritePropertyValue( "HideInactiveEntries", HideInactiveEntries, false );
			writer.WritePropertyValue( "EditorStyle", EditorStyle, ComboBoxEditorStyle.Inline );
		}

		protected override void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			switch( currentProperty )
			{
				case "ValueMember":
					if( reader.TryReadPropertyValue<string>( out string stringVal ))
						ValueMember = stringVal;
					break;
				case "DisplayMember":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						DisplayMember = stringVal;
					break;
				case "DescriptionMember":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						DescriptionMember = stringVal;
					break;
				case "ImageMember":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						ImageMember = stringVal;
					break;
				case "DataSource":
					DataSource = reader.ReadList();
					break;
				case "AllowEmptySelection":
					if( reader.TryReadPropertyValue<bool>( out bool boolVal ))
						AllowEmptySelection = boolVal;
					break;
				case "EmptySelectionText":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						EmptySelectionText = stringVal;
					break;
				case "EmptyItemText":
					if( reader.TryReadPropertyValue<string>( out stringVal ))
						EmptyItemText = stringVal;
					break;
				case "HideInactiveEntries":
					if( reader.TryReadPropertyValue<bool>( out boolVal ))
						HideInactiveEntries = boolVal;
					break;
				case "EditorStyle":
					// An EditorStyle the reader cannot convert leaves the current value in place.
					if( reader.TryReadPropertyValue<ComboBoxEditorStyle>( out ComboBoxEditorStyle enumVal ))
						EditorStyle = enumVal;
					break;
				default:
					base.OnReadJson( reader, currentProperty );
					break;
			}
		}
	}

	/// <summary>
	/// Describes a stepped numeric item with a lower bound, an upper bound and a step size.
	/// </summary>
	public class DetailUpDownItemDescriptor: DetailItemDescriptor
	{
		/// <summary>
		/// Range 0 to 100 with step 1; these equal the defaults passed for Minimum, Maximum and
		/// Increment when writing.
		/// </summary>
		public DetailUpDownItemDescriptor()
		{
			Minimum = 0;
			Maximum = 100;
			Increment = 1;
		}

		public DetailUpDownItemDescriptor( 
			string caption, 
			string dataMember = null, 
			decimal minimum = 0, 
			decimal maximum = 100, 
			decimal increment = 1
		): base( caption, dataMember )
		{
			Minimum = minimum;
			Maximum = maximum;
			Increment = increment;
		}

		/// <summary>
		/// Copies the shared base properties and resets the range and step to 0, 100 and 1, because
		/// the source carries no range.
		/// </summary>
		public DetailUpDownItemDescriptor( DetailItemDescriptor descriptor ): 
			base( descriptor.Caption, descriptor.DataMember )
		{
			Name = descriptor.Name;
			Value = descriptor.Value;
			Text = descriptor.Text;
			TextDetached = descriptor.TextDetached;
			TextColor = descriptor.TextColor;
			Visible = descriptor.Visible;
			Enabled = descriptor.Enabled;
			Mandatory = descriptor.Mandatory;
			ErrorMessage = descriptor.ErrorMessage;
			Description = descriptor.Description;
			ImageName = descriptor.ImageName;
			Minimum = 0;
			Maximum = 100;
			Increment = 1;
		}

		public decimal Minimum { get; set; }
		public decimal Maximum { get; set; }
		public decimal Increment { get; set; }
		public int DecimalPlaces { get; set; }

		protected override void OnWriteJson( JsonTextWriter writer )
		{
			base.OnWriteJson( writer );
			writer.WritePropertyValue( "Minimum", Minimum, 0 );
			writer.WritePropertyValue( "Maximum", Maximum, 100 );
			writer.WritePropertyValue( "Increment", Increment, 1 );
			writer.WritePropertyValue( "DecimalPlaces", DecimalPlaces, 0 );
		}

		/// <summary>
		/// A Minimum greater than Maximum is accepted as read; nothing here checks the order of the
		/// range.
		/// </summary>
		protected override void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			switch( currentProperty )
			{
				case "Minimum":
					if( reader.TryReadPropertyValue<decimal>( out decimal decVal ))
						Minimum = decVal;
					break;
				case "Maximum":
					if( reader.TryReadPropertyValue<decimal>( out decVal ))
						Maximum = decVal;
					break;
				case "Increment":
					if( reader.TryReadPropertyValue<decimal>( out decVal ))
						Increment = decVal;
					break;
				case "DecimalPlaces":
					if( reader.TryReadPropertyValue<int>( out int intVal ))
						DecimalPlaces = intVal;
					break;
				default:
					base.OnReadJson( reader, currentProperty );
					break;
			}
		}
	}

	/// <summary>
	/// Describes a date and time item with a picker style, optional empty-date handling and a
	/// period limit.
	/// </summary>
	public class DetailDateTimeItemDescriptor: DetailItemDescriptor
	{
		public DetailDateTimeItemDescriptor()
		{
		}

		public DetailDateTimeItemDescriptor( 
			string caption, 
			string dataMember = null, 
			DateTimePickerStyle pickerStyle = DateTimePickerStyle.DateTime 
		): base( caption, dataMember )
		{
			PickerStyle = pickerStyle;
		}

		/// <summary>
		/// Copies the shared base properties. PickerStyle, Formatter and the other date options
		/// keep their type defaults.
		/// </summary>
		public DetailDateTimeItemDescriptor( DetailItemDescriptor descriptor ): 
			base( descriptor.Caption, descriptor.DataMember )
		{
			Name = descriptor.Name;
			Value = descriptor.Value;
			Text = descriptor.Text;
			TextDetached = descriptor.TextDetached;
			TextColor = descriptor.TextColor;
			Visible = descriptor.Visible;
			Enabled = descriptor.Enabled;
			Mandatory = descriptor.Mandatory;
			ErrorMessage = descriptor.ErrorMessage;
			Description = descriptor.Description;
			ImageName = descriptor.ImageName;
		}

		public DateTimePickerStyle PickerStyle { get; set; }
		/// <summary>
		/// A delegate is not written in OnWriteJson, so it has to be assigned again after reading
		/// from JSON.
		/// </summary>
		public Func<DateTime,string> Formatter { get; set; }
		public bool AllowEmptyDate { get; set; }
		public string EmptyDateText { get; set; }
		public TimePeriod MaxAllowedPeriod { get; set; }

		protected override void OnWriteJson( JsonTextWriter writer )
		{
			base.OnWriteJson( writer );
			writer.WritePropertyValue( "PickerStyle", PickerStyle, DateTimePickerStyle.DateTime );
			writer.WritePropertyValue( "AllowEmptyDate", AllowEmptyDate, false );
			writer.WritePropertyValue( "EmptyDateText", EmptyDateText );
			// The period is written as a nested object, so its reader must consume that object
			// through its closing brace, as the base ReadJson loop requires.
			writer.WritePropertyObject( "MaxAllowedPeriod", MaxAllowedPeriod );
		}

		protected override void OnReadJson( JsonTextReader reader, string currentProperty )
		{
			switch( currentProperty )
			{
				case "PickerStyle":
					if( reader.TryReadPropertyValue<DateTimePickerStyle>( out DateTimePickerStyle enumVal ))
						PickerStyle = enumVal;
					break;
				case "AllowEmptyDate":
					if( reader.TryReadPropertyValue<bool>( out bool boolVal ))
						AllowEmptyDate = boolVal;
					break;
				case "EmptyDateText":
					if( reader.TryReadPropertyValue<string>( out string stringVal ))
						EmptyDateText = stringVal;
					break;
				case "MaxAllowedPeriod":
					MaxAllowedPeriod = reader.ReadPropertyObject<TimePeriod>();
					break;
				default:
					base.OnReadJson( reader, currentProperty );
					break;
			}
		}
	}
}
