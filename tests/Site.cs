/*
 * Builds one running copy of the site, shared by the "site" collection. It picks a free loopback
 * port, copies opc_net to a temp folder and rewrites the base URL in every config.xml to that
 * port. It then starts start-site with PORT and SITE and waits until services.aspx answers. Get
 * and Post are the HTTP helpers the tests use, and Dispose stops the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
	// The site on its own copy of opc_net and a free port, started with the README's command
	// (start-site); its config files point at the OPC server stand-in on that port.
	public class Site : IDisposable
	{
		public readonly string Folder = Path.Combine(Programs.TempDir(), "opcnet");
		public readonly string Url;
		readonly Process server;

		public Site()
		{
			// Port 0 lets the system pick a free port. The listener is stopped so the server can
			// bind it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Url = "http://localhost:" + port + "/opcnet/";
			Copy(Path.Combine(Programs.Root, "opc_net"), Folder);
			// Every config.xml, including visualdemo's, gets the site's own URL.
			foreach (string config in Directory.GetFiles(Folder, "config.xml", SearchOption.AllDirectories))
				File.WriteAllText(config, File.ReadAllText(config).Replace("http://localhost/opcnet/", Url));

			ProcessStartInfo info = new ProcessStartInfo(Path.Combine(Programs.Root, "start-site"));
			info.UseShellExecute = false;
			info.EnvironmentVariables["PORT"] = port.ToString();
			info.EnvironmentVariables["SITE"] = Folder;
			server = Process.Start(info);
			// Retries every 500 ms. After 121 failed tries the filter is false, the WebException
			// escapes and the fixture fails.
			for (int i = 0; ; i++)
				try
				{
					Get("services.aspx");
					break;
				}
				catch (WebException) when (i < 120)
				{
					System.Threading.Thread.Sleep(500);
				}
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		public string Get(string path)
		{
			return new WebClient().DownloadString(Url + path);
		}

		public string Post(string path, string form)
		{
			WebClient client = new WebClient();
			client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
			return client.UploadString(Url + path, form);
		}

		public void Dispose()
		{
			// Sends kill to the server's process id, then waits for it to exit.
			Process.Start("kill", server.Id.ToString()).WaitForExit();
			server.WaitForExit();
		}
	}

	/// <summary>
	/// Ties Site to the collection name used by the test classes, so xUnit creates it once for all
	/// of them.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<Site> { }
}
