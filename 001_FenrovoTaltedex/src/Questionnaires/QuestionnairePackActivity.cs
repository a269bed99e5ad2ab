/*
 * Hosts QuestionnairePackFragment on rotation-enabled screens. It turns the launching view proxy's
 * state into the fragment's argument bundle, storing the customer and the results list as JSON
 * strings. The Back button first lets the fragment's presenter step back through its own
 * navigation before the activity handles it.
 */
using Android.App;
using Android.OS;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires
{
	[Activity]
	public class QuestionnairePackActivity :
		FragmentActivity<QuestionnairePackFragment>
	{
		protected override int ActivityLayoutId => Resource.Layout.todo_QuestionnairePack;

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// Stays null when the proxy is not a QuestionnairePackViewProxy, so the fragment then
			// gets no arguments.
			var args = default(Bundle);
			var p = viewProxy as QuestionnairePackViewProxy;
			if (p != null)
			{
				args = new Bundle();
				// The customer and the results list are left out when null; the other keys are
				// always written.
				if (p.SelectedCustomer != null)
				{
					args.PutString("SelectedCustomer", JsonHelper.SerializeObject(p.SelectedCustomer));
				}
				if (p.QuestionnaireResultsList != null)
				{
					args.PutString("QuestionnaireResultsList", JsonHelper.SerializeList(p.QuestionnaireResultsList));
				}
				args.PutString("SelectedQuestionPackOnTab", p.SelectedQuestionPackOnTab);
				args.PutString("SelectedGroupPackOnTab", p.SelectedGroupPackOnTab);
				args.PutStringArray("TabGroupPackPathFromRoot", p.TabGroupPackPathFromRoot);
				args.PutBoolean("History", p.History);
				args.PutBoolean("ReadOnly", p.ReadOnly);
			}

			return args;
		}

		protected override void ConfigureActivity(Bundle savedInstanceState)
		{
			base.EnableRotation(true);
			base.ConfigureActivity(savedInstanceState);
		}

		public override void OnBackPressed()
		{
			// The activity is left only when the presenter has nowhere to go back to.
			if (Fragment.Presenter.CanGoBack())
			{
				Fragment.Presenter.GoBack();
			}
			else
			{
				base.OnBackPressed();
			}
		}
	}
}
