/*
 * Opens the supervisor's controls list directly and walks one control through entering and
 * finishing it, reading its status from _Controls after each step. Entering asks for confirmation,
 * switches to the agent's customers screen and sets status 3, and finishing it from the list sets
 * status 5.
 */
using System;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 25: the supervisor's controls of his agents. The menu offers them only with the
    /// supervisors module licensed, so the screen is opened directly.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SupervisorTests
    {
        private readonly AppFixture _app;

        public SupervisorTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void EnterAnAgentsControlSeeHerCustomersAndFinishIt()
        {
            _app.Do(Screens.Open("Supervisors.ControlsActivity", "ControlsViewProxy"));
            Screens.Settle(_app);
            Assert.Equal("ControlsActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("Nina Ostra", screen);
            Assert.Contains("Piet Varga", screen);

            // Nina's control is ready: entering it starts it and shows her route.
            _app.Do("click btnOptions");
            // The first row's options offer entering the control, which asks for confirmation
            // before it starts.
            _app.Do("menu " + AppFixture.Text("Controls_EnterControl"));
            Assert.Contains(AppFixture.Text("Controls_EnterControlConfirmation"), _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
            Assert.Contains("\"Nina Ostra\"", _app.Screen);
            Assert.Equal(3L, ControlStatus());
            // Tab 3 lists the route's customers of the agent under control.
            _app.Do("pick tabLayout 3");
            Screens.Settle(_app);
            Assert.Contains("Greenleaf Grocery", _app.Screen);
            Assert.Contains("Corner Market Brenton", _app.Screen);

            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal("ControlsActivity", _app.Activity);
            _app.Do("click btnOptions");
            _app.Do("menu " + AppFixture.Text("Controls_FinishControl"));
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal(5L, ControlStatus());
        }

        /// <summary>
        /// Reads the status of employee 2's control with the lowest ID; indexing throws when there
        /// is none.
        /// </summary>
        private long ControlStatus()
        {
            return Convert.ToInt64(_app.DeviceQuery("SELECT [ControlStatusID] FROM [_Controls] WHERE [EmployeeID] = 2 ORDER BY [ID] LIMIT 1")[0][0]);
        }
    }
}
