using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;

namespace CustomActionHost
{
  /// <summary>
  /// Example host that does Windows Installer's part for CustomAction:
  ///   CustomActionHost [/u] DIR=\path\to\site\ [SIM=1]
  /// runs OnAfterInstall, or OnBeforeUninstall with /u, as Installer.Install/Uninstall would.
  /// </summary>
  class Program
  {
    static int Main(string[] args)
    {
      CustomActions.CustomAction action = new CustomActions.CustomAction();
      action.Context = new InstallContext();
      string step = "OnAfterInstall";
      foreach (string arg in args)
      {
        int split = arg.IndexOf('=');
        if (split > 0)
          action.Context.Parameters[arg.Substring(0, split)] = arg.Substring(split + 1);
        else if (arg == "/u")
          step = "OnBeforeUninstall";
      }
      try
      {
        typeof(Installer).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)
          .Invoke(action, new object[] { new Hashtable() });
      }
      catch (TargetInvocationException e) when (e.InnerException is InstallException)
      {
        Console.WriteLine(e.InnerException.Message);
        return 1;
      }
      return 0;
    }
  }
}
