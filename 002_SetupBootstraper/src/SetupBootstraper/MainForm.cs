/*
 * Runs the installer wizard window on top of the bootstrapper application: the constructor stores
 * that application and subscribes to its Error and Progress events, and Load starts detection.
 * When detection completes, the result is marshalled to the UI thread and a scenario object is
 * chosen from the Installed flag and related-bundle information. From then on the action button
 * calls that scenario's NextStep, which drives the screens through the Show* and Set* helpers
 * here. Each Show* helper hides every content panel first, so only one screen is visible at a
 * time. Errors raised before a scenario exists are shown here; after that the scenario handles
 * them.
 */
using System;
using System.Windows.Forms;
using SetupBootstraper.UISequences;
using SetupBootstraper.Resources;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SetupBootstraper
{
    public partial class MainForm : Form
    {
      // current scenario selected
      private Scenario m_scenario;
      /// <summary>
      /// Assigned only through the BootstrapperApplication setter, which also attaches the event
      /// handlers.
      /// </summary>
      private CustomBootstrapperApplication m_bootstrapperApplication;
      /// <summary>
      /// Fallback used by btnAction_Click while no scenario exists; Load sets it to close the form.
      /// </summary>
      private EventHandler ButtonActionUIClickHandler;

      /// <summary>
      /// Parameterless delegate, passed to BeginInvoke for UI-thread callbacks.
      /// </summary>
      private delegate void Action();
      
      /// <summary>
      /// Builds the controls only; BootstrapperApplication stays unset on this path.
      /// </summary>
      public MainForm()
      {
        InitializeComponent();
      }

      public MainForm(CustomBootstrapperApplication p_bootstrapperApplication)
      {
        // Assigned before InitializeComponent so Log on the next line has an application to write
        // to.
        BootstrapperApplication = p_bootstrapperApplication;
        BootstrapperApplication.Log("GUI::InitializeComponent()");
        InitializeComponent();
        // Must follow InitializeComponent, which assigns the Image; this sizes the picture box to
        // the image's own pixel size.
        pbDescription.Size = pbDescription.Image.Size;
        BootstrapperApplication.Log("exiting ctor of MainForm");    
      }

      /// <summary>
      /// Written only by radio_CheckedChanged; btnAction_Click reads it to decide whether uninstall
      /// clean-up runs.
      /// </summary>
      internal LaunchAction PlannedAction
        { get; 
        private set; }

      internal CustomBootstrapperApplication BootstrapperApplication 
      { 
        get { return m_bootstrapperApplication; }
        private set
        {
          // Allows a single assignment, so the Error and Progress handlers below can never be
          // attached twice.
          if (m_bootstrapperApplication != null) throw new InvalidOperationException();
          m_bootstrapperApplication = value;
          // subscribe to errors as they may pop up during detection process
          // normal UI events will be handled in the UI sequences
          BootstrapperApplication.Error +=
            new EventHandler<ErrorEventArgs>(OnBootstrapperError);
          m_bootstrapperApplication.Progress += new EventHandler<ProgressEventArgs>(OnProgress);
        }
      }

      internal void SetActionButtonText(string p_text)
      {
        btnAction.Text = p_text;
      }

      internal void DisableActionButton()
      {
        btnAction.Enabled = false;
      }
      internal void EnableActionButton()
      {
          btnAction.Enabled = true;
      }
      #region Results Panel
      public void SetResultsText(string p_resultsText) 
      {
      }

      /// <summary>
      /// Only the run-program box gets a new caption; both boxes are shown with whatever checked
      /// state they already have.
      /// </summary>
      public void ShowResultsCheckBox(string p_checkBoxCaption) 
      {
        checkRunProgram.Text = p_checkBoxCaption;
        checkRunProgram.Visible = true;
        checkAddShortCut.Visible = true;
      }

      /// <summary>
      /// Unchecks as well as hides, so ResultsCheckBoxChecked and AddShortcutCheckBoxChecked both
      /// read false afterwards.
      /// </summary>
      public void HideResultCheckBox() 
      {
        checkRunProgram.Checked = false;
        checkRunProgram.Visible = false;
        checkAddShortCut.Checked = false;
        checkAddShortCut.Visible = false;
      }
      #endregion
      internal void SetSreenCaption(string p_screenCaptionText, string p_screenComment)
      {
          screenCaption.Text = p_screenCaptionText;
          screenComment.Text = p_screenComment;
      }        

      internal void SetAttentionNote(string p_attentionText, bool p_visible)
      {
        attentionNote.Visible = p_visible;
        attentionNote.Text =p_attentionText;
      }
      
      #region Event handlers
      // windows events
      private void MainForm_Load(object sender, EventArgs e)
      {
        // default setting for action click event
        ButtonActionUIClickHandler =
          new EventHandler((p_sender, p_args) => Close());
                
        // subscribe to detect complete
        BootstrapperApplication.DetectComplete += OnDetectPackage;
        
        // detecting system
        EnabledDetectionReaction = true;
        // DetectComplete is subscribed and EnabledDetectionReaction set before this call, so the
        // completion handler is in place and will react.
        BootstrapperApplication.Engine.Detect();
        
        // set title
        Text = String.Format("{0} ({1})", String.Format(UserMessages.MainWindowCaption, Consts.FullProductName), BootstrapperApplication.Version);
      }     

      // bootstrapper events     
      private void OnBootstrapperError(object p_sender, ErrorEventArgs p_errorArgs)
      {
        // Once a scenario exists, errors are left to its own handling.
        if (m_scenario != null) return;  // let scenario handler manage the error
       
        // invoke to main thread
        Action invokeMethod = new Action(ProcessError);
        
        // The error may arrive off the UI thread; BeginInvoke queues ProcessError on the form's
        // thread without waiting.
        if (InvokeRequired)
          BeginInvoke(invokeMethod);
        else
          invokeMethod();               
      }

      private void ProcessError()
      {
        // show error panel  
        HidePanels();
        ShowErrorPanel();
        HideCancelButton();
        // With no scenario set, a click on this button runs ButtonActionUIClickHandler, which
        // closes the form.
        SetActionButtonText(UserMessages.ResultScreen_ActionButtonText);
        textStopText.Visible = true;
        textStopText.Text =
           string.Format("{0}: {1}",Properties.Resources.strProcessErrorErrorWhileInstalling, BootstrapperApplication.ErrorInfo.ErrorMessage);
      }

      /// <summary>
      /// Always posts to the UI thread with BeginInvoke, whichever thread raised the event; the
      /// form handle exists because detection starts from Load.
      /// </summary>
      private void OnDetectPackage(object p_sender, DetectCompleteEventArgs p_args)
      {
          BootstrapperApplication.Log("MainForm.OnDetectPackageComplete Status=" + p_args.Status);

          BootstrapperApplication.Log("EnabledDetectionReaction=" + EnabledDetectionReaction.ToString());
          Action invokeMethod = new Action(OnDetectCompleteInvoked);
         
          BeginInvoke(invokeMethod);          
      }
      #endregion

      #region Properties
      /// <summary>
      /// Gate for OnDetectCompleteInvoked; when false, a completed detection picks no scenario.
      /// </summary>
      public bool EnabledDetectionReaction
      { get; set; }
      #endregion
      #region Panel results

      public bool ResultsCheckBoxChecked
      {
        get { return checkRunProgram.Checked; }
      }

      public bool AddShortcutCheckBoxChecked
      {
          get { return checkAddShortCut.Checked; }
      }
      #endregion

      // package dettectd
      // detect all peackages
      private void OnDetectCompleteInvoked()
      {
        // enabled only in Setup_Detect state
        if (!EnabledDetectionReaction) return;

        // Installed false with no related bundle gives NotFinded; not installed with a related
        // bundle gives InstalledRelated; installed with no related bundle gives Installed;
        // installed with a related bundle throws.
        if (!BootstrapperApplication.Installed &&
            null == BootstrapperApplication.RelatedBundleInformation)
        {
          BootstrapperApplication.Log("scenario = NotFinded");
          m_scenario = new NotFinded(this, m_bootstrapperApplication);
        }
        else if (!BootstrapperApplication.Installed &&
                 null != BootstrapperApplication.RelatedBundleInformation)
        {
          BootstrapperApplication.Log("scenario = InstalledRelated");
          m_scenario = new InstalledRelated(this, m_bootstrapperApplication);
        }
        else if (BootstrapperApplication.Installed &&
                 null == BootstrapperApplication.RelatedBundleInformation)
        {
          BootstrapperApplication.Log("scenario = Installed");
          m_scenario = new Installed(this, m_bootstrapperApplication);
        }
        else
          throw new NotSupportedException("this installation scenario not supported");
      }

    
      #region Panels
      /// <summary>
      /// Hides all eight content panels and the banner; every Show* helper calls this first.
      /// </summary>
      internal void HidePanels()
      {
        panelProgress.Hide();
        panelActionChoice.Hide();
        panelActionsResult.Hide();
        panelLicenseAgreement.Hide();
        panelUninstall.Hide();
        panelUpgrade.Hide();
        panelError.Hide();
        panelUnistallUserFeedBack.Hide();
        pictureBoxExplanation.Hide();
      }

      internal void ShowProgressPanel()
      {
        HidePanels();
        pictureBoxExplanation.Show();
        panelProgress.Show();
      }

      internal void ShowResultsPanel()
      {
        HidePanels();
        pictureBoxExplanation.Show();
        panelActionsResult.Show();
      }

      internal void ShowLicenseAgreementScreen()
      {
        BootstrapperApplication.Log("ShowingLicenseAgreementScreen");
        HidePanels();
        panelLicenseAgreement.Show();
        // The name must match the embedded resource exactly; if it does not, the box stays empty
        // and only the log records it.
        System.IO.Stream manifestResourceStream = GetType().Assembly.GetManifestResourceStream("SetupBootstraper.Resources.license.rtf");
        bool isNull =manifestResourceStream==null ;
        BootstrapperApplication.Log("manifestResourceStream isNull =" + isNull.ToString());
        if (!isNull)
            licenseText.LoadFile(manifestResourceStream, RichTextBoxStreamType.RichText);
      }

      /// <summary>
      /// Plans, then applies with this window's handle, calling WaitCompleted after each phase; an
      /// ErrorInfo set during planning stops it before Apply.
      /// </summary>
      internal void PlanAndApply()
      {
        // Appends a progress line to the text under the license box, naming the planned action.
        actionComment.Text += string.Format("planing {0}\r\n",m_bootstrapperApplication.PlannedAction );
        BootstrapperApplication.Plan();
        BootstrapperApplication.WaitCompleted();
        if (BootstrapperApplication.ErrorInfo != null)
            return;
        actionComment.Text += SetupBootstraper.Properties.Resources.strApply;
        BootstrapperApplication.Apply(this.Handle);
        BootstrapperApplication.WaitCompleted();
                
      }
      #endregion
      
      #region Windows events
      // radio button clicked
      private void radio_CheckedChanged(object sender, EventArgs e)
      {
          // CheckedChanged fires for the button being unchecked as well, so that call returns
          // early and only the newly checked one acts.
          RadioButton checkedbutton = (RadioButton)sender;
          if (!checkedbutton.Checked)
              return;
          SetActionButtonText(UserMessages.Default_ActionButtonText);
          if (ReferenceEquals(checkedbutton, radioUninstall))
          {
              PlannedAction = LaunchAction.Uninstall;
          }
          else if (ReferenceEquals(checkedbutton, radioRepare))
          {
              PlannedAction = LaunchAction.Repair;
          }
          else 
              throw new NotSupportedException("Not supported action "+ PlannedAction);

          // Re-enables the button that ShowChoiceScreen disabled.
          btnAction.Enabled = true;
      }

      // cancel button click
      private void btnCancel_Click(object sender, EventArgs e)
      {
        // set aborted   
        m_bootstrapperApplication.FinalResult = Result.Cancel;
                
        // btnCancel is also the form's CancelButton, so pressing Esc reaches this handler too.
        Close();
      }
      // apply actions loop
      private void btnAction_Click(object sender, EventArgs e)
      {
        if (m_scenario != null)
        {
          try
          {
            // CheckRunning runs before and after the step; any exception it or the step throws
            // goes to the catch below.
            BootstrapperApplication.CheckRunning();
            m_scenario.NextStep();                        
            BootstrapperApplication.CheckRunning();
            // The leftovers go only after an uninstall whose apply succeeded.
            if (PlannedAction == LaunchAction.Uninstall && BootstrapperApplication.ErrorInfo == null)
            {
                BootstrapperApplication.CheckUninstall();
                BootstrapperApplication.DeleteShortcutsOfProgramFromDesktop();
            }
          }
          catch (Exception ex)
          {
            // m_scenario is not cleared here, so a later click calls NextStep again on the same
            // scenario.
            BootstrapperApplication.LogError(ex.ToString());
            ShowErrorPanel(ex.Message);
            HideCancelButton();
          }
        }
        else
        {
          // default setting for action click event
          ButtonActionUIClickHandler(this, e);
        }
      }


      public void DisableCancelButton() 
      {
        btnCancel.Enabled = false;
      }

     

      #endregion

      protected void OnProgress(object p_sender, ProgressEventArgs p_progressEventArgs)
        {
          // The engine may raise this on a thread other than the UI thread, so the bar is set on the
          // form's thread.
          if (InvokeRequired)
          {
            // Re-enters this method on the UI thread with the same arguments; on that pass
            // InvokeRequired is false.
            BeginInvoke(new Action(() => OnProgress(p_sender, p_progressEventArgs)));
            return;
          }
          // ProgressBar throws if Value falls outside Minimum–Maximum, 0–100 unless changed, which
          // a percentage fits.
          progressBar.Value = p_progressEventArgs.OverallPercentage;
      }

      internal void ShowChoiceScreen()
      {
          HidePanels();
          panelActionChoice.Show();
          btnAction.Enabled = false;
          // If Uninstall was not already checked, this raises radio_CheckedChanged, which sets
          // PlannedAction to Uninstall and re-enables the button; if it was already checked, no
          // event fires and the button stays disabled.
          radioUninstall.Checked = true;
          pictureBoxExplanation.Visible = true;
      }

      internal void ShowUpgradePanel()
      {
        HidePanels();
        pictureBoxExplanation.Show();
        panelUpgrade.Show();        
      }

      public void ShowErrorPanel()
      {
        HidePanels();
        panelError.Show();
      }

      /// <summary>
      /// Uses the window title as the caption; the caller decides what OK and Cancel mean.
      /// </summary>
      public DialogResult ShowMessageBox(string p_messageText) 
      {
        return MessageBox.Show(this, p_messageText, Text, MessageBoxButtons.OKCancel);
      }

      public void HideCancelButton()
      {
        btnCancel.Visible = false;
        // Moves the action button into the cancel button's slot, 408,19, so it is the only button
        // at the right edge.
        btnAction.Left = btnCancel.Left;
        btnAction.Top = btnCancel.Top;
      }

      public void EnableCancelButton()
      {
        btnCancel.Enabled = true;
      }

      public void SetErrorText(string p_errorMessage)
      {
        textStopText.Text = p_errorMessage;
      }


      /// <summary>
      /// Shows the error panel and replaces the stop text; it does not change the text box's
      /// visibility, which ProcessError sets.
      /// </summary>
      public void ShowErrorPanel(string p_attentionText)
      {
          ShowErrorPanel();
          textStopText.Text = p_attentionText;
      }
    }
}
