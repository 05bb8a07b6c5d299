using System;
using System.Windows.Forms;

namespace PrivaLix.ConsoleOffice.Dialogs
{
    /// <summary>
    /// Shows the given address in a browser control.
    /// </summary>
    public class BrowserForm : Form
    {
        public BrowserForm(string url)
        {
            Text = url;
            Size = new System.Drawing.Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new WebBrowser { Dock = DockStyle.Fill, Url = new Uri(url) });
        }
    }
}
