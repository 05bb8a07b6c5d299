/*
 * Modal about dialog that shows the product name and version taken from a fixed multi-line text.
 * It has buttons that open web pages in a modal browser form and a button that closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace PrivaLix.ConsoleOffice.Dialogs
{
	public partial class About
	{
		private readonly DispatcherTimer _animationTimer;
		public About()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each call creates a fresh dialog and blocks in ShowDialog until the user closes it.
		/// </summary>
		internal static void ShowForm(MainWindow mainWindow)
		{
			var about = new About();
			about.ShowDialog();
		}

		private void btnSiteLink_Click(object sender, RoutedEventArgs e)
		{
			// The link button opens its page in a modal BrowserForm, so the about dialog stays
			// blocked until that form closes.
			new BrowserForm("http://www.vendor.example").ShowDialog();
		}

		private void btnLicenseAgreement_Click(object sender, RoutedEventArgs e)
		{
			new BrowserForm("http://www.vendor.example/terms/").ShowDialog();
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		public string Text
		{
			get
			{
				return
					@"Final
1.0.3.0
PrivaLix Office 365 Backup

Copyright(c) 2011 PrivaLix. All rights reserved. This software contains
material protected by International Copyright Law and may contain
material protected by the laws of one or more of the following Patents:
5,990,810; 6,211,803; 6,534,733.";
			}
		}

		private void About_OnLoaded(object sender, EventArgs e)
		{
			// The text's first lines are the edition, the version and the product name.
			var lines = Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
			lblProductName.Content = lines[2];
			lblVersion.Content = lines[1] + " " + lines[0];
		}

		private void About_OnUnloaded(object sender, EventArgs e)
		{
		}
	}
}
