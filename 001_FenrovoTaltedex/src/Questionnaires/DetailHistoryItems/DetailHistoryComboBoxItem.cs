/*
 * Adds a history label and an integer history value to a combo-box detail item, copying both to
 * and from a DetailHistoryComboBoxItemDescriptor alongside the base fields. Setters notify only on
 * real changes, and label or value changes refresh the item view before the base notification
 * runs.
 */
namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    using CompactFramework.Presentation;
    using CompactFramework.UI.Controls;
    using Presenters.Questionnaires.DetailHistoryItems;

    public class DetailHistoryComboBoxItem : DetailComboBoxItem
    {
        private string _historyLabel;
        private int _historyValue;
        
        public const string HistoryLabelProperty = "HistoryLabel";
        public const string HistoryValueProperty = "HistoryValue";

        public DetailHistoryComboBoxItem()
        {
        }

        public DetailHistoryComboBoxItem(DetailHistoryComboBoxItemDescriptor item)
            : base(item)
        {
            // These run after the base constructor; because the fields start at null and 0, an
            // incoming value of 0 raises no notification.
            HistoryLabel = item.HistoryLabel;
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

        public int HistoryValue
        {
            get { return _historyValue; }
            set
            {
                // Comparing the string forms of two ints gives the same answer as comparing the
                // ints: 5 and 5 both give "5", so reassigning 5 raises nothing.
                if (_historyValue.ToString() != value.ToString())
                {
                    _historyValue = value;
                    OnPropertyChanged(HistoryValueProperty);
                }
            }
        }

        public string GetHistoryTextValue()
        {
            // Passes the boxed int to GetTextFromValue, which this class does not override, so the
            // base decides the text.
            return GetTextFromValue(HistoryValue);
        }



        public override int ItemLayoutId
        {
            get { return Resource.Layout.detail_groups_combo_index; }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailHistoryComboBoxItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // Other descriptor types skip the history fields but still go to the base.
            var itemDescriptor = descriptor as DetailHistoryComboBoxItemDescriptor;
            if (itemDescriptor != null)
            {
                itemDescriptor.HistoryLabel = HistoryLabel;
                itemDescriptor.HistoryValue = HistoryValue;
            }

            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            var itemDescriptor = descriptor as DetailHistoryComboBoxItemDescriptor;
            if (itemDescriptor != null)
            {
                HistoryLabel = itemDescriptor.HistoryLabel;
                HistoryValue = itemDescriptor.HistoryValue;
            }

            base.UpdateFromDescriptor(descriptor);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Only these two names trigger UpdateItemView, and it runs before the base
            // notification.
            if (propertyName == HistoryLabelProperty || propertyName == HistoryValueProperty)
            {
                UpdateItemView(propertyName);
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
