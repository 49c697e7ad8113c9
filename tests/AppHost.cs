/*
 * Drives a copy of the billing web application from xUnit tests without a web server. App copies
 * the source tree to a temporary folder, writes the chosen access rights into its Web.config and
 * hosts the copy. AppHost runs inside that host's domain and turns Send, Sql and Call into
 * in-process requests, statements on the store and direct method calls. View reads the returned
 * HTML with regular expressions and builds postbacks from it as a browser would. Tests share a
 * fixture's store and do not run in parallel, so each test begins by emptying the store through
 * Start.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Billing.Tests
{
    /// <summary>Runs in the web application's domain: requests through ASP.NET, and SQL on its store.</summary>
    public class AppHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        /// <summary>
        /// Returns three strings: the Location header (null when there was no redirect), the
        /// response body and the status code. A null body makes a GET, and any other body makes a
        /// form POST.
        /// </summary>
        public string[] Send(string page, string query, string body)
        {
            StringWriter output = new StringWriter();
            Request request = new Request(page, query, body, output);
            HttpRuntime.ProcessRequest(request);
            // ProcessRequest can return before the response ends. EndOfRequest sets Done, so the
            // output is read only once the request has ended or a minute has passed.
            request.Done.WaitOne(TimeSpan.FromSeconds(60));
            return new[] { request.Location, output.ToString(), request.Status.ToString() };
        }

        /// <summary>
        /// The text of App_Data/Billing.sql runs ahead of the given SQL in one command. The first
        /// column of the first row comes back as a string, null when no row comes back, and empty
        /// for a database NULL, because Convert.ToString turns DBNull into an empty string.
        /// </summary>
        public object Sql(string sql)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["Billing"];
            using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/App_Data/Billing.sql") + sql;
                object value = command.ExecuteScalar();
                return value == null ? null : Convert.ToString(value);
            }
        }

        /// <summary>Calls a method of a new object of the type; "new T" arguments are new objects too.</summary>
        public string Call(string type, string method, params object[] args)
        {
            // Gives the call an HttpContext over an empty request, so code that reads
            // HttpContext.Current finds one even though no page is being served.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
            Func<string, object> create = name => Activator.CreateInstance(BuildManager.GetType(name, true));
            object target = create(type);
            object[] values = args.Select(a => a is string s && s.StartsWith("new ") ? create(s.Substring(4)) : a).ToArray();
            // Invoke writes ref parameters back into values, so a text loaded through a ref
            // argument reaches the returned string.
            object result = target.GetType().GetMethod(method).Invoke(target, values);
            Func<object, string, object> get = (o, name) => o.GetType().GetProperty(name)?.GetValue(o);
            // Joins IsSuccess and IsNoDataFound of the result, Count of the target and the first
            // argument. A property that is missing gives an empty field, as in the expected "True
            // False  2" with its two spaces.
            return string.Join(" ", get(result, "IsSuccess"), get(result, "IsNoDataFound"), get(target, "Count"), values.FirstOrDefault());
        }

        private class Request : SimpleWorkerRequest
        {
            private readonly byte[] body;
            private readonly string page;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public string Location;
            public int Status;

            public Request(string page, string query, string body, TextWriter output) : base(page, query, output)
            {
                this.body = body == null ? null : Encoding.UTF8.GetBytes(body);
                this.page = page;
            }

            public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }

            public override string GetFilePath() { return "/" + page; }

            public override string GetPathInfo() { return ""; }

            public override byte[] GetPreloadedEntityBody() { return body; }

            public override string GetKnownRequestHeader(int index)
            {
                // A POST must declare form encoding and its byte length for ASP.NET to parse the
                // body into Request.Form.
                if (body != null && index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (body != null && index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderLocation) Location = value;
                base.SendKnownResponseHeader(index, value);
            }

            public override void SendStatus(int code, string description) { Status = code; base.SendStatus(code, description); }

            public override void EndOfRequest() { Done.Set(); base.EndOfRequest(); }
        }
    }

    /// <summary>A copy of src/ served in-process, with the access rights given.</summary>
    public class App : IDisposable
    {
        public readonly AppHost Host;
        private readonly string root = Path.Combine(Path.GetTempPath(), "billing-test-" + Guid.NewGuid().ToString("N"));

        public App() : this("42880,42881") { }

        protected App(string rights)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, src = Path.GetFullPath(Path.Combine(bin, "../../../../src"));
            // Paths containing /obj/ and every .db file are left out, so the copy starts without a
            // database file of its own.
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories)
                .Where(f => !f.Contains("/obj/") && !f.EndsWith(".db")))
            {
                string target = root + file.Substring(src.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.Copy(Path.Combine(bin, "Billing.Tests.dll"), Path.Combine(root, "bin", "Billing.Tests.dll"));
            string config = Path.Combine(root, "Web.config");
            // Only the exact text value="42880,42881" is replaced, so a Web.config without it
            // keeps its own rights. AppWithoutRights passes an empty string, which the UserInfo
            // stub reads as no rights at all.
            File.WriteAllText(config, File.ReadAllText(config).Replace("value=\"42880,42881\"", "value=\"" + rights + "\""));
            Host = (AppHost)ApplicationHost.CreateApplicationHost(typeof(AppHost), "/", root);
            Host.Send("Shell.axd", "", null);
        }

        /// <summary>Empties the store and opens the start address, as a user would.</summary>
        public View Start(params string[] sql)
        {
            // Clearing sqlite_sequence restarts the autoincrement keys. Templates inserted by the
            // given SQL therefore get keys 1, 2, 3 in the order they are listed, which the tests'
            // Open$ and Delete$ commands rely on.
            Host.Sql("DELETE FROM PaymentArrangement; DELETE FROM ArrangementTemplate; DELETE FROM sqlite_sequence;"
                + string.Concat(sql));
            // Shell.axd redirects, and its Location, which must hold a query for View, is the page
            // that is opened.
            return new View(Host, Host.Send("Shell.axd", "", null)[0]);
        }

        public const string Columns = "TemplateID, ArrangementType, NumberOfPayments, ArrangedPaymentAmount, Frequency, "
            + "DueByDays, DownPaymentAmount, DownPaymentDueDays, PaymentAveraged, PaymentsOnly, PayOldestFirst, IncludeCurrent, DefaultTemplate";

        /// <summary>SQL that stores templates, each given as the values of Columns.</summary>
        public static string Templates(params string[] values)
        {
            // Example: Templates("'A', 1, ...", "'B', 2, ...") gives one INSERT with VALUES ('A',
            // 1, ...), ('B', 2, ...). Each string must hold all thirteen values in the order of
            // Columns.
            return "INSERT INTO ArrangementTemplate (" + Columns + ") VALUES (" + string.Join("), (", values) + ");";
        }

        /// <summary>The stored values of the named template, in the order of Columns, or null.</summary>
        public string Row(string name)
        {
            // SQLite's || joins the columns into one string such as
            // "Platinum|2|0|99|3|0|50.25|10|0|0|1|1|0". A row that is missing gives null.
            return (string)Host.Sql("SELECT " + Columns.Replace(", ", " || '|' || ") + " FROM ArrangementTemplate WHERE TemplateID = '" + name + "';");
        }

        public int Count() { return int.Parse((string)Host.Sql("SELECT count(*) FROM ArrangementTemplate;")); }

        public void Dispose() { Directory.Delete(root, true); }
    }

    public class AppWithoutRights : App
    {
        public AppWithoutRights() : base("") { }
    }

    /// <summary>
    /// xUnit creates each fixture once for all test classes in the "app" collection and disposes it
    /// after the last of them, so those tests share the two running copies.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<App>, ICollectionFixture<AppWithoutRights> { }

    /// <summary>One page as a browser shows it; a post sends its enabled fields as a browser would.</summary>
    public class View
    {
        private readonly AppHost host;
        private readonly string page, query;
        public string Html;

        public View(AppHost host, string address)
        {
            this.host = host;
            string[] parts = address.TrimStart('/').Split('?');
            page = parts[0];
            query = parts[1];
            Html = host.Send(page, query, null)[1];
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            // Only name="value" pairs are read, and their values are HTML-decoded. A bare
            // attribute with no value is not seen, and a tag that repeats a name makes
            // ToDictionary throw.
            return Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        private IEnumerable<Dictionary<string, string>> Inputs()
        {
            return Regex.Matches(Html, "<input\\b[^>]*>").Cast<Match>().Select(m => Attributes(m.Value));
        }

        private Dictionary<string, string> Element(string id)
        {
            // Inputs are searched before lists. An id matches exactly or as the end of a prefixed
            // client id, so "btnSave" also finds "x_btnSave". No match gives null.
            return Inputs().Concat(Regex.Matches(Html, "<select\\b[^>]*>").Cast<Match>().Select(m => Attributes(m.Value)))
                .FirstOrDefault(a => a.ContainsKey("id") && (a["id"] == id || a["id"].EndsWith("_" + id)));
        }

        public bool Enabled(string id) { return !Element(id).ContainsKey("disabled"); }

        public bool Checked(string id) { return Element(id).ContainsKey("checked"); }

        /// <summary>
        /// The setup page signals that it is finished by writing a script that posts back its
        /// parent page, and that script is taken as the window having closed.
        /// </summary>
        public bool Closed { get { return Html.Contains("window.parent.__doPostBack"); } }

        public bool Shown(string id) { return Regex.IsMatch(Html, "id=\"(\\w+_)?" + id + "\""); }

        /// <summary>The value an input shows, or the selected option of a list.</summary>
        public string Value(string id)
        {
            // A list is read from the option whose tag starts with "selected". The list must have
            // one, or the value lookup throws.
            Match select = Regex.Match(Html, "<select[^>]*id=\"(\\w+_)?" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            if (select.Success)
                return Attributes(Regex.Match(select.Groups[2].Value, "<option selected[^>]*>").Value)["value"];
            return Element(id).TryGetValue("value", out string value) ? value : "";
        }

        private Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Mirrors what a browser submits: disabled or unnamed inputs are skipped, an input
            // without a type counts as text, text and hidden inputs are always sent, and other
            // inputs are sent only when checked.
            foreach (Dictionary<string, string> input in Inputs().Where(a => !a.ContainsKey("disabled") && a.ContainsKey("name")))
            {
                string type = input.TryGetValue("type", out string t) ? t : "text";
                // A checked checkbox sends "on". For a radio group, the value of the last checked
                // radio wins.
                if (type == "text" || type == "hidden" || input.ContainsKey("checked"))
                    fields[input["name"]] = type == "checkbox" ? "on" : input.TryGetValue("value", out string v) ? v : "";
            }
            foreach (Match select in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> attributes = Attributes(select.Groups[1].Value);
                Match option = Regex.Match(select.Groups[2].Value, "<option selected[^>]*>");
                // When no option is marked selected, the first option is sent, as a browser does;
                // a list without options sends nothing.
                option = option.Success ? option : Regex.Match(select.Groups[2].Value, "<option[^>]*>");
                if (!attributes.ContainsKey("disabled") && option.Success)
                    fields[attributes["name"]] = Attributes(option.Value)["value"];
            }
            return fields;
        }

        /// <summary>
        /// Posts the form back as raised by the control with the given id; changes are pairs of an id
        /// and a value ("on" checks a box or radio, null clears a box).
        /// </summary>
        public View Post(string target, string argument = "", params string[] changes)
        {
            Dictionary<string, string> fields = Fields();
            // Changes come in pairs of an id and a value, so an odd count throws. For a radio, the
            // value in the pair is ignored and the radio's own value is sent for its group.
            for (int i = 0; i < changes.Length; i += 2)
            {
                Dictionary<string, string> element = Element(changes[i]);
                if (element.TryGetValue("type", out string type) && type == "radio")
                    fields[element["name"]] = element["value"];
                else if (changes[i + 1] == null)
                    fields.Remove(element["name"]);
                else
                    fields[element["name"]] = changes[i + 1];
            }
            // An input or list found by id is named by its id with '_' turned to '$', as ASP.NET
            // names controls. Anything else is sent as given, so "grdArrangementTemplate" with
            // "Open$1" raises that grid's command.
            fields["__EVENTTARGET"] = Element(target)?["id"].Replace('_', '$') ?? target;
            fields["__EVENTARGUMENT"] = argument;
            // The post goes to the page and query this view was opened with, and its answer
            // replaces Html, so one View follows the page through a chain of posts.
            Html = host.Send(page, query, string.Join("&", fields.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value))))[1];
            return this;
        }

        /// <summary>The setup window the page shows, if any.</summary>
        public View Window()
        {
            Match frame = Regex.Match(Html, "<iframe src=\"([^\"]*)\"");
            return frame.Success ? new View(host, WebUtility.HtmlDecode(frame.Groups[1].Value)) : null;
        }
    }
}
