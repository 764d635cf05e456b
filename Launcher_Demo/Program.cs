/*
 * Reads the assembly title for dialog captions and finds a registry key for an installed web
 * component. It then shows a notice and opens a local demo page built from that key's virtual
 * directory; any failure ends in an error dialog.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;

namespace Launcher_Demo
{
    class Program
    {
        static void Main(string[] args)
        {
          System.Reflection.AssemblyTitleAttribute assemblyTitle=null;
            try
            {
                 assemblyTitle = (AssemblyTitleAttribute)Assembly.GetExecutingAssembly().
                    GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
                //check if the web component is installed correctly
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                rk = rk.OpenSubKey("SOFTWARE");
                // OpenSubKey returns null when the key is absent, so a missing key only throws at
                // the GetValue call below, after the notice has already appeared.
                rk = rk.OpenSubKey("ALLANEX OPCWebExplorer");

                MessageBox.Show("The visualization demo is configured for the OPC Simulation Server only, " +
                 "you can't change any settings here. Please launch the non-visualization application if you intend to connect to other OPC servers.",
                       assemblyTitle.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        
                // A missing VirtualDirectory value also throws here and lands in the catch.
                Process.Start("http://localhost/" + rk.GetValue("VirtualDirectory").ToString() + "/visualdemo.aspx");
                
            }
            catch
            {
                MessageBox.Show("Could not run. Make sure " + assemblyTitle.Title + " is installed correctly!", assemblyTitle.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
