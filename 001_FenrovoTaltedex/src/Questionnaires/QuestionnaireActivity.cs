/*
 * Hosts QuestionnaireFragment and connects it to Android activity events. CreateFragmentArguments
 * copies the state of a QuestionnaireViewProxy into a Bundle, serialising objects to JSON strings
 * and writing optional values only when they are present. Back presses go to the fragment's
 * presenter first. Activity results whose request code matches CameraApp are forwarded to it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires {
    [Activity]
    public class QuestionnaireActivity : FragmentActivity<QuestionnaireFragment> {
        /// <summary>
        /// Processing Camera.Open Intent result
        /// </summary>
        public IR.IRCameraApp CameraApp { get; internal set; }

        protected override int ActivityLayoutId => Resource.Layout.QuestionnaireActivity;


        /// <summary>
        /// This returns null for any proxy that is not a QuestionnaireViewProxy. Customer, result,
        /// selected tab and path keys are left out when their values are null, so a reader must
        /// treat a missing key as absent. History and ReadOnly are always written.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy) {
            Bundle result = null;
            QuestionnaireViewProxy qvp = viewProxy as QuestionnaireViewProxy;
            if (qvp != null) {
                result = new Bundle();
                if (qvp.SelectedCustomer != null) {
                    result.PutString("SelectedCustomer",
                        JsonHelper.SerializeObject(qvp.SelectedCustomer));
                }
                if (qvp.CurrentQuestionnaireResult != null) {
                    result.PutString("CurrentQuestionnaireResult",
                        JsonHelper.SerializeObject(qvp.CurrentQuestionnaireResult));
                }

                if (qvp.SelectedGroupOnTab.HasValue) {
                    result.PutInt("SelectedGroupOnTab", qvp.SelectedGroupOnTab.Value);
                }

                if (qvp.TabGroupPathFromRoot != null) {
                    result.PutIntArray("TabGroupPathFromRoot", qvp.TabGroupPathFromRoot);
                }

                result.PutBoolean("History", qvp.History);
                result.PutBoolean("ReadOnly", qvp.ReadOnly);
                Log.Debug("CreateFragmentArguments Questionnaire");
            }

            return result;
        }

        public override void OnBackPressed() {
            // Back navigation inside the questionnaire takes priority. The activity's default back
            // behaviour runs only when the presenter reports it cannot go back.
            if (Fragment.Presenter.CanGoBack()) {
                Fragment.Presenter.GoBack();
            } else {
                base.OnBackPressed();
            }
        }

        protected override void ConfigureActivity(Bundle savedInstanceState) {
            // Rotation is enabled before the base configuration runs.
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            // The null-conditional yields a null int? when CameraApp is null, and that never
            // equals requestCode, so the call below is skipped.
            if (CameraApp?.REQUESTCODE == requestCode) {
                CameraApp.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
