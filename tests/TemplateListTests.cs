using System.Text.RegularExpressions;
using Xunit;

namespace Billing.Tests
{
    [Collection("app")]
    public class TemplateListTests
    {
        private readonly App app;

        public TemplateListTests(App app) { this.app = app; }

        private const string TwoTemplates = "INSERT INTO ArrangementTemplate (TemplateID, ArrangementType, NumberOfPayments) "
            + "VALUES ('Monthly', 1, 6), ('Quarterly', 1, 4);";

        [Fact]
        public void OpeningTheListShowsItsTitleAndEveryStoredTemplate()
        {
            View list = app.Start(TwoTemplates);
            Assert.Contains("<title>\n\tPayment Arrangement Templates\n</title>", list.Html.Replace("\r", ""));
            Assert.Matches("<td>.*>1</a></td><td>.*>Monthly</a></td>", list.Html);
            Assert.Matches("<td>.*>2</a></td><td>.*>Quarterly</a></td>", list.Html);
        }
    }
}
