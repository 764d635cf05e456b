/*
 * Runs the helper executables through Programs.Run and checks the lines they print: uninstall
 * through msiexec, opening the explorer or demo page, and the install and uninstall custom actions
 * run by CustomActionHost. The cases named as lacking a registry key pass a fresh
 * Programs.TempDir() as the third argument and expect the command line to be missing from the
 * output.
 */
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		/// <summary>
		/// Base URL under which the launchers open pages.
		/// </summary>
		const string Url = "http://localhost/opcnet/";

		[Fact]
		public void UninstallerStartsMsiexecWithTheStoredProductCode()
		{
			Assert.Contains("msiexec: /qf /x {8E2A6F10-4C3B-4B7D-9A51-2F7C0D3E6A14}\n", Programs.Run("Uninstaller.exe"));
		}

		[Fact]
		public void UninstallerWithoutRegistryKeyShowsErrorAndStartsNothing()
		{
			Assert.DoesNotContain("msiexec", Programs.Run("Uninstaller.exe", "", Programs.TempDir(), true));
		}

		[Fact]
		public void LauncherOpensTheExplorerPage()
		{
			Assert.Contains("browser: " + Url + "index.aspx\n", Programs.Run("Launcher.exe"));
		}

		[Fact]
		public void LauncherVisualShowsNoticeThenOpensTheDemo()
		{
			Assert.Contains("browser: " + Url + "visualdemo.aspx\n", Programs.Run("Launcher.exe", "/visual", null, true));
		}

		[Fact]
		public void LauncherWithoutRegistryKeyShowsError()
		{
			Assert.DoesNotContain("browser", Programs.Run("Launcher.exe", "", Programs.TempDir(), true));
		}

		[Fact]
		public void LauncherDemoShowsNoticeThenOpensTheDemo()
		{
			Assert.Contains("browser: " + Url + "visualdemo.aspx\n", Programs.Run("LauncherDemo.exe", "", null, true));
		}

		[Fact]
		public void InstallPointsConfigAtTheLocalService()
		{
			string dir = Path.Combine(Programs.TempDir(), "opcnet");
			Directory.CreateDirectory(dir);
			// The existing config points elsewhere, so the test can see the install rewrite it.
			File.WriteAllText(Path.Combine(dir, "config.xml"), "<config><ServiceURL>http://elsewhere</ServiceURL></config>");

			// CustomActionHost splits each argument at its first '=', so DIR becomes an install
			// parameter. Empty output means no InstallException message was printed.
			Assert.Equal("", Programs.Run("CustomActionHost.exe", "'DIR=" + dir.Replace('/', '\\') + "\\'"));
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(dir, "config.xml"));
			Assert.Equal("http://localhost/opcnet/XML-DA/SAEAutomation.OPCSimDA.3.asmx", doc.SelectSingleNode("//config/ServiceURL").InnerText);
		}

		[Fact]
		public void InstallWithoutConfigFails()
		{
			// A folder without config.xml makes the install step fail with this message.
			Assert.Equal("Could not create XML configuration file\n", Programs.Run("CustomActionHost.exe", "DIR=" + Programs.TempDir()));
		}

		[Fact]
		public void UninstallStopsTheSimulationRuntimeOnlyWithSim()
		{
			using (Process runtime = Process.Start(Programs.Info("OPCSimRuntime", "60")))
			{
				// Gives the runtime time to start before the uninstall tries to stop it.
				System.Threading.Thread.Sleep(500);
				Programs.Run("CustomActionHost.exe", "/u");
				// /u alone must leave the runtime running; only SIM=1 stops it, within five
				// seconds.
				Assert.False(runtime.HasExited);
				Programs.Run("CustomActionHost.exe", "/u SIM=1");
				Assert.True(runtime.WaitForExit(5000));
			}
		}
	}
}
