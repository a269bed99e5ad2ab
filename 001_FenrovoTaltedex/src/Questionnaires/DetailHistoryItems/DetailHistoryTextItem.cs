/*
 * Extends the text detail item with a history line made of a label and a string value. The history
 * fields round-trip through the item's descriptor: UpdateDescriptorProperties writes them into a
 * matching descriptor and UpdateFromDescriptor reads them back, with the base fields handled
 * afterward in both directions. Each setter raises a change only on an actual difference, and the
 * OnPropertyChanged override refreshes the item view for those two names before passing every name
 * on to the base class.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryTextItem
        : CompactFramework.UI.Controls.DetailTextItem
    {
        #region Private members
        private String _historyLabel;
        private String _historyValue;
        #endregion
        #region Constructor
        public DetailHistoryTextItem()
        {
        }

        /// <summary>
        /// After the base constructor, the history values go through the setters, so each one that
        /// is not null triggers a view update while the item is still being built.
        /// </summary>
        public DetailHistoryTextItem(DetailHistoryTextItemDescriptor item)
            : base(item)
        {
            HistoryLabel = item.HistoryLabel;
            HistoryValue = item.HistoryValue;
        }
        #endregion
        #region Properties
        #region Public properties
        public String HistoryLabel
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

        public String HistoryValue
        {
            get { return _historyValue; }
            set
            {
                // String inequality compares contents, so reassigning an equal string raises
                // nothing, while null and an empty string count as different values.
                if (_historyValue != value)
                {
                    _historyValue = value;
                    OnPropertyChanged(HistoryValueProperty);
                }
            }
        }
        /// <summary>
        /// Passes the string HistoryValue to the inherited GetTextFromValue on each call; no result
        /// is cached.
        /// </summary>
        public String GetHistoryTextValue()
        {
            return GetTextFromValue(HistoryValue);
        }
        /// <summary>
        /// Points this item at its own history layout resource instead of the base text layout.
        /// </summary>
        public override int ItemLayoutId
        {
            get { return Resource.Layout.detail_history_text_item; }
        }
        #endregion
        #endregion

        #region Properties overriden
        #region Public properties overriden
        #endregion
        #endregion
        #region Public methods overriden
        #endregion

        #region Protected methods
        #region Protected methods overriden
        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailHistoryTextItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // Descriptors of another type get only the base properties written.
            var d = descriptor as DetailHistoryTextItemDescriptor;
            if (d != null)
            {
                d.HistoryLabel = HistoryLabel;
                d.HistoryValue = HistoryValue;
            }
            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            // Setting through the properties means restored values notify and redraw like any
            // edit.
            var d = descriptor as DetailHistoryTextItemDescriptor;
            if (d != null)
            {
                HistoryLabel = d.HistoryLabel;
                HistoryValue = d.HistoryValue;
            }
            base.UpdateFromDescriptor(descriptor);
        }

        /// <summary>
        /// Only the history names cause UpdateItemView here; all names, including these, continue
        /// to the base handler.
        /// </summary>
        protected override void OnPropertyChanged(String propertyName)
        {
            if (propertyName == HistoryLabelProperty
                || propertyName == HistoryValueProperty)
            {
                UpdateItemView(propertyName);
            }
            base.OnPropertyChanged(propertyName);
        }
        #endregion
        #endregion

        #region Public Constants
        /// <summary>
        /// Matched literally in OnPropertyChanged; they must stay equal to the names passed by the
        /// setters.
        /// </summary>
        public const string HistoryLabelProperty = "HistoryLabel";
        public const string HistoryValueProperty = "HistoryValue";
        #endregion

    }
}
