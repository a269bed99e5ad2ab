/*
 * Shows the current employee day's activity timeline as a list and lets the user edit or delete
 * its entries. The rows come from the activity manager and are wrapped as row items. Only
 * non-visit rows open a modal edit dialog, which is bounded by the neighbouring rows. Only rows of
 * source Other can be deleted, and only after the user confirms with Yes. After a save or a
 * delete, the whole list is reloaded through LoadListDataAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    /// <summary>
    /// Presenter für andere Aktivitäten.
    /// </summary>
    public class OtherActivitiesPresenter : ListPresenter<ActivityInfo, ActivityInfoRowItem, IOtherActivitiesView>
    {
        #region Felder

        /// <summary>
        /// Interface zum Manager für Aktivitäten.
        /// </summary>
        private readonly IActivityManager _activityManager;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor. Erstellt einen neue Instanz von <see cref="OtherActivitiesPresenter" />.
        /// </summary>
        /// <param name="activityManager">Manager für Aktivitäten.</param>
        public OtherActivitiesPresenter(IActivityManager activityManager)
        {
            _activityManager = activityManager;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Konfiguriert die abhängige View.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Resources.Activities_OtherActivities;
        }

        /// <summary>
        /// Laden der Daten für die Liste.
        /// </summary>
        /// <returns>Items für die Liste.</returns>
        protected override BusinessObjectCollection<ActivityInfoRowItem> ProvideListItems()
        {
            // The timeline is requested for the employee day held by ApplicationContext.Current at
            // load time, so reloading picks up a changed day.
            return CreateBusinessObjectCollection(
                _activityManager.GetActivitiesTimeline(ApplicationContext.Current.CurrentEmployeeDay),
                 x => new ActivityInfoRowItem(x));
        }

        /// <summary>
        /// Formatieren des Footer-Textes anhand der vorhandenen Anzahl von Elementen.
        /// </summary>
        /// <param name="count">Anzahl der Elemente.</param>
        /// <returns>Formatierter Text des Footers.</returns>
        protected override string FormatFooter(long count)
        {
            // Counts are taken from Items, not from count, so rows with source None add nothing to
            // the footer.
            int countVisits = Items.Count(x => x.Source == ActivityInfoSource.Visit);
            int countActivities = Items.Count(x => x.Source == ActivityInfoSource.Other);
            // An empty footer is returned when the list holds only None rows or no rows at all.
            if (countVisits == 0 && countActivities == 0)
            {
                return String.Empty;
            }

            var formattedText = new System.Text.StringBuilder();
            if (countActivities > 0)
            {
                // Activities are listed before visits, whatever order the rows have.
                formattedText.AppendFormat(Utilities.FormatCount(countActivities, Resources.CommonTexts_Activity, Resources.CommonTexts_ActivityPlural, true));
            }

            if (countVisits > 0)
            {
                // The joining word is inserted only when activities were written first. Example: 2
                // activities and 1 visit give the activity text, the And resource, then the visit
                // text; visits alone give just the visit text.
                if (formattedText.Length > 0)
                {
                    formattedText.AppendFormat(" {0} ", Resources.CommonTexts_And);
                }
                formattedText.AppendFormat(Utilities.FormatCount(countVisits, Resources.CommonTexts_Visit, Resources.CommonTexts_VisitPlural, true));
            }
            return formattedText.ToString();
        }

        /// <summary>
        /// Aufruf der Aktivität bzw. des Besuches im Dialog zur Bearbeitung der Position im Aktivitäten-Zeitstrahl.
        /// </summary>
        /// <param name="activityInfoItem">Aktivität bzw. Besuch aus der Liste.</param>
        /// <returns>Eine Task.</returns>
        public async Task HandleActivityInfoAsync(ActivityInfoRowItem activityInfoItem)
        {
            // Visits return at once and never open the edit dialog.
            if (activityInfoItem.Source == ActivityInfoSource.Visit)
            {
                return;
            }
            // The using block disposes the edit view once the dialog has closed.
            using (var editActivityView = GetView<IEditOtherActivityView>())
            {
                editActivityView.ActivityInfo = activityInfoItem.BusinessObject;
                // The bounds must be computed before the dialog opens, because they depend on the
                // row's current position in Items.
                editActivityView.MaxAllowedTimelinePeriod = GetMaxAllowedTimelinePeriod(activityInfoItem);
                await View.DisplayPresentationViewAsync(editActivityView, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Modal);
                // The list is reloaded only when the dialog reports a saved result; a Cancel
                // leaves Items untouched.
                if (editActivityView.SavingResult == ViewResult.Yes)
                {
                    await LoadListDataAsync();
                }
            }
        }

        /// <summary>
        /// Relay-Kommano zum Löschen einer Aktivität bzw. eines Besuches.
        /// </summary>
        public RelayCommand<ActivityInfoRowItem> DeleteActivityInfoCommand
        {
            get
            {
                // A new command is created on every read of this property.
                return new RelayCommand<ActivityInfoRowItem>(
                    async item => await DeleteActivityInfoAsync(item));
            }
        }

        /// <summary>
        /// Löschen der Aktivität bzw. des Besuches aus der Liste.
        /// </summary>
        /// <param name="activityInfoItem">Aktivität bzw. Besuch aus der Liste.</param>
        /// <returns>Eine Task.</returns>
        public async Task DeleteActivityInfoAsync(ActivityInfoRowItem activityInfoItem)
        {
            // Only Other rows can be deleted. Visits and None rows skip both the question and the
            // deletion.
            bool delete = activityInfoItem.Source == ActivityInfoSource.Other;
            if (delete)
            {
                // Deletion proceeds only if the user answers the question with Yes.
                delete = await View.ShowYesNoQuestionAsync(Resources.Activities_DeleteActivityConfirmation) == ViewResult.Yes;
            }
            if (delete)
            {
                _activityManager.DeleteActivityInfo(activityInfoItem.BusinessObject);
                await LoadListDataAsync();
            }

        }

        private TimePeriod GetMaxAllowedTimelinePeriod(ActivityInfoRowItem activityInfoItem)
        {
            // A None row is limited to its own period.
            if (activityInfoItem.Source == ActivityInfoSource.None)
            {
                return activityInfoItem.BusinessObject.Period;
            }

            TimePeriod maxAllowedPeriod = TimePeriod.Undefined;
            int index = Items.IndexOf(activityInfoItem);
            // A row that is no longer in Items gets TimePeriod.Undefined.
            if (index != -1)
            {
                DateTime maxStartTime = activityInfoItem.BusinessObject.StartTime;
                DateTime maxEndTime = activityInfoItem.BusinessObject.EndTime;
                if (index > 0)
                {
                    ActivityInfoRowItem prevItem = Items[index - 1];
                    // A None neighbour is absorbed, so the bound becomes its start. Otherwise the
                    // previous end is moved up to the next full minute. Example: an end of
                    // 10:15:20 gives 10:16:00, and 10:15:00 also gives 10:16:00.
                    maxStartTime = prevItem.Source == ActivityInfoSource.None ? prevItem.BusinessObject.StartTime : prevItem.BusinessObject.EndTime.AddSeconds(60 - prevItem.BusinessObject.EndTime.Second);
                }
                if (index < Items.Count - 1)
                {
                    ActivityInfoRowItem nextItem = Items[index + 1];
                    // A None neighbour is absorbed, so the bound becomes its end. Otherwise the
                    // next start is moved to the second before its minute. Example: a start of
                    // 10:30:20 gives 10:29:59, and 10:30:00 also gives 10:29:59.
                    maxEndTime = nextItem.Source == ActivityInfoSource.None ? nextItem.BusinessObject.EndTime : nextItem.BusinessObject.StartTime.AddSeconds(-(nextItem.BusinessObject.StartTime.Second + 1));
                }
                // The first and last rows keep their own start and end, respectively, as the outer
                // limit.
                maxAllowedPeriod = new TimePeriod(maxStartTime, maxEndTime);
            }
            return maxAllowedPeriod;
        }

        #endregion
    }
}
