/*
 * Calls services.aspx with one query command per request: connect, read, subscribe, poll, cancel,
 * write and property. It checks the XML replies for status, item ids, values and escaping. Item
 * ids follow the sorted item order, so 1 is Line.Count, 2 Line.Label, 3 Tank.Level and 4
 * Tank.Pump. The tests share one Site with PageTests through the collection, so they run one at a
 * time, and a value written here can be seen by later reads.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	[Collection("site")]
	public class ServicesTests
	{
		readonly Site site;

		public ServicesTests(Site site)
		{
			this.site = site;
		}

		[Fact]
		public void ConnectAndReadGiveTheStandInValues()
		{
			string connect = site.Get("services.aspx?connect");
			// Connect opens with S_OK and READ as the subscription, then gives each item with full
			// details. Read gives only id and value.
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<opcExplorer>\n<status>S_OK</status>\n<subscription>READ</subscription>\n", connect);
			Assert.Matches(@"<item>\n<id>2</id>\n<value>Line 1</value>\n<name>Simulation.Line.Label</name>\n<description>Line name</description>\n"
				+ @"<type>System.String</type>\n<time>\d\d-\d\d-\d{4} \d\d:\d\d:\d\d\.\d{3}</time>\n<quality>good</quality>\n</item>", connect);
			Assert.Contains("<item>\n<id>4</id>\n<value>True</value>\n</item>\n", site.Get("services.aspx?read"));
		}

		[Fact]
		public void SubscriptionDeliversChangesUntilCancelled()
		{
			// The sid is the number in the subscribe reply. An empty match means the reply
			// differed.
			string sid = Regex.Match(site.Get("services.aspx?subscribe"), "<status>S_OK</status>\n<subscription>(\\d+)</subscription>\n<item>\n<id>0</id>").Groups[1].Value;
			Assert.NotEqual("", sid);
			site.Post("services.aspx?write", "name=Simulation.Line.Count&value=8&type=System.Int32");
			// Count (id 1) was written after subscribing, so the poll must report it changed to 8.
			Assert.Matches("<status>S_OK</status>\n(.|\n)*<item>\n<id>1</id>\n<value>8</value>\n<time>", site.Post("services.aspx?poll", "sid=" + sid));
			Assert.Contains("<status>S_OK</status>", site.Post("services.aspx?cancel", "sid=" + sid));
			// Once cancelled, the same sid is refused.
			Assert.Contains("<status>E_INVALID</status>\n<error>Invalid subscription ID!</error>", site.Post("services.aspx?poll", "sid=" + sid));
		}

		[Fact]
		public void WriteStoresTheValueAndReportsTheServersRefusal()
		{
			Assert.Contains("<status>S_OK</status>", site.Post("services.aspx?write", "name=Simulation.Tank.Level&value=12.25&type=System.Double"));
			Assert.Contains("<item>\n<id>3</id>\n<value>12.25</value>\n", site.Get("services.aspx?read"));
			Assert.Contains("<status>E_FAIL</status>\n<error>The item Simulation.Clock.Second is read only.</error>",
				site.Post("services.aspx?write", "name=Simulation.Clock.Second&value=3&type=System.Int32"));
			// abc cannot be converted to a Double, so the write fails.
			Assert.Contains("<status>E_FAIL</status>\n<error>", site.Post("services.aspx?write", "name=Simulation.Tank.Level&value=abc&type=System.Double"));
			// The form-encoded value decodes to Fish & Chips <1>, which the read must XML-escape.
			site.Post("services.aspx?write", "name=Simulation.Line.Label&value=Fish+%26+Chips+%3C1%3E&type=System.String");
			string read = site.Get("services.aspx?read");
			site.Post("services.aspx?write", "name=Simulation.Line.Label&value=Line+1&type=System.String");
			Assert.Contains("<item>\n<id>2</id>\n<value>Fish &amp; Chips &lt;1&gt;</value>\n", read);
		}

		[Fact]
		public void PropertiesGiveAccessRightsAndNoQueryGivesNull()
		{
			string properties = site.Get("services.aspx?property");
			Assert.Contains("<item access=\"read only\">Simulation.Clock.Second</item>\n", properties);
			Assert.Contains("<item access=\"read/write\">Simulation.Tank.Level</item>\n", properties);
			// A request with no query gives S_NULL.
			Assert.Contains("<status>S_NULL</status>", site.Get("services.aspx"));
		}

		[Fact]
		public void FailedServerCallsGiveTheirStatus()
		{
			string config = Path.Combine(site.Folder, "config.xml");
			string original = File.ReadAllText(config);
			// Points the service URL at a missing endpoint. This relies on services.aspx rereading
			// config.xml per request.
			File.WriteAllText(config, original.Replace("SAEAutomation.OPCSimDA.3.asmx", "Missing.asmx"));
			try
			{
				Assert.Contains("<status>E_FAIL</status>\n<error>", site.Post("services.aspx?cancel", "sid=1"));
				Assert.Contains("<status>E_FAIL</status>\n<error>", site.Get("services.aspx?property"));
			}
			finally
			{
				// Restores the config even when an assertion fails.
				File.WriteAllText(config, original);
			}
		}
	}
}
