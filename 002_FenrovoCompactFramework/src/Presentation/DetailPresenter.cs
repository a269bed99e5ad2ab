/*
 * Describes the extra editor kinds a detail form can hold (time periods, command buttons and maps)
 * and a base presenter that links a detail view to its data source's validation errors. Each
 * descriptor adds its own fields and writes them after the base fields in OnWriteJson. OnReadJson
 * handles only its own property names and passes any other name to the base class. The presenter
 * subscribes to ErrorsChanged when the view data has loaded and unsubscribes on unload. While
 * subscribed, it sends per-property errors to the view and merges them into validation results.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.Presentation
{
	public class DetailPeriodItemDescriptor:DetailItemDescriptor
	{
		public DetailPeriodItemDescriptor()
		{
		}

		/// <summary>
		/// The default argument for pickerStyle matches the value that OnWriteJson passes as
		/// skippedValue.
		/// </summary>
		public DetailPeriodItemDescriptor(string caption,string dataMember=null,DateTimePickerStyle pickerStyle=DateTimePickerStyle.DateTime):base(caption,dataMember)
		{
			PickerStyle=pickerStyle;
		}

		/// <summary>
		/// Converts a plain descriptor into a period item by copying the listed base properties one
		/// by one; PickerStyle, Formatter and the period settings are not set and keep their type
		/// defaults.
		/// </summary>
		public DetailPeriodItemDescriptor(DetailItemDescriptor descriptor):base(descriptor.Caption,descriptor.DataMember)
		{
			Name=descriptor.Name;
			Value=descriptor.Value;
			Text=descriptor.Text;
			TextDetached=descriptor.TextDetached;
			TextColor=descriptor.TextColor;
			Visible=descriptor.Visible;
			Enabled=descriptor.Enabled;
			Mandatory=descriptor.Mandatory;
			ErrorMessage=descriptor.ErrorMessage;
			Description=descriptor.Description;
			ImageName=descriptor.ImageName;
		}

		public DateTimePickerStyle PickerStyle { get; set; }

		/// <summary>
		/// Formatter is a delegate, so OnWriteJson does not write it and OnReadJson cannot restore
		/// it; a deserialized descriptor always has it null.
		/// </summary>
		public Func<Utils.TimePeriod,string> Formatter { get; set; }

		public bool AllowEmptyPeriod { get; set; }
		public string EmptyPeriodText { get; set; }

		public Utils.TimePeriod MaxAllowedPeriod { get; set; }


		protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
		{
			base.OnWriteJson(writer);
			// DateTime, the default picker style used by the main constructor, is given as
			// skippedValue for this property.
			writer.WritePropertyValue<DateTimePickerStyle>(nameof(PickerStyle),PickerStyle,skippedValue:DateTimePickerStyle.DateTime);
			writer.WritePropertyValue<bool>(nameof(AllowEmptyPeriod),AllowEmptyPeriod);
			writer.WritePropertyValue(nameof(EmptyPeriodText),EmptyPeriodText);
			writer.WritePropertyObject(nameof(MaxAllowedPeriod),MaxAllowedPeriod);
		}

		protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
		{
			switch(currentProperty)
			{
				// If a TryRead call fails, the property keeps its current value instead of being
				// reset.
				case nameof(PickerStyle):if(reader.TryReadPropertyValue<DateTimePickerStyle>(out var pstyle)) PickerStyle=pstyle; break;
				case nameof(AllowEmptyPeriod):if(reader.TryReadPropertyValue<bool>(out var aep)) AllowEmptyPeriod=aep; break;
				case nameof(EmptyPeriodText):if(reader.TryReadPropertyValue(out string ept)) EmptyPeriodText=ept; break;
				case nameof(MaxAllowedPeriod):MaxAllowedPeriod=reader.ReadPropertyObject<Utils.TimePeriod>(); break;
				default:base.OnReadJson(reader,currentProperty); break;
			}
		}
	}

	public class DetailButtonItemDescriptor:DetailItemDescriptor
	{
		public DetailButtonItemDescriptor()
		{
		}

		/// <summary>
		/// A button has no data member, so null goes to the base constructor as dataMember. When
		/// caption is omitted, the base gets a null caption as well.
		/// </summary>
		public DetailButtonItemDescriptor(string name,string caption=null):base(caption,null)
		{
			Name=name;
		}

		public DetailButtonItemDescriptor(DetailItemDescriptor descriptor) : base(descriptor.Caption, descriptor.DataMember)
		{
			Name=descriptor.Name;
			Value=descriptor.Value;
			Text=descriptor.Text;
			TextDetached=descriptor.TextDetached;
			TextColor=descriptor.TextColor;
			Visible=descriptor.Visible;
			Enabled=descriptor.Enabled;
			Mandatory=descriptor.Mandatory;
			ErrorMessage=descriptor.ErrorMessage;
			Description=descriptor.Description;
			ImageName=descriptor.ImageName;
		}

		public string CommandName { get; set; }


		protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
		{
			base.OnWriteJson(writer);
			writer.WritePropertyValue(nameof(CommandName),CommandName);
		}

		protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
		{
			// A recognised name returns straight after the read attempt so the base never sees it;
			// any other name falls through to the base reader.
			if(currentProperty==nameof(CommandName))
			{
				if(reader.TryReadPropertyValue(out string v))
				{
					CommandName=v;
				}
				return;
			}
			base.OnReadJson(reader,currentProperty);
		}
	}

	public class DetailMapItemDescriptor:DetailItemDescriptor
	{
		public DetailMapItemDescriptor()
		{
			// Height 0 is also the skippedValue used when writing, so a default map item writes no
			// Height property.
			Height=0;
			RegionPerimeter=System.Drawing.SizeF.Empty;
		}

		public DetailMapItemDescriptor(string caption,string dataMember=null,int height=0,Geolocation.GpsPoint currentPosition=null):base(caption,dataMember)
		{
			Height=height;
			CurrentPosition=currentPosition;
		}

		public DetailMapItemDescriptor(DetailItemDescriptor descriptor) : base(descriptor.Caption, descriptor.DataMember)
		{
			Name=descriptor.Name;
			Value=descriptor.Value;
			Text=descriptor.Text;
			TextDetached=descriptor.TextDetached;
			TextColor=descriptor.TextColor;
			Visible=descriptor.Visible;
			Enabled=descriptor.Enabled;
			Mandatory=descriptor.Mandatory;
			ErrorMessage=descriptor.ErrorMessage;
			Description=descriptor.Description;
			ImageName=descriptor.ImageName;
		}

		public int Height { get; set; }

		public string Title { get; set; }

		public System.Drawing.SizeF RegionPerimeter { get; set; }

		public Geolocation.MapLocation[] Locations { get; set; }

		public Geolocation.GpsPoint CurrentPosition { get; set; }

		protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
		{
			base.OnWriteJson(writer);
			writer.WritePropertyValue<int>(nameof(Height),Height,skippedValue: 0);
			writer.WritePropertyValue<string>(nameof(Title),Title);
			writer.WritePropertyObject<Geolocation.GpsPoint>(nameof(CurrentPosition),CurrentPosition);
			writer.WritePropertyList<Geolocation.MapLocation>(nameof(Locations),Locations);
		}

		protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
		{
			switch(currentProperty)
			{
				case nameof(Height):if(reader.TryReadPropertyValue(out int h)) Height=h; break;
				case nameof(Title):if(reader.TryReadPropertyValue(out string t)) Title=t; break;
				case nameof(CurrentPosition):CurrentPosition=reader.ReadPropertyObject<Geolocation.GpsPoint>(); break;
				// Locations is read as a list and turned into an array, because the property is
				// typed as an array.
				case nameof(Locations):Locations=reader.ReadList<Geolocation.MapLocation>().ToArray(); break;
				default:base.OnReadJson(reader,currentProperty); break;
			}
		}
	}

	/// <summary>
	/// Only reacts to errors when a subclass sets HandleErrorChanges. That flag must not change
	/// between load and unload, or the ErrorsChanged handler is added without being removed, or
	/// removed without being added.
	/// </summary>
	public abstract class DetailPresenter<V>:ViewPresenter<V>,IDetailPresenter where V:class,IDetailView
	{
		protected override Task OnEndLoadViewDataAsync()
		{
			if(HandleErrorChanges)
			{
				if(View.DataSource is INotifyDataErrorInfo notifier)
				{
					if(ShowErrorsAfterLoad)
					{
						// The as cast gives null when GetErrors returns anything other than a
						// string-to-string dictionary, and that null is passed on to SetErrors
						// unchanged.
						var errs=notifier.GetErrors(null) as System.Collections.Generic.IDictionary<string,string>;
						// Loading passes false to SetErrors, while ValidateDataAsync passes true
						// for the same call.
						View.SetErrors(errs,false);
					}
					notifier.ErrorsChanged+=OnDataSourceErrorsChanged;
				}
			}
			return Task.CompletedTask;
		}

		protected override void OnUnloadData()
		{
			// The handler is removed before DataSource is cleared. After DataSource=null the
			// presenter no longer holds the notifier, so the subscription could not be found and
			// removed any more.
			base.OnUnloadData();
			if(HandleErrorChanges)
			{
				if(View.DataSource is INotifyDataErrorInfo notifier)
				{
					notifier.ErrorsChanged-=OnDataSourceErrorsChanged;
				}
			}
			View.DataSource=null;
		}

		protected bool HandleErrorChanges { get; set; }
		protected bool ShowErrorsAfterLoad { get; set; }

		private void OnDataSourceErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			// An empty or null PropertyName means object-level errors, which are not sent to a
			// single item and are ignored here.
			if(sender is INotifyDataErrorInfo notifier && !string.IsNullOrEmpty(e.PropertyName))
			{
				// The direct cast requires the source to return a string or null for a property
				// name; any other type throws InvalidCastException inside the event raise.
				var errs=(string)notifier.GetErrors(e.PropertyName);
				View.SetItemError(e.PropertyName,errs);
			}
		}

		public override async Task<Fenrovo.CompactFramework.ComponentModel.ValidationResult> ValidateDataAsync()
		{
			var result=await base.ValidateDataAsync();
			if(HandleErrorChanges)
			{
				if(View.DataSource is INotifyDataErrorInfo notifier && notifier.HasErrors)
				{
					var errs=notifier.GetErrors(null) as System.Collections.Generic.IDictionary<string,string>;
					View.SetErrors(errs,true);
					// The errors are always shown in the view. The result is marked invalid, with
					// the object-level Error text as its message, only when the source also
					// implements IDataErrorInfo; otherwise the base result is returned unchanged.
					if(notifier is IDataErrorInfo idi)
					{
						result.IsValid=false;
						result.Message=idi.Error;
					}
				}
			}
			return result;
		}
	}
}
