// Stand-in for the EmailLibary library's account managers, whose Google sign-in service is not
// rebuilt here. Signing in records the account in a token file under LocalApplicationData\EmailLibary
// (empty when the account is chosen at sign-in); signing out deletes it.
using System;
using System.IO;
using System.Threading.Tasks;

namespace EmailLibary
{
    public abstract class Manager
    {
        private string TokenFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EmailLibary", GetType().Name + ".token");

        public bool IsSignedIn => File.Exists(TokenFile);

        /// <summary>
        /// The signed-in address; null when signed out or not known.
        /// </summary>
        public string Email
        {
            get
            {
                var email = IsSignedIn ? File.ReadAllText(TokenFile) : string.Empty;
                return email.Length == 0 ? null : email;
            }
        }

        public bool SignIn(string p_account)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TokenFile));
            File.WriteAllText(TokenFile, p_account ?? string.Empty);
            return true;
        }

        /// <summary>
        /// False when nobody was signed in.
        /// </summary>
        public bool SignOut()
        {
            if (!IsSignedIn)
                return false;
            File.Delete(TokenFile);
            return true;
        }
    }

    public class GmailManager : Manager
    {
        public GmailManager(string p_clientId, string p_clientSecret)
        {
        }

        public Task<bool> SignOutAsync()
        {
            return Task.Run(() => SignOut());
        }
    }
}
