/*
 * Dialog-themed activity that hosts PictureInfoFragment in the PictureInfo layout. It turns a
 * PictureInfoViewProxy's flags, available tags and picture data into the fragment's argument
 * bundle, using the fragment's key constants, and turns on rotation before the base configuration
 * runs.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Picture info activity.
    /// </summary>
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    internal class PictureInfoActivity : FragmentActivity<PictureInfoFragment>
    {
        #region Overrides

        /// <summary>
        /// Layout ID.
        /// </summary>
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.PictureInfo; }
        }

        /// <summary>
        /// Create arguments bundle.
        /// </summary>
        /// <param name="viewProxy">View proxy.</param>
        /// <returns>Fragment args.</returns>
        protected override Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy)
        {
            // Any other proxy type gives a null bundle.
            Bundle args = null;
            PictureInfoViewProxy myViewProxy = viewProxy as PictureInfoViewProxy;
            if (myViewProxy != null)
            {
                args = new Bundle();
                args.PutBoolean(PictureInfoFragment.AllowUpdateKey, myViewProxy.AllowUpdate);
                args.PutBoolean(PictureInfoFragment.AllowCommentKey, myViewProxy.AllowComment);
                // Tags are stored as a JSON list and picture data as XML. The fragment reverses
                // these with DeserializeList and FromXml.
                args.PutString(PictureInfoFragment.AvailableTagsKey, JsonHelper.SerializeList(myViewProxy.AvailableTags));
                args.PutString(PictureInfoFragment.PictureDataKey, PictureData.ToXml(myViewProxy.PictureData));
            }
            return args;
        }

        /// <summary>
        /// Configures activity.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Rotation is enabled before the base configuration runs.
            base.EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }

        #endregion
    }
}
