/*
 * View proxy for the questionnaires screen that targets QuestionnairesActivity, starts with
 * ShowSynchronizedOrders set to true and defines a key string of the same name.
 */
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    class QuestionnairesViewProxy : Documents.DocumentsViewProxy, IQuestionnairesView
    {
        internal const string ShowSynchronizedOrdersKey = "ShowSynchronizedOrders";

        public QuestionnairesViewProxy() : base(typeof(QuestionnairesActivity))
        {
            ShowSynchronizedOrders = true;
        }

        public bool ShowSynchronizedOrders { get; set; }
    }
}
