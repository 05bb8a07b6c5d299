/*
 * Submit only sets statusCode to 0 and statusDescription to an empty string, and EncodeTo64
 * returns null for any input; neither method does anything else.
 */
using System;
using System.Windows;
using System.Net.Mail;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace SelroNix.Licensing
{
    public class Feedback
    {
        protected static string EncodeTo64(string sString)
        {
            return null;
        }

        public static void Submit(string email, string product, Version version, string title, string text, out int statusCode, out string statusDescription)
        {
            statusCode = 0;
            statusDescription = string.Empty;
        }
    }
}
