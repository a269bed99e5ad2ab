/*
 * Extends a link detail item with a history row made of a label, a checked-values answer, a
 * single-or-multiple choice flag and the list of choosable items. State comes in through the
 * descriptor constructor or UpdateFromDescriptor and goes back out through
 * UpdateDescriptorProperties, each handling the history fields before calling the base. Every
 * property setter raises a change only when the value differs. The OnPropertyChanged override
 * turns label and value changes into a view refresh before passing the notification on.
 */
namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    using CompactFramework.Presentation;
    using CompactFramework.UI.Controls;
    using Presenters.Questionnaires.DetailHistoryItems;
	using Business.Model;
	using Business.Model.Questionnaires;
	using System.Collections.Generic;

	public class DetailHistoryChoiceItem : DetailLinkItem
    {
        private string _historyLabel;
        private bool _multipleChoices;
        private CheckedValues _historyValue;
		private IList<NamedItem> _items;

		/// <summary>
		/// These names are what the setters pass to OnPropertyChanged, and what the override below
		/// matches when deciding on a view refresh.
		/// </summary>
		public const string HistoryLabelProperty = "HistoryLabel";
        public const string HistoryValueProperty = "HistoryValue";
        public const string ItemsProperty = "Items";

        public DetailHistoryChoiceItem()
        {
        }

        public DetailHistoryChoiceItem(DetailHistoryChoiceItemDescriptor item)
            : base(item)
        {
            // These run after the base constructor, so they go through the setters, and label and
            // value changes here also call UpdateItemView.
            HistoryLabel = item.HistoryLabel;
            HistoryValue = item.HistoryValue;
            MultipleChoices = item.MultipleChoices;
            Items = item.Items;
		}


        public bool MultipleChoices
        {
            get { return _multipleChoices; }
            set
            {
                // Raises nothing when the flag is unchanged, and this name is not one the override
                // refreshes the view for.
                if (_multipleChoices != value)
                {
                    _multipleChoices = value;
                    OnPropertyChanged("MultipleChoices");
                }
            }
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

        public CheckedValues HistoryValue
        {
            get { return _historyValue; }
            set
            {
                // Compared with !=, so assigning the same CheckedValues instance again raises no
                // notification.
                if (_historyValue != value)
                {
                    _historyValue = value;
                    OnPropertyChanged(HistoryValueProperty);
                }
            }
        }

        public string GetHistoryTextValue()
        {
            // A null history value yields an empty string through GetTextFromValue below.
            return GetTextFromValue(HistoryValue);
        }

		public IList<NamedItem> Items
		{
			get { return _items; }
			set
			{
				if (_items != value)
				{
					_items = value;
					OnPropertyChanged(ItemsProperty);
				}
			}
		}

		/// <summary>
		/// Anything that is not a CheckedValues, including null, becomes an empty string; otherwise
		/// its DisplayText is returned.
		/// </summary>
		protected override string GetTextFromValue(object value)
        {
            var arr = value as CheckedValues;
            if (arr != null)
            {
                return arr.DisplayText;
            }
            return string.Empty;
        }

        public override int ItemLayoutId
        {
            get { return Resource.Layout.detail_groups_choice_index; }
        }

        protected override string DefaultIconName
        {
            // The flag is read at access time, so the icon name follows the current
            // MultipleChoices value: checked icon when true, radio icon when false.
            get { return MultipleChoices ? "DetailGroupCheckItem" : "DetailGroupRadioItem"; }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailHistoryChoiceItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // A descriptor of another type skips the history fields but is still passed to the
            // base.
            var linkDescriptor = descriptor as DetailHistoryChoiceItemDescriptor;
            if (linkDescriptor != null)
            {
                linkDescriptor.MultipleChoices = MultipleChoices;
                linkDescriptor.HistoryLabel = HistoryLabel;
                linkDescriptor.HistoryValue = HistoryValue;
				linkDescriptor.Items = _items;
				
			}

            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            // Values are applied through the setters, so each changed one raises its own
            // notification, and label or value changes also refresh the view.
            var listDescriptor = descriptor as DetailHistoryChoiceItemDescriptor;
            if (listDescriptor != null)
            {
                MultipleChoices = listDescriptor.MultipleChoices;
                HistoryLabel = listDescriptor.HistoryLabel;
                HistoryValue = listDescriptor.HistoryValue;
				Items = listDescriptor.Items;
			}

            base.UpdateFromDescriptor(descriptor);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Only label and value affect the item view here; MultipleChoices and Items changes go
            // straight to the base notification, and UpdateItemView runs before the base call.
            if (propertyName == HistoryLabelProperty || propertyName == HistoryValueProperty)
            {
                UpdateItemView(propertyName);
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
