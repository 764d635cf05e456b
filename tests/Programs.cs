/*
 * Test helpers that start built programs with mono through the stubs/env script, optionally
 * pointing mono's registry at a given path, and return their standard output, first pressing
 * Return in a message box with xdotool when asked.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Starts a built program as the README does: mono through stubs/env.
	public static class Programs
	{
		public static readonly string Root = FindRoot();

		static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs parent directories until the solution file appears; trimming the trailing
			// slash matters, since GetDirectoryName("/a/b/") returns "/a/b" and the loop would not
			// advance.
			while (!File.Exists(Path.Combine(dir, "OPCWebExplorer.slnx")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		public static ProcessStartInfo Info(string file, string args, string registry = null)
		{
			ProcessStartInfo info = new ProcessStartInfo(Path.Combine(Root, "stubs/env"), file + " " + args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			if (registry != null)
				info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
			return info;
		}

		// Runs mono <program>; closeBox closes the message box that must show first.
		public static string Run(string program, string args = "", string registry = null, bool closeBox = false)
		{
			using (Process process = Process.Start(Info("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + " " + args, registry)))
			{
				if (closeBox)
					Assert.True(CloseBox(), "no message box");
				// After 30 seconds the program is killed, and whatever output it wrote is still
				// returned.
				if (!process.WaitForExit(30000))
					process.Kill();
				return process.StandardOutput.ReadToEnd();
			}
		}

		// Finds the window captioned with the product's title and presses Return in it.
		static bool CloseBox()
		{
			// The sync search waits for a matching window, and timeout caps that at 30 seconds, so
			// an empty first line means none appeared.
			Process search = Process.Start(Info("timeout", "30 xdotool search --sync --name OPCWebExplorer"));
			string id = search.StandardOutput.ReadLine();
			search.WaitForExit();
			if (string.IsNullOrEmpty(id))
				return false;
			Process.Start(Info("xdotool", "key --window " + id + " Return")).WaitForExit();
			return true;
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
