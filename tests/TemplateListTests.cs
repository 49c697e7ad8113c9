/*
 * Tests the template list page and the collection classes behind it: listing, the New and Delete
 * grid commands, and loads called directly through AppHost.Call. ThreeTemplates stores Monthly,
 * Quarterly and Weekly under keys 1, 2 and 3, and an arrangement row pointing at key 2 marks
 * Quarterly as in use.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Billing.Tests
{
    [Collection("app")]
    public class TemplateListTests
    {
        private readonly App app;

        public TemplateListTests(App app) { this.app = app; }

        private static readonly string ThreeTemplates = App.Templates("'Monthly', 1, 6, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0",
            "'Quarterly', 1, 4, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0", "'Weekly', 2, 0, 25, 4, 0, 0, 0, 0, 0, 0, 0, 0");

        /// <summary>
        /// A listed name is the text of a link that ends a table cell.
        /// </summary>
        private static bool Listed(View list, string name) { return list.Html.Contains(">" + name + "</a></td>"); }

        [Fact]
        public void OpeningTheListShowsItsTitleAndEveryStoredTemplate()
        {
            Assert.DoesNotContain("Open$", app.Start().Html);
            View list = app.Start(ThreeTemplates);
            Assert.Matches("<title>\\s*Payment Arrangement Templates\\s*</title>", list.Html);
            // Each row shows its key as a link that raises Open$key, followed by the name.
            Assert.Matches("Open\\$1[^>]*>1</a></td><td>.*>Monthly</a></td>", list.Html);
            Assert.Matches("Open\\$3[^>]*>3</a></td><td>.*>Weekly</a></td>", list.Html);
            // A direct request for the database file is expected to get status 403, the third
            // element Send returns.
            Assert.Equal("403", app.Host.Send("App_Data/Billing.db", "", null)[2]);
        }

        [Fact]
        public void NewOpensTheSetupWindowAndItsSaveReloadsTheList()
        {
            View list = app.Start();
            View window = list.Post("grdArrangementTemplate", "New").Window();
            Assert.Contains("<b>Payment Arrangement Template Setup</b>", list.Html);
            window.Post("btnSave", "", "ebTemplateName", "Gold", "ebPayments", "12");
            Assert.True(window.Closed);
            // A post with no target reloads the list, which now shows Gold and no longer shows the
            // window.
            Assert.True(Listed(list.Post(""), "Gold"));
            Assert.Null(list.Window());
        }

        [Fact]
        public void DeletingATemplateNoArrangementUsesRemovesIt()
        {
            View list = app.Start(ThreeTemplates, "INSERT INTO PaymentArrangement (ArrangementTemplateKey) VALUES (2);");
            // Post updates the list's Html in place, so the checks below read the page as it is
            // after the delete.
            list.Post("grdArrangementTemplate", "Delete$1");
            Assert.Null(app.Row("Monthly"));
            Assert.False(Listed(list, "Monthly"));
            Assert.True(Listed(list, "Quarterly"));
        }

        [Fact]
        public void DeletingATemplateInUseShowsTheMessageAndKeepsIt()
        {
            View list = app.Start(ThreeTemplates, "INSERT INTO PaymentArrangement (ArrangementTemplateKey) VALUES (2);");
            list.Post("grdArrangementTemplate", "Delete$2");
            Assert.Contains("This template is used by a payment arrangement and cannot be deleted.", list.Html);
            Assert.NotNull(app.Row("Quarterly"));
            Assert.True(Listed(list, "Quarterly"));
        }

        [Fact]
        public void CollectionLoadsReportWhatTheyFind()
        {
            const string Collection = "Welririx.Billing.ArrangementTemplateCollection";
            app.Start();
            Assert.Equal("True True 0 ", app.Host.Call(Collection, "Load"));
            // Gold and Silver get keys 4 and 5 and are the only templates with DefaultTemplate 1.
            app.Start(ThreeTemplates, App.Templates("'Gold', 1, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1",
                "'Silver', 1, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1"));
            Assert.Equal("True False 5 ", app.Host.Call(Collection, "Load"));
            // "MONTHLY" finds Monthly regardless of case, and the next call shows that the partial
            // name "Month" finds nothing.
            Assert.Equal("True False 1 MONTHLY", app.Host.Call(Collection, "LoadArrangementTemplateID", "MONTHLY"));
            Assert.Equal("True True 0 Month", app.Host.Call(Collection, "LoadArrangementTemplateID", "Month"));
            Assert.Equal("True False 1 True", app.Host.Call(Collection, "LoadArrangementTemplateDefault", true, 4));
            Assert.Equal("True False 3 False", app.Host.Call(Collection, "LoadArrangementTemplateDefault", false, 0));
        }

        [Fact]
        public void LoadPaymentArrangementFindsOnlyTheTemplatesInUse()
        {
            const string Arrangements = "Welririx.Billing.PaymentArrangementCollection";
            app.Start(ThreeTemplates, "INSERT INTO PaymentArrangement (ArrangementTemplateKey) VALUES (2);");
            Assert.Equal("True False  2", app.Host.Call(Arrangements, "LoadPaymentArrangement", 2));
            Assert.Equal("True True  1", app.Host.Call(Arrangements, "LoadPaymentArrangement", 1));
        }

        [Fact]
        public void AStringIdTheStringsFileLacksGivesAnError()
        {
            // args is passed as Call's params array itself, so its four items are the ref text,
            // the owner, the id and the format arguments. Call copies them, so args[0] stays empty
            // and the array can be reused.
            object[] args = { "", "new Welririx.Billing.PaymentArrangementTemplateApplet", "PAGETITLE", new string[0] };
            Assert.Equal("True False  Payment Arrangement Template Setup", app.Host.Call("Welririx.Core.LocalStrings", "LoadLocalString", args));
            args[2] = "NOSUCHID";
            Assert.Equal("False False  ", app.Host.Call("Welririx.Core.LocalStrings", "LoadLocalString", args));
        }
    }
}
