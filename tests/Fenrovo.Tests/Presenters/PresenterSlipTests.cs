using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Tests.Business;
using Xunit;

namespace Fenrovo.Tests.Presenters
{
    /// <summary>
    /// The add-city screen's view as AddCityPresenter sees it: it keeps the items the presenter
    /// adds, hands them back by their data member and records the last data source; every other
    /// member does nothing and returns its type's default.
    /// </summary>
    public class AddCityViewDouble : DispatchProxy
    {
        public readonly Dictionary<string, DetailItemDescriptor> Items = new Dictionary<string, DetailItemDescriptor>();
        public object DataSource;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name.StartsWith("Add") && args.Length == 1 && args[0] is DetailItemDescriptor added)
                Items[added.DataMember ?? added.Caption] = added;
            else if (targetMethod.Name == nameof(IDetailView.GetItemProperties))
                return Items[(string)args[0]];
            else if (targetMethod.Name == "set_" + nameof(IDetailView.DataSource))
                DataSource = args[0];
            if (targetMethod.ReturnType == typeof(Task))
                return Task.CompletedTask;
            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
        }
    }

    /// <summary>
    /// Rules of 006 that the jobs rest on and that their tests do not reach: the distance of a
    /// visit's fix from the customer, the new city's county choice (job 26) and the order of the
    /// question names in the product info results (job 17).
    /// </summary>
    [Collection(PresentersOnSyncedDatabase.Name)]
    public class PresenterSlipTests
    {
        private readonly SyncedDatabase _db;

        public PresenterSlipTests(SyncedDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task DistanceCountyChoiceAndQuestionOrder()
        {
            // Corner Market Brenton stands at 44.4056, 8.9463 (±10 m); a fix about 22 m north,
            // ±20 m, lies inside the combined accuracy: no distance.
            var customer = new CustomerRowItem(Customer.GetByID(101));
            var fix = new GpsPosition(44.4058, 8.9463) { Accuracy = 20 };
            MethodInfo distance = typeof(CustomersPresenter).GetMethod("ComputeDistanceFromCustomer", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(0m, (decimal)distance.Invoke(new CustomersPresenter(null, null, null, null), new object[] { customer, fix }));

            // A new city starts without a county, and the county list offers that empty choice,
            // so the first county (North County) is a choice of its own.
            IAddCityView view = DispatchProxy.Create<IAddCityView, AddCityViewDouble>();
            var presenter = new AddCityPresenter { View = view };
            presenter.ConfigureView();
            await ((IViewPresenter)presenter).LoadDataAsync();
            var counties = (DetailComboBoxItemDescriptor)((AddCityViewDouble)(object)view).Items["CountyID"];
            Assert.True(counties.AllowEmptySelection);
            Assert.Equal(0, ((City)((AddCityViewDouble)(object)view).DataSource).CountyID);

            // The names of a day's product info results follow the questions' positions, not the
            // order in which they were answered.
            var bestBefore = ProductInfoResult.CreateNew();
            bestBefore.ProductInfoID = 3;
            var shelfPrice = ProductInfoResult.CreateNew();
            shelfPrice.ProductInfoID = 1;
            var row = new ProductInfoResultRowItem(shelfPrice, new List<ProductInfoResult> { bestBefore, shelfPrice });
            Assert.Equal("Shelf price, Best before", row.QuestionsNames);
        }
    }
}
