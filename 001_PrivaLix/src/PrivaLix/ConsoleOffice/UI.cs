using System;
using System.Windows.Forms;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// Messages the WinForms parts show.
    /// </summary>
    internal static class UI
    {
        /// <summary>
        /// Shows the error's message and logs it.
        /// </summary>
        public static void ShowError(Exception p_exception)
        {
            Logger.Error(p_exception.Message, p_exception);
            MessageBox.Show(p_exception.Message, "Privalix", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    internal static class StringExtensions
    {
        /// <summary>
        /// string.Format with this string as the format.
        /// </summary>
        public static string FormatWith(this string p_format, params object[] p_args)
        {
            return string.Format(p_format, p_args);
        }
    }
}
