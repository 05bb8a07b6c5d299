// Stand-in for the WiX Burn engine (IBootstrapperEngine). It creates the bootstrapper application
// through BootstrapperApplicationFactory (the assembly named in App.config), calls OnStartup and
// answers Detect, Plan and Apply with the callbacks the BA listens to, at once on the caller's thread
// (from an engine thread of its own the callbacks would reach the form while Mono's InvokeRequired is
// still false, until the form is shown). It keeps the install state where Burn and the bundle's
// package would on Windows: the bundle's key under HKCU\...\Uninstall, HKCU\Software\PrivaLix\GMail Backup
// and the program folder LocalApplicationData\PrivaLix\GMail Backup\bin (paths joined with '\', as on
// Windows: run under MONO_IOMAP=all). Run returns the exit code the BA passes to Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace BurnHost
{
    public class StandInEngine : IBootstrapperEngine
    {
        /// <summary>
        /// Shared by every version of the bundle: another bundle registered with it is a related bundle.
        /// </summary>
        private const string UpgradeCode = "{3C5E2D74-8A41-4F0B-9C7E-51D2A6B8E093}";
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string ProgramKey = @"Software\PrivaLix\GMail Backup";
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_INSTALLFAILURE = unchecked((int)0x80070643);

        private readonly ManualResetEvent m_quit = new ManualResetEvent(false);
        private readonly Dictionary<string, object> m_variables = new Dictionary<string, object>();
        private readonly Version m_version;
        private readonly string m_bundleCode;
        private string m_fail;
        private IBootstrapperApplication m_application;
        private LaunchAction m_plannedAction;
        private int m_exitCode;

        public StandInEngine(Version version, string fail)
        {
            m_version = version;
            m_fail = fail;
            // Each version is its own bundle: its code is made from the upgrade code and the version.
            m_bundleCode = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(UpgradeCode + version))).ToString("B");
            m_variables["WixBundleVersion"] = version;
            m_variables["WixBundleProviderKey"] = m_bundleCode;
        }

        private static string ProgramFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PrivaLix\GMail Backup\bin"; }
        }

        /// <summary>
        /// Starts the BA and waits until it calls Quit; returns its exit code.
        /// </summary>
        public int Run(Command command)
        {
            m_application = new BootstrapperApplicationFactory().Create(this, ref command);
            m_application.OnStartup();
            m_quit.WaitOne();
            m_application.OnShutdown();
            return m_exitCode;
        }

        public void Plan(LaunchAction action)
        {
            m_plannedAction = action;
            m_application.OnPlanComplete(0);
        }

        public void Quit(int dwExitCode)
        {
            m_exitCode = dwExitCode;
            m_quit.Set();
        }

        public void Log(LogLevel level, string wzMessage)
        {
            Console.WriteLine("{0}: {1}", level, wzMessage);
        }

        /// <summary>
        /// A failed detection is reported through OnError and goes no further.
        /// </summary>
        public void Detect(IntPtr hwndParent)
        {
            Dictionary<string, Version> bundles;
            try
            {
                if (m_fail == "detect")
                    throw new IOException("Failed to read the bundle registration.");
                bundles = RegisteredBundles();
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return;
            }

            m_application.OnDetectBegin(bundles.Keys.Any(IsThisBundle), 1);
            foreach (var bundle in bundles.Where(bundle => !IsThisBundle(bundle.Key)))
            {
                var operation = bundle.Value > m_version ? RelatedOperation.Downgrade
                    : bundle.Value.Major == m_version.Major ? RelatedOperation.MinorUpdate : RelatedOperation.MajorUpgrade;
                m_application.OnDetectRelatedBundle(bundle.Key, RelationType.Upgrade, string.Empty, false, Engine.VersionToLong(bundle.Value), operation);
            }
            m_application.OnDetectComplete(0);
        }

        public void Apply(IntPtr hwndParent)
        {
            m_application.OnApplyBegin();
            m_application.OnProgress(0, 0);
            var status = 0;
            try
            {
                // An injected apply failure fails the first apply only, so Retry can succeed.
                if (m_fail == "apply")
                {
                    m_fail = null;
                    throw new IOException("Fatal error during installation.");
                }
                if (m_plannedAction == LaunchAction.Uninstall)
                    Remove();
                else
                    Install();
                m_application.OnProgress(100, 100);
            }
            catch (Exception ex)
            {
                ReportError(ex);
                status = E_INSTALLFAILURE;
            }
            m_application.OnApplyComplete(status, ApplyRestart.None);
        }

        /// <summary>
        /// Install and repair both lay down the program and register it; the bundle takes over the
        /// registration of older versions.
        /// </summary>
        private void Install()
        {
            Directory.CreateDirectory(ProgramFolder);
            var mainExecutable = ProgramFolder + @"\Console.exe";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Console.sh"), mainExecutable, true);
            using (var key = Registry.CurrentUser.CreateSubKey(ProgramKey))
                key.SetValue("MainExecutable", mainExecutable);

            foreach (var code in RegisteredBundles().Keys.Where(code => !IsThisBundle(code)))
                Registry.CurrentUser.DeleteSubKeyTree(UninstallKey + "\\" + code);
            using (var key = Registry.CurrentUser.CreateSubKey(UninstallKey + "\\" + m_bundleCode))
            {
                key.SetValue("BundleUpgradeCode", UpgradeCode);
                key.SetValue("DisplayName", "PrivaLix GMail Backup Freeware");
                key.SetValue("DisplayVersion", m_version.ToString());
                key.SetValue("QuietUninstallString", string.Format("\"{0}\" -uninstall -quiet -version {1}", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BurnHost.exe"), m_version));
            }
        }

        /// <summary>
        /// Removes what Install laid down; files the program added keep the bin folder.
        /// </summary>
        private void Remove()
        {
            Registry.CurrentUser.DeleteSubKeyTree(UninstallKey + "\\" + m_bundleCode, false);
            Registry.CurrentUser.DeleteSubKeyTree(ProgramKey, false);
            File.Delete(ProgramFolder + @"\Console.exe");
            if (Directory.Exists(ProgramFolder) && !Directory.EnumerateFileSystemEntries(ProgramFolder).Any())
                Directory.Delete(ProgramFolder);
        }

        /// <summary>
        /// Code and version of each bundle registered with this bundle's upgrade code, this one included.
        /// </summary>
        private static Dictionary<string, Version> RegisteredBundles()
        {
            var bundles = new Dictionary<string, Version>();
            using (var uninstall = Registry.CurrentUser.CreateSubKey(UninstallKey))
                foreach (var code in uninstall.GetSubKeyNames())
                    using (var key = uninstall.OpenSubKey(code))
                        if (UpgradeCode.Equals(key.GetValue("BundleUpgradeCode")))
                            bundles[code] = new Version((string)key.GetValue("DisplayVersion"));
            return bundles;
        }

        /// <summary>
        /// Registry key names are not case-sensitive (Mono keeps them in lower case).
        /// </summary>
        private bool IsThisBundle(string code)
        {
            return string.Equals(code, m_bundleCode, StringComparison.OrdinalIgnoreCase);
        }

        private void ReportError(Exception ex)
        {
            Log(LogLevel.Error, ex.ToString());
            m_application.OnError(ErrorType.Apply, null, 1603, ex.Message, 0, 0, new string[0], 0);
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            object value;
            if (!m_variables.TryGetValue(wzVariable, out value))
                return E_NOTFOUND;
            var text = value + "\0";
            if (pcchValue < text.Length)
            {
                pcchValue = text.Length;
                return E_MOREDATA;
            }
            Marshal.Copy(text.ToCharArray(), 0, wzValue, text.Length);
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            m_variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            object value;
            pqwValue = m_variables.TryGetValue(wzVariable, out value) ? Engine.VersionToLong((Version)value) : 0;
            return value == null ? E_NOTFOUND : 0;
        }

        // Burn's other services: the setup front end does not call them.
        public void CloseSplashScreen() { throw new NotImplementedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotImplementedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotImplementedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void GetPackageCount(out int pcPackages) { throw new NotImplementedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotImplementedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotImplementedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotImplementedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotImplementedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotImplementedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotImplementedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotImplementedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotImplementedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotImplementedException(); }
    }
}
