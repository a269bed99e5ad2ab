/*
 * Extends the numeric detail item with a history line made of a label and a nullable decimal
 * value. Both history fields travel with the item's descriptor: UpdateDescriptorProperties copies
 * them out and UpdateFromDescriptor copies them back in, each doing so before the base copy runs.
 * Changing either field raises a property change, which the OnPropertyChanged override turns into
 * a refresh of the item view.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Questionnaires.DetailHistoryItems
{
    public class DetailHistoryNumericItem 
        :CompactFramework.UI.Controls.DetailNumericItem
    {
        #region Private members
        private String _historyLabel;
        private Decimal? _historyValue;
        #endregion
        #region Constructor
        public DetailHistoryNumericItem()
        {
        }

        /// <summary>
        /// The base constructor runs first. The history values are then assigned through the
        /// setters, so any value other than null raises its change notification and view update
        /// during construction.
        /// </summary>
        public DetailHistoryNumericItem(DetailHistoryNumericItemDescriptor item)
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

        public Decimal? HistoryValue
        {
            get { return _historyValue; }
            set
            {
                // Lifted nullable comparison: assigning null over null raises nothing, and decimal
                // equality ignores scale, so changing 5 to 5.0 raises no event either.
                if (_historyValue != value)
                {
                    _historyValue = value;
                    OnPropertyChanged(HistoryValueProperty);
                }
            }
        }
        /// <summary>
        /// Text form of HistoryValue, produced by the inherited GetTextFromValue and recomputed on
        /// every read.
        /// </summary>
        public String HistoryTextValue
        {
            get
            {
                return GetTextFromValue(HistoryValue);
            }
        }
        /// <summary>
        /// Overrides the base numeric layout with the layout resource that has room for the history
        /// line.
        /// </summary>
        public override int ItemLayoutId
        {
            get { return Resource.Layout.detail_history_numeric_item; }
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
            return new DetailHistoryNumericItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // Any other descriptor type skips the history copy but still receives the base fields.
            var d = descriptor as DetailHistoryNumericItemDescriptor;
            if (d != null)
            {
                d.HistoryLabel = HistoryLabel;
                d.HistoryValue = HistoryValue;
            }
            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            // Assigning through the setters, not the fields, makes restored history values refresh
            // the view.
            var d = descriptor as DetailHistoryNumericItemDescriptor;
            if (d != null)
            {
                HistoryLabel = d.HistoryLabel;
                HistoryValue = d.HistoryValue;
            }
            base.UpdateFromDescriptor(descriptor);
        }

        /// <summary>
        /// Only the two history names trigger UpdateItemView here. Every name, these included,
        /// still reaches the base handler afterward.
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
        /// OnPropertyChanged compares against these strings, so a name passed to it that differs
        /// from them leaves that field's view refresh out.
        /// </summary>
        public const string HistoryLabelProperty = "HistoryLabel";
        public const string HistoryValueProperty = "HistoryValue";
        #endregion
    }
}
