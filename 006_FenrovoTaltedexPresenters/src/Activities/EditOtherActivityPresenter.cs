/*
 * Edits one other activity built from the view's ActivityInfo. The form has a mandatory type
 * combo, a period, and an answer field that shows only when the chosen type carries a question.
 * OnLoadDataAsync fills the combo with active types, caps the period, shapes the answer field,
 * binds the activity and subscribes to its PropertyChanged; OnUnloadData unsubscribes and disposes
 * it. A type change clears the answer and reshapes the field. Validation adds the rule that a
 * question must be answered, and saving keeps the object that Save returns.
 */
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Fenrovo.Taltedex.Business.Model;
using ActivityModel = Fenrovo.Taltedex.Business.Model.Activities;

using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Activities
{
	public class EditOtherActivityPresenter : DetailPresenter<IEditOtherActivityView>
	{
		#region Private fields
		private OtherActivity _otherActivity;
		#endregion

		public EditOtherActivityPresenter()
		{
			base.HandleErrorChanges = true;
		}

        #region Overrides
        public override void ConfigureView()
		{
			View.BeginUpdateLayout();

			View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Type, nameof(ActivityModel::OtherActivity.ActivityTypeID), nameof(ActivityModel::ActivityTypeInfo.ID), nameof(ActivityModel::ActivityTypeInfo.Name))
				{
					Mandatory = true,
					AllowEmptySelection = true
				});

			// The period's upper bound is applied later in OnLoadDataAsync from
			// View.MaxAllowedTimelinePeriod.
			View.AddPeriodItem(new DetailPeriodItemDescriptor(Resources.CommonTexts_Duration, nameof(ActivityModel::OtherActivity.Period), DateTimePickerStyle.Default)); // Period cannot be undefined

			// The caption starts empty and hidden; UpdateAnswerItem later sets the caption to the
			// type's question and the visibility to match.
			View.AddTextItem(new DetailTextItemDescriptor(String.Empty, nameof(ActivityModel::OtherActivity.Answer), 100)
			{
				Multiline = true,
				Lines = 5,
				Mandatory = true,
				Visible = false // Initially invisible, it depends on activity type selection
			});

			View.EndUpdateLayout();
		}

		protected override Task OnLoadDataAsync() // Overrides EntityListPresenter method
		{
            // An ActivityInfo with source None marks a new activity, which gets the new-activity
            // title.
            View.Title = View.ActivityInfo.Source == ActivityInfoSource.None ? Resources.Activities_NewActivity : Resources.CommonTexts_Activity;

			View.BeginUpdateLayout();

			var activityTypeIdItem = View.GetItemProperties<DetailComboBoxItemDescriptor>(nameof(ActivityModel::OtherActivity.ActivityTypeID));
			activityTypeIdItem.DataSource = ActivityTypeInfo.GetByFilter(ActivityModel::ActivityTypeInfo.ActiveObjectFilter);
			activityTypeIdItem.EmptySelectionText = Resources.Activities_SelectActivityType;
			View.UpdateItemProperties(activityTypeIdItem);

            var periodItem = View.GetItemProperties<DetailPeriodItemDescriptor>(nameof(ActivityModel::OtherActivity.Period));
            periodItem.MaxAllowedPeriod = View.MaxAllowedTimelinePeriod;
            View.UpdateItemProperties(periodItem);

            // Shapes the answer field for the initial type before the data is bound; the same
            // method runs again on each type change.
            UpdateAnswerItem(View.ActivityInfo.ActivityType);

            _otherActivity = OtherActivity.CreateFrom(View.ActivityInfo);
			View.DataSource = _otherActivity;

			View.EndUpdateLayout(true);

			// Subscribed only after binding and layout; OnUnloadData removes the handler before
			// disposing the activity.
			_otherActivity.PropertyChanged += OnOtherActivityPropertyChanged;

			return Task.CompletedTask;
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();

			if (_otherActivity != null)
			{
				_otherActivity.PropertyChanged -= OnOtherActivityPropertyChanged;
				DisposeHelper.DisposeAndNullify(ref _otherActivity);
			}
		}

		public override void RebindData()
		{
			View.DataSource = _otherActivity;
		}

		public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result = await base.ValidateDataAsync();

			if (result.IsValid)
			{
				// Runs only when base validation passed: a type with a non-empty question needs a
				// non-empty answer. The error is shown on the answer field, and typing clears it
				// again through OnOtherActivityPropertyChanged.
				if (!string.IsNullOrEmpty(_otherActivity.ActivityType?.Question) && string.IsNullOrEmpty(_otherActivity.Answer))
				{
					result.IsValid = false;
					result.Message = Resources.Activities_MandatoryAnswer;
					View.SetItemError(nameof(ActivityModel::OtherActivity.Answer), result.Message);
				}
			}

			return result;
        }

		public override bool IsDataChanged()
		{
			// Any state other than Unchanged counts as a change.
			return _otherActivity.State != ObjectState.Unchanged;
		}

		public override Task<bool> SaveDataAsync()
		{
            // The object returned by Save replaces the held activity, and this replacement is the
            // one OnUnloadData later disposes.
            _otherActivity = OtherActivity.Save(_otherActivity);
            return Task.FromResult(true);
		}
		#endregion

		#region Private methods
		private void UpdateAnswerItem(ActivityTypeInfo activityType)
		{
			var item = View.GetItemProperties<DetailTextItemDescriptor>(nameof(ActivityModel::OtherActivity.Answer));

			// Example: a type with a numeric-answer question shows a single-line number field
			// captioned with that question. A type without a question, or no type, hides the field
			// with an empty caption and leaves input type and lines as they were.
			item.Visible = !string.IsNullOrEmpty(activityType?.Question);
			item.Caption = activityType?.Question ?? String.Empty;
			if (!string.IsNullOrEmpty(activityType?.Question))
			{
				if (activityType.HasNumericAnswer)
				{
					item.InputType = TextInputType.Number;
					item.Multiline = false;
				}
				else
				{
					item.InputType = TextInputType.Default;
                    item.Multiline = true;
					item.Lines = 5; 
				}
			}

			View.UpdateItemProperties(item);
		}

		private void OnOtherActivityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
                case nameof(ActivityModel::OtherActivity.ActivityTypeID):
                    // The old answer belongs to the previous type's question, so it is cleared
                    // before the field is reshaped.
                    _otherActivity.Answer = null;
                    View.BeginUpdateLayout();
                    UpdateAnswerItem(_otherActivity.ActivityType);
                    View.EndUpdateLayout(true);
                    break;
                case nameof(ActivityModel::OtherActivity.Answer):
                    View.SetItemError(nameof(ActivityModel::OtherActivity.Answer), null); // Clear answer item validation error, when typing
                    break;
			}
		}
		#endregion
	}
}
