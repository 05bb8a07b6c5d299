using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrivaLix.Base.Configurations;

namespace PrivaLix.ConsoleOffice.Controls.Options
{
  /// <summary>
  /// LoggingOptions Class
  /// </summary>
  public class LoggingOptions : BaseOptions
  {
    /// Summary: This container is used to display the tips on when the mouse cursor has entered a control on this form
    private readonly System.Windows.Forms.ToolTip m_toolTip;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblLogLevel;
    private System.Windows.Forms.Label lblLogFile;
    private System.Windows.Forms.ComboBox cmbLogLevel;
    private System.Windows.Forms.Button btnBrowse;
    private System.Windows.Forms.TextBox txtLogFile;
    private System.Windows.Forms.LinkLabel lnkPreviewLog;

    /// <summary>
    /// Gets or sets the log level
    /// </summary>
    /// <value>
    /// The log level
    /// </value>
    public LoggingLevel LogLevel
    {
      // SelectedValue is unboxed, so an item must be selected, or the cast throws. Only the three
      // levels listed in FillLogLevelComboBox can be selected.
      get { return (LoggingLevel) cmbLogLevel.SelectedValue; }
      set { cmbLogLevel.SelectedValue = value; }
    }

    /// <summary>
    /// Gets or sets the log file
    /// </summary>
    /// <value>
    /// The log file
    /// </value>
    public string LogFile
    {
      get { return txtLogFile.Text.Trim(); }
      // A null value throws here. The getter trims too, so callers never see leading or trailing
      // spaces typed by the user.
      set { txtLogFile.Text = value.Trim(); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is valid.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </value>
    public override bool IsValid
    {
      get { return true; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoggingOptions"/> class.
    /// </summary>
    public LoggingOptions()
    {
      m_toolTip = new ToolTip(components = new System.ComponentModel.Container());
      InitializeComponent();
      // Runs after InitializeComponent, which creates cmbLogLevel.
      FillLogLevelComboBox();
    }

    /// <summary>
    /// Fills the log level ComboBox.
    /// </summary>
    private void FillLogLevelComboBox()
    {
      // Key and Value must match the ValueMember and DisplayMember strings set below; renaming
      // either breaks the binding.
      var source = new[]
                   {
                     new
                     {
                       Key = LoggingLevel.None,
                       Value = Properties.Resources.CONSOLE_LOGLEVEL_NONE
                     },
                     new
                     {
                       Key = LoggingLevel.Error,
                       Value = Properties.Resources.CONSOLE_LOGLEVEL_ERROR

                     },
                     new
                     {
                       Key = LoggingLevel.Warning,
                       Value = Properties.Resources.CONSOLE_LOGLEVEL_WARNING

                     }

                   };

      cmbLogLevel.DataSource = source;
      cmbLogLevel.DisplayMember = "Value";
      cmbLogLevel.ValueMember = "Key";
    }

    /// <summary>
    /// Handles the TextChanged event of the txtLogFile control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void txtLogFile_TextChanged(object p_sender, EventArgs p_e)
    {
      // Setting LogFile from code also fires this, so loading settings raises OnChanged.
      // The link stays disabled while the box is blank or whitespace.
      lnkPreviewLog.Enabled = !string.IsNullOrWhiteSpace(txtLogFile.Text);
      OnChanged();
    }

    /// <summary>
    /// A new level is a change like any other, so Apply comes on.
    /// </summary>
    private void cmbLogLevel_SelectedIndexChanged(object p_sender, EventArgs p_e)
    {
      OnChanged();
    }

    /// <summary>
    /// Handles the LinkClicked event of the lnkPreviewLog control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event Data.</param>
    private void lnkPreviewLog_LinkClicked(object p_sender, LinkLabelLinkClickedEventArgs p_e)
    {
      try
      {
        // The shell opens the path with the program associated with its extension. A missing file
        // or an extension with no associated program throws, and the error is shown to the user.
        System.Diagnostics.Process.Start(txtLogFile.Text.Trim());
      }
      catch (Exception ex)
      {
        UI.ShowError(ex);
      }
    }

    /// <summary>
    /// Handles the Click event of the btnBrowse control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void btnBrowse_Click(object p_sender, EventArgs p_e)
    {
      using (var saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.Title = Properties.Resources.CONSOLE_TITLE_LOGINGOPTIONS;
        saveFileDialog.Filter = Properties.Resources.CONSOLE_SAVESTORAGE_FILTER;

        // Cancel leaves the path unchanged. OK sets Text, which raises TextChanged and enables the
        // preview link.
        if (saveFileDialog.ShowDialog() == DialogResult.OK)
          txtLogFile.Text = saveFileDialog.FileName;
      }
    }

    /// <summary>
    /// Handles the MouseHover event of the cmbLogLevel control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void cmbLogLevel_MouseHover(object p_sender, EventArgs p_e)
    {
      // The tip is set on every hover; the same text is simply assigned again.
      m_toolTip.SetToolTip(cmbLogLevel, Properties.Resources.CONSOLE_TOOLTIP_LOGLEVEL);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnBrowse = new System.Windows.Forms.Button();
      this.txtLogFile = new System.Windows.Forms.TextBox();
      this.cmbLogLevel = new System.Windows.Forms.ComboBox();
      this.lblLogFile = new System.Windows.Forms.Label();
      this.lblLogLevel = new System.Windows.Forms.Label();
      this.lnkPreviewLog = new System.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // lblLogLevel
      // 
      this.lblLogLevel.AutoSize = true;
      this.lblLogLevel.Location = new System.Drawing.Point(10, 12);
      this.lblLogLevel.Name = "lblLogLevel";
      this.lblLogLevel.Size = new System.Drawing.Size(63, 13);
      this.lblLogLevel.TabIndex = 0;
      this.lblLogLevel.Text = "Log Level : ";
      // 
      // lblLogFile
      // 
      this.lblLogFile.AutoSize = true;
      this.lblLogFile.Location = new System.Drawing.Point(10, 51);
      this.lblLogFile.Name = "lblLogFile";
      this.lblLogFile.Size = new System.Drawing.Size(53, 13);
      this.lblLogFile.TabIndex = 1;
      this.lblLogFile.Text = "Log File : ";
      // 
      // cmbLogLevel
      // 
      this.cmbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbLogLevel.FormattingEnabled = true;
      this.cmbLogLevel.Location = new System.Drawing.Point(80, 9);
      this.cmbLogLevel.Name = "cmbLogLevel";
      this.cmbLogLevel.Size = new System.Drawing.Size(226, 21);
      this.cmbLogLevel.TabIndex = 2;
      this.cmbLogLevel.MouseHover += new System.EventHandler(this.cmbLogLevel_MouseHover);
      this.cmbLogLevel.SelectedIndexChanged += new System.EventHandler(this.cmbLogLevel_SelectedIndexChanged);
      // 
      // btnBrowse
      // 
      this.btnBrowse.Location = new System.Drawing.Point(232, 47);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new System.Drawing.Size(75, 23);
      this.btnBrowse.TabIndex = 3;
      this.btnBrowse.Text = "Browse...";
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
      // 
      // txtLogFile
      // 
      this.txtLogFile.Location = new System.Drawing.Point(80, 48);
      this.txtLogFile.Name = "txtLogFile";
      this.txtLogFile.Size = new System.Drawing.Size(146, 20);
      this.txtLogFile.TabIndex = 4;
      this.txtLogFile.TextChanged += new System.EventHandler(this.txtLogFile_TextChanged);
      // 
      // lnkPreviewLog
      // 
      this.lnkPreviewLog.Enabled = false;
      this.lnkPreviewLog.Location = new System.Drawing.Point(77, 73);
      this.lnkPreviewLog.Name = "lnkPreviewLog";
      this.lnkPreviewLog.Size = new System.Drawing.Size(149, 23);
      this.lnkPreviewLog.TabIndex = 5;
      this.lnkPreviewLog.TabStop = true;
      this.lnkPreviewLog.Text = "Preview Log";
      this.lnkPreviewLog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lnkPreviewLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPreviewLog_LinkClicked);
      // 
      // LoggingOptions
      // 
      this.Controls.Add(this.lnkPreviewLog);
      this.Controls.Add(this.txtLogFile);
      this.Controls.Add(this.btnBrowse);
      this.Controls.Add(this.cmbLogLevel);
      this.Controls.Add(this.lblLogFile);
      this.Controls.Add(this.lblLogLevel);
      this.Name = "LoggingOptions";
      this.Size = new System.Drawing.Size(320, 320);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
