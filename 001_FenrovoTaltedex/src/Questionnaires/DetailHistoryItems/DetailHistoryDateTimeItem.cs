/*
 * Adds a history label and an optional date to a date-time detail item, copying both to and from a
 * DetailHistoryDateTimeItemDescriptor next to the base fields. Each setter notifies only on
 * change, and label or date changes refresh the item view ahead of the base notification.
 */
namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    using System;

    using CompactFramework.Presentation;
    using CompactFramework.UI.Controls;
    using Presenters.Questionnaires.DetailHistoryItems;


    public class DetailHistoryDateTimeItem : DetailDateTimeItem
    {
        private string _historyLabel;
        private DateTime? _historyValue;

        public const string HistoryLabelProperty = "HistoryLabel";
        public const string HistoryValueProperty = "HistoryValue";

        public DetailHistoryDateTimeItem()
        {
        }

        public DetailHistoryDateTimeItem(DetailHistoryDateTimeItemDescriptor item)
            : base(item)
        {
            HistoryLabel = item.HistoryLabel;
            // This runs after the base constructor; a null date leaves the field at its default
            // null and raises nothing.
            HistoryValue = item.HistoryValue;
        }

        public string HistoryLabel
        {
            get { return _historyLabel; }
            set
            {
                if (_historyLabel != value)
                {
                    _historyLabel = value;
                    OnPropertyChanged(HistoryLabelProperty);
                }
            }
        }

        public DateTime? HistoryValue
        {
            get { return _historyValue; }
            set
            {
                // Nullable comparison: two nulls count as equal, while null against any date, or
                // two different dates, counts as a change.
                if (_historyValue != value)
                {
                    _historyValue = value;
                    OnPropertyChanged(HistoryValueProperty);
                }
            }
        }

        public string HistoryTextValue
        {
            // Computed on every read from the current HistoryValue through the base
            // GetTextFromValue; nothing is cached.
            get { return GetTextFromValue(HistoryValue); }
        }

        public override int ItemLayoutId
        {
            get { return Resource.Layout.detail_groups_datetime_index; }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailHistoryDateTimeItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // A descriptor of another type skips the history fields but is still handed to the
            // base.
            var linkDescriptor = descriptor as DetailHistoryDateTimeItemDescriptor;
            if (linkDescriptor != null)
            {
                linkDescriptor.HistoryLabel = HistoryLabel;
                linkDescriptor.HistoryValue = HistoryValue;
            }

            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            var listDescriptor = descriptor as DetailHistoryDateTimeItemDescriptor;
            // Values go through the setters, so only the changed ones notify.
            if (listDescriptor != null)
            {
                HistoryLabel = listDescriptor.HistoryLabel;
                HistoryValue = listDescriptor.HistoryValue;
            }

            base.UpdateFromDescriptor(descriptor);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Only label and date changes call UpdateItemView, which runs before the base
            // notification.
            if (propertyName == HistoryLabelProperty || propertyName == HistoryValueProperty)
            {
                UpdateItemView(propertyName);
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
