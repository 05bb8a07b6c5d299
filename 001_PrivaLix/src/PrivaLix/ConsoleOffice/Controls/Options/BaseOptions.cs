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
        }

        public virtual void ShowErrorMessage()
        {
        }

        protected void OnChanged()
        {
        }

        public virtual bool IsValid
        {
            // The base page has no checks, so it always reports valid; derived pages override
            // this.
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
