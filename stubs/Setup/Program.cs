// Stand-in for the setup package: it runs the add-in's installer custom action with the
// parameters the package would hand it (/KEY=value), as Install then Commit, or Uninstall with /u.
using System;
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using NorvoLix.Install;

internal static class Program
{
    private static int Main(string[] args)
    {
        var uninstall = args.Contains("/u", StringComparer.OrdinalIgnoreCase);
        var action = new InstallerCustomAction { Context = new InstallContext() };
        foreach (var arg in args.Where(a => a.StartsWith("/") && a.Contains("=")))
        {
            var pair = arg.Substring(1).Split(new[] { '=' }, 2);
            action.Context.Parameters[pair[0]] = pair[1];
        }
        var state = new Hashtable();
        try
        {
            if (uninstall)
            {
                action.Uninstall(state);
            }
            else
            {
                action.Install(state);
                action.Commit(state);
            }
            Console.WriteLine(uninstall ? "Uninstalled." : "Installed.");
            return 0;
        }
        catch (Exception e)
        {
            Console.WriteLine("Setup failed: " + e.GetType().Name + ": " + e.Message);
            return 1;
        }
    }
}
