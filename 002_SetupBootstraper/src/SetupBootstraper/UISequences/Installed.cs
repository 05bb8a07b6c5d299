/*
 * Drives the wizard shown when the product is already installed. The constructor puts up the
 * action-choice screen, and each NextStep call moves one step through choosing, applying and
 * reporting. The chosen action comes from UI.PlannedAction, is handed to the bootstrapper and runs
 * through UI.PlanAndApply. Success leads to the result screen, and the next call closes the form;
 * a failure stays on the choice step with a Retry button.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SetupBootstraper.Properties;
using SetupBootstraper.Resources;

namespace SetupBootstraper.UISequences
{
	class Installed : Scenario
	{
		public Installed(MainForm p_form, CustomBootstrapperApplication p_bootstrapperApplication)
			: base(p_form, p_bootstrapperApplication)
        {
            // Starting at ChoosingAction means the first NextStep call runs whatever action the
            // user picks on this screen.
            m_currentStep = Step.ChoosingAction;
            Utils.SetExplorerRegKeyValue();
            UI.SetActionButtonText(UserMessages.Default_ActionButtonText);
            UI.SetSreenCaption(UserMessages.Installed_Choice_action_ScreenCaption,
                UserMessages.Installed_Choice_action_ScreenComment);
            UI.SetAttentionNote(string.Empty, false);
			UI.ShowChoiceScreen();
		}

		public override void NextStep()
		{
			switch (m_currentStep)
			{
				case Step.ChoosingAction:

					// While the product is running, the error panel is shown and the step stays
					// ChoosingAction, so pressing the button again re-checks before anything is
					// applied.
					if (BootstrapperApplication.IsProductRuning)
					{
						UI.ShowErrorPanel();
						Utils.SetExplorerRegKeyValue();

						m_currentStep = Step.ChoosingAction;
						return;
					}
						
					break;

				case Step.Executing:
					break;

				case Step.ActionCompleted:
					// Jumps straight to the result screen, skipping planning and applying.
					goto l_success;

				case Step.ActionResult:
					Utils.SetExplorerRegKeyValue();

					UI.Close();
					return;

				default:
					throw new ArgumentOutOfRangeException();
			}

			BootstrapperApplication.SetPlannedAction(UI.PlannedAction);
			// The step is set before applying; a failure below resets it to ChoosingAction.
			m_currentStep = Step.ActionCompleted;
			
			Utils.SetExplorerRegKeyValue();
            UI.SetSreenCaption(UserMessages.Executing_ScreenCaption,
                                    UserMessages.Executing_ScreenComment);
            UI.SetAttentionNote(string.Empty, false);
			UI.ShowProgressPanel();
			UI.DisableActionButton();

			UI.PlanAndApply();

			if (BootstrapperApplication.ErrorInfo != null)
			{
				UI.ShowErrorPanel();
				UI.EnableActionButton();
				UI.SetErrorText(BootstrapperApplication.ErrorInfo.ErrorMessage);
				UI.SetActionButtonText("Retry");
				UI.EnableCancelButton();
				
				m_currentStep = Step.ChoosingAction;
				return;
			}

			UI.EnableActionButton();

			l_success:

			m_currentStep = Step.ActionResult;
			
			Utils.SetExplorerRegKeyValue();

            UI.SetSreenCaption(string.Format(UserMessages.ActionResult_ScreenCaption, Consts.FullProductName), UserMessages.ActionResult_ScreenComment);
            UI.SetAttentionNote(string.Empty, false);
			UI.DisableCancelButton();
			UI.ShowResultsPanel();
			UI.HideResultCheckBox();
			UI.SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
			UI.HideCancelButton();
		}

		public override void PreviousStep()
		{
			throw new NotImplementedException();
		}

		private enum Step
		{
			ChoosingAction,
			Executing,
			ActionCompleted,
			ActionResult
		}

		private Step m_currentStep;
	}
}
