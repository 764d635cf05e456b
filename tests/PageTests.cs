/*
 * Tests the explorer page and the visual demo page over HTTP against the shared Site, checking
 * both the HTML they render and the config.xml the explorer page writes. The checked HTML covers
 * the settings fields, the selected options, the item textarea and the dTree script built from
 * item names. xUnit makes a new PageTests for each test, so the constructor snapshots config.xml
 * and Dispose writes it back, and no post or delete leaks into the next test. Post rebuilds the
 * page's form by first fetching the page and copying its hidden inputs, so their values go along
 * with every post.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	[Collection("site")]
	public class PageTests : IDisposable
	{
		/// <summary>
		/// Expected tree script for the default items. Node 0 is the root, and each dot-separated
		/// part becomes a node under the previous part. Only leaves get a watch link: its first
		/// argument is the node id and its second is the item's index in the sorted list. For
		/// example, Simulation.Tank.Level gives Simulation 1 under 0, Tank 7 under 1, and Level 8
		/// under 7 with watch('8','3').
		/// </summary>
		const string Tree = "d = new dTree('d');\nd.add(0, -1, 'Address space');\nd.add(1, 0, 'Simulation');\nd.add(2, 1, 'Clock');\n"
			+ "d.add(3, 2, 'Second', 'javascript:watch(\\'3\\', \\'0\\')');\nd.add(4, 1, 'Line');\n"
			+ "d.add(5, 4, 'Count', 'javascript:watch(\\'5\\', \\'1\\')');\nd.add(6, 4, 'Label', 'javascript:watch(\\'6\\', \\'2\\')');\n"
			+ "d.add(7, 1, 'Tank');\nd.add(8, 7, 'Level', 'javascript:watch(\\'8\\', \\'3\\')');\n"
			+ "d.add(9, 7, 'Pump', 'javascript:watch(\\'9\\', \\'4\\')');\ndocument.write(d);\n";
		/// <summary>
		/// Folders and Devices nest names and DataItems are leaves, so this yields
		/// Plant.Tank.Level, Plant.Tank.Pump and Line.Count.
		/// </summary>
		const string ServerConfiguration = "<Configuration><Folders>Plant<Devices>Tank<DataItems>Level</DataItems><DataItems>Pump</DataItems>"
			+ "</Devices></Folders><Folders>Line<DataItems>Count</DataItems></Folders></Configuration>";

		readonly Site site;
		readonly string config;
		readonly string original;

		public PageTests(Site site)
		{
			this.site = site;
			config = Path.Combine(site.Folder, "config.xml");
			// Read per test, because each test gets its own instance and Dispose restores exactly
			// this text.
			original = File.ReadAllText(config);
		}

		public void Dispose()
		{
			File.WriteAllText(config, original);
		}

		// Posts the page's form as a browser does: its hidden fields, the settings and the file input.
		string Post(string page, string url, string mode, string rate, string items, string file)
		{
			string boundary = Guid.NewGuid().ToString("N");
			StringBuilder body = new StringBuilder();
			// The pattern takes type="hidden" before or after the id and an optional value. A
			// field without a value leaves group 2 empty, so it is posted with an empty value.
			foreach (Match field in Regex.Matches(site.Get(page), "<input (?:type=\"hidden\" )?name=\"(\\w+)\" id=\"\\w+\" (?:type=\"hidden\" )?(?:value=\"([^\"]*)\" )?/>"))
				body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Groups[1].Value + "\"\r\n\r\n" + field.Groups[2].Value + "\r\n");
			// Flat name/value pairs, read two at a time below.
			string[] fields = { "settingsUrl", url, "settingsMode", mode, "settingsRate", rate, "settingsItems", items };
			for (int i = 0; i < fields.Length; i += 2)
				body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i] + "\"\r\n\r\n" + fields[i + 1] + "\r\n");
			// An empty file string sends an empty filename and no content, as a browser does when
			// no file is chosen.
			body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"xmlFile\"; filename=\"" + (file == "" ? "" : "server.xml")
				+ "\"\r\nContent-Type: text/xml\r\n\r\n" + file + "\r\n--" + boundary + "--\r\n");
			WebClient client = new WebClient();
			client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
			// Returns the HTML the page answers the post with.
			return client.UploadString(site.Url + page, body.ToString());
		}

		[Fact]
		public void GetShowsTheSettingsAndTheItemTree()
		{
			string page = site.Get("index.aspx");
			// The default config points at the service on the site's own URL, uses subscription
			// and a rate of 10.
			Assert.Contains("value=\"" + site.Url + "XML-DA/SAEAutomation.OPCSimDA.3.asmx\"", page);
			Assert.Contains("<option selected=\"selected\" value=\"true\">subscription</option>", page);
			Assert.Contains("<option selected=\"selected\" value=\"10\">", page);
			// Items appear sorted, one per line, after a leading newline.
			Assert.Contains("\nSimulation.Clock.Second\nSimulation.Line.Count\nSimulation.Line.Label\nSimulation.Tank.Level\nSimulation.Tank.Pump</textarea>", page);
			Assert.Contains(Tree, page);
		}

		[Fact]
		public void PostedSettingsAreStoredSortedAndShown()
		{
			// Items are posted unsorted and CRLF-separated. The config must store them sorted,
			// each with an empty Description.
			string page = Post("index.aspx", "http://opc.example/da", "false", "5", "Simulation.Tank.Pump\r\nSimulation.Line.Count", "");
			Assert.Matches("<ServiceURL>http://opc.example/da</ServiceURL>\\s*<UpdateRate>5</UpdateRate>\\s*<UseSubscription>false</UseSubscription>\\s*<Items>\\s*"
				+ "<Item Name=\"Simulation.Line.Count\" Description=\"\" />\\s*<Item Name=\"Simulation.Tank.Pump\" Description=\"\" />\\s*</Items>", File.ReadAllText(config));
			Assert.Contains("value=\"http://opc.example/da\"", page);
			Assert.Contains("<option selected=\"selected\" value=\"false\">polling</option>", page);
			Assert.Contains("<option selected=\"selected\" value=\"5\">", page);
			Assert.Contains("d.add(3, 2, 'Count', 'javascript:watch(\\'3\\', \\'0\\')');", page);
			// an item without a dot, after an empty line, stands at the top of the tree
			Assert.Contains("d.add(2, 0, 'Plain', 'javascript:watch(\\'2\\', \\'1\\')');", Post("index.aspx", "http://opc.example/da", "false", "5", "Simulation.Tank.Pump\r\n\r\nPlain", ""));
		}

		[Fact]
		public void UploadedServerConfigurationGivesTheItems()
		{
			// With a file uploaded, the posted URL, mode and rate are not stored. Only the items
			// are replaced by the ones in the file, sorted.
			string page = Post("index.aspx", "http://opc.example/da", "false", "5", "", ServerConfiguration);
			Assert.Matches("<ServiceURL>" + site.Url + "XML-DA/SAEAutomation.OPCSimDA.3.asmx</ServiceURL>\\s*<UpdateRate>10</UpdateRate>\\s*<UseSubscription>true</UseSubscription>\\s*<Items>\\s*"
				+ "<Item Name=\"Line.Count\" Description=\"\" />\\s*<Item Name=\"Plant.Tank.Level\" Description=\"\" />\\s*<Item Name=\"Plant.Tank.Pump\" Description=\"\" />\\s*</Items>", File.ReadAllText(config));
			Assert.Contains("d.add(5, 4, 'Level', 'javascript:watch(\\'5\\', \\'1\\')');", page);
		}

		[Fact]
		public void VisualDemoShowsItsOwnItemsAndIgnoresPosts()
		{
			string demo = Path.Combine(site.Folder, "visualdemo/config.xml");
			string before = File.ReadAllText(demo);
			// The demo tree comes from visualdemo/config.xml, not from the posted items.
			Assert.Contains("d.add(4, 1, 'Tank');\nd.add(5, 4, 'Level', 'javascript:watch(\\'5\\', \\'1\\')');\nd.add(6, 4, 'Pump', 'javascript:watch(\\'6\\', \\'2\\')');\ndocument.write(d);",
				Post("visualdemo.aspx", "http://opc.example/da", "false", "5", "Other.Item", ""));
			Assert.Equal(before, File.ReadAllText(demo));
			Assert.Equal(original, File.ReadAllText(config));
		}

		[Fact]
		public void MissingConfigGivesDefaultsAndTheError()
		{
			// Dispose puts the file back after this test.
			File.Delete(config);
			string page = site.Get("index.aspx");
			// The HTML-encoded error text comes before the doctype. The page then falls back to a
			// default URL and a tree with only the root.
			Assert.StartsWith("Could not find file &quot;" + config + "&quot;<!DOCTYPE", page);
			Assert.Contains("value=\"http://localhost\"", page);
			Assert.Contains("d.add(0, -1, 'Address space');\ndocument.write(d);", page);
		}

		[Fact]
		public void ClickedItemIsWatchedAndWrittenInTheBrowser()
		{
			// Id 3 is Simulation.Tank.Level, the fourth item in sorted order.
			string level = Regex.Match(site.Get("services.aspx?read"), "<id>3</id>\n<value>([^<]*)</value>").Groups[1].Value;
			using (Process browser = Process.Start(Programs.Info("node", Path.Combine(Programs.Root, "tests/browser/watch.js") + " " + site.Url + " Level 77.5")))
			{
				// Reading all output before WaitForExit keeps a full pipe from blocking the child.
				string output = browser.StandardOutput.ReadToEnd();
				browser.WaitForExit();
				// The script shows the value read earlier, then writes 77.5 and reports S_OK and
				// the shown value.
				Assert.Matches("^name: Simulation.Tank.Level\nvalue: " + Regex.Escape(level) + "\ntype: System.Double\ntime: \\d\\d-\\d\\d-\\d{4} [0-9:.]+\n"
					+ "quality: good\naccess: read/write\nwrite: S_OK\nshown: 77.5\n$", output);
			}
		}
	}
}
