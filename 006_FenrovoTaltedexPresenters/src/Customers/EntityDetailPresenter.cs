/*
 * Drives a detail screen for one business entity of type T, building the view's items from the
 * entity's configuration and validating the values the user edits. SetEntityAsync is the central
 * step: it disposes any previous entity, loads the EntityInfo metadata, adds one view item per
 * field and a page break per group, binds the entity and subscribes to its PropertyChanged. After
 * that, each property change is validated field by field through OnEntityPropertyChanged, and
 * ValidateDataAsync checks all visible editable fields before a save. Derived classes supply the
 * entity type, how an instance is created, saved and how linked entities are shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
	public abstract class EntityDetailPresenter<V, T> : DetailPresenter<V>, IEntityDetailPresenter where V : class, IEntityDetailView where T : class, IEntityBO, System.ComponentModel.INotifyPropertyChanged
    {
		/// <summary>
		/// Owned by the presenter: it is disposed when replaced in SetEntityAsync and in OnDispose,
		/// after its PropertyChanged handler is detached.
		/// </summary>
		private T _entity;
		/// <summary>
		/// Field metadata for the current entity; null when there is no entity, in which case
		/// ValidateDataAsync passes and GetEntityField returns null.
		/// </summary>
		private EntityInfo _entityInfo;

		#region Constructors

		protected EntityDetailPresenter() {
			// No action
		}

		#endregion // Constructors

		#region Public Overrides

		public override void ConfigureView() {
			// The name matches the CommandName given to Url items in AddItem, so tapping a link
			// calls ShowLinkedEntityAsync with that item's data member.
			RegisterCommand("ShowLinkedEntity", new RelayCommand<string>(async dataMember => await ShowLinkedEntityAsync(dataMember)));
		}

		public override void RebindData() {
			View.DataSource = _entity;
		}

		/// <summary>
		/// Visits groups in Position order and only visible, editable fields, stopping at the first
		/// failure so just one error is reported and selected.
		/// </summary>
		public override async Task<ValidationResult> ValidateDataAsync() {
	        var result = new ValidationResult(true);
	        if (this._entityInfo == null) {
	            return result;
	        }
			EntityFieldInfo firstInvalidField = null;
			foreach (var group in _entityInfo.Groups.OrderBy(x => x.Position)) {
                foreach (var field in _entityInfo.GetFields(group).Where(x => x.Visible && x.Editable)) {
                    result = ValidateField(field);
                    if (!result.IsValid) {
						firstInvalidField = field;
                        break;
                    }
                }
                if (!result.IsValid) {
                    break;
                }
            }
			if (firstInvalidField != null) {
				await SetEntityFieldErrorAsync(firstInvalidField, result.Message, false);
				// The message was already shown through the notification, so it is cleared on the
				// result that is returned, which stays invalid.
				result.Message = null;
				View.SelectItem(firstInvalidField.DataMember);
			}
		    return result;
		}

		public override bool IsDataChanged() {
			if (this._entity == null) {
			    return false;
			}
		    return this._entity.HasChanges();
		}


		public override Task<bool> SaveDataAsync() {
			// The field takes whatever instance SaveEntityInstance returns; the task always
			// reports true.
			_entity = SaveEntityInstance(_entity);
            return Task.FromResult(true);
		}

	    public override void RejectDataChanges() {
            base.RejectDataChanges();
	        if (_entity == null) {
	            return;
	        }
            _entity.RejectChanges();
            // A new entity also has its reverted state accepted after the rejection.
            if (_entity.State == ObjectState.New) {
                // model editing
                _entity.AcceptChanges();
            }
		}

		protected override void OnDispose(bool disposing) {
			if (disposing && this._entity != null) {
				this._entity.PropertyChanged -= this.OnEntityPropertyChanged;
				DisposeHelper.DisposeAndNullify(ref _entity);
			}
			base.OnDispose(disposing);
		}

		#endregion // Public Overrides

		#region Event Handlers

		private async void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// An empty property name is skipped entirely, including the OnEntityPropertyChanged
			// hook.
			if (!string.IsNullOrEmpty(e.PropertyName)) {
				var fieldInfo = GetEntityField(e.PropertyName);
				// Hidden fields are not validated here, but the hook below still runs for any
				// named property, even one without field metadata.
				if (fieldInfo != null && fieldInfo.Visible) {
					var result = ValidateField(fieldInfo);
					// Quiet by default, so the error is only marked on the item with no
					// notification.
					await SetEntityFieldErrorAsync(fieldInfo, result.Message);
				}
				OnEntityPropertyChanged(e.PropertyName);
			}
		}

		#endregion // Event Handlers

		#region Protected Methods

		protected T Entity {
			get { return _entity; }
		}

		protected EntityInfo EntityInfo {
			get { return _entityInfo; }
		}

		protected virtual ValidationResult ValidateField(EntityFieldInfo fieldInfo) {
			object fieldValue = _entity.GetPropertyValue(fieldInfo.DataMember);
			return ValidateValue(fieldValue, fieldInfo);
		}

		/// <summary>
		/// An empty value fails only when the field is mandatory and then skips the range checks.
		/// Bounds are converted to the value's runtime type; a bound that does not come out as
		/// IComparable is ignored. Example: with MinValue 1 and MaxValue 10, a value of 12 gives
		/// CompareTo(max) &gt; 0 and the range message; with only MinValue 1, a value of 0 gives
		/// the greater-than message.
		/// </summary>
		protected ValidationResult ValidateValue(object value, EntityFieldInfo fieldInfo) {
			var result = new ValidationResult(true);
			if (value.IsEmptyValue()) {
				if (fieldInfo.Mandatory) {
					result.IsValid = false;
					result.Message = string.Format(Resources.ValidationMessages_MandatoryField, fieldInfo.Caption);
				}
			} else {
				if (value is IComparable comparable) {
					var minValue = fieldInfo.MinValue.HasValue ? fieldInfo.MinValue.Value.ConvertValue(value.GetType()) as
						IComparable : null;
					var maxValue = fieldInfo.MaxValue.HasValue ? fieldInfo.MaxValue.Value.ConvertValue(value.GetType()) as
						IComparable : null;

					if (minValue != null && maxValue != null) {
						if (comparable.CompareTo(minValue) < 0 || comparable.CompareTo(maxValue) > 0) {
							result.Message = string.Format(Resources.ValidationMessages_RangeRelation,
								fieldInfo.Caption, minValue, maxValue);
							result.IsValid = false;
						}
					} else if (minValue != null) {
						if (comparable.CompareTo(minValue) < 0) {
							result.Message = string.Format(Resources.ValidationMessages_GreaterThanRelation,
								fieldInfo.Caption, minValue);
							result.IsValid = false;
						}
					} else if (maxValue != null) {
						if (comparable.CompareTo(maxValue) > 0) {
							result.Message = string.Format(Resources.ValidationMessages_LessThanRelation,
								fieldInfo.Caption, maxValue);
							result.IsValid = false;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Maps each field's editor type to a descriptor kind and the matching View.Add call; any
		/// type not listed becomes a read-only label item.
		/// </summary>
		private void AddItem(EntityFieldInfo fieldInfo) {
			Log.Info("Adding item for {0}", fieldInfo.DataMember);

			switch (fieldInfo.EditorType) {
				case EditorType.Text:
				case EditorType.Phone:
				case EditorType.Numeric:
				case EditorType.Email:
					var textItemDescriptor = CreateItemDescriptor<DetailTextItemDescriptor>(fieldInfo);
					// -1 is passed when the field has no maximum length.
					textItemDescriptor.MaxLength = fieldInfo.MaxLength ?? -1;
					textItemDescriptor.InputType = GetInputType(fieldInfo.EditorType);
					View.AddTextItem(textItemDescriptor);
					break;

				case EditorType.Form:
				case EditorType.Percent:
					var numericItemDescriptor = CreateItemDescriptor<DetailNumericItemDescriptor>(fieldInfo);
					numericItemDescriptor.DecimalPlaces = fieldInfo.DecimalPlaces;
					numericItemDescriptor.DisplayFormat = fieldInfo.DisplayFormat;
					numericItemDescriptor.UsePercentFormat = fieldInfo.EditorType == EditorType.Percent;
					View.AddNumericItem(numericItemDescriptor);
					break;

				case EditorType.CheckBox:
					var checkBoxItemDescriptor = CreateItemDescriptor<DetailCheckBoxItemDescriptor>(fieldInfo);
					checkBoxItemDescriptor.CheckedText = Resources.CommonTexts_Yes;
					checkBoxItemDescriptor.UncheckedText = Resources.CommonTexts_No;
					View.AddCheckBoxItem(checkBoxItemDescriptor);
					break;

				case EditorType.ComboBox:
					var comboItemDescriptor = CreateItemDescriptor<DetailComboBoxItemDescriptor>(fieldInfo);
			        comboItemDescriptor.ValueMember = nameof(EntityFieldLinkData.ID);
			        comboItemDescriptor.DisplayMember = nameof(EntityFieldLinkData.Name);
					// Items are bound by their ID and shown by their Name.
					comboItemDescriptor.DataSource = (IList)fieldInfo.Values;

					// Large value sets use the list editor and others the inline one; a hierarchy
					// custom attribute overrides both with a custom editor that opens
					// ShowCustomHierarchyAsync.
					var comboStyle = fieldInfo.HasLargeData ? ComboBoxEditorStyle.List : ComboBoxEditorStyle.Inline;
					if (fieldInfo.AttributeID.HasValue && CustomAttributeInfo.GetByID(fieldInfo.AttributeID.Value) is var att && att != null && att.Type == CustomAttributeType.Hierarchy) {
						comboStyle = ComboBoxEditorStyle.Custom;
                        comboItemDescriptor.CustomEditorCommand = new RelayCommand<string>(async dataMember => await ShowCustomHierarchyAsync(dataMember));
					}

					// An empty choice is only offered when the field has no default value and the
					// view allows adding new entities.
					if (TypeHelper.IsEmptyValue(fieldInfo.DefaultValue) && View.AllowAddNew) {
						comboItemDescriptor.AllowEmptySelection = true;
					}
					comboItemDescriptor.EditorStyle = comboStyle;

					View.AddComboBoxItem(comboItemDescriptor);
					break;

				case EditorType.UpDown:
					var upDownItemDescriptor = CreateItemDescriptor<DetailUpDownItemDescriptor>(fieldInfo);
					View.AddUpDownItem(upDownItemDescriptor);
					break;

				case EditorType.Date:
				case EditorType.Time:
				case EditorType.DateTime:
					var dateTimeItemDescriptor = CreateItemDescriptor<DetailDateTimeItemDescriptor>(fieldInfo);
					dateTimeItemDescriptor.PickerStyle = GetDateTimePickerStyle(fieldInfo.EditorType);
					dateTimeItemDescriptor.AllowEmptyDate = true;
					dateTimeItemDescriptor.EmptyDateText = Resources.CommonTexts_NoneF;
					View.AddDateTimeItem(dateTimeItemDescriptor);
					break;

				case EditorType.DatePeriod:
				case EditorType.TimePeriod:
				case EditorType.DateTimePeriod:
					var periodItemDescriptor = CreateItemDescriptor<DetailPeriodItemDescriptor>(fieldInfo);
					periodItemDescriptor.PickerStyle = GetDateTimePickerStyle(fieldInfo.EditorType);
					periodItemDescriptor.AllowEmptyPeriod = true;
					periodItemDescriptor.EmptyPeriodText = Resources.CommonTexts_NoneF;
					View.AddPeriodItem(periodItemDescriptor);
					break;

				case EditorType.Url:
					var linkItemDescriptor = CreateItemDescriptor<DetailLinkItemDescriptor>(fieldInfo);
					linkItemDescriptor.CommandName = "ShowLinkedEntity";
					View.AddLinkItem(linkItemDescriptor);
					break;

				case EditorType.Map:
					var mapItemDescriptor = CreateItemDescriptor<DetailMapItemDescriptor>(fieldInfo);
					mapItemDescriptor.Height = -1;
					mapItemDescriptor.RegionPerimeter = new System.Drawing.SizeF(3000, 3000);
					View.AddMapItem(mapItemDescriptor);
					break;

				default:
					View.AddLabelItem(CreateItemDescriptor<DetailItemDescriptor>(fieldInfo));
					break;
			}
		}

		/// <summary>
		/// Only called from the date, time and period branches of AddItem; any other editor type
		/// throws.
		/// </summary>
		private static DateTimePickerStyle GetDateTimePickerStyle(EditorType editorType) {
			switch (editorType) {
				case EditorType.Date:
				case EditorType.DatePeriod:
					return DateTimePickerStyle.Date;

				case EditorType.Time:
				case EditorType.TimePeriod:
					return DateTimePickerStyle.Time;

				case EditorType.DateTime:
				case EditorType.DateTimePeriod:
					return DateTimePickerStyle.DateTime;
			}
			throw new BugCheckException("EditorType should be a date time editor.");
		}

		/// <summary>
		/// Copies the settings shared by every item kind; callers then set the kind-specific
		/// properties.
		/// </summary>
		private static TDescriptor CreateItemDescriptor<TDescriptor>(EntityFieldInfo fieldInfo) where TDescriptor : DetailItemDescriptor, new() {
			TDescriptor descriptor = new TDescriptor();
			descriptor.Caption = fieldInfo.Caption;
			descriptor.DataMember = fieldInfo.DataMember;
			descriptor.Enabled = fieldInfo.Editable;
			descriptor.Mandatory = fieldInfo.Mandatory;
			descriptor.Visible = fieldInfo.Visible;
			return descriptor;
		}

		private static TextInputType GetInputType(EditorType editorType) {
			switch (editorType) {
				case EditorType.Phone:
					return TextInputType.Default;

				case EditorType.Numeric:
					return TextInputType.Number;

				case EditorType.Form:
					return TextInputType.Number;

				case EditorType.Email:
					return TextInputType.Decimal;
			}
			return TextInputType.Default;
		}

		protected EntityFieldInfo GetEntityField(string dataMember) {
			// Matches the data member ignoring case; returns null when there is no metadata or no
			// field matches.
			return _entityInfo?.Fields.FirstOrDefault(x => string.Compare(x.DataMember, dataMember, StringComparison.OrdinalIgnoreCase) == 0);
		}

		protected async Task SetEntityFieldErrorAsync(EntityFieldInfo fieldInfo, string errorMessage,
			bool quiet = true) {
			// The item error is always updated; the notification appears only for a non-empty
			// message when quiet is false.
			View.SetItemError(fieldInfo.DataMember, errorMessage);
			if (!string.IsNullOrEmpty(errorMessage) && !quiet) {
				await View.ShowNotificationAsync(errorMessage);
			}
		}

		protected virtual void SetTitle() {
			View.Title = _entity.GetFriendlyName();
		}

		protected virtual void OnEntityPropertyChanged(string dataMember) {
			// No action here.
		}

		protected virtual void OnEntitySet() {
			// No action here.
		}

		protected async Task SetEntityAsync(T entity) {
			// Passing the current entity again does nothing, so the layout is not rebuilt.
			if (!Equals(this._entity, entity)) {
				if (this._entity != null) {
					this._entity.PropertyChanged -= this.OnEntityPropertyChanged;
					DisposeHelper.DisposeAndNullify(ref _entity);
				}
				this._entity = entity;

			    // The configuration is loaded off the calling thread and must finish before items
			    // are built from it.
			    await Task.Run(() => {
					_entityInfo = _entity != null ? EntityInfo.GetEntityConfiguration(EntityType, View.MetadataType,
							_entity, View.AllowUpdate, true) : null;
			    });

				// Runs after the new entity and its metadata are in place but before any view
				// items are added.
				OnEntitySet();

				View.BeginUpdateLayout(true);

				if (_entityInfo != null) {
					foreach (var group in _entityInfo.Groups.OrderBy(x => x.Position)) {
						bool visible = false;
						// A group's page break is visible when at least one of its fields is
						// visible; with no fields it stays hidden.
						foreach (var fieldInfo in _entityInfo.GetFields(group)) {
							AddItem(fieldInfo);
                            if (!visible) {
                                visible = fieldInfo.Visible;
                            }
						}
						View.AddPageBreakItem(new DetailItemDescriptor(group.Name) {Visible = visible});
					}
				}

				View.EndUpdateLayout(false);

				// With a null entity no items are added and the data source is cleared.
				View.DataSource = _entity;
				if (this._entity != null) {
					// The handler is attached only after binding, so property changes raised while
					// the layout is built are not validated.
					this._entity.PropertyChanged += this.OnEntityPropertyChanged;
				}
			}
		}

        /// <summary>
        /// Only acts for hierarchy custom attributes. The dialog starts on the entry currently
        /// stored in the property, and the chosen entry is written back only when the user confirms
        /// with OK; the dialog view is disposed either way.
        /// </summary>
        protected async Task ShowCustomHierarchyAsync(string dataMember) {
            CustomAttributeInfo attributeInfo = CustomAttributeInfo.GetByPropertyName(dataMember);
            if (attributeInfo == null || attributeInfo.Type != CustomAttributeType.Hierarchy) {
                return;
            }
            using (ICustomAttributeHierarchyView view = GetView<ICustomAttributeHierarchyView>()) {
                view.AttributeID = attributeInfo.ID;
                view.OnlyUsed = false;
                view.SelectedEntryID = Entity.GetPropertyValue<int?>(dataMember);

                var result = await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel));

                if (result == ViewResult.OK) {
                    Entity.SetPropertyValue(dataMember, view.SelectedEntryID);
                }
            }
        }

        #endregion // Protected Methods

        #region MVP Overrides and Events

        /// <summary>
        /// The overlay covers entity creation and layout building; the title is set after
        /// SetEntityAsync because it reads the new entity.
        /// </summary>
        protected override async Task OnLoadDataAsync() {
			View.ShowOverlayView(Resources.CommonTexts_Loading);
			await SetEntityAsync(CreateEntityInstance());
			this.SetTitle();
			await View.HideOverlayViewAsync();
		}

		#endregion // MVP Overrides and Events

		#region Properties

		Business.Model.Customers.IEntityBO IEntityDetailPresenter.Entity => Entity;

		protected abstract EntityType EntityType { get; }

		#endregion // Properties

		#region Public Methods

		public void ResetEntity() {
			// Starts clearing the entity without awaiting it, so the old entity is detached and
			// disposed and the layout is updated after this call returns.
			SetEntityAsync(null).Forget();
		}

		#endregion // Public Methods

		#region Abstract Methods

		protected abstract T CreateEntityInstance();

		protected abstract T SaveEntityInstance(T instance);

		protected abstract Task ShowLinkedEntityAsync(string dataMember);

		#endregion // Abstract Methods
	}
}
