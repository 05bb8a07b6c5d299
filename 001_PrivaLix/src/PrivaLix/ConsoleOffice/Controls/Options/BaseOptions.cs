using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrivaLix.ConsoleOffice.Controls.Options
{
    public class BaseOptions : UserControl
    {
        /// <summary>
        /// Paired with m_invalidControl, holds the message for the input that failed validation.
        /// </summary>
        protected string m_errorMessage;

        protected Control m_invalidControl;

        private IContainer components;

        protected Panel panel;

        public event EventHandler Changed;

        public BaseOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message of the failed check and puts the focus on the input it is about.
        /// </summary>
        public virtual void ShowErrorMessage()
        {
            MessageBox.Show(this, m_errorMessage);
            if (m_invalidControl != null)
                m_invalidControl.Focus();
        }

        /// <summary>
        /// Raises Changed; pages call it on every edit.
        /// </summary>
        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool IsValid
        {
            // The base page has no checks, so it always reports valid; derived pages override
            // this.
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel fills the page for a page that lays its controls out in it; it is added by
        /// that page.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Name = "panel";
            // 
            // BaseOptions
            // 
            this.Name = "BaseOptions";
            this.Size = new System.Drawing.Size(320, 320);
            this.ResumeLayout(false);
        }
    }
}
