/*
 * Custom WiX Burn bootstrapper application whose Run method either drives a headless uninstall or
 * opens MainForm for interactive use. Engine callbacks record shared state: OnDetectBegin sets
 * Installed, OnDetectRelatedBundle fills RelatedBundleInformation, OnError keeps ErrorInfo, and
 * OnPlanComplete and OnApplyComplete signal an auto-reset event. Run calls WaitCompleted after
 * each plan or apply request, so the engine's completion callbacks pace the steps. Helper methods
 * read registry values to launch the installed program, create or delete desktop shortcuts,
 * quietly uninstall a related earlier product, and delete leftover program folders.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

[assembly: BootstrapperApplication(typeof(SetupBootstraper.CustomBootstrapperApplication))]

namespace SetupBootstraper
{
	public class CustomBootstrapperApplication : BootstrapperApplication
	{
		
		/// <summary>
		/// Auto-reset event signalled once by each plan or apply completion. Each WaitCompleted
		/// consumes one signal, so each plan or apply request should be paired with exactly one
		/// wait.
		/// </summary>
		private readonly AutoResetEvent m_event;
		private int m_plannedResult;

		/// <summary>
		/// Result stored by OnApplyComplete and used as the process exit code after a headless
		/// uninstall.
		/// </summary>
		private Result m_applyResult;

		/// <summary>
		/// Name of a named mutex that IsProductRuning only checks for existence.
		/// </summary>
		private const string ProductMutexName = "{79AE56B8-AB22-45E1-B69B-EB66171D0026}";

		private const string RegKeyName = Consts.ProgramRegKey;

		/// <summary>
		/// Stays null until OnDetectRelatedBundle fires. UninstallPreviousProduct and
		/// GetPreviousVersionName read its ProductCode, so detection must have found a related
		/// bundle first.
		/// </summary>
		public BundleInformation RelatedBundleInformation { get; private set; }

		public bool Installed { get; private set; }

		public CustomBootstrapperApplication()
		{
			m_event = new AutoResetEvent(false);
		}

		/// <summary>
		/// Returns true when the mutex can be opened, and closes the handle at once. Any exception
		/// other than WaitHandleCannotBeOpenedException reaches the caller.
		/// </summary>
		internal bool IsProductRuning
		{
			get
			{
				try
				{
					var m = Mutex.OpenExisting(ProductMutexName);
					m.Close();

					return true;
				}
				catch (WaitHandleCannotBeOpenedException)
				{
					return false;
				}
			}
		}

		internal LaunchAction PlannedAction { get; private set; }

		/// <summary>
		/// Blocks until the next plan or apply completion. On a thread with a message loop, it
		/// polls every 50 ms and pumps messages so the form keeps responding meanwhile.
		/// </summary>
		internal void WaitCompleted()
		{
			if (!Application.MessageLoop)
			{
				Log("No messageLoop, simple waiting");
				m_event.WaitOne();
			}
			else
			{
				Log("messageLoop, waiting in loop with calling ");
				while (!m_event.WaitOne(50))
					Application.DoEvents();
			}
		}

		/// <summary>
		/// Clears ErrorInfo so an error from an earlier step is not read as belonging to this plan.
		/// Completion is reported later through OnPlanComplete.
		/// </summary>
		internal void Plan()
		{
			ErrorInfo = null;
			
			Engine.Plan(PlannedAction);
			if(PlannedAction == LaunchAction.Uninstall)
			{
				// Необходимо удалить ярлыки на рабочем столе
				DeleteShortcutsOfProgramFromDesktop();
			}
		}

		internal void Apply(IntPtr p_hwndParent)
		{
			ErrorInfo = null;
			Engine.Apply(p_hwndParent);
		}

		/// <summary>
		/// Must be called before Plan, which passes this value to the engine.
		/// </summary>
		internal void SetPlannedAction(LaunchAction p_plannedAction)
		{
			PlannedAction = p_plannedAction;
		}

		internal string Version
		{
			get
			{
				var version = Engine.VersionVariables["WixBundleVersion"];
				return version.ToString();
			}
		}

		/// <summary>
		/// Builds a path of the form &lt;LocalAppData&gt;\Package
		/// Cache\&lt;WixBundleProviderKey&gt;\&lt;OriginalFilename&gt; and stores it in the
		/// UNINSTALLER_PATH engine variable.
		/// </summary>
		internal void SetUninstallerPath()
		{
			Log("Setting \"UNINSTALLER_PATH\"");

			var cacheRelativePath = Engine.StringVariables["WixBundleProviderKey"];

			// Takes OriginalFilename from the running executable's version resource, not its
			// on-disk name, so renaming the file does not change the result.
			var mainModuleFileInfo = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
			Log("Original file name is: " + mainModuleFileInfo.OriginalFilename);

			var pakageCache = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			Engine.StringVariables["UNINSTALLER_PATH"] = String.Format("{0}\\{1}\\{2}\\{3}", pakageCache,
			                                                           "Package Cache", cacheRelativePath, mainModuleFileInfo.OriginalFilename);
		}

		/// <summary>
		/// Reads MainExecutable under RegKeyName and runs it. A failing registry read is logged and
		/// rethrown. A missing value is only logged, and nothing is started.
		/// </summary>
		public void LaunchInstalledProgram()
		{
			Log("Start installed program");
			
			object mainExecutableObject;
			try
			{
				mainExecutableObject = Registry.GetValue(RegKeyName,
				"MainExecutable", null);
				// (HKCU\Software\PrivaLix\GMail Backup)
			}
			catch (Exception ex)
			{
				LogError("cant get value of regKey: " + RegKeyName);
				LogError("\t exception: " + ex);
				throw;
			}

			if (mainExecutableObject == null)
			{
				LogError("cant get value of regKey: " + RegKeyName);
				return;
			}

			var mainExecutable = (string)mainExecutableObject;
			try
			{
				Log("starting application " + mainExecutable);
				Utils.RunCommandLine(mainExecutable, false);
			}
			catch (Exception ex)
			{
				LogError(ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Shows a warning again and again while any process has a main window title containing the
		/// program instance name but not "Installer" or "Setup". Processes are listed afresh after
		/// each OK. It returns true once none are left, or false after logging an exception.
		/// </summary>
		public bool CheckRunning()
		{
			try
			{

				//проверяем запущенные процессы
				while (Process.GetProcesses().Any(x => x.MainWindowTitle.Contains(SetupBootstraper.Properties.Resources.strProgramInstanceName) 
					&& !x.MainWindowTitle.Contains("Installer") && !x.MainWindowTitle.Contains("Setup")))
				{
					MessageBox.Show(SetupBootstraper.Properties.Resources.strPleaseCloseProgramInstance, SetupBootstraper.Properties.Resources.strProgramInstanceName,
					                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				return true;
			}
			catch (Exception ex)
			{
				LogError("CheckRunning error: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Deletes the &lt;LocalAppData&gt;\&lt;CompanyName&gt;\&lt;ProductName&gt;\bin folder with
		/// its contents. A missing folder counts as already uninstalled, and errors are logged
		/// rather than thrown.
		/// </summary>
		public void CheckUninstall()
		{
			Log("Start Check uninstall");

			var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd('\\');
			var directory = System.IO.Path.Combine(localAppData, Consts.CompanyName, Consts.ProductName, "bin");

			Log("Remove path = " + directory);
			try
			{
				if (!System.IO.Directory.Exists(directory))
				{
					Log("Uninstall already complete. Directory not exists");
					return;
				}

				// Необходимо закрыть все потоки файлов внутренних библиотек
				GC.Collect();

				System.IO.Directory.Delete(directory, true);
				Log("Uninstall successfully");
			}
			catch (Exception ex)
			{
				Log("Error in Bootstrapper.CheckUninstall()");
				LogError(ex.Message);
				LogError(ex.Message + "\r\n" + ex.StackTrace);

				// Необходимо закрыть все потоки файлов внутренних библиотек
				GC.Collect();
			}
		}

		/// <summary>
		/// Uses the same registry lookup as LaunchInstalledProgram. Errors from shortcut creation
		/// are logged and swallowed by the inner catch, so only registry read errors reach the
		/// caller.
		/// </summary>
		public void CreateShortcutToDesktop()
		{
			object mainExecutableObject;
			try
			{
                Log("Get Path to file");
			    mainExecutableObject = Registry.GetValue(RegKeyName,
				"MainExecutable", null);
			    // (HKCU\Software\PrivaLix\GMail Backup)
			}
			catch (Exception ex)
			{
				LogError("cant get value of regKey: " + RegKeyName);
				LogError("\t exception: " + ex);
				throw;
			}

			if (mainExecutableObject == null)
			{
				LogError("cant get value of regKey: " + RegKeyName);
				return;
			}

			var mainExecutable = (string)mainExecutableObject;
			try
			{
				Log("Create shortcut to Application " + mainExecutable);
                try
                {
                    Utils.CreateShortcutToDesktop(mainExecutable);
                    Log("Shortcut successfully created");
                }
                catch (Exception ex)
                {
                    LogError(ex.Message);
                }
			}
			catch (Exception ex)
			{
				LogError(ex.Message);
                throw;
			}
		}

		/// <summary>
		/// Goes through the .lnk files on the current user's desktop and stops at the first one for
		/// which Utils.DeleteShortcutTargetFile returns true.
		/// </summary>
		public void DeleteShortcutsOfProgramFromDesktop()
		{
			Log("Delete shortcuts from desktop");
			var files = System.IO.Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "*.lnk");
			foreach (var file in files)
			{
				if (Utils.DeleteShortcutTargetFile(file))
				{
					break;
				}
			}
		}

        /// <summary>
        /// Looks up QuietUninstallString under the per-user uninstall key named by the related
        /// bundle's ProductCode and runs it, logging the returned exit code. A missing value is
        /// logged and the method returns.
        /// </summary>
        public void UninstallPreviousProduct()
        {
            Log("unistalling related product");
			var regPath = Consts.CurrentUserUninstPath + "\\" 
				+ RelatedBundleInformation.ProductCode;

			var quietUninstallStringObject = Registry.GetValue(regPath, "QuietUninstallString", null);
            if(quietUninstallStringObject == null)
            {
                LogError("can't get value of regKey: " + regPath);
                return;
            }
            var quietUninstallString = (string)quietUninstallStringObject;

            try
			{
				var exitCode = Utils.RunCommandLine(quietUninstallString, true);
                Log("unistalled, ExitCode = " + exitCode);
			}
			catch (Exception ex)
			{
				LogError(ex.Message);
                throw;
			}
        }
		/// <summary>
		/// Returns DisplayName and DisplayVersion joined by a space, for example "Product 1.2.0".
		/// If either value is missing it returns "can't get version".
		/// </summary>
		public string GetPreviousVersionName()
		{
			var regPath = Consts.CurrentUserUninstPath + "\\"
				+ RelatedBundleInformation.ProductCode;

			var displayNameObject = Registry.GetValue(regPath, "DisplayName", null);
			var displayVersionObject = Registry.GetValue(regPath, "DisplayVersion", null);
			if (displayNameObject == null || displayVersionObject == null)
			{
				LogError("cant get value of regKey: " + regPath);
				return "can't get version";
			}
			return (string)displayNameObject + " " + (string)displayVersionObject;
		}
		/// <summary>
		/// Exit code passed to Engine.Quit once MainForm closes.
		/// </summary>
		internal Result FinalResult { get; set; }
		/// <summary>
		/// Entry point the Burn engine calls once the bootstrapper application is loaded.
		/// </summary>
		protected override void Run()
		{
			Log("Command.Display = " + Command.Display);
			Log("Command.Action = " + Command.Action);
			
			var commandLineArgs = Command.GetCommandLineArgs();
			Log("commandLineArgs: ");
			// Arguments are matched whole and case-insensitively against "disbaledVisualStyles"
			// and "compatibleTextRendering".
			var disbaledVisualStyles = false;
			var compatibleTextRendering = false;
			if (commandLineArgs != null)
			{
				foreach (var commandLineArg in commandLineArgs)
				{
					Log("\t " + commandLineArg);
					if (String.Equals(commandLineArg, "disbaledVisualStyles", StringComparison.CurrentCultureIgnoreCase))
						disbaledVisualStyles = true;
					if (String.Equals(commandLineArg, "compatibleTextRendering", StringComparison.CurrentCultureIgnoreCase))
						compatibleTextRendering = true;
				}
			}

			// Headless uninstall: detect, plan, apply, then remove leftovers once the apply has
			// succeeded, waiting on the event after plan and after apply.
			if (Command.Action == LaunchAction.Uninstall && (Command.Display == Display.Embedded || Command.Display == Display.None))
			{
				Log("Start delete plan");
				Engine.Detect();
				// Waits until the program's windows are closed, so its files are not in use during
				// the uninstall.
				CheckRunning();
				DeleteShortcutsOfProgramFromDesktop();

				Log("Start MSI");
				Engine.Plan(Command.Action);
				// Returns after OnPlanComplete sets the event.
				WaitCompleted();

				Log("MSI complete");

				//тут может закрываться прога какой-то библиотекой
				GC.Collect();

				if (m_plannedResult != 0)
					Engine.Quit(m_plannedResult);

				// IntPtr.Zero means no parent window, since nothing is shown in this mode.
				Engine.Apply(IntPtr.Zero);
				WaitCompleted();

				// ErrorInfo is null only when OnError did not fire during plan or apply. Only in
				// that case are leftover files removed.
				if (ErrorInfo == null)
				{
					Log("Check uninstall file");
					CheckRunning();
					CheckUninstall();
				}

				//тут может закрываться прога какой-то библиотекой
				GC.Collect();
				
				Engine.Quit((int)m_applyResult);
			}
			else
			{
				Log("starting GUI");
				// Both WinForms settings must be made before the first window is created.
				// SetCompatibleTextRenderingDefault throws if it is called after that.
				if (!disbaledVisualStyles)
					Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(compatibleTextRendering);
				
				// Application.Run blocks until MainForm closes, so FinalResult is read only after
				// the GUI ends.
				Application.Run(new MainForm(this));
				Engine.Quit((int)FinalResult);
			}
		}



		protected override void OnDetectBegin(DetectBeginEventArgs args)
		{
			// Records whether the engine reports this bundle as already installed.
			Installed = args.Installed;
			base.OnDetectBegin(args);
		}

		protected override void OnPlanComplete(PlanCompleteEventArgs args)
		{
			// Releases the thread blocked in WaitCompleted after a plan.
			m_event.Set();
			base.OnPlanComplete(args);
		}

		/// <summary>
		/// Runs once for each related bundle found. Each call replaces RelatedBundleInformation, so
		/// with several related bundles the last one reported is kept.
		/// </summary>
		protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
		{
			var message = string.Format(
				"\r\nOnDetectRelatedBundle, " +
				"\r\n\t BundleTag={0}" +
				"\r\n\t result={1}" +
				"\r\n\t Operation={2}" +
				"\r\n\t PerMachine={3}" +
				"\r\n\t ProductCode={4}" +
				"\r\n\t RelationType={5}" +
				"\r\n\t Version={6}",
				args.BundleTag,
				args.Result,
				args.Operation,
				args.PerMachine.ToString(CultureInfo.InvariantCulture),
				args.ProductCode,
				args.RelationType,
				args.Version);

			Engine.Log(LogLevel.Standard, message);

			RelatedBundleInformation = new BundleInformation
			{
				BundleTag = args.BundleTag,
				Operation = args.Operation,
				PerMachine = args.PerMachine,
				ProductCode = args.ProductCode,
			};

			base.OnDetectRelatedBundle(args);
		}

		public ErrorEventArgs ErrorInfo { get; private set; }
		/// <summary>
		/// Keeps only the latest error. Plan and Apply reset it to null.
		/// </summary>
		protected override void OnError(ErrorEventArgs p_args)
		{
			ErrorInfo = p_args;

			base.OnError(p_args);
		}


		protected override void OnApplyComplete(ApplyCompleteEventArgs args)
		{
			// The result is stored before the event is set, so the thread woken in WaitCompleted
			// sees the final value.
			m_applyResult = args.Result;

			m_event.Set();

			base.OnApplyComplete(args);
		}

		#region **Log between each state**
		/// <summary>
		/// Writes to the Burn log at Standard level. LogError below uses Error level.
		/// </summary>
		public void Log(string p_logLine)
		{
			Engine.Log(LogLevel.Standard, p_logLine);
		}

		public void LogError(string p_logLine)
		{
			Engine.Log(LogLevel.Error, p_logLine);
		}
		#endregion

		/// <summary>
		/// Event arguments that carry a single string.
		/// </summary>
		internal class StringArgs : EventArgs
		{
			public string String { get; private set; }
			public StringArgs(string p_string)
			{
				String = p_string;
			}
		}
	}
}
