/*
 * Hosts the IR pictures list fragment. The picture context goes into the argument bundle through
 * the custom JSON helper, and the two questionnaire ID collections go through Json.NET. Each is
 * written only when present. Activity results whose request code matches CameraApp's are also
 * forwarded to CameraApp, so a camera capture receives its result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Questionnaires.IR;

namespace Fenrovo.Taltedex.Pictures
{
    [Activity]
    public class IRPictures2Activity : FragmentActivity<IRPictures2Fragment>
    {
        /// <summary>
        /// This can be set only within the assembly. While it is null, no activity result is
        /// forwarded.
        /// </summary>
        public IRCameraApp CameraApp { get; internal set; }
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is IRPictures2ViewProxy ev)
            {
                args = new Bundle();
                // Absent values leave their key out of the bundle entirely, so the fragment must
                // treat each key as optional.
                if (ev.PictureContextInfo != null)
                    args.PutString("PictureContextInfo", JsonHelper.SerializeCustomObject(ev.PictureContextInfo));
                // An empty ID collection is skipped just like a null one.
                if (!ev.IRQuestionnaireIDs.IsNullOrEmpty())
                    args.PutString("IRQuestionnaireIDs", JsonConvert.SerializeObject(ev.IRQuestionnaireIDs));
                if (!ev.SelectedQuestionnaireIDs.IsNullOrEmpty())
                    args.PutString("SelectedQuestionnaireIDs", JsonConvert.SerializeObject(ev.SelectedQuestionnaireIDs));
            }
            return args;
        }
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The base handler always runs first. A null CameraApp makes the comparison false, so
            // nothing is forwarded.
            if (CameraApp?.REQUESTCODE == requestCode)
            {
                CameraApp.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
