/*
 * Wraps a PictureTag as a selectable list row that shows the tag's name. The selection flag is the
 * row's own state, and Name reads through to the business object.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    public class PictureTagRowItem : RowItem<PictureTagRowItem, PictureTag>, ISelectableObject
    {
        private bool _selected;

        public const string SelectedProperty = "Selected";

        public PictureTagRowItem() { }
        
        public PictureTagRowItem(PictureTag pictureTag)
            : base(pictureTag) { }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The change is skipped when the value is unchanged or when OnPropertyChanging
                // returns false. The handler may alter the value through ref.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }
    }
}
