using System;
using System.Windows.Forms;

using PrivaLix.Base;
using PrivaLix.Base.Configurations;
using PrivaLix.ConsoleOffice.Controls.Options;
using PrivaLix.ConsoleOffice.Helper;
using PrivaLix.OfficeApp.Controls;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    public class OptionsDialog : BaseDialog
    {
        /// <summary>
        /// Members take the implicit values 0 to 3 in declared order, so reordering them changes
        /// the integer behind each page wherever that number is stored or compared.
        /// </summary>
        public enum OptionTabPage
        {
            Account,
            Storage,
            Logging,
            Archiving
        }

        private Boolean m_isSkipSelectingEvents = false;

        /// <summary>
        /// Holds the account type chosen before the current edit, kept apart from the live
        /// configuration.
        /// </summary>
        private Configuration.UsedAccountType m_prevSelectedAccountType;

        /// <summary>
        /// Kept alongside the previous account type, so the two should be updated together.
        /// </summary>
        private String m_prevSelectedGoogleAccount;

        private System.ComponentModel.IContainer components;

        private PrivaLix.ConsoleOffice.Controls.OptionsTabControl tabControl;
        private System.Windows.Forms.TabPage tabStorage;
        private System.Windows.Forms.TabPage tabAccount;
        private System.Windows.Forms.ImageList imageList;

        /// <summary>
        /// Protected rather than private, so derived dialogs can reach the Apply button directly.
        /// </summary>
        protected System.Windows.Forms.Button btnApply;

        private PrivaLix.ConsoleOffice.Controls.Options.AccountOptions accountOptions;
        private PrivaLix.ConsoleOffice.Controls.Options.StorageOptions storageOptions;
        private System.Windows.Forms.TabPage tabLogging;
        private PrivaLix.ConsoleOffice.Controls.Options.LoggingOptions loggingOptions;
        private System.Windows.Forms.TabPage tabArchiving;
        private PrivaLix.ConsoleOffice.Controls.Options.ArchivingOptions archivingOptions;

        public OptionsDialog()
        {
        }

        /// <summary>
        /// With p_onlyOnePage left at its default of false, callers only need to name the page.
        /// </summary>
        public void SelectPage(OptionTabPage p_page, Boolean p_onlyOnePage = false)
        {
        }

        private Boolean Apply()
        {
            return true;
        }

        private Boolean CheckConfiguration()
        {
            return true;
        }

        private void SavePreviousConfiguration()
        {
        }

        private void OptionsDialog_Load(Object p_sender, EventArgs p_event)
        {
        }

        private void btnApply_Click(Object p_sender, EventArgs p_event)
        {
        }

        private void btnOK_Click(Object p_sender, EventArgs p_event)
        {
        }

        private void options_Changed(Object p_sender, EventArgs p_event)
        {
        }

        private void tabControl_Deselecting(Object p_sender, TabControlCancelEventArgs p_event)
        {
        }

        private void tabControl_Selecting(Object p_sender, TabControlCancelEventArgs p_event)
        {
        }
        private void btnCancel_Click(Object p_sender, EventArgs p_event)
        {
        }

        private void OptionsDialog_FormClosing(Object p_sender, FormClosingEventArgs p_event)
        {
        }

        protected override void Dispose(Boolean disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }

}
