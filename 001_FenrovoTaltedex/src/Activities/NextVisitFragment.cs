/*
 * Lets the user choose whether to plan a next visit and on which date: a switch turns planning on
 * or off and shows or hides a date picker. The proposed date lives in one field that the property
 * setter, the switch handler and the saved state all share. Reading the property pulls the
 * picker's date into that field while the switch is on. Arguments and restored state both go
 * through the setter, so the widgets must already be found whenever a changed date is assigned.
 */
using System;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Activities
{
    public class NextVisitFragment : BaseFragment<NextVisitPresenter>, INextVisitView
    {
        #region Private Fields

        private TextView _allowNextVisitLabel;
        private SwitchCompat _allowNextVisitSwitch;
        private DatePicker _datePicker;
        private DateTime? _proposedDate;

        internal const string CurrentVisitKey = "CurrentVisit";
        internal const string ProposedDateKey = "ProposedDate";

        #endregion

        #region Overriden Methods

        protected override int FragmentLayoutId { get { return Resource.Layout.next_visit_fragment; } }

        protected override void InitializeFromArguments(Bundle args)
        {
            CurrentVisit = JsonHelper.DeserializeObject<Visit>(args.GetString(CurrentVisitKey, null));
            string proposedDateString = args.GetString(ProposedDateKey);
            // The date key is written only when a date was proposed, so when it is absent the
            // field and the controls stay as they are.
            if (!string.IsNullOrEmpty(proposedDateString))
            {
                ProposedDate = JsonConvert.DeserializeObject<DateTime>(proposedDateString);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Reading ProposedDate takes the picker's date into the field while the switch is on;
            // the switch is saved apart, as a date is kept while it is off.
            outState.PutBoolean("_allowNextVisit", ProposedDate.HasValue);
            // Example: with a date D picked and the switch then turned off, this saves
            // _allowNextVisit as false together with D, so a restore hides the picker but can
            // still offer D.
            if (_proposedDate.HasValue)
            {
                outState.PutString("_proposedDate",
                    JsonConvert.SerializeObject(_proposedDate));
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            string proposedDateString = savedInstanceState.GetString("_proposedDate");
            if (!string.IsNullOrEmpty(proposedDateString))
            {
                // Through the setter, a date that differs from the field turns the switch on and
                // shows the picker at that date; an equal date changes nothing.
                ProposedDate = JsonConvert.DeserializeObject<DateTime>(proposedDateString);
            }
            // Turned off after the date, the switch hides the picker and keeps the date for
            // turning it on again.
            _allowNextVisitSwitch.Checked = savedInstanceState.GetBoolean("_allowNextVisit");
        }

        protected override void InitializeWidgets(View view)
        {
            // These lookups must run before any date is assigned, since RefreshControls and the
            // switch handler use these fields directly.
            _allowNextVisitLabel = view.FindViewById<TextView>(Resource.Id.nextVisitView_AllowNextVisitLabel);
            _allowNextVisitLabel.Text = Properties.Resources.NextVisitView_PlanNextVisit;

            _allowNextVisitSwitch = view.FindViewById<SwitchCompat>(Resource.Id.nextVisitView_AllowNextVisitSwitch);
            _allowNextVisitSwitch.CheckedChange += OnAllowNextVisitSwitchOnCheckedChange;

            _datePicker = view.FindViewById<DatePicker>(Resource.Id.nextVisitView_DatePicker);
        }

        public override void OnDestroyView()
        {
            if (_allowNextVisitSwitch != null)
            {
                _allowNextVisitSwitch.CheckedChange -= OnAllowNextVisitSwitchOnCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _allowNextVisitSwitch);
            }
            if (_datePicker != null)
            {
                DisposeHelper.DisposeAndNullify(ref _datePicker);
            }
            base.OnDestroyView();
        }

        #endregion

        #region Public Properties

        public Visit CurrentVisit { get; set; }

        public DateTime? ProposedDate
        {
            get
            {
                // When the switch is off, no next visit is planned: null, the last date kept for
                // turning it on again.
                if (_allowNextVisitSwitch.Checked)
                {
                    // While the switch is on, this overwrites the field with the picker's current
                    // date, so a later save or switch-off keeps the user's latest pick.
                    _proposedDate = _datePicker.DateTime;
                }
                return _allowNextVisitSwitch.Checked ? _proposedDate : null;
            }
            set
            {
                // Only a changed value refreshes the widgets; assigning null turns the switch off
                // and hides the picker.
                if (_proposedDate != value)
                {
                    _proposedDate = value;
                    RefreshControls();
                }
            }
        }

        #endregion

        #region Events' handlers
        
        private void OnAllowNextVisitSwitchOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            // Turning on puts the kept date back into the picker when there is one; otherwise the
            // picker keeps whatever it showed. Turning off only hides the picker and leaves the
            // field alone.
            if (checkedChangeEventArgs.IsChecked)
            {
                _allowNextVisitSwitch.Text = Properties.Resources.NextVisitView_PlanNextVisitOnDescription;
                _datePicker.Visibility = ViewStates.Visible;
                if (_proposedDate.HasValue)
                {
                    _datePicker.DateTime = _proposedDate.Value;
                }
            }
            else
            {
                _allowNextVisitSwitch.Text = Properties.Resources.NextVisitView_PlanNextVisitOffDescription;
                _datePicker.Visibility = ViewStates.Gone;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Brings the switch, its text and the picker into line with the field; setting Checked
        /// here also raises the switch handler when the state changes, and that handler applies the
        /// same text and visibility.
        /// </summary>
        private void RefreshControls()
        {
            if (!_proposedDate.HasValue)
            {
                _allowNextVisitSwitch.Checked = false;
                _allowNextVisitSwitch.Text = Properties.Resources.NextVisitView_PlanNextVisitOffDescription;
                _datePicker.Visibility = ViewStates.Gone;
            }
            else
            {
                _allowNextVisitSwitch.Checked = true;
                _allowNextVisitSwitch.Text = Properties.Resources.NextVisitView_PlanNextVisitOnDescription;
                _datePicker.Visibility = ViewStates.Visible;
                _datePicker.DateTime = _proposedDate.Value;
            }
        }

        #endregion
    }
}
