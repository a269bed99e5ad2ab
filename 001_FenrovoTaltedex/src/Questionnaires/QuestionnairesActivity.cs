/*
 * Activity that hosts QuestionnairesFragment through the documents activity base, turning rotation
 * on before the base configuration runs.
 */
using Android.App;
using Android.OS;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class QuestionnairesActivity : Documents.DocumentsActivity<QuestionnairesFragment>
    {
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
    }
}
