/*
 * Installer custom action for a setup's install and uninstall steps. After install it rewrites the
 * ServiceURL element of config.xml in the install folder, using that folder's last path segment in
 * the URL. Before uninstall, when the SIM parameter is "1", it kills each running OPCSimRuntime
 * process. Failures in either step are rethrown as InstallException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

namespace CustomActions
{
  [RunInstaller(true)]
  public class CustomAction : System.Configuration.Install.Installer
  {
    private string setupDirectory;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public CustomAction() : base()
          {
        // This call is required by the Designer.
        InitializeComponent();
        // Indexing [0] takes the first AssemblyTitleAttribute and throws if the assembly has none.
        AssemblyTitleAttribute assemblyTitle = (AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes( typeof(AssemblyTitleAttribute), false )[0];
        // For example, Program Files plus title "Tool" gives "<Program Files>\Tool".
        setupDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\" + assemblyTitle.Title;
      }

      protected override void OnAfterInstall(IDictionary savedState)
      {
        base.OnAfterInstall (savedState);
        try 
        {
          string installed = Context.Parameters["DIR"];
          // Trailing backslashes are trimmed so that, after reversing, split[0] is the folder
          // name: "C:\inetpub\Sim\" gives "Sim".
          string[] split = installed.TrimEnd('\\').Split('\\');
          Array.Reverse(split);
          XmlDocument doc = new XmlDocument();
          doc.Load(installed + @"\config.xml");
          XmlNode node = doc.SelectSingleNode(@"//config/ServiceURL");
          node.InnerText = "http://localhost/" + split[0] + "/XML-DA/SAEAutomation.OPCSimDA.3.asmx";
          doc.Save(installed + @"\config.xml");
        }
        catch (Exception e)
        {
          throw new InstallException("Could not create XML configuration file", e);
        }
      }

      protected override void OnBeforeUninstall(IDictionary savedState)
      {
        try 
        {
          // A missing SIM parameter compares unequal to "1", so no process is touched.
          if (Context.Parameters["SIM"] == "1")
          {
            Process[] processlist = Process.GetProcessesByName("OPCSimRuntime");
            foreach (Process process in processlist)
            {
              process.Kill();
              // Each process is waited on until it ends before moving on.
              process.WaitForExit();
              process.Close();
            }
          }
        }
        catch (Exception e)
        {
          throw new InstallException("Could not uninstall OPC Simulation Server", e);
        }
        // The base uninstall runs only after the kills; an exception above skips it.
        base.OnBeforeUninstall (savedState);
      }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    }
    #endregion
  }
}
