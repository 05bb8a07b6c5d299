// Stand-in for the WiX Burn engine, the native Windows host that loads the setup front end and
// cannot run here. Start it as Burn starts a bundle:
//   BurnHost.exe [-version 1.0.0.0] [-uninstall] [-quiet] [-fail detect|apply]
// -version is the bundle's version, -uninstall the action (install when absent), -quiet display
// None (Full when absent) and -fail makes detection, or the first apply, report an engine error.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var versionIndex = Array.IndexOf(args, "-version");
            var failIndex = Array.IndexOf(args, "-fail");
            var engine = new StandInEngine(
                new Version(versionIndex >= 0 ? args[versionIndex + 1] : "1.0.0.0"),
                failIndex >= 0 ? args[failIndex + 1] : null);

            return engine.Run(CreateCommand(
                args.Contains("-uninstall") ? LaunchAction.Uninstall : LaunchAction.Install,
                args.Contains("-quiet") ? Display.None : Display.Full));
        }

        /// <summary>
        /// Burn fills the Command structure natively; its fields are not public. No BA command line
        /// is passed: Command.GetCommandLineArgs would call shell32, which Mono does not have.
        /// </summary>
        public static Command CreateCommand(LaunchAction action, Display display)
        {
            object command = new Command();
            typeof(Command).GetField("action", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, action);
            typeof(Command).GetField("display", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, display);
            return (Command)command;
        }
    }
}
