/*
 * Drives the first-time install wizard, starting from the license screen the constructor shows.
 * The first NextStep call plans LaunchAction.Install, sets the uninstaller path and applies the
 * plan. A successful apply moves on to a result screen with a run-program check box, and a failed
 * apply shows a Retry button. On the next call the wizard creates the desktop shortcut and starts
 * the program if their boxes are checked, then closes the form.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SetupBootstraper.Resources;
using System;

namespace SetupBootstraper.UISequences
{
	class NotFinded : Scenario
	{
		public NotFinded(MainForm p_form, 
            CustomBootstrapperApplication p_bootstrapperApplication)
			: base(p_form, p_bootstrapperApplication)
		{
			Utils.SetExplorerRegKeyValue();
			UI.SetActionButtonText(UserMessages.LicenseScreen_ActionButtonText);
            string screenComment = string.Format(UserMessages.LicenseScreen_ScreenComment, Consts.FullProductName);
            UI.SetSreenCaption(UserMessages.LicenseScreen_ScreenCaption, screenComment);
            UI.SetAttentionNote(UserMessages.LicenseScreen_AttentionNote, true);
            UI.ShowLicenseAgreementScreen();

			m_currentStep = Step.LicenseAgreement;
		}

		public override void NextStep()
		{
            // Built on every call but used only as the progress screen comment; the result part
            // below overwrites it.
            string screenComment = string.Format(UserMessages.ProgressScreen_Installation_ScreenComment,
			                                          Consts.FullProductName);
			
			switch (m_currentStep)
			{
				case Step.LicenseAgreement:
					break;

				case Step.ActionProgress:
					// From ActionProgress the call skips the install and only shows the result
					// screen.
					goto l_success;

				case Step.ActionResult:
					Utils.SetExplorerRegKeyValue();
					CreateShortcutToDesktop();
					StartApplicationIfRequsted();

					UI.Close();
					return;

				default:
					throw new ArgumentOutOfRangeException();
			}

			// The step moves to ActionProgress before the apply starts; the error branch below
			// sets it back.
			m_currentStep = Step.ActionProgress;
			
			Utils.SetExplorerRegKeyValue();
			UI.ShowProgressPanel();
            UI.SetSreenCaption(string.Format(UserMessages.ActionProgressScreen_Installing_ScreenComment, Consts.FullProductName), screenComment);
			UI.SetAttentionNote(string.Empty, false);
			UI.SetActionButtonText(UserMessages.ProgressScreen_ActionButtonText);
			UI.DisableActionButton();
            BootstrapperApplication.SetPlannedAction(LaunchAction.Install);
            // The uninstaller path is set before PlanAndApply, unlike the major-upgrade flow,
            // where it follows a fresh detect.
            BootstrapperApplication.SetUninstallerPath();
			UI.PlanAndApply();

			if (BootstrapperApplication.ErrorInfo != null)
			{
				UI.ShowErrorPanel();
				UI.SetErrorText(BootstrapperApplication.ErrorInfo.ErrorMessage);
				UI.EnableActionButton();
				UI.SetActionButtonText("Retry");
				UI.EnableCancelButton();

				// On error the step goes back to LicenseAgreement, so Retry runs the install again.
				m_currentStep = Step.LicenseAgreement;
				return;
			}

			UI.EnableActionButton();
            UI.SetSreenCaption(UserMessages.ProgressScreen_InstallationCompleted_ScreenCaption, UserMessages.ProgressScreen_InstallationCompleted_ScreenComment);
			UI.HideCancelButton();

			l_success:

			m_currentStep = Step.ActionResult;
			
			Utils.SetExplorerRegKeyValue();
			
			UI.ShowResultsPanel();
			// The same formatted product text serves as the results panel text and as the screen
			// comment under the completed caption.
			screenComment = string.Format(UserMessages.ResultScreen_Installation_ScreenCaption,Consts.FullProductName);
			UI.SetResultsText(screenComment);
            UI.SetSreenCaption(UserMessages.ProgressScreen_InstallationCompleted_ScreenCaption, screenComment);
            UI.ShowResultsCheckBox(string.Format(UserMessages.ResultsCheckText_RunProgram, Consts.FullProductName));
			UI.SetAttentionNote(string.Empty, false);
			UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
			UI.HideCancelButton();
		}

		public override void PreviousStep()
		{
			throw new NotSupportedException();
		}

		private enum Step
		{
			LicenseAgreement,
			ActionProgress,
			ActionResult,
		}

		private Step m_currentStep;
	}
}
