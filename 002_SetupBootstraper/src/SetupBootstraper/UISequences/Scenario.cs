/*
 * Base for the wizard sequences: holds the form and bootstrapper application given at
 * construction, and offers helpers that act on the form's check boxes at the last step.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SetupBootstraper.UISequences
{
	public abstract class Scenario
	{
		protected Scenario(MainForm p_form, 
            CustomBootstrapperApplication p_bootstrapperApplication)
		{
			m_form = p_form;
			m_bootstrapperApplication = p_bootstrapperApplication;
		}

		public abstract void NextStep();
		public abstract void PreviousStep();

		protected CustomBootstrapperApplication BootstrapperApplication
		{
			get { return m_bootstrapperApplication; }
		}

		protected MainForm UI
		{
			get { return m_form; }
		}

        protected void StartApplicationIfRequsted()
        {
            // Both helpers read the box state at call time and do nothing when it is unchecked.
            if (UI.ResultsCheckBoxChecked)
            {
                BootstrapperApplication.LaunchInstalledProgram();
            }
        }

        protected void CreateShortcutToDesktop()
        {
            if (UI.AddShortcutCheckBoxChecked)
            {
                BootstrapperApplication.CreateShortcutToDesktop();
            }
        }

		/// <summary>
		/// Set once in the constructor and read through UI and BootstrapperApplication.
		/// </summary>
		private readonly MainForm m_form;
		private readonly CustomBootstrapperApplication m_bootstrapperApplication;
	}
}
