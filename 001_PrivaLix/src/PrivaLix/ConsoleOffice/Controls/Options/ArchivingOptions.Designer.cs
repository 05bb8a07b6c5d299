namespace PrivaLix.ConsoleOffice.Controls.Options
{
  public partial class ArchivingOptions
  {
    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tlp = new System.Windows.Forms.TableLayoutPanel();
      this.tlpEnable = new System.Windows.Forms.TableLayoutPanel();
      this.chkEnableArchiving = new System.Windows.Forms.CheckBox();
      this.chkDateRuleEnabled = new System.Windows.Forms.CheckBox();
      this.tlpSentDate = new System.Windows.Forms.TableLayoutPanel();
      this.panelConcreteSentDate = new System.Windows.Forms.Panel();
      this.rdbConcreteSentDate = new System.Windows.Forms.RadioButton();
      this.dtpConcreteSentDate = new System.Windows.Forms.DateTimePicker();
      this.panelFloatingSentDate = new System.Windows.Forms.Panel();
      this.rdbFloatingSentDate = new System.Windows.Forms.RadioButton();
      this.tlpRightFloatSentDate = new System.Windows.Forms.TableLayoutPanel();
      this.nupdFloatingSentDays = new System.Windows.Forms.NumericUpDown();
      this.cbFloatingSentDateSeparateParams = new System.Windows.Forms.ComboBox();
      this.lblFloatingSentDateAgo = new System.Windows.Forms.Label();
      this.tlpSentContains = new System.Windows.Forms.TableLayoutPanel();
      this.panelLeftFromContains = new System.Windows.Forms.Panel();
      this.chkFromContains = new System.Windows.Forms.CheckBox();
      this.tbFromContains = new System.Windows.Forms.TextBox();
      this.panelLeftToContains = new System.Windows.Forms.Panel();
      this.chkToContains = new System.Windows.Forms.CheckBox();
      this.tbToContains = new System.Windows.Forms.TextBox();
      this.panelLeftSubjContains = new System.Windows.Forms.Panel();
      this.chkSubjContains = new System.Windows.Forms.CheckBox();
      this.tbSubjContains = new System.Windows.Forms.TextBox();
      this.tlp.SuspendLayout();
      this.tlpEnable.SuspendLayout();
      this.tlpSentDate.SuspendLayout();
      this.panelConcreteSentDate.SuspendLayout();
      this.panelFloatingSentDate.SuspendLayout();
      this.tlpRightFloatSentDate.SuspendLayout();
      this.tlpSentContains.SuspendLayout();
      this.panelLeftFromContains.SuspendLayout();
      this.panelLeftToContains.SuspendLayout();
      this.panelLeftSubjContains.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nupdFloatingSentDays)).BeginInit();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Controls.Add(this.tlp);
      // 
      // tlp
      // 
      this.tlp.ColumnCount = 1;
      this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlp.RowCount = 4;
      this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlp.Controls.Add(this.tlpEnable, 0, 0);
      this.tlp.Controls.Add(this.tlpSentDate, 0, 1);
      this.tlp.Controls.Add(this.tlpSentContains, 0, 2);
      this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlp.Name = "tlp";
      this.tlp.TabIndex = 0;
      // 
      // tlpEnable
      // 
      this.tlpEnable.ColumnCount = 1;
      this.tlpEnable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpEnable.RowCount = 2;
      this.tlpEnable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      this.tlpEnable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      this.tlpEnable.Controls.Add(this.chkEnableArchiving, 0, 0);
      this.tlpEnable.Controls.Add(this.chkDateRuleEnabled, 0, 1);
      this.tlpEnable.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpEnable.Name = "tlpEnable";
      this.tlpEnable.Size = new System.Drawing.Size(400, 52);
      this.tlpEnable.TabIndex = 0;
      // 
      // chkEnableArchiving
      // 
      this.chkEnableArchiving.AutoSize = true;
      this.chkEnableArchiving.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkEnableArchiving.Name = "chkEnableArchiving";
      this.chkEnableArchiving.TabIndex = 0;
      this.chkEnableArchiving.Text = "Archive the messages that match the rules below";
      this.chkEnableArchiving.UseVisualStyleBackColor = true;
      this.chkEnableArchiving.CheckedChanged += new System.EventHandler(this.chkEnableArchiving_CheckedChanged);
      // 
      // chkDateRuleEnabled
      // 
      this.chkDateRuleEnabled.AutoSize = true;
      this.chkDateRuleEnabled.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkDateRuleEnabled.Name = "chkDateRuleEnabled";
      this.chkDateRuleEnabled.TabIndex = 1;
      this.chkDateRuleEnabled.Text = "Messages sent";
      this.chkDateRuleEnabled.UseVisualStyleBackColor = true;
      this.chkDateRuleEnabled.Enabled = false;
      this.chkDateRuleEnabled.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
      this.chkDateRuleEnabled.CheckedChanged += new System.EventHandler(this.chkDateRuleEnabled_CheckedChanged);
      // 
      // tlpSentDate
      // 
      this.tlpSentDate.ColumnCount = 2;
      this.tlpSentDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
      this.tlpSentDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpSentDate.RowCount = 2;
      this.tlpSentDate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tlpSentDate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tlpSentDate.Controls.Add(this.panelConcreteSentDate, 0, 0);
      this.tlpSentDate.Controls.Add(this.dtpConcreteSentDate, 1, 0);
      this.tlpSentDate.Controls.Add(this.panelFloatingSentDate, 0, 1);
      this.tlpSentDate.Controls.Add(this.tlpRightFloatSentDate, 1, 1);
      this.tlpSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpSentDate.Enabled = false;
      this.tlpSentDate.Name = "tlpSentDate";
      this.tlpSentDate.Size = new System.Drawing.Size(400, 60);
      this.tlpSentDate.TabIndex = 1;
      // 
      // panelConcreteSentDate
      // 
      this.panelConcreteSentDate.Controls.Add(this.rdbConcreteSentDate);
      this.panelConcreteSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelConcreteSentDate.Name = "panelConcreteSentDate";
      this.panelConcreteSentDate.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
      this.panelConcreteSentDate.TabIndex = 0;
      // 
      // rdbConcreteSentDate
      // 
      this.rdbConcreteSentDate.AutoSize = true;
      this.rdbConcreteSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rdbConcreteSentDate.Name = "rdbConcreteSentDate";
      this.rdbConcreteSentDate.TabIndex = 0;
      this.rdbConcreteSentDate.Text = "before";
      this.rdbConcreteSentDate.UseVisualStyleBackColor = true;
      this.rdbConcreteSentDate.Checked = true;
      this.rdbConcreteSentDate.TabStop = true;
      this.rdbConcreteSentDate.CheckedChanged += new System.EventHandler(this.rdbConcreteSentDate_CheckedChanged);
      // 
      // dtpConcreteSentDate
      // 
      this.dtpConcreteSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dtpConcreteSentDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpConcreteSentDate.Name = "dtpConcreteSentDate";
      this.dtpConcreteSentDate.TabIndex = 1;
      this.dtpConcreteSentDate.ValueChanged += new System.EventHandler(this.dtpConcreteSentDate_ValueChanged);
      // 
      // panelFloatingSentDate
      // 
      this.panelFloatingSentDate.Controls.Add(this.rdbFloatingSentDate);
      this.panelFloatingSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelFloatingSentDate.Name = "panelFloatingSentDate";
      this.panelFloatingSentDate.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
      this.panelFloatingSentDate.TabIndex = 2;
      // 
      // rdbFloatingSentDate
      // 
      this.rdbFloatingSentDate.AutoSize = true;
      this.rdbFloatingSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rdbFloatingSentDate.Name = "rdbFloatingSentDate";
      this.rdbFloatingSentDate.TabIndex = 0;
      this.rdbFloatingSentDate.Text = "more than";
      this.rdbFloatingSentDate.UseVisualStyleBackColor = true;
      this.rdbFloatingSentDate.CheckedChanged += new System.EventHandler(this.rdbFloatingSentDate_CheckedChanged);
      // 
      // tlpRightFloatSentDate
      // 
      this.tlpRightFloatSentDate.ColumnCount = 3;
      this.tlpRightFloatSentDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
      this.tlpRightFloatSentDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
      this.tlpRightFloatSentDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpRightFloatSentDate.RowCount = 1;
      this.tlpRightFloatSentDate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpRightFloatSentDate.Controls.Add(this.nupdFloatingSentDays, 0, 0);
      this.tlpRightFloatSentDate.Controls.Add(this.cbFloatingSentDateSeparateParams, 1, 0);
      this.tlpRightFloatSentDate.Controls.Add(this.lblFloatingSentDateAgo, 2, 0);
      this.tlpRightFloatSentDate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpRightFloatSentDate.Enabled = false;
      this.tlpRightFloatSentDate.Margin = new System.Windows.Forms.Padding(0);
      this.tlpRightFloatSentDate.Name = "tlpRightFloatSentDate";
      this.tlpRightFloatSentDate.TabIndex = 3;
      // 
      // nupdFloatingSentDays
      // 
      this.nupdFloatingSentDays.Dock = System.Windows.Forms.DockStyle.Fill;
      this.nupdFloatingSentDays.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.nupdFloatingSentDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.nupdFloatingSentDays.Name = "nupdFloatingSentDays";
      this.nupdFloatingSentDays.TabIndex = 0;
      this.nupdFloatingSentDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
      this.nupdFloatingSentDays.ValueChanged += new System.EventHandler(this.nupdFloatingSentDays_ValueChanged);
      // 
      // cbFloatingSentDateSeparateParams
      // 
      this.cbFloatingSentDateSeparateParams.Dock = System.Windows.Forms.DockStyle.Fill;
      this.cbFloatingSentDateSeparateParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFloatingSentDateSeparateParams.Items.AddRange(new object[] { "weeks", "days", "months", "years" });
      this.cbFloatingSentDateSeparateParams.Name = "cbFloatingSentDateSeparateParams";
      this.cbFloatingSentDateSeparateParams.SelectedIndex = 0;
      this.cbFloatingSentDateSeparateParams.TabIndex = 1;
      this.cbFloatingSentDateSeparateParams.SelectedIndexChanged += new System.EventHandler(this.cbFloatingSentDateSeparateParams_SelectedIndexChanged);
      // 
      // lblFloatingSentDateAgo
      // 
      this.lblFloatingSentDateAgo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblFloatingSentDateAgo.Name = "lblFloatingSentDateAgo";
      this.lblFloatingSentDateAgo.TabIndex = 2;
      this.lblFloatingSentDateAgo.Text = "ago";
      this.lblFloatingSentDateAgo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlpSentContains
      // 
      this.tlpSentContains.ColumnCount = 2;
      this.tlpSentContains.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
      this.tlpSentContains.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpSentContains.RowCount = 3;
      this.tlpSentContains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tlpSentContains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tlpSentContains.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tlpSentContains.Controls.Add(this.panelLeftFromContains, 0, 0);
      this.tlpSentContains.Controls.Add(this.tbFromContains, 1, 0);
      this.tlpSentContains.Controls.Add(this.panelLeftToContains, 0, 1);
      this.tlpSentContains.Controls.Add(this.tbToContains, 1, 1);
      this.tlpSentContains.Controls.Add(this.panelLeftSubjContains, 0, 2);
      this.tlpSentContains.Controls.Add(this.tbSubjContains, 1, 2);
      this.tlpSentContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpSentContains.Enabled = false;
      this.tlpSentContains.Name = "tlpSentContains";
      this.tlpSentContains.Size = new System.Drawing.Size(400, 90);
      this.tlpSentContains.TabIndex = 2;
      // 
      // panelLeftFromContains
      // 
      this.panelLeftFromContains.Controls.Add(this.chkFromContains);
      this.panelLeftFromContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelLeftFromContains.Name = "panelLeftFromContains";
      this.panelLeftFromContains.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
      this.panelLeftFromContains.TabIndex = 0;
      // 
      // chkFromContains
      // 
      this.chkFromContains.AutoSize = true;
      this.chkFromContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkFromContains.Name = "chkFromContains";
      this.chkFromContains.TabIndex = 0;
      this.chkFromContains.Text = "From contains";
      this.chkFromContains.UseVisualStyleBackColor = true;
      this.chkFromContains.EnabledChanged += new System.EventHandler(this.chkFromContains_EnabledChanged);
      this.chkFromContains.CheckedChanged += new System.EventHandler(this.chkFromContains_CheckedChanged);
      // 
      // tbFromContains
      // 
      this.tbFromContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbFromContains.Enabled = false;
      this.tbFromContains.Name = "tbFromContains";
      this.tbFromContains.TabIndex = 1;
      this.tbFromContains.TextChanged += new System.EventHandler(this.tbFromContains_TextChanged);
      // 
      // panelLeftToContains
      // 
      this.panelLeftToContains.Controls.Add(this.chkToContains);
      this.panelLeftToContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelLeftToContains.Name = "panelLeftToContains";
      this.panelLeftToContains.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
      this.panelLeftToContains.TabIndex = 2;
      // 
      // chkToContains
      // 
      this.chkToContains.AutoSize = true;
      this.chkToContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkToContains.Name = "chkToContains";
      this.chkToContains.TabIndex = 0;
      this.chkToContains.Text = "To contains";
      this.chkToContains.UseVisualStyleBackColor = true;
      this.chkToContains.EnabledChanged += new System.EventHandler(this.chkToContains_EnabledChanged);
      this.chkToContains.CheckedChanged += new System.EventHandler(this.chkToContains_CheckedChanged);
      // 
      // tbToContains
      // 
      this.tbToContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbToContains.Enabled = false;
      this.tbToContains.Name = "tbToContains";
      this.tbToContains.TabIndex = 3;
      this.tbToContains.TextChanged += new System.EventHandler(this.tbToContains_TextChanged);
      // 
      // panelLeftSubjContains
      // 
      this.panelLeftSubjContains.Controls.Add(this.chkSubjContains);
      this.panelLeftSubjContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelLeftSubjContains.Name = "panelLeftSubjContains";
      this.panelLeftSubjContains.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
      this.panelLeftSubjContains.TabIndex = 4;
      // 
      // chkSubjContains
      // 
      this.chkSubjContains.AutoSize = true;
      this.chkSubjContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkSubjContains.Name = "chkSubjContains";
      this.chkSubjContains.TabIndex = 0;
      this.chkSubjContains.Text = "Subject contains";
      this.chkSubjContains.UseVisualStyleBackColor = true;
      this.chkSubjContains.EnabledChanged += new System.EventHandler(this.chkSubjContains_EnabledChanged);
      this.chkSubjContains.CheckedChanged += new System.EventHandler(this.chkSubjContains_CheckedChanged);
      // 
      // tbSubjContains
      // 
      this.tbSubjContains.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbSubjContains.Enabled = false;
      this.tbSubjContains.Name = "tbSubjContains";
      this.tbSubjContains.TabIndex = 5;
      this.tbSubjContains.TextChanged += new System.EventHandler(this.tbSubjContains_TextChanged);
      // 
      // ArchivingOptions
      // 
      this.Controls.Add(this.panel);
      this.Name = "ArchivingOptions";
      this.Size = new System.Drawing.Size(410, 320);
      ((System.ComponentModel.ISupportInitialize)(this.nupdFloatingSentDays)).EndInit();
      this.tlp.ResumeLayout(false);
      this.tlpEnable.ResumeLayout(false);
      this.tlpSentDate.ResumeLayout(false);
      this.panelConcreteSentDate.ResumeLayout(false);
      this.panelFloatingSentDate.ResumeLayout(false);
      this.tlpRightFloatSentDate.ResumeLayout(false);
      this.tlpSentContains.ResumeLayout(false);
      this.panelLeftFromContains.ResumeLayout(false);
      this.panelLeftToContains.ResumeLayout(false);
      this.panelLeftSubjContains.ResumeLayout(false);
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
