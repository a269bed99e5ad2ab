/*
 * Edits which weekdays a customer is visited in each week of a visit cycle. On load it builds a
 * dynamic business object with one boolean property per week and day, named W{week}D{day}, and
 * adds a matching checkbox row to the view. When a checkbox changes, the handler parses the week
 * and day back out of the property name and sets or clears that day's bit in
 * View.DaysMaskList.DaysMask. Unsaved changes are detected from the object's state, which is reset
 * once the rows are built.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class VisitDaysPresenter : DetailPresenter<IVisitDaysView>
    {
        #region Nested classes
        public class VisitDaysObject : TaltedexBusinessObject<VisitDaysObject>
        {
        }
        #endregion

        #region Private routines
        private VisitDaysObject _dataSource;
        #endregion

        #region Overriden methods
        public override void ConfigureView()
        {
            
        }

        protected override Task OnLoadDataAsync()
        {
            // On a reload, the previous object is detached and disposed before a new one replaces
            // it.
            if (_dataSource != null)
            {
                _dataSource.PropertyChanged -= OnDataSourcePropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _dataSource);
            }

            _dataSource = new VisitDaysObject();
            View.BeginUpdateLayout(true);
            var weeks = View.DaysMaskList.Weeks;
            var daysMask = View.DaysMaskList.DaysMask;

            if (weeks != null)
            {
                foreach (var weekItem in weeks)
                {
                    // A week missing from the mask gets default Days, so none of its boxes start
                    // checked.
                    AddWeekItems(weekItem.Key, weekItem.Value, daysMask.ContainsKey(weekItem.Key) ? daysMask[weekItem.Key] : default);
                }
            }
            else
            {
                // Without a week list, a single week 0 is built with no page break, because its
                // name is null.
                AddWeekItems(0, null, daysMask.ContainsKey(0) ? daysMask[0] : default);
            }
            
            View.EndUpdateLayout(false);
            View.DataSource = _dataSource;
            // Accepting changes after population makes IsDataChanged report false until the user
            // edits.
            _dataSource.AcceptChanges();

            // The handler is subscribed last, so building the rows never writes back into the
            // mask.
            _dataSource.PropertyChanged += OnDataSourcePropertyChanged;
            return Task.CompletedTask;
        }

        public override void RebindData()
        {
            View.DataSource = _dataSource;
        }

        public override bool IsDataChanged()
        {
            // Any state other than Unchanged counts as an edit since the AcceptChanges call at
            // load.
            return _dataSource.State != ObjectState.Unchanged;
        }
        #endregion

        #region Private helpers
        private void AddWeekItems(byte weekNo, string weekName, Days daysMask)
        {
            // Only Monday to Saturday get checkboxes.
            var days = new[] { Days.Monday, Days.Tuesday, Days.Wednesday, Days.Thursday, Days.Friday, Days.Saturday };

            foreach (var day in days)
            {
                // A box starts checked when that day's bit is set in the week's mask.
                var isChecked = (daysMask & day) == day;
                // The name encodes the week and the day's numeric value. For example, week 2 and a
                // day whose value is 4 give "W2D4"; OnDataSourcePropertyChanged parses this format
                // back.
                var propertyName = $"W{weekNo}D{System.Convert.ToByte(day)}";
                _dataSource.AddDynamicProperty(propertyName, false, isChecked);
                View.AddCheckBoxItem(new DetailCheckBoxItemDescriptor(TypeHelper.GetEnumFriendlyName(typeof(Days), day), propertyName)
                {
                    // Checkboxes can be toggled only when the view allows updates.
                    Enabled = View.AllowUpdate,
                    CheckedText = Resources.CommonTexts_Yes,
                    UncheckedText = Resources.CommonTexts_No
                });
            }

            // The page break follows the week's items and is added only for named weeks.
            if (!string.IsNullOrEmpty(weekName))
            {
                View.AddPageBreakItem(new DetailItemDescriptor(weekName));
            }
        }

        private void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName)) return;
            // Splitting on 'W' and 'D' with empty entries removed turns "W2D4" into "2" and "4";
            // names that don't yield exactly two parts are ignored.
            var chunks = e.PropertyName.Split(new [] {'W', 'D'}, System.StringSplitOptions.RemoveEmptyEntries);
            if (chunks.Length != 2) return;
            var weekNo = System.Convert.ToByte(chunks[0]);
            var day = (Days)System.Convert.ToByte(chunks[1]);

            var value = _dataSource.GetPropertyValue<bool>(e.PropertyName);
            var dayMask = View.DaysMaskList.DaysMask;

            if (dayMask.ContainsKey(weekNo))
            {
                // The existing mask is edited bit by bit. For example, Monday|Tuesday with Tuesday
                // unchecked becomes Monday.
                var dayMaskValue = dayMask[weekNo];
                if (value)
                {
                    dayMaskValue |= day;
                }
                else
                {
                    dayMaskValue &= ~day;
                }

                dayMask[weekNo] = dayMaskValue;
            }
            else
            {
                // A week not yet in the dictionary starts with only this day, or with None when it
                // was unchecked.
                dayMask.Add(weekNo, value ? day : Days.None);
            }

        }
        #endregion
    }
}
