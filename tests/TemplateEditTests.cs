/*
 * Tests the template setup window opened from the list. A stored template is shown read-only, Edit
 * enables the inputs that fit its type, and Save refuses a name clash, stores a valid change and
 * leaves the window open when the template is gone. Each test reloads the five templates in Stored
 * and opens one of them by its key.
 */
using Xunit;

namespace Billing.Tests
{
    [Collection("app")]
    public class TemplateEditTests
    {
        private readonly App app;
        private readonly AppWithoutRights appWithoutRights;

        public TemplateEditTests(App app, AppWithoutRights appWithoutRights)
        {
            this.app = app;
            this.appWithoutRights = appWithoutRights;
        }

        /// <summary>
        /// Start resets the key counter, so these rows get keys 1 to 5 in this order, Gold 1 and
        /// Plain 5. By the asserts below, frequencies 1, 2 and 4 show as Month, Quarter and
        /// Biweekly, and types 1, 2, 3 and 0 select Payments, Payment Amount, Full Amount and Fixed
        /// Amount.
        /// </summary>
        private static readonly string Stored = App.Templates(
            "'Gold', 1, 12, 0, 1, 0, 50.25, 10, 0, 0, 1, 1, 1",
            "'Silver', 2, 0, 150.5, 2, 0, 0, 0, 0, 0, 0, 0, 0",
            "'Bronze', 3, 0, 0, 0, 30, 0, 0, 0, 0, 0, 0, 0",
            "'Flat', 0, 0, 75, 4, 0, 0, 0, 1, 1, 0, 0, 0",
            "'Plain', 0, 0, 60, 1, 0, 0, 0, 0, 0, 1, 0, 0");

        private static View Open(App app, int key, out View list)
        {
            list = app.Start(Stored);
            // The grid's Open command makes the list page show the setup window, which is then
            // fetched on its own; list keeps the list page so it can be reloaded.
            return list.Post("grdArrangementTemplate", "Open$" + key).Window();
        }

        [Fact]
        public void OpenShowsTheFirstStoredTemplateReadOnly()
        {
            View window = Open(app, 1, out _);
            Assert.Equal("Gold 12 Month 50.25 10", string.Join(" ", window.Value("ebTemplateName"), window.Value("ebPayments"),
                window.Value("ddFPFrequency"), window.Value("ebDownPayment"), window.Value("ebDueIn")));
            Assert.True(window.Checked("rbPayments") && window.Checked("chkPayOldestFirst") && window.Checked("chkIncludeCurrent")
                && window.Checked("chkDefaultTemplate"));
            foreach (string id in new[] { "ebTemplateName", "ddType", "rbPayments", "ebPayments", "ddFPFrequency", "ebDownPayment",
                "ebDueIn", "chkPayOldestFirst", "chkIncludeCurrent", "chkDefaultTemplate" })
                Assert.False(window.Enabled(id), id);
            Assert.False(window.Shown("btnSave"));
            Assert.True(window.Shown("btnEdit"));
            // Without any access rights, the same window offers no Edit button.
            Assert.False(Open(appWithoutRights, 1, out _).Shown("btnEdit"));
        }

        [Fact]
        public void OpenChoosesTheRadioThatTheStoredValuesImply()
        {
            View window = Open(app, 2, out _);
            Assert.True(window.Checked("rbPaymentAmount"));
            Assert.Equal("150.5 Quarter", window.Value("ebPaymentAmount") + " " + window.Value("ddAmountFrequency"));
            Assert.True(Open(app, 3, out _).Checked("rbFullAmount"));
            window = Open(app, 4, out _);
            Assert.Equal("FixedAmount 75 Biweekly", string.Join(" ", window.Value("ddType"), window.Value("ebFixedAmount"),
                window.Value("ddFrequency")));
            // Flat stores PaymentAveraged 1 and shows Minimum checked, while Plain, which stores
            // 0, shows Average.
            Assert.True(window.Checked("rbMinimum") && window.Checked("chkPaymentsOnly"));
            Assert.False(window.Checked("rbAverage"));
            Assert.True(Open(app, 5, out _).Checked("rbAverage"));
        }

        [Fact]
        public void EditEnablesTheInputsToMatchTheType()
        {
            View window = Open(app, 2, out _).Post("btnEdit");
            Assert.True(window.Shown("btnSave"));
            Assert.True(window.Enabled("ebTemplateName") && window.Enabled("ddType") && window.Enabled("rbPayments"));
            Assert.True(window.Enabled("ebPaymentAmount") && window.Enabled("ddAmountFrequency"));
            Assert.False(window.Enabled("ebPayments") || window.Enabled("ebDueBy"));
            Assert.False(window.Enabled("chkIncludeCurrent"));
            window = Open(app, 5, out _).Post("btnEdit");
            Assert.True(window.Enabled("ebFixedAmount") && window.Enabled("chkPaymentsOnly"));
            Assert.False(window.Enabled("rbAverage") || window.Enabled("rbMinimum"));
            Assert.True(window.Enabled("chkIncludeCurrent"));
        }

        [Fact]
        public void RenamingToAnotherTemplatesNameIsRefused()
        {
            // "sILVER" differs from Silver only in case and is still refused, while renaming Gold
            // to "GOLD" is accepted, so a template's own name in another case is not a clash.
            View window = Open(app, 1, out _).Post("btnEdit").Post("btnSave", "", "ebTemplateName", "sILVER");
            Assert.Contains("A template with this name already exists.", window.Html);
            Assert.False(window.Closed);
            Assert.NotNull(app.Row("Gold"));
            window.Post("btnSave", "", "ebTemplateName", "GOLD");
            Assert.True(window.Closed);
        }

        [Fact]
        public void AValidChangeIsStoredAndTheListShowsIt()
        {
            // Choosing the Payment Amount radio is posted first, before the amount fields are
            // filled in and saved.
            View window = Open(app, 1, out View list).Post("btnEdit")
                .Post("rbPaymentAmount", "", "rbPaymentAmount", "on")
                .Post("btnSave", "", "ebTemplateName", "Platinum", "ebPaymentAmount", "99", "ddAmountFrequency", "Year",
                    "chkDefaultTemplate", null);
            Assert.True(window.Closed);
            // Type 2, payments 0, amount 99 and frequency 3 for Year replace Gold's values, the
            // down payment fields are kept, and DefaultTemplate drops to 0. The count of 5 shows
            // the row was updated, not added.
            Assert.Equal("Platinum|2|0|99|3|0|50.25|10|0|0|1|1|0", app.Row("Platinum"));
            Assert.Equal(5, app.Count());
            Assert.Contains(">Platinum</a></td>", list.Post("").Html);
            window = Open(app, 2, out _).Post("btnEdit");
            // Silver's row is deleted behind the open window, so its save has nothing to update
            // and the window stays open.
            app.Host.Sql("DELETE FROM ArrangementTemplate WHERE ArrangementTemplateKey = 2;");
            Assert.False(window.Post("btnSave").Closed);
        }
    }
}
