/*
 * Reads a stored product code from under HKLM\SOFTWARE and launches msiexec to uninstall that
 * product, showing its full interface. If any step throws, it shows an error box titled with this
 * assembly's title instead.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace Uninstaller
{
    class Program
    {
        static void Main(string[] args)
        {
            AssemblyTitleAttribute assemblyTitle = null;

            try
            {
                assemblyTitle = (AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];

                RegistryKey key;
                key = Registry.LocalMachine;
                key = key.OpenSubKey("SOFTWARE");
                key = key.OpenSubKey(@"ALLANEX OPCWebExplorer");
                string appId = key.GetValue("AppID").ToString().Replace("\"", "");
                Process process = new Process();
                process.StartInfo.FileName = @"msiexec.exe";
                // With msiexec, /x uninstalls the given product and /qf shows the full user
                // interface.
                process.StartInfo.Arguments = @"/qf /x """ + appId + @"""";
                // The process is not awaited, so Main returns while msiexec runs.
                process.Start();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Could not uninstall. Make sure "
                    + assemblyTitle.Title + " is installed correctly!", assemblyTitle.Title,
                    System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
