using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Tests.Business;
using Xunit;

namespace Fenrovo.Tests.Presenters
{
    /// <summary>
    /// These tests share the process-wide state of 005 (LocalSettings, the current database) with
    /// the other synced-database tests, so they run alone, after the parallel ones.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class PresentersOnSyncedDatabase : ICollectionFixture<SyncedDatabase>
    {
        public const string Name = "Presenters on a synced database";
    }

    /// <summary>
    /// The main screen's view as MainPresenter sees it (IMainView, which 001's MainViewProxy and
    /// MainActivity implement): it records the navigation groups, dashboard items, navigation
    /// actions and splash state the presenter hands over; every other member does nothing and
    /// returns its type's default (a completed task for async members).
    /// </summary>
    public class MainViewDouble : DispatchProxy
    {
        public readonly List<NavigationGroup> Groups = new List<NavigationGroup>();
        public readonly List<DashboardItem> DashboardItems = new List<DashboardItem>();
        public readonly Dictionary<string, NavigationAction> Actions = new Dictionary<string, NavigationAction>();
        public bool? SplashVisible;
        private IPresenter _presenter;

        public static IMainView Create(out MainViewDouble recorder)
        {
            IMainView view = Create<IMainView, MainViewDouble>();
            recorder = (MainViewDouble)(object)view;
            return view;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case nameof(ISmartPartContainerView.AddNavigationGroup):
                    Groups.Add((NavigationGroup)args[0]);
                    return null;
                case nameof(ISmartPartContainerView.AddNavigationGroups):
                    Groups.AddRange((IEnumerable<NavigationGroup>)args[0]);
                    return null;
                case nameof(ISmartPartContainerView.ClearNavigationGroups):
                    Groups.Clear();
                    return null;
                case nameof(ISmartPartContainerView.GetNavigationGroups):
                    return Groups.ToList();
                case nameof(IDashboardContainer.AddDashboardItem):
                    DashboardItems.Add((DashboardItem)args[0]);
                    return null;
                case nameof(IDashboardContainer.AddDashboardItems):
                    DashboardItems.AddRange((DashboardItem[])args[0]);
                    return null;
                case nameof(IDashboardContainer.ClearDashboardItems):
                    DashboardItems.Clear();
                    return null;
                case nameof(IMainView.SetBackgorundSplashVisible):
                    SplashVisible = (bool)args[0];
                    return null;
                case nameof(IPresentationView.AddNavigationActions):
                    foreach (NavigationAction added in (IEnumerable<NavigationAction>)args[0])
                        Actions[added.Name] = added;
                    return null;
                case nameof(IPresentationView.ResetNavigationActions):
                    Actions.Clear();
                    return null;
                case nameof(IPresentationView.GetNavigationAction):
                    Actions.TryGetValue((string)args[0], out NavigationAction action);
                    return action;
                case "get_" + nameof(IView.Presenter):
                    return _presenter;
                case "set_" + nameof(IView.Presenter):
                    _presenter = (IPresenter)args[0];
                    return null;
            }
            return DefaultOf(targetMethod.ReturnType);
        }

        internal static object DefaultOf(Type type)
        {
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                    .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// MainPresenter, resolved as the app resolves it (005's BusinessRuntimeModule and 006's
    /// PresentersRuntimeModule in one container), builds the main menu and dashboard from a
    /// database synced from the sample data.
    /// </summary>
    [Collection(PresentersOnSyncedDatabase.Name)]
    public class MainPresenterTests
    {
        private readonly SyncedDatabase _db;

        public MainPresenterTests(SyncedDatabase db)
        {
            _db = db;
            PresentersRuntimeModule.Instance.Configure(_db.Container);
        }

        private MainPresenter CreatePresenter(IMainView view)
        {
            var presenter = _db.Resolve<MainPresenter>();
            presenter.View = view;
            view.Presenter = presenter;
            // As the view does once it is shown: the presenter puts its actions on it.
            presenter.ConfigureView();
            return presenter;
        }

