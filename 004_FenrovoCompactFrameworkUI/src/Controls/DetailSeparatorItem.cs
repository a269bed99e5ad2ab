/*
 * A detail item that carries two flags, Collapsible and IsCollapsed, and copies them to and from a
 * DetailSeparatorItemDescriptor. Each flag setter raises a property change only when the value
 * differs. OnPropertyChanged turns that change into a view refresh, and for IsCollapsed it first
 * asks the parent to refresh which items are hidden.
 */
using Fenrovo.CompactFramework.UI.Bindings;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailSeparatorItem : DetailItem
    {
        /// <summary>
        /// Backing fields, written only through the setters below, so every real change raises its
        /// notification.
        /// </summary>
        bool _collapsible;
        bool _isCollapsed;

        public const string CollapsibleProperty = "Collapsible";
        public const string IsCollapsedProperty = "IsCollapsed";

        public DetailSeparatorItem()
        {
            // Both constructors set ColumnSpan to 0; only the descriptor constructor also sets the
            // caption text appearance.
            ColumnSpan = 0;
        }

        public DetailSeparatorItem(DetailSeparatorItemDescriptor descriptor)
            : base(descriptor)
        {
            CaptionTextAppearance = Resource.Style.DetailSeparatorItem;
            ColumnSpan = 0;
            // Assigned through the setters after base(descriptor) has run, so a descriptor with
            // either flag set raises the matching change during construction.
            Collapsible = descriptor.Collapsible;
            IsCollapsed = descriptor.IsCollapsed;
        }

        public bool Collapsible
        {
            get { return _collapsible; }
            set
            {
                if (_collapsible != value)
                {
                    _collapsible = value;

                    OnPropertyChanged(CollapsibleProperty);
                }
            }
        }

        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;

                    OnPropertyChanged(IsCollapsedProperty);
                }
            }
        }

        public override int ItemLayoutId
        {
            get
            {
                return Resource.Layout.DetailSeparatorItem;
            }
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            base.UpdateDescriptorProperties(descriptor);

            // A descriptor of another type gets only the base properties; the two flags are copied
            // only into a DetailSeparatorItemDescriptor.
            var sepDescr = descriptor as DetailSeparatorItemDescriptor;
            if (sepDescr != null)
            {
                sepDescr.Collapsible = Collapsible;
                sepDescr.IsCollapsed = IsCollapsed;
            }
        }

        protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            base.UpdateFromDescriptor(descriptor);

            var sepDescr = descriptor as DetailSeparatorItemDescriptor;
            if (sepDescr != null)
            {
                // Because these go through the setters, an unchanged flag raises no event, so
                // reapplying the same descriptor triggers no refresh.
                Collapsible = sepDescr.Collapsible;
                IsCollapsed = sepDescr.IsCollapsed;
            }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailSeparatorItemDescriptor();
        }

        protected override ITargetBinding CreateBindingInstance()
        {
            // The separator builds no widget binding, unlike the text and up-down items, which
            // bind their editor widget.
            return null;
        }


        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == CollapsibleProperty)
            {
                // Collapsible only changes how this row is drawn, so the parent is not involved.
                UpdateItemView(propertyName);
            }
            else if (propertyName == IsCollapsedProperty)
            {
                // Before SetParent, as when built from a collapsed descriptor, there is nothing to
                // refresh: adding the item lays the parent out. The parent refreshes which items
                // are hidden before this row redraws its collapsed state.
                Parent?.RefreshCollapsedItems(this);
                UpdateItemView(propertyName);
            }
        }
    }
}
