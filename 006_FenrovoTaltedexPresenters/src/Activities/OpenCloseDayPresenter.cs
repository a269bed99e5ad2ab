/*
 * Drives a detail form for opening, reopening, closing, or closing all of an employee's working
 * days, depending on View.Action. ConfigureView adds every field hidden and registers the command
 * that the form button uses. OnLoadDataAsync builds the EmployeeDay, filters the day-type list,
 * and calls UpdateItems to show, enable and require fields for the current action. A change of day
 * type re-runs UpdateItems through the PropertyChanged handler, which is attached at load and
 * detached at unload. ValidateDataAsync checks fields and then, on Close, runs licence-dependent
 * checks for unconfirmed sales and orders before SaveDataAsync stores the day.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    public class OpenCloseDayPresenter : DetailPresenter<IOpenCloseDayView>
    {
        #region Private members

        private readonly IActivityManager _activityManager;
        private readonly IOperationService _operationService;
        /// <summary>
        /// The day being edited, created in OnLoadDataAsync and bound as View.DataSource.
        /// UpdateItems, validation and saving all read this same instance.
        /// </summary>
        private EmployeeDay _employeeDay;     
        /// <summary>
        /// Backing field for OpenCloseDayCommand, created the first time the property is read.
        /// </summary>
        private RelayCommand _openCloseDayCommand;

        #endregion

        #region Constructors

        public OpenCloseDayPresenter(IActivityManager activityManager, IOperationService operationService)
        {
            _activityManager = activityManager;
            _operationService = operationService;
        }

        #endregion

        #region Public Overriden Methods

        /// <summary>
        /// Every item is added with a fixed name that UpdateItems and ValidateEmployeeDay look up
        /// later, so renaming one here breaks those lookups. Most items start hidden, and
        /// UpdateItems decides what shows for each action.
        /// </summary>
        public override void ConfigureView()
        {
            UpdateTitle();
            // The name registered here must match the CommandName on the button item added last,
            // which is how that button finds this command.
            RegisterCommand("OpenCloseDayCommand", OpenCloseDayCommand);
            View.AddLabelItem(new DetailItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.CommonTexts_Period)
            {
                Name = "PeriodItem",
                Visible = false
            });
            View.AddDateTimeItem(new DetailDateTimeItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.CommonTexts_Date,
                "Date", DateTimePickerStyle.Date)
            {
                Enabled = false,
                Visible = false
            });
            // Bound to EmployeeDayTypeID, with ID as the value and Name as the text shown; its
            // DataSource is set only in OnLoadDataAsync.
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_DayType, "EmployeeDayTypeID", "ID", "Name"));
            View.AddNumericItem(new DetailNumericItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_KmBefore, "KmBefore")
            {
                MinValue = 0M,
                Visible = false
            });
            View.AddNumericItem(new DetailNumericItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_KmAfter, "KmAfter")
            {
                MinValue = 0M,
                Visible = false
            });
            View.AddTextItem(new DetailTextItemDescriptor(Fenrovo.Taltedex.Presenters.Properties.Resources.CommonTexts_Comment, "Comment", 256)
            {
                Visible = false,
                Multiline = true,
                Lines = 3
            });
            // The caption is empty, and the item shows only on Open when the day carries a
            // non-empty Warning.
            View.AddHtmlItem(new DetailItemDescriptor(string.Empty, "Warning") { Visible = false });
            View.AddButtonItem(new DetailButtonItemDescriptor("CloseDayItem")
            {
                CommandName = "OpenCloseDayCommand"
            });
        }

        /// <summary>
        /// The title is refreshed at each load as well as in ConfigureView, so it follows the
        /// View.Action current at load time.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            UpdateTitle();
            return Task.CompletedTask;
        }

        protected override Task OnLoadDataAsync()
        {
            // With no day supplied by the view, a new one dated today is made; only the Open
            // action presets a day type.
            _employeeDay = View.EmployeeDay?.DeepClone();
            if (_employeeDay == null)
            {
                _employeeDay = EmployeeDay.CreateNew();
                _employeeDay.Date = DateTime.Today;
                if (View.Action == OpenCloseDayAction.Open)
                    _employeeDay.EmployeeDayTypeID = 1;
            }

            // Subscribed so that choosing another day type re-runs UpdateItems; OnUnloadData
            // removes this handler.
            _employeeDay.PropertyChanged += OnEmployeeDayPropertyChanged;
            var filter = EmployeeDayType.ActiveObjectFilter;
            var itemDescriptor = View.GetItemProperties<DetailComboBoxItemDescriptor>("EmployeeDayTypeID");
            // When closing, a non-working day limits the list to active non-working day types. An
            // empty "choose" entry is offered only if the view allows the type to change. Open and
            // Reopen never offer an empty entry.
            if (View.Action == OpenCloseDayAction.Close || View.Action == OpenCloseDayAction.CloseAll)
            {
                if (!_employeeDay.IsWorkingDay())
                    filter = filter.And(EmployeeDayType.NonWorkingDaysFilter());
                itemDescriptor.AllowEmptySelection = View.CanChangeDayType;
                itemDescriptor.EmptySelectionText = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_ChooseDayType;
            }
            else
            {
                itemDescriptor.AllowEmptySelection = false;
                itemDescriptor.EmptySelectionText = null;
            }

            // The warning must be set before UpdateItems runs, because UpdateItems reads it to
            // decide whether the warning item is visible.
            if (View.Action == OpenCloseDayAction.Open)
                _employeeDay.Warning = _activityManager.GetOpenDayWarning();
            // The filtered list is attached and pushed to the view before the day is bound, so the
            // combo can show the day's type.
            itemDescriptor.DataSource = EmployeeDayType.GetByFilter(filter);
            View.UpdateItemProperties(itemDescriptor);
            UpdateItems();
            View.DataSource = _employeeDay;
            return Task.CompletedTask;
        }

        /// <summary>
        /// After the base load, focus moves to the distance field the user is expected to fill:
        /// KmAfter on Close and KmBefore on Open. This happens only when the day type tracks km.
        /// Reopen and CloseAll select nothing.
        /// </summary>
        protected override async Task OnEndLoadViewDataAsync()
        {
            await base.OnEndLoadViewDataAsync();

            if (_employeeDay.DayType != null && _employeeDay.DayType.TrackKm)
            {
                switch (View.Action)
                {
                    case OpenCloseDayAction.Close:
                        View.SelectItem("KmAfter");
                        break;
                    case OpenCloseDayAction.Open:
                        View.SelectItem("KmBefore");
                        break;
                }
            }
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // The null check covers an unload that comes before any load has set the day.
            if (_employeeDay != null)
                _employeeDay.PropertyChanged -= OnEmployeeDayPropertyChanged;
        }

        public override void RebindData()
        {
            // Rebinds the same instance, so edits already made are kept.
            View.DataSource = _employeeDay;
        }

        public override bool IsDataChanged()
        {
            // Always save day!
            return true;
        }

        /// <summary>
        /// The field checks run first. The later checks run only for Close, not CloseAll. The sales
        /// check needs the van-sales module licence. The orders check needs the pre-sales licence,
        /// a still-valid result, and a last employee day dated today. Each async check overwrites
        /// IsValid but leaves Message as ValidateEmployeeDay set it.
        /// </summary>
        public async override Task<ValidationResult> ValidateDataAsync()
        {
            var validationResult = ValidateEmployeeDay();

            if (validationResult.IsValid && View.Action == OpenCloseDayAction.Close)
            {
                if (_operationService.ConfigurationService.Licensing.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance))
                {
                    bool valid = await ValidateUnconfirmedSales();
                    validationResult.IsValid = valid;
                }

                if (validationResult.IsValid && _operationService.ConfigurationService.Licensing.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance))
                {
                    var lastDay = _activityManager.GetLastEmployeeDay();
                    if (lastDay != null && lastDay.Date == DateTime.Today)
                    {
                        bool valid = await ValidateUnconfirmedOrders();
                        validationResult.IsValid = valid;
                    }
                }
            }

            return validationResult;
        }

        public override Task<bool> SaveDataAsync()
        {
            // When the view says not to save, nothing is written, and true is still returned.
            if (View.ShouldSaveDay)
            {
                // Opening or reopening clears KmAfter, so any end distance on the instance is not
                // stored.
                if (View.Action == OpenCloseDayAction.Open || View.Action == OpenCloseDayAction.Reopen)
                    _employeeDay.KmAfter = null;

                // A comment is kept only when the chosen day type asks for one.
                if (!_employeeDay.DayType.NeedsComment && !string.IsNullOrEmpty(_employeeDay.Comment))
                    _employeeDay.Comment = null;

                EmployeeDay.Save(_employeeDay);
            }

            return Task.FromResult(true);
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Pressing the form button runs the view's OK handling, so it takes the same path as the
        /// dialog's OK button.
        /// </summary>
        protected RelayCommand OpenCloseDayCommand
        {
            get
            {
                if (_openCloseDayCommand == null)
                    _openCloseDayCommand = new RelayCommand(async () =>
                    {
                        await View.HandlePredefinedButtonAsync(PredefinedButtons.OK);
                    });
                return _openCloseDayCommand;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Exposes the instance bound to the view, including the changes SaveDataAsync makes before
        /// saving.
        /// </summary>
        public EmployeeDay EditedEmployeeDay
        {
            get { return _employeeDay; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// An action outside the four cases leaves the title empty.
        /// </summary>
        private void UpdateTitle()
        {
            string title = string.Empty;
            switch (View.Action)
            {
                case OpenCloseDayAction.Open:
                    title = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_OpenCaption;
                    break;
                case OpenCloseDayAction.Reopen:
                    title = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_ReopenCaption;
                    break;
                case OpenCloseDayAction.Close:
                    title = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_CloseCaption;
                    break;
                case OpenCloseDayAction.CloseAll:
                    title = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_CloseAllCaption;
                    break;
            }
            View.Title = title;
        }

        /// <summary>
        /// Reads each item's current descriptor, changes it for the action and day type, and pushes
        /// it back with UpdateItemProperties. The whole pass is wrapped in Begin/EndUpdateLayout.
        /// For example, on Close with a km-tracking type and CanChangeDayType false, both distance
        /// fields show. KmBefore is then disabled and optional, and KmAfter is enabled and
        /// mandatory.
        /// </summary>
        private void UpdateItems()
        {
            View.BeginUpdateLayout();

            var periodItem = View.GetItemProperties<DetailItemDescriptor>("PeriodItem");
            var dateItem = View.GetItemProperties<DetailDateTimeItemDescriptor>("Date");
            var dayTypeItem = View.GetItemProperties<DetailComboBoxItemDescriptor>("EmployeeDayTypeID");
            var kmBeforeItem = View.GetItemProperties<DetailNumericItemDescriptor>("KmBefore");
            var kmAfterItem = View.GetItemProperties<DetailNumericItemDescriptor>("KmAfter");
            var commentItem = View.GetItemProperties<DetailTextItemDescriptor>("Comment");
            var warningItem = View.GetItemProperties<DetailItemDescriptor>("Warning");
            var closeButton = View.GetItemProperties<DetailButtonItemDescriptor>("CloseDayItem");

            // With no day type chosen, the comment item is hidden and optional, and any value it
            // holds is cleared.
            commentItem.Visible = _employeeDay.DayType?.NeedsComment ?? false;
            commentItem.Mandatory = commentItem.Visible;
            if (!commentItem.Visible && commentItem.Value != null)
                commentItem.Value = null;

            switch (View.Action)
            {
                case OpenCloseDayAction.Open:
                    closeButton.Caption = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_OpenAction;
                    dateItem.Visible = true;
                    periodItem.Visible = false;
                    dayTypeItem.Enabled = true;
                    // On Open, only the start distance can be entered, and it is required exactly
                    // when the type tracks km.
                    kmBeforeItem.Visible = _employeeDay.DayType?.TrackKm ?? false;
                    kmBeforeItem.Mandatory = kmBeforeItem.Visible;
                    kmBeforeItem.Enabled = true;
                    kmAfterItem.Visible = kmAfterItem.Mandatory = false;
                    warningItem.Visible = !string.IsNullOrEmpty(_employeeDay.Warning);
                    break;

                case OpenCloseDayAction.Reopen:
                    closeButton.Caption = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_ReopenAction;
                    dateItem.Visible = true;
                    periodItem.Visible = false;
                    dayTypeItem.Enabled = false;
                    // Reopen shows both distances read-only and requires neither. The local
                    // visible declared here is reused by the later cases, which assign it before
                    // reading it.
                    bool visible = kmBeforeItem.Visible = kmAfterItem.Visible = _employeeDay.DayType?.TrackKm ?? false;
                    kmBeforeItem.Enabled = kmAfterItem.Enabled = false;
                    kmBeforeItem.Mandatory = kmAfterItem.Mandatory = false;
                    warningItem.Visible = false;
                    break;

                case OpenCloseDayAction.Close:
                    closeButton.Caption = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_CloseAction;
                    dateItem.Visible = true;
                    periodItem.Visible = false;
                    dayTypeItem.Enabled = View.CanChangeDayType;
                    // The chained assignment gives KmAfter and the local the TrackKm result, and
                    // KmBefore then takes the same value.
                    visible = kmAfterItem.Visible = _employeeDay.DayType?.TrackKm ?? false;
                    kmBeforeItem.Visible = visible;
                    kmBeforeItem.Enabled = View.CanChangeDayType;
                    kmBeforeItem.Mandatory = kmBeforeItem.Enabled;
                    kmAfterItem.Enabled = true;
                    kmAfterItem.Mandatory = kmAfterItem.Visible;
                    warningItem.Visible = false;
                    break;

                case OpenCloseDayAction.CloseAll:
                    closeButton.Caption = Fenrovo.Taltedex.Presenters.Properties.Resources.OpenCloseDays_CloseAllAction;
                    dateItem.Visible = false;
                    periodItem.Visible = true;
                    // CloseAll shows the period text in place of the single date.
                    periodItem.Text = View.Period.ToString();
                    dayTypeItem.Enabled = View.CanChangeDayType;
                    visible = kmAfterItem.Visible = _employeeDay.DayType?.TrackKm ?? false;
                    kmBeforeItem.Visible = visible;
                    kmBeforeItem.Enabled = View.CanChangeDayType;
                    kmBeforeItem.Mandatory = kmBeforeItem.Enabled;
                    kmAfterItem.Enabled = true;
                    kmAfterItem.Mandatory = kmAfterItem.Visible;
                    warningItem.Visible = false;
                    break;
            }            
            View.UpdateItemProperties(dateItem);
            View.UpdateItemProperties(periodItem);
            View.UpdateItemProperties(dayTypeItem);
            View.UpdateItemProperties(kmBeforeItem);
            View.UpdateItemProperties(kmAfterItem);
            View.UpdateItemProperties(commentItem);
            View.UpdateItemProperties(warningItem);
            View.UpdateItemProperties(closeButton);
            View.EndUpdateLayout();
        }

        /// <summary>
        /// Starts valid, and the first failing check sets the message and the item to mark. The
        /// order of checks is day type, then KmBefore on Open, then KmAfter on Close, then comment.
        /// Only one item receives SetItemError.
        /// </summary>
        private ValidationResult ValidateEmployeeDay()
        {
            var validationResult = new ValidationResult(true);
            string itemFocus = null;

            if (_employeeDay.DayType == null)
            {
                validationResult.Message = string.Format(Properties.Resources.ValidationMessages_MandatoryField, Properties.Resources.OpenCloseDays_DayType);
                validationResult.IsValid = false;
                itemFocus = "EmployeeDayTypeID";
            }
            else
            {
                if (_employeeDay.DayType.TrackKm)
                {
                    if (View.Action == OpenCloseDayAction.Open && _employeeDay.KmBefore == null)
                    {
                        validationResult.Message = string.Format(Properties.Resources.ValidationMessages_MandatoryField, Properties.Resources.OpenCloseDays_KmBefore);
                        validationResult.IsValid = false;
                        itemFocus = "KmBefore";
                    }

                    if (validationResult.IsValid && View.Action == OpenCloseDayAction.Close)
                    {
                        if (_employeeDay.KmAfter == null)
                        {
                            validationResult.Message = string.Format(Properties.Resources.ValidationMessages_MandatoryField, Properties.Resources.OpenCloseDays_KmAfter);
                            validationResult.IsValid = false;
                            itemFocus = "KmAfter";
                        }
                        else if (_employeeDay.KmAfter < _employeeDay.KmBefore)
                        {
                            validationResult.Message = string.Format(Properties.Resources.ValidationMessages_GreaterThanRelation,
                                Properties.Resources.OpenCloseDays_KmAfter, Properties.Resources.OpenCloseDays_KmBefore);
                            validationResult.IsValid = false;
                            itemFocus = "KmAfter";
                        }
                    }
                }

                if (validationResult.IsValid && _employeeDay.DayType.NeedsComment && string.IsNullOrEmpty(_employeeDay.Comment))
                {
                    validationResult.Message = string.Format(Properties.Resources.ValidationMessages_MandatoryField, Properties.Resources.CommonTexts_Comment);
                    validationResult.IsValid = false;
                    itemFocus = "Comment";
                }
            }

            if (!string.IsNullOrEmpty(itemFocus))
            {
                View.SetItemError(itemFocus, validationResult.Message);
            }

            return validationResult;
        }

        /// <summary>
        /// Runs the sales check twice, first with false and then with true, and runs the second
        /// only if the first passes; the result of the last pass run is returned.
        /// </summary>
        private async Task<bool> ValidateUnconfirmedSales()
        {
            var validateTask = new Fenrovo.Taltedex.Presenters.Sales.ValidateUnconfirmedSalesTask(View, _operationService.SaleManager, false);
            var valid = await validateTask.ExecuteAsync();
            if (valid)
            {
                validateTask = new Fenrovo.Taltedex.Presenters.Sales.ValidateUnconfirmedSalesTask(View, _operationService.SaleManager, true);
                valid = await validateTask.ExecuteAsync();
            }
            return valid;
        }

        /// <summary>
        /// The result of the order task is returned as is.
        /// </summary>
        private async Task<bool> ValidateUnconfirmedOrders()
        {
            var validateTask = new Fenrovo.Taltedex.Presenters.Orders.ValidateUnconfirmedOrdersTask(View, _operationService.OrderManager);
            return await validateTask.ExecuteAsync();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// As an async void handler, it catches exceptions and hands them to the view, because
        /// nothing awaits this method. Only a change of EmployeeDayTypeID changes the layout.
        /// </summary>
        private async void OnEmployeeDayPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "EmployeeDayTypeID")
                {
                    UpdateItems();
                }
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }
        }


        #endregion
    }
}
