/*
 * Edits the shared configuration in Globals.Instance.Configuration through four option pages:
 * account, storage, logging and archiving. On load the pages are filled from the configuration,
 * and the account type and Gmail account are recorded. Apply checks every page still in the tab
 * control, writes the page values back, saves, applies logging, and records the account values
 * again. A Changed event from any page enables Apply. The dialog never writes AccountType or
 * GmailAccount itself; it only puts back the recorded values when it closes any way other than OK.
 */
using System;
using System.Windows.Forms;

using PrivaLix.Base;
using PrivaLix.Base.Configurations;
using PrivaLix.ConsoleOffice.Controls.Options;
using PrivaLix.OfficeApp.Controls;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    public class OptionsDialog : BaseDialog
    {
        /// <summary>
        /// The order must match the page array in SelectPage, because each value is used as an
        /// index into it.
        /// </summary>
        public enum OptionTabPage
        {
            Account,
            Storage,
            Logging,
            Archiving
        }

        /// <summary>
        /// True while the code switches tabs itself, so Deselecting does not validate and Selecting
        /// does not refresh the backup size.
        /// </summary>
        private Boolean m_isSkipSelectingEvents = false;

        /// <summary>
        /// Set on load and after each successful Apply; FormClosing restores it unless the result
        /// is OK.
        /// </summary>
        private Configuration.UsedAccountType m_prevSelectedAccountType;

        private String m_prevSelectedGoogleAccount;

        private System.ComponentModel.IContainer components;

        private PrivaLix.ConsoleOffice.Controls.OptionsTabControl tabControl;
        private System.Windows.Forms.TabPage tabStorage;
        private System.Windows.Forms.TabPage tabAccount;
        private System.Windows.Forms.ImageList imageList;

        protected System.Windows.Forms.Button btnApply;

        private PrivaLix.ConsoleOffice.Controls.Options.AccountOptions accountOptions;
        private PrivaLix.ConsoleOffice.Controls.Options.StorageOptions storageOptions;
        private System.Windows.Forms.TabPage tabLogging;
        private PrivaLix.ConsoleOffice.Controls.Options.LoggingOptions loggingOptions;
        private System.Windows.Forms.TabPage tabArchiving;
        private PrivaLix.ConsoleOffice.Controls.Options.ArchivingOptions archivingOptions;

        public OptionsDialog()
        {
            InitializeComponent();
        }

        public void SelectPage(OptionTabPage p_page, Boolean p_onlyOnePage = false)
        {
            // For example, Logging (2) picks tabLogging. A value outside 0 to 3 throws
            // IndexOutOfRangeException.
            var page = new[] { tabAccount, tabStorage, tabLogging, tabArchiving }[(int)p_page];
            m_isSkipSelectingEvents = true;
            tabControl.SelectedTab = page;
            // Once the other pages are removed, CheckConfiguration validates only the page that is
            // left.
            if (p_onlyOnePage)
            {
                foreach (TabPage tab in tabControl.TabPages)
                    if (tab != page)
                        tabControl.TabPages.Remove(tab);
            }
            m_isSkipSelectingEvents = false;
        }

        /// <summary>
        /// Checks the pages, then writes them into the live configuration and saves it.
        /// </summary>
        private Boolean Apply()
        {
            // Validation comes before any write, so an invalid page leaves the configuration
            // unchanged.
            if (!CheckConfiguration())
                return false;

            var configuration = Globals.Instance.Configuration;
            configuration.SignOutOnExit = accountOptions.SignOutOnExit;
            configuration.DataPath = storageOptions.DataPath;
            configuration.LoggingLevel = loggingOptions.LogLevel;
            configuration.LogFile = loggingOptions.LogFile;
            // The archiving page writes its own settings instead of being copied field by field
            // here.
            archivingOptions.SaveConfigutation();
            try
            {
                // If Save or ApplyLogging throws, the values above stay set in memory, Apply stays
                // enabled and false keeps the dialog open.
                configuration.Save();
                configuration.ApplyLogging();
            }
            catch (Exception ex)
            {
                UI.ShowError(ex);
                return false;
            }

            // The saved account choice becomes the value that a later Cancel returns to.
            SavePreviousConfiguration();
            btnApply.Enabled = false;
            return true;
        }

        /// <summary>
        /// The first shown page that is not valid is brought to the front with its message.
        /// </summary>
        private Boolean CheckConfiguration()
        {
            foreach (TabPage tab in tabControl.TabPages)
            {
                // Each page holds one options control as its first child, as InitializeComponent
                // adds it.
                var options = (BaseOptions)tab.Controls[0];
                if (!options.IsValid)
                {
                    // Without the flag, Deselecting on the current page could cancel the jump to
                    // the invalid one.
                    m_isSkipSelectingEvents = true;
                    tabControl.SelectedTab = tab;
                    m_isSkipSelectingEvents = false;
                    options.ShowErrorMessage();
                    return false;
                }
            }
            return true;
        }

        private void SavePreviousConfiguration()
        {
            m_prevSelectedAccountType = Globals.Instance.Configuration.AccountType;
            m_prevSelectedGoogleAccount = Globals.Instance.Configuration.GmailAccount;
        }

        /// <summary>
        /// Fills the pages from the live configuration. The account page shows it already.
        /// </summary>
        private void OptionsDialog_Load(Object p_sender, EventArgs p_event)
        {
            var configuration = Globals.Instance.Configuration;
            SavePreviousConfiguration();
            accountOptions.SignOutOnExit = configuration.SignOutOnExit;
            storageOptions.DataPath = configuration.DataPath;
            loggingOptions.LogLevel = configuration.LoggingLevel;
            loggingOptions.LogFile = configuration.LogFile;
            archivingOptions.LoadConfig(configuration.ArchivingInformation);
            foreach (var rule in configuration.ArchivingInformation.Rules)
                archivingOptions.ControlRule = rule;
            // Filling the pages above may raise Changed, so Apply is turned off again at the end.
            btnApply.Enabled = false;
        }

        private void btnApply_Click(Object p_sender, EventArgs p_event)
        {
            Apply();
        }

        private void btnOK_Click(Object p_sender, EventArgs p_event)
        {
            // A failed Apply leaves DialogResult unset, so the dialog stays open for correction.
            if (Apply())
                DialogResult = DialogResult.OK;
        }

        private void options_Changed(Object p_sender, EventArgs p_event)
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// A page that is not valid cannot be left.
        /// </summary>
        private void tabControl_Deselecting(Object p_sender, TabControlCancelEventArgs p_event)
        {
            // A null TabPage gives nothing to validate.
            if (m_isSkipSelectingEvents || p_event.TabPage == null)
                return;
            var options = (BaseOptions)p_event.TabPage.Controls[0];
            if (!options.IsValid)
            {
                options.ShowErrorMessage();
                p_event.Cancel = true;
            }
        }

        /// <summary>
        /// The storage page shows the backup size of the signed-in account when it comes up.
        /// </summary>
        private void tabControl_Selecting(Object p_sender, TabControlCancelEventArgs p_event)
        {
            // The backup size is looked up for the email currently shown on the account page.
            if (!m_isSkipSelectingEvents && p_event.TabPage == tabStorage)
                storageOptions.UpdateBackupSize(accountOptions.GetCurrentEmail());
        }
        private void btnCancel_Click(Object p_sender, EventArgs p_event)
        {
            // Setting the result closes the modal dialog, and FormClosing then restores the
            // account values.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Unless closed with OK, the account choice goes back to the saved one; the other pages
        /// change the configuration only on Apply.
        /// </summary>
        private void OptionsDialog_FormClosing(Object p_sender, FormClosingEventArgs p_event)
        {
            // OK passed through Apply, which already recorded the current account values, so
            // nothing needs restoring.
            if (DialogResult == DialogResult.OK)
                return;
            Globals.Instance.Configuration.AccountType = m_prevSelectedAccountType;
            Globals.Instance.Configuration.GmailAccount = m_prevSelectedGoogleAccount;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOK and btnCancel come from BaseDialog. They are only placed and wired here, and they
        /// sit beside btnApply along the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new PrivaLix.ConsoleOffice.Controls.OptionsTabControl();
            this.tabAccount = new System.Windows.Forms.TabPage();
            this.accountOptions = new PrivaLix.ConsoleOffice.Controls.Options.AccountOptions();
            this.tabStorage = new System.Windows.Forms.TabPage();
            this.storageOptions = new PrivaLix.ConsoleOffice.Controls.Options.StorageOptions();
            this.tabLogging = new System.Windows.Forms.TabPage();
            this.loggingOptions = new PrivaLix.ConsoleOffice.Controls.Options.LoggingOptions();
            this.tabArchiving = new System.Windows.Forms.TabPage();
            this.archivingOptions = new PrivaLix.ConsoleOffice.Controls.Options.ArchivingOptions();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnApply = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabAccount.SuspendLayout();
            this.tabStorage.SuspendLayout();
            this.tabLogging.SuspendLayout();
            this.tabArchiving.SuspendLayout();
            this.SuspendLayout();
            // The size first: the inherited OK and Cancel are anchored to it.
            this.ClientSize = new System.Drawing.Size(434, 432);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabAccount);
            this.tabControl.Controls.Add(this.tabStorage);
            this.tabControl.Controls.Add(this.tabLogging);
            this.tabControl.Controls.Add(this.tabArchiving);
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(418, 384);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            this.tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Deselecting);
            // 
            // tabAccount
            // 
            this.tabAccount.Controls.Add(this.accountOptions);
            this.tabAccount.Name = "tabAccount";
            this.tabAccount.Text = "Account";
            // 
            // accountOptions
            // 
            this.accountOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accountOptions.Name = "accountOptions";
            this.accountOptions.Changed += new System.EventHandler(this.options_Changed);
            // 
            // tabStorage
            // 
            this.tabStorage.Controls.Add(this.storageOptions);
            this.tabStorage.Name = "tabStorage";
            this.tabStorage.Text = "Storage";
            // 
            // storageOptions
            // 
            this.storageOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storageOptions.Name = "storageOptions";
            this.storageOptions.Changed += new System.EventHandler(this.options_Changed);
            // 
            // tabLogging
            // 
            this.tabLogging.Controls.Add(this.loggingOptions);
            this.tabLogging.Name = "tabLogging";
            this.tabLogging.Text = "Logging";
            // 
            // loggingOptions
            // 
            this.loggingOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loggingOptions.Name = "loggingOptions";
            this.loggingOptions.Changed += new System.EventHandler(this.options_Changed);
            // 
            // tabArchiving
            // 
            this.tabArchiving.Controls.Add(this.archivingOptions);
            this.tabArchiving.Name = "tabArchiving";
            this.tabArchiving.Text = "Archiving";
            // 
            // archivingOptions
            // 
            this.archivingOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.archivingOptions.Name = "archivingOptions";
            this.archivingOptions.Changed += new System.EventHandler(this.options_Changed);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(189, 400);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(270, 400);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(351, 400);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 102;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // OptionsDialog
            // 
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnApply);
            this.Name = "OptionsDialog";
            this.Text = "Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptionsDialog_FormClosing);
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.tabControl.ResumeLayout(false);
            this.tabAccount.ResumeLayout(false);
            this.tabStorage.ResumeLayout(false);
            this.tabLogging.ResumeLayout(false);
            this.tabArchiving.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
