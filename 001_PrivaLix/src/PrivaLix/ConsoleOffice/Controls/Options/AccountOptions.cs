/*
 * A Windows Forms options page that lets the user choose between a Google OAuth sign-in and a
 * named Gmail account, then sign in or out through Globals.Instance. The radio buttons and the
 * Gmail account box write straight into the live configuration. CheckAuthorization turns the
 * current choice and sign-in state into enabled panels and buttons, the stored account type and
 * the shown email. The constructor, both radio buttons and a completed sign-in or sign-out each
 * route back through it, so the page stays in step after every change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using PrivaLix.Base.Configurations;
using EmailLibary;

using String = System.String;
using EnumAccountType = PrivaLix.Base.Configurations.Configuration.UsedAccountType;

namespace PrivaLix.ConsoleOffice.Controls.Options
{
    public class AccountOptions : BaseOptions
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.RadioButton rdbGoogleOAuth;
        private System.Windows.Forms.RadioButton rdbGmailAccount;
        private System.Windows.Forms.TextBox txtGmailAccount;
        private System.Windows.Forms.Label lblGmailAccount;
        private System.Windows.Forms.Button btnSignIn;
        private System.Windows.Forms.Button btnSignOut;
        private System.Windows.Forms.CheckBox chkSignOutOnClosing;
        private System.Windows.Forms.Panel panelGoogleOAuth;
        private System.Windows.Forms.Panel panelGmailAccount;

        /// <summary>
        /// Passes straight through to Globals.Instance.Configuration; the page keeps no copy, so
        /// setting it changes the live configuration at once.
        /// </summary>
        [Localizable( false )]
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public EnumAccountType AccountType { get { return Globals.Instance.Configuration.AccountType; } set { Globals.Instance.Configuration.AccountType = value; } }

        [Localizable( false )]
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public String GmailAccount { get { return Globals.Instance.Configuration.GmailAccount; } set { Globals.Instance.Configuration.GmailAccount = value; } }

        /// <summary>
        /// Unlike AccountType and GmailAccount, this value lives only in the checkbox, so it is
        /// read from the control rather than from the configuration.
        /// </summary>
        [Localizable( false)]
        [Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
        public bool SignOutOnExit { get { return this.chkSignOutOnClosing.Checked; } set { this.chkSignOutOnClosing.Checked = value; } }

        [Localizable( false)]
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden )]
        public String Email { get { return this.txtEmail.Text; } set { this.txtEmail.Text = value; } }

        [Localizable( false)]
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden )]
        public String Password { get { return this.txtPassword.Text; } set { this.txtPassword.Text = value; } }

        /// <summary>
        /// Always true: the page reports no validation errors, and IsEmail is not consulted here.
        /// </summary>
        public override bool IsValid { get { return true; } }

        /// <summary>
        /// AccountType and GmailAccount are those of the live configuration, which Globals.SignIn
        /// signs in; the page starts by showing them and the sign-in state.
        /// </summary>
        public AccountOptions()
        {
            InitializeComponent();
            this.txtGmailAccount.Text = this.GmailAccount;
            // Setting the Gmail button checked also unchecks the OAuth button and raises both
            // CheckedChanged events; otherwise the OAuth button stays checked from
            // InitializeComponent, so CheckAuthorization records GoogleOAuth whatever type was
            // stored.
            this.rdbGmailAccount.Checked = this.AccountType == EnumAccountType.Gmail;
            this.CheckAuthorization();
        }


        public String GetCurrentEmail()
        {
            // Office sign-ins are reported only when the stored type is OfficeOAuth; every other
            // type, Unspecified included, reads the Google manager, and a missing manager yields
            // null, which leaves the email box empty.
            if (this.AccountType == EnumAccountType.OfficeOAuth)
                return Globals.Instance.OfficeConnectionManager == null ? null : Globals.Instance.OfficeConnectionManager.Email;
            return Globals.Instance.GoogleConnectionManager == null ? null : Globals.Instance.GoogleConnectionManager.Email;
        }

        public static bool IsEmail(String value)
        {
            Regex expDot = new Regex(@"^[a-zA-Z0-9](\.?[a-zA-Z0-9])*@([a-zA-Z0-9])+((\-?[a-zA-Z0-9])*)?(\.[a-zA-Z0-9]((\-?[a-zA-Z0-9])*)?)+$");
            return expDot.IsMatch(value);
        }

        //Private methods
        private void CheckAuthorization()
        {
            //Set state of sigin button; both choices of this page are Google accounts
            Boolean isUserSignedIn = this.rdbGoogleOAuth.Checked || this.rdbGmailAccount.Checked ? Globals.Instance.GoogleConnectionManager.IsSignedIn : Globals.Instance.OfficeConnectionManager.IsSignedIn;

            // With either radio button checked, the Google manager decides the signed-in state;
            // the checked choice's panel is editable only while signed out, so the account cannot
            // be changed under a live session.
            this.panelGoogleOAuth.Enabled = rdbGoogleOAuth.Checked && !isUserSignedIn;
            this.panelGmailAccount.Enabled = rdbGmailAccount.Checked && !isUserSignedIn;

            this.btnSignIn.Enabled = !isUserSignedIn;
            this.btnSignOut.Enabled = isUserSignedIn;

            // The type is written before the email lookup because GetCurrentEmail picks its
            // manager from AccountType; neither button checked gives Unspecified.
            this.AccountType = this.rdbGoogleOAuth.Checked ? EnumAccountType.GoogleOAuth : this.rdbGmailAccount.Checked ? EnumAccountType.Gmail : EnumAccountType.Unspecified;
            this.GmailAccount = this.txtGmailAccount.Text;

            this.Email = this.GetCurrentEmail();
        }

        private void rdbGmailAccount_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckAuthorization();
        }

        private void btnSignIn_Click(object sender, System.EventArgs e)
        {
            // An open Google OAuth session is left alone; for the Gmail choice, a blank account
            // name stops here with a message before anything is stored.
            if (this.rdbGoogleOAuth.Checked && Globals.Instance.GoogleConnectionManager.IsSignedIn)
                return;

            if (this.rdbGoogleOAuth.Checked == false && string.IsNullOrWhiteSpace(this.txtGmailAccount.Text))
                MessageBox.Show("Please specify the email account to sign-in.");
            else
            {
                this.AccountType = this.rdbGoogleOAuth.Checked ? EnumAccountType.GoogleOAuth : this.rdbGmailAccount.Checked ? EnumAccountType.Gmail : EnumAccountType.Unspecified;

                // Stores the type and, through CheckAuthorization, the typed account name before
                // SignIn runs, so sign-in sees the current choice.
                this.CheckAuthorization();

                // Processes pending window messages so the updated enabled states paint before the
                // synchronous sign-in call runs.
                Application.DoEvents();

                // Success needs all three: SignIn returning true, AuthorizationState being true
                // and a connection manager present; only then is the Gmail account box locked.
                if (Globals.Instance.SignIn() && Globals.Instance.AuthorizationState == true && Globals.Instance.ConnectionManager != null)
                {
                    this.panelGmailAccount.Enabled = false;
                }
                else
                {
                    this.panelGmailAccount.Enabled = this.rdbGmailAccount.Checked;
                }

                //Set state of sigin button
                this.CheckAuthorization();
            }
        }

        private async void btnSignOut_Click(object sender, System.EventArgs e)
        {
            // The continuation resumes on the UI thread under the Windows Forms synchronization
            // context, so the controls below can be touched after the await.
            await Globals.Instance.SignOutAsync();
            this.panelGmailAccount.Enabled = rdbGmailAccount.Checked;

            //Set state of sigin button
            this.CheckAuthorization();

        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Each edit of the Gmail account box refreshes the shown email but does not store the
            // text; GmailAccount is written only when CheckAuthorization runs.
            this.Email = this.GetCurrentEmail();
        }

        private void chkSignOutOnClosing_CheckedChanged(object sender, EventArgs e)
        {
            // Only the sign-out checkbox reports a change to the base page; the radio and text
            // choices go to the configuration directly.
            this.OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both radio buttons share one CheckedChanged handler, and the Gmail panel and Sign out
        /// button start disabled until the constructor's CheckAuthorization sets their real state.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.rdbGoogleOAuth = new System.Windows.Forms.RadioButton();
            this.rdbGmailAccount = new System.Windows.Forms.RadioButton();
            this.txtGmailAccount = new System.Windows.Forms.TextBox();
            this.lblGmailAccount = new System.Windows.Forms.Label();
            this.btnSignIn = new System.Windows.Forms.Button();
            this.btnSignOut = new System.Windows.Forms.Button();
            this.chkSignOutOnClosing = new System.Windows.Forms.CheckBox();
            this.panelGoogleOAuth = new System.Windows.Forms.Panel();
            this.panelGmailAccount = new System.Windows.Forms.Panel();
            this.panelGoogleOAuth.SuspendLayout();
            this.panelGmailAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbGoogleOAuth
            // 
            this.rdbGoogleOAuth.AutoSize = true;
            this.rdbGoogleOAuth.Checked = true;
            this.rdbGoogleOAuth.Location = new System.Drawing.Point(12, 12);
            this.rdbGoogleOAuth.Name = "rdbGoogleOAuth";
            this.rdbGoogleOAuth.TabIndex = 0;
            this.rdbGoogleOAuth.TabStop = true;
            this.rdbGoogleOAuth.Text = "Google account (OAuth)";
            this.rdbGoogleOAuth.UseVisualStyleBackColor = true;
            this.rdbGoogleOAuth.CheckedChanged += new System.EventHandler(this.rdbGmailAccount_CheckedChanged);
            // 
            // panelGoogleOAuth
            // 
            this.panelGoogleOAuth.Location = new System.Drawing.Point(12, 36);
            this.panelGoogleOAuth.Name = "panelGoogleOAuth";
            this.panelGoogleOAuth.Size = new System.Drawing.Size(360, 10);
            this.panelGoogleOAuth.TabIndex = 1;
            // 
            // rdbGmailAccount
            // 
            this.rdbGmailAccount.AutoSize = true;
            this.rdbGmailAccount.Location = new System.Drawing.Point(12, 52);
            this.rdbGmailAccount.Name = "rdbGmailAccount";
            this.rdbGmailAccount.TabIndex = 2;
            this.rdbGmailAccount.Text = "Gmail account";
            this.rdbGmailAccount.UseVisualStyleBackColor = true;
            this.rdbGmailAccount.CheckedChanged += new System.EventHandler(this.rdbGmailAccount_CheckedChanged);
            // 
            // lblGmailAccount
            // 
            this.lblGmailAccount.AutoSize = true;
            this.lblGmailAccount.Location = new System.Drawing.Point(3, 8);
            this.lblGmailAccount.Name = "lblGmailAccount";
            this.lblGmailAccount.TabIndex = 0;
            this.lblGmailAccount.Text = "Account:";
            // 
            // txtGmailAccount
            // 
            this.txtGmailAccount.Location = new System.Drawing.Point(80, 5);
            this.txtGmailAccount.Name = "txtGmailAccount";
            this.txtGmailAccount.Size = new System.Drawing.Size(270, 20);
            this.txtGmailAccount.TabIndex = 1;
            this.txtGmailAccount.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // panelGmailAccount
            // 
            this.panelGmailAccount.Controls.Add(this.lblGmailAccount);
            this.panelGmailAccount.Controls.Add(this.txtGmailAccount);
            this.panelGmailAccount.Enabled = false;
            this.panelGmailAccount.Location = new System.Drawing.Point(12, 76);
            this.panelGmailAccount.Name = "panelGmailAccount";
            this.panelGmailAccount.Size = new System.Drawing.Size(360, 32);
            this.panelGmailAccount.TabIndex = 3;
            // 
            // btnSignIn
            // 
            this.btnSignIn.Location = new System.Drawing.Point(12, 116);
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Size = new System.Drawing.Size(90, 25);
            this.btnSignIn.TabIndex = 4;
            this.btnSignIn.Text = "Sign in";
            this.btnSignIn.UseVisualStyleBackColor = true;
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // btnSignOut
            // 
            this.btnSignOut.Enabled = false;
            this.btnSignOut.Location = new System.Drawing.Point(108, 116);
            this.btnSignOut.Name = "btnSignOut";
            this.btnSignOut.Size = new System.Drawing.Size(90, 25);
            this.btnSignOut.TabIndex = 5;
            this.btnSignOut.Text = "Sign out";
            this.btnSignOut.UseVisualStyleBackColor = true;
            this.btnSignOut.Click += new System.EventHandler(this.btnSignOut_Click);
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(12, 154);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.TabIndex = 6;
            this.lblEmail.Text = "Email:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(92, 151);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.ReadOnly = true;
            this.txtEmail.Size = new System.Drawing.Size(270, 20);
            this.txtEmail.TabIndex = 7;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 180);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(92, 177);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(270, 20);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // chkSignOutOnClosing
            // 
            this.chkSignOutOnClosing.AutoSize = true;
            this.chkSignOutOnClosing.Location = new System.Drawing.Point(12, 208);
            this.chkSignOutOnClosing.Name = "chkSignOutOnClosing";
            this.chkSignOutOnClosing.TabIndex = 10;
            this.chkSignOutOnClosing.Text = "Sign out on closing";
            this.chkSignOutOnClosing.UseVisualStyleBackColor = true;
            this.chkSignOutOnClosing.CheckedChanged += new System.EventHandler(this.chkSignOutOnClosing_CheckedChanged);
            // 
            // AccountOptions
            // 
            this.Controls.Add(this.rdbGoogleOAuth);
            this.Controls.Add(this.panelGoogleOAuth);
            this.Controls.Add(this.rdbGmailAccount);
            this.Controls.Add(this.panelGmailAccount);
            this.Controls.Add(this.btnSignIn);
            this.Controls.Add(this.btnSignOut);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkSignOutOnClosing);
            this.Name = "AccountOptions";
            this.Size = new System.Drawing.Size(384, 240);
            this.panelGoogleOAuth.ResumeLayout(false);
            this.panelGmailAccount.ResumeLayout(false);
            this.panelGmailAccount.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
