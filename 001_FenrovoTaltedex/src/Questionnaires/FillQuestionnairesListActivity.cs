/*
 * Hosts FillQuestionnairesListFragment, turning a FillQuestionnairesListViewProxy into the
 * fragment's argument bundle. The bundle holds Title, CurrentEmployeeID and, when set, the
 * selected customer as JSON. The activity also holds the current IR camera helper, which the
 * fragment creates, and routes activity results whose request code matches that helper back to it.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.Localization;
using Android.Content;
using Fenrovo.Taltedex.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class FillQuestionnairesListActivity : FragmentActivity<FillQuestionnairesListFragment>
    {
	    #region Constructors

	    protected override int ActivityLayoutId
	    {
		    get { return Resource.Layout.QuestionnaireFillList; }
	    }

	    #endregion

	    #region Arguments creation and configuration for the fragment

	    /// <summary>
	    /// Any other proxy type yields null arguments. The keys match the ones read in
	    /// FillQuestionnairesListFragment.InitializeFromArguments.
	    /// </summary>
	    protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
	    {
		    Bundle args = null;
		    FillQuestionnairesListViewProxy proxy = viewProxy as FillQuestionnairesListViewProxy;
		    if (proxy != null)
		    {
			    args = new Bundle();
			    args.PutString("Title", proxy.Title);
			    args.PutInt("CurrentEmployeeID", proxy.CurrentEmployeeID);
			    if (proxy.SelectedCustomer != null)
			    {
				    args.PutString("SelectedCustomer", JsonHelper.SerializeObject(proxy.SelectedCustomer));
			    }
			}
		    return args;
	    }

	    protected override void ConfigureActivity(Bundle savedInstanceState)
	    {
			EnableRotation(true);
			base.ConfigureActivity(savedInstanceState);
	    }

        #endregion

        #region CameraApp -----

	    public IRCameraApp CameraApp { get; set; }

	    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
	    {
		    base.OnActivityResult(requestCode, resultCode, data);

		    // When CameraApp is null the comparison is against null and is false, so the result is
		    // handled only by the base class.
		    if (CameraApp?.REQUESTCODE == requestCode)
		    {
			    CameraApp.OnActivityResult(requestCode, resultCode, data);
		    }

	    }

        #endregion
	}
}
