/*
 * Opens a locally hosted web application in the default browser, building its address from a
 * virtual directory name read from the local machine registry. The argument "/visual" selects the
 * visualization demo page, otherwise the index page.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;

namespace Launcher
{
	class Program
	{
		static void Main(string[] args)
		{
			AssemblyTitleAttribute titleAttribute = null;
			
			try 
			{
				titleAttribute = (AssemblyTitleAttribute) Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];

				RegistryKey key = Registry.LocalMachine;
				// OpenSubKey returns null for a missing key, so the next call then throws and the
				// catch shows the error box.
				key = key.OpenSubKey("SOFTWARE");
				key = key.OpenSubKey("ALLANEX OPCWebExplorer");
	        
				// Only an exact, case-sensitive whole argument matches; IndexOf returns -1
				// otherwise.
				if (Array.IndexOf<string>(args, "/visual") >= 0) 
				{
					MessageBox.Show("The visualization demo is configured for the OPC Simulation Server only, you can't change any settings here. Please launch the non-visualization application if you intend to connect to other OPC servers.", titleAttribute.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					Process.Start("http://localhost/" + key.GetValue("VirtualDirectory").ToString() + "/visualdemo.aspx");
				} else 
				{
					Process.Start("http://localhost/" + key.GetValue("VirtualDirectory").ToString() + "/index.aspx");
				}
			} 
			catch 
			{
				MessageBox.Show("Could not run. Make sure " + titleAttribute.Title + " is installed correctly!", titleAttribute.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	}

}