        [Fact]
        public async Task TheMainMenuAndDashboardComeFromTheSyncedDatabase()
        {
            IMainView view = MainViewDouble.Create(out MainViewDouble recorder);
            MainPresenter presenter = CreatePresenter(view);

            await presenter.ReloadNavigationItems();

            // Groups of the main context (0), in their order, each with its operations in theirs.
            List<string> groups = _db.Query("SELECT [Caption] FROM [_OperationGroups] WHERE [Context] = 0 ORDER BY [Position]")
                .Select(row => (string)row[0]).ToList();
            Assert.NotEmpty(groups);
            Assert.Equal(groups, recorder.Groups.Select(g => g.Name).ToList());
            foreach (NavigationGroup group in recorder.Groups)
            {
                List<string> items = _db.Query(
                    "SELECT [_Operations].[Code] FROM [_OperationGroupLinks] " +
                    "INNER JOIN [_OperationGroups] ON [_OperationGroups].[ID] = [_OperationGroupLinks].[GroupID] " +
                    "INNER JOIN [_Operations] ON [_Operations].[ID] = [_OperationGroupLinks].[OperationID] " +
                    $"WHERE [_OperationGroups].[Context] = 0 AND [_OperationGroups].[Caption] = '{group.Name}' ORDER BY [_OperationGroupLinks].[Position]")
                    .Select(row => (string)row[0]).ToList();
                List<string> shown = group.Items.Select(i => i.Name).ToList();
                // Items the agent may not reach are left out; the others keep the stored order.
                Assert.Equal(items.Where(shown.Contains).ToList(), shown);
                Assert.All(group.Items, i => Assert.False(string.IsNullOrEmpty(i.ImageName)));
            }
            Assert.Contains(recorder.Groups.SelectMany(g => g.Items), i => i.Name == "Customers" && i.Text == "Customers");

            // Dashboard cards of the main context, in their order. A card that opens a navigation
            // item (IsCustom 0) is shown exactly when the menu shows that item; the splash goes away.
            List<string> menu = recorder.Groups.SelectMany(g => g.Items).Select(i => i.Name).ToList();
            List<string> cards = _db.Query("SELECT [Code], [IsCustom] FROM [_DashboardItems] WHERE [Context] = 0 ORDER BY [Position]")
                .Where(row => Convert.ToBoolean(row[1]) || menu.Contains((string)row[0]))
                .Select(row => (string)row[0]).ToList();
            Assert.NotEmpty(cards);
            Assert.Equal(cards, recorder.DashboardItems.Select(d => d.Name).ToList());
            Assert.False(recorder.SplashVisible);
            // With the day open, closing it is offered and opening it is not.
            Assert.False(recorder.Actions[MainPresenter.NavigationActionOpenDay].Visible);

            // Reloading starts from an empty screen, so nothing is listed twice.
            await presenter.ReloadNavigationItems();
            Assert.Equal(groups, recorder.Groups.Select(g => g.Name).ToList());
            Assert.Equal(cards, recorder.DashboardItems.Select(d => d.Name).ToList());
        }

        [Fact]
        public async Task WhileTheLoginActionIsOfferedTheMenuStaysEmpty()
        {
            IMainView view = MainViewDouble.Create(out MainViewDouble recorder);
            MainPresenter presenter = CreatePresenter(view);
            recorder.Actions[MainPresenter.NavigationActionLogin] = new NavigationAction(MainPresenter.NavigationActionLogin, "Login");

            await presenter.ReloadNavigationItems();

            Assert.Empty(recorder.Groups);
            Assert.Empty(recorder.DashboardItems);
            Assert.Null(recorder.SplashVisible);
        }

        [Fact]
        public void EachDashboardCardGetsItsOwnPresenterOnce()
        {
            using (var configurator = new NavigationConfigurator(_db.Resolve<Fenrovo.Taltedex.Business.Services.IConfigurationService>(), Fenrovo.Taltedex.Business.Model.NavigationContext.Main))
            {
                DashboardItem activity = configurator.DashboardItems.Single(d => d.Name == "ActivityReport");
                IDashboardViewPresenter presenter = configurator.GetDashboardItemPresenter(activity);

                Assert.IsType<ActivityReportDashboardPresenter>(presenter);
                Assert.Same(presenter, configurator.GetDashboardItemPresenter(activity));
                // A card without a presenter of its own gets the plain one.
                Assert.Equal(typeof(DashboardViewPresenter), configurator.GetDashboardItemPresenter(new DashboardItem("Unknown", "Unknown")).GetType());
            }
        }
    }
}
