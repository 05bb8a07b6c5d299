using System.Threading.Tasks;
using EmailLibary;
using PrivaLix.Base.Configurations;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// The program's live configuration and its sign-in state.
    /// </summary>
    public class Globals
    {
        public static Globals Instance { get; } = new Globals();

        private Globals()
        {
            Configuration = Configuration.Load();
            GoogleConnectionManager = new GmailManager(Properties.Settings.Default.GoogleClientID, Properties.Settings.Default.GoogleClientSecret);
        }

        /// <summary>
        /// The settings in use; the Options dialog edits and saves them.
        /// </summary>
        public Configuration Configuration { get; }

        public Manager GoogleConnectionManager { get; }

        /// <summary>
        /// No Office 365 connection is made by this console, so it stays null.
        /// </summary>
        public Manager OfficeConnectionManager { get; }

        /// <summary>
        /// The manager of the last sign-in; null before it.
        /// </summary>
        public Manager ConnectionManager { get; private set; }

        /// <summary>
        /// The result of the last sign-in; null before it.
        /// </summary>
        public bool? AuthorizationState { get; private set; }

        /// <summary>
        /// The address of the signed-in account: the one its sign-in recorded, else the configured Gmail account;
        /// null when nobody is signed in.
        /// </summary>
        public string SignedInAddress => GoogleConnectionManager.IsSignedIn ? GoogleConnectionManager.Email ?? Configuration.GmailAccount : null;

        /// <summary>
        /// Signs in the account the configuration names: the Gmail account, or the Google account chosen at sign-in.
        /// </summary>
        public bool SignIn()
        {
            var accountType = Configuration.AccountType;
            ConnectionManager = accountType == Configuration.UsedAccountType.OfficeOAuth ? OfficeConnectionManager : GoogleConnectionManager;
            AuthorizationState = ConnectionManager != null && ConnectionManager.SignIn(accountType == Configuration.UsedAccountType.Gmail ? Configuration.GmailAccount : null);
            return AuthorizationState.Value;
        }
    
        /// <summary>
        /// Signs the account out through the manager of the last sign-in; without one, or when it had nobody
        /// signed in, through a new Google manager built from the saved client settings.
        /// </summary>
        public Task SignOutAsync()
        {
            if (ConnectionManager != null && ConnectionManager.SignOut())
                return Task.CompletedTask;
            return new GmailManager(Properties.Settings.Default.GoogleClientID, Properties.Settings.Default.GoogleClientSecret).SignOutAsync();
        }

        /// <summary>
        /// On exit: signs the account out when "Sign out on closing" is set.
        /// </summary>
        public void OnExit()
        {
            if (Configuration.SignOutOnExit)
                SignOutAsync().Wait();
        }
    }
}
