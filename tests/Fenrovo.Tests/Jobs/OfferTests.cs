/*
 * Checks a customer's answer to an offer: during a visit it can be given per line and for the
 * whole offer, is saved with the visit and reaches the server on sync, while outside a visit every
 * field is locked. OpenOffers opens the list for a customer, either the visit's own or the
 * serialized Greenleaf customer, and leaves the tab of all offers showing. From there the screens
 * go list, offer (tab 0 its header, tab 1 its lines) and line. Controls are located in the screen
 * text through the SettingsTests helpers, and results are checked in _Offers, _OfferDetails and
 * _OfferDetailFeedbacks.
 */
using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 15: offers. The menus offer them only with the offers feature licensed, so the list is
    /// opened directly, with the customer a visit's menu would give it. An offer takes the
    /// customer's answer (per line and as a whole) only during a visit.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class OfferTests
    {
        /// <summary>
        /// The customer serialized as a visit's menu passes it to the screen: the business type
        /// name and an object with ID 102, written with single quotes.
        /// </summary>
        private const string Greenleaf = "'SelectedCustomer':{'_businessObjectType':'Fenrovo.Taltedex.Business.Model.Customers.Customer, Fenrovo.Taltedex.Business','_businessObject':{'_id':102,'_name':'Greenleaf Grocery'}}";

        private readonly AppFixture _app;

        public OfferTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void TheCustomersAnswerToAnOfferIsSavedDuringTheVisitAndSynced()
        {
            // A visit is started first so the offer screens accept answers; the customer passed is
            // the one the visit runs at.
            VisitScreens.StartVisit(_app);
            OpenOffers(VisitScreens.Customer);
            string screen = _app.Screen;
            Assert.Contains("\"Corner Market Brenton\"", screen);
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Capsules for the new coffee corner", screen);
            Assert.Contains("Sent to the customer", screen);

            // btnMore opens the customer's only offer.
            _app.Do("click btnMore");
            Screens.Settle(_app);
            Assert.Equal("EditOfferActivity", _app.Activity);
            screen = _app.Screen;
            Assert.Contains("Total value | 181.78 EUR", screen);
            Assert.Contains("Agent | Mara Kest", screen);

            // The display stand: the price is answered in the agent's words, the delivery by an option.
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("rows 0-1 of 2", _app.Screen);
            _app.Do("click btnMore#1");
            Screens.Settle(_app);
            Assert.Equal("EditOfferDetailActivity", _app.Activity);
            // This capture is taken before the edits and is the text the Spinner, Choice and
            // CheckBox lookups search, so they find controls by their labels as first shown.
            screen = _app.Screen;
            Assert.Contains("CommonTexts_Product | Shelf display stand", screen);
            Assert.Contains("Price note | Other", screen);
            _app.Do("type Reason \"Wants 10% off\"");
            // Picking an option other than Other writes the option's name into the note and locks
            // it, as the next line checks.
            _app.Do("pick " + SettingsTests.Spinner(screen, "Delivery note") + " " + SettingsTests.Choice(screen, "Delivery fine"));
            Assert.Contains("[detail_item_editor label: Note * \"Delivery fine\" disabled]", _app.Screen);
            _app.Do("check " + SettingsTests.CheckBox(screen, "Accepted") + " on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("EditOfferActivity", _app.Activity);
            // Back on the offer, the line's summary joins both notes.
            Assert.Contains("Price note:  Wants 10% off; Delivery note:  Delivery fine", _app.Screen);

            // The offer as a whole: accepted (the stand is), with the customer's words.
            _app.Do("pick tabLayout 0");
            Screens.Settle(_app);
            screen = _app.Screen;
            _app.Do("type Feedback \"Takes the capsules\"");
            _app.Do("pick " + SettingsTests.Spinner(screen, "CommonTexts_Status") + " " + SettingsTests.Choice(screen, "Accepted"));
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("OffersActivity", _app.Activity);
            screen = _app.Screen;
            Assert.Contains("Accepted", screen);
            Assert.Contains("Feedback:  Takes the capsules", screen);

            // OfferStatusID 13 is what choosing Accepted stored, and _DIRTY 1 marks the change for
            // the next sync.
            object[] offer = _app.DeviceQuery("SELECT [OfferStatusID], [Feedback], [_DIRTY] FROM [_Offers] WHERE [ID] = 1").Single();
            Assert.Equal(13L, Convert.ToInt64(offer[0]));
            Assert.Equal("Takes the capsules", offer[1]);
            Assert.Equal(1L, Convert.ToInt64(offer[2]));
            object[] line = _app.DeviceQuery("SELECT [PriceFeedbackID], [PriceFeedback], [DeliveryFeedbackID], [DeliveryFeedback], [Accepted] FROM [_OfferDetails] WHERE [ID] = 2").Single();
            // The price answer Other stores ID 0 with the agent's text, while the delivery option
            // stores only its ID 4 and a null text, though the screen showed the option's name.
            Assert.Equal(0L, Convert.ToInt64(line[0]));
            Assert.Equal("Wants 10% off", line[1]);
            Assert.Equal(4L, Convert.ToInt64(line[2]));
            Assert.Equal(DBNull.Value, line[3]);
            Assert.Equal(1L, Convert.ToInt64(line[4]));
            // The answer is logged for the visit.
            Assert.Equal(VisitScreens.VisitID(_app), Convert.ToInt64(_app.DeviceQuery("SELECT [VisitID] FROM [_OfferDetailFeedbacks] WHERE [OfferDetailID] = 2").Single()[0]));

            // After the sync the server holds the new status and the answer logged for the line.
            _app.Sync();
            Assert.Equal(13L, Convert.ToInt64(_app.ServerScalar("SELECT [OfferStatusID] FROM [_Offers] WHERE [ID] = 1")));
            Assert.Equal("Wants 10% off", _app.ServerScalar("SELECT [PriceFeedback] FROM [_OfferDetailFeedbacks] WHERE [OfferDetailID] = 2"));
        }

        [Fact]
        public void OutsideAVisitAnOfferIsOnlyShown()
        {
            // All customers' offers, newest first: Greenleaf's (changed 3 days ago) before Corner Market's of 5 days ago.
            _app.Do(Screens.Open("Offers.OffersActivity", "OffersViewProxy"));
            // Opened without a customer, the list covers all customers, and tab 1 lists every
            // offer.
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            string screen = _app.Screen;
            // The Greenleaf row must appear and start before the Corner Market row: a missing
            // Greenleaf gives -1 and fails the lower bound.
            Assert.InRange(screen.IndexOf("Greenleaf Grocery |", StringComparison.Ordinal), 0, screen.IndexOf("Corner Market Brenton |", StringComparison.Ordinal) - 1);
            _app.Do("back");

            // No visit is running, so the Greenleaf offer opens read-only: feedback and status
            // button disabled, and OK the only menu item.
            OpenOffers(Greenleaf);
            _app.Do("click btnMore");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("Juice for the summer", screen);
            Assert.Contains("[detail_item_editor label: Feedback \"Wants a lower price\" disabled]", screen);
            Assert.Contains("Sent to the customer", screen);
            Assert.Contains("[detail_item_button disabled]", screen);
            Assert.Equal("menu: " + AppFixture.Text("CommonTexts_OK"), MenuLine());

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("click btnMore");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Equal("EditOfferDetailActivity", _app.Activity);
            Assert.Contains("Price note | Price too high", screen);
            // The line is locked too, showing the synced answer Price too high and an unticked
            // Accepted.
            Assert.Contains("Accepted | No  [detail_item_editor off disabled]", screen);
            Assert.DoesNotContain("Price note | Other", screen);
        }

        [Fact]
        public void AnAnswerInTheAgentsWordsCannotBeLeftEmptyNorAnOfferAcceptedWithoutALine()
        {
            // This time the visit is at Greenleaf itself, so the offer that was read-only becomes
            // editable.
            StartVisitAtGreenleaf();
            OpenOffers(Greenleaf);
            _app.Do("click btnMore");
            Screens.Settle(_app);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("click btnMore");
            Screens.Settle(_app);
            string screen = _app.Screen;
            // The synced answer: an option, whose name stands in the text, which is locked.
            Assert.Contains("[detail_item_editor label: Reason * \"Price too high\" disabled]", screen);

            // 'Other' frees the text; left empty it stops the answer.
            _app.Do("pick " + SettingsTests.Spinner(screen, "Price note") + " " + SettingsTests.Choice(screen, "Other"));
            Assert.Contains("[detail_item_editor label: Reason *]", _app.Screen);
            // OK with the emptied Reason is refused as a mandatory property, and the line screen
            // stays open.
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            screen = _app.Screen;
            Assert.Equal("EditOfferDetailActivity", _app.Activity);
            Assert.Contains("BusinessObject_MandatoryProperty", screen);

            // Another option fills the text again; leaving without OK keeps the synced answer.
            _app.Do("pick " + SettingsTests.Spinner(screen, "Price note") + " " + SettingsTests.Choice(screen, "Price fine"));
            Assert.Contains("[detail_item_editor label: Reason * \"Price fine\" disabled]", _app.Screen);
            // back leaves without saving, so the offer still shows the synced Price too high.
            _app.Do("back");
            Assert.Equal("EditOfferActivity", _app.Activity);
            Assert.Contains("Price note:  Price too high", _app.Screen);

            // No line is accepted: the offer cannot be.
            _app.Do("pick tabLayout 0");
            Screens.Settle(_app);
            screen = _app.Screen;
            // Accepted is refused with Offer_AcceptError because no line of this offer is
            // accepted.
            _app.Do("pick " + SettingsTests.Spinner(screen, "CommonTexts_Status") + " " + SettingsTests.Choice(screen, "Accepted"));
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Equal("EditOfferActivity", _app.Activity);
            Assert.Contains("Offer_AcceptError", _app.Screen);
            _app.Do("back");
            Assert.Equal("OffersActivity", _app.Activity);
            Assert.Contains("Sent to the customer", _app.Screen);
            // Nothing was saved: the detail row with ID 3 keeps option 1 and _DIRTY 0, and offer 2
            // keeps status 5.
            object[] line = _app.DeviceQuery("SELECT [PriceFeedbackID], [_DIRTY] FROM [_OfferDetails] WHERE [ID] = 3").Single();
            Assert.Equal(1L, Convert.ToInt64(line[0]));
            Assert.Equal(0L, Convert.ToInt64(line[1]));
            Assert.Equal(5L, Convert.ToInt64(_app.DeviceQuery("SELECT [OfferStatusID] FROM [_Offers] WHERE [ID] = 2").Single()[0]));
        }

        /// <summary>
        /// Opens the offers list for the given serialized customer, requires its first tab, today's
        /// offers, to be empty, then switches to tab 1 with all of them, where callers continue.
        /// </summary>
        private void OpenOffers(string customer)
        {
            _app.Do(VisitScreens.Open("Offers.OffersActivity", "Offers.OffersViewProxy", customer));
            Screens.Settle(_app);
            // Today's offers: none; all of them: the customer's.
            Assert.Contains("rows 0 of 0", _app.Screen);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
        }

        /// <summary>Customers, Monday's route, Greenleaf Grocery, Start visit (or Enter visit).</summary>
        private void StartVisitAtGreenleaf()
        {
            _app.Do("click Customers");
            Screens.Settle(_app);
            // A dialog the customers screen may show is closed with its second button before the
            // route tab is picked.
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button2");
            _app.Do("pick tabLayout 0");
            Screens.Settle(_app);
            _app.Do("click \"Greenleaf Grocery\"");
            // The clicked customer's row is found in the dump: the trimmed line starts with 'row
            // ', so the characters from index 4 up to the first colon are its number; 'row 3:
            // Greenleaf Grocery' gives 3 and the pick passes 4. First throws if no such line
            // exists.
            string customerRow = _app.Screen.Split('\n').First(l => l.Contains("row ") && l.Contains("Greenleaf Grocery")).Trim();
            int row = int.Parse(customerRow.Substring(4, customerRow.IndexOf(':') - 4));
            _app.Do("pick recyclerView " + (row + 1));
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);
        }

        /// <summary>
        /// Returns the trimmed screen line that lists the menu; First throws when the screen has
        /// none.
        /// </summary>
        private string MenuLine()
        {
            return _app.Screen.Split('\n').First(l => l.StartsWith("menu:", StringComparison.Ordinal)).Trim();
        }
    }
}
