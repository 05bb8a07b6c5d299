/*
 * Drives the wizard shown when a related bundle is found, choosing its path from
 * RelatedBundleInformation.Operation. Only a major upgrade or minor update leads to a flow that
 * applies anything: the constructor plans LaunchAction.Install and shows a confirmation panel.
 * NextStep then checks that the product is not running, applies the plan and shows a result screen
 * with a run-program box. Downgrade, Remove, Install, Repair and any other operation go straight
 * to an error screen at ActionResult, where the next call finishes and closes the form. For a
 * major upgrade, the previous product is uninstalled and detection runs again before the new plan
 * is applied.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SetupBootstraper.Resources;

namespace SetupBootstraper.UISequences
{
	class InstalledRelated : Scenario
	{
		public InstalledRelated(MainForm p_form, 
            CustomBootstrapperApplication p_bootstrapperApplication)
			: base(p_form, p_bootstrapperApplication)
		{

			// Each branch of the switch fills these two, and they are applied together once after
			// it.
			string screenCaption = string.Empty;
			string screenComment = string.Empty;

			switch (p_bootstrapperApplication.RelatedBundleInformation.Operation)
			{
				case RelatedOperation.Downgrade:
					Utils.SetExplorerRegKeyValue();
					UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
					screenCaption = UserMessages.ErrorScreen_ScreenCaption;
					screenComment = UserMessages.ErrorScreen_ScreenComment;
					// With the step at ActionResult, the next NextStep call runs the ActionResult
					// case, which closes the form after the shortcut and launch checks.
					m_currentStep = Step.ActionResult;

					UI.ShowErrorPanel(string.Format(UserMessages.ErrorScreen_Downgrade_BodyText, Consts.FullProductName));
					UI.HideCancelButton();
					UI.HideResultCheckBox();

					break;
				case RelatedOperation.MajorUpgrade:
				case RelatedOperation.MinorUpdate:
					Utils.SetExplorerRegKeyValue();

					UI.SetActionButtonText(UserMessages.UpgradeScreen_ActionButtonText);
					screenCaption = UserMessages.UpgradeScreen_ScreenCaption;
					screenComment = string.Format(UserMessages.UpgradeScreen_ScreenComment, Consts.FullProductName);

                    // The install action is planned here, at construction, and NextStep relies on
                    // it; it is not set again before PlanAndApply.
                    BootstrapperApplication.SetPlannedAction(LaunchAction.Install);
					m_currentStep = Step.OperationConfirmation;

					UI.ShowUpgradePanel();
					UI.SetAttentionNote(UserMessages.UpgradeScreen_AttentionNote, true);
					break;

				case RelatedOperation.Remove:
				case RelatedOperation.Install:
				case RelatedOperation.Repair:
					m_currentStep = Step.ActionResult;

					Utils.SetExplorerRegKeyValue();
					UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
					screenCaption = UserMessages.ErrorScreen_InvalidOperation_ScreenCaption;
					screenComment = UserMessages.ErrorScreen_InvalidOperation_ScreenComment;
					UI.SetAttentionNote(string.Empty, false);
					UI.HideResultCheckBox();
					UI.ShowErrorPanel();

					break;
				// Unlike the error branches above, this one leaves the panel and the result check
				// box as they were.
				default:

				    m_currentStep = Step.ActionResult;

					Utils.SetExplorerRegKeyValue();
					UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
					screenCaption = UserMessages.ErrorScreen_UnrecognizedOperation_ScreenCaption;
					screenComment = UserMessages.ErrorScreen_UnrecognizedOperation_ScreenComment;
					UI.SetAttentionNote(string.Empty, false);

					break;
			}

			Utils.SetExplorerRegKeyValue();
			UI.SetSreenCaption(screenCaption, screenComment);
		}

		public override void NextStep()
		{
            switch (m_currentStep)
            {
                case Step.OperationConfirmation:
                    if (BootstrapperApplication.IsProductRuning)
                    {
                        UI.ShowErrorPanel();
                        m_currentStep = Step.OperationConfirmation;
                        return;
                    }

                    // Once the running-product check passes, control continues into the progress
                    // case within the same call, so confirming starts the upgrade at once.
                    goto case Step.ActionProgress;

                case Step.ActionProgress:
                    UI.ShowProgressPanel();
                    UI.DisableActionButton();

                    UI.SetSreenCaption(UserMessages.ProgressScreen_Upgrading_ScreenCaption,
                        UserMessages.ProgressScreen_Upgrading_ScreenComment);

                    if (BootstrapperApplication.RelatedBundleInformation.Operation == RelatedOperation.MajorUpgrade)
                    {
                        // For a major upgrade the old product is removed first. Detection then
                        // runs again with UI.EnabledDetectionReaction cleared, and
                        // SetUninstallerPath is called only after that detect.
                        BootstrapperApplication.UninstallPreviousProduct();

                        UI.EnabledDetectionReaction = false;
                        BootstrapperApplication.Engine.Detect();

                        BootstrapperApplication.SetUninstallerPath();
                    }

                    UI.PlanAndApply();

                    if (BootstrapperApplication.ErrorInfo != null)
                    {
                        UI.ShowErrorPanel();
                        UI.SetErrorText(BootstrapperApplication.ErrorInfo.ErrorMessage);
                        UI.SetActionButtonText("Retry");
                        UI.EnableActionButton();
                        UI.EnableCancelButton();

                        // On failure the step goes back to OperationConfirmation, so Retry
                        // re-checks for a running product and repeats the whole upgrade, including
                        // the uninstall for a major upgrade.
                        m_currentStep = Step.OperationConfirmation;
                        return;
                    }

                    UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);

                    string screenComment = string.Format(UserMessages.ResultScreen_Upgrading_ScreenComment,
                                                                                Consts.FullProductName);

                    UI.SetSreenCaption(UserMessages.ResultScreen_Upgrading_ScreenCaption, screenComment);
                    UI.EnableActionButton();
                    UI.ShowResultsPanel();
                    UI.ShowResultsCheckBox(string.Format(UserMessages.ResultsCheckText_RunProgram, Consts.FullProductName));
                    UI.DisableCancelButton();
                    UI.HideCancelButton();

                    m_currentStep = Step.ActionResult;

                    break;
                case Step.ActionResult:
                    CreateShortcutToDesktop();
                    StartApplicationIfRequsted();
                    UI.Close();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
		}

		public override void PreviousStep()
		{
			throw new NotImplementedException();
		}

		private enum Step
		{
			OperationConfirmation,
			ActionProgress,
			ActionResult
		}

		private Step m_currentStep;
	}
}
