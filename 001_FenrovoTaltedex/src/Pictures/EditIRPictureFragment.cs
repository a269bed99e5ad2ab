/*
 * Shows one IR picture for editing. The argument bundle built by EditIRPictureActivity is
 * deserialized into the four public properties. LoadImage then decodes the picture at the item's
 * path into a bitmap bounded by the screen size. The bitmap is kept in a field so it can be
 * recycled when another is loaded or the view is destroyed. PictureItem is copied back onto the
 * view proxy when the base asks for an update.
 */
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Android.OS;

namespace Fenrovo.Taltedex.Pictures
{
    public class EditIRPictureFragment : BaseFragment<EditIRPicturePresenter>, IEditIRPictureView
    {
        private ImageView _imageView;
        private Bitmap _bitmap;

        /// <summary>
        /// These key strings must match the literals EditIRPictureActivity writes, or the
        /// properties deserialize from missing entries.
        /// </summary>
        internal const string PictureContextInfoKey = "PictureContextInfo";
        internal const string PictureItemKey = "PictureItem";
        internal const string StorageOptionsKey = "StorageOptions";
        internal const string AutoDisplayInfoKey = "AutoDisplayInfo";

        protected override void InitializeFromArguments(Bundle args)
        {
            PictureContextInfo = JsonHelper.DeserializeCustomObject<IRPictureContextInfo>(args.GetString(PictureContextInfoKey));
            PictureItem = JsonHelper.DeserializeObject<IRPictureInfoRowItem>(args.GetString(PictureItemKey));
            StorageOptions = JsonHelper.DeserializeCustomObject<MediaStorageOptions>(args.GetString(StorageOptionsKey));
            // A missing flag reads as false.
            AutoDisplayInfo = args.GetBoolean(AutoDisplayInfoKey, false);
        }
        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            // Only PictureItem is written back to the proxy, so the proxy sees edits to the item
            // but not the other properties.
            if (viewProxy is IEditIRPictureView ev)
            {
                ev.PictureItem = PictureItem;
            }
        }
        protected override int FragmentLayoutId => Resource.Layout.EditPictureFragment;

        protected override void InitializeWidgets(View view)
        {
            _imageView = view.FindViewById<ImageView>(Resource.Id.ImagePicture);
            // Capping the view at the screen size matches the size limit passed to
            // ImageHelper.GetBitmap in LoadImage.
            _imageView.SetMaxHeight(Device.Current.ScreenSize.Height);
            _imageView.SetMaxWidth(Device.Current.ScreenSize.Width);
        }

        public override void OnDestroyView()
        {
            // ClearCurrentImage still uses _imageView, so it must run before the image view is
            // disposed and nulled.
            ClearCurrentImage();
            DisposeHelper.DisposeAndNullify(ref _imageView);
            base.OnDestroyView();
        }

        public IRPictureContextInfo PictureContextInfo { get; set; }
        public IRPictureInfoRowItem PictureItem { get; set; }
        public MediaStorageOptions StorageOptions { get; set; }
        public bool AutoDisplayInfo { get; set; }

        public void LoadImage()
        {
            // The previous bitmap is recycled first, so repeated loads don't stack bitmaps. An
            // empty or null path leaves the view blank.
            ClearCurrentImage();
            string path = PictureItem.SinglePictureInfo.Path;
            if (!string.IsNullOrEmpty(path))
            {
                _bitmap = ImageHelper.GetBitmap(path, Device.Current.ScreenSize);
                _imageView.SetImageBitmap(_bitmap);
            }
        }
        private void ClearCurrentImage()
        {
            if (_bitmap != null)
            {
                // Recycling frees the pixel memory before the managed wrapper is disposed. Nulling
                // the field makes later calls do nothing.
                _bitmap.Recycle();
                DisposeHelper.DisposeAndNullify(ref _bitmap);
                _imageView.SetImageBitmap(null);
            }
        }
    }
}
