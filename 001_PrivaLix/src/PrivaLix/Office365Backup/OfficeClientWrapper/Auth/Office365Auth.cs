/*
 * Adapts an AuthenticationHelper to the IAuth contract, where only the async members do work and
 * the synchronous ones return fixed values. AuthenticateAsync builds a helper and keeps it in a
 * field. GetCredentialsAsync, SignOutAsync, GetEmailsAsync and ToString all read that shared
 * field, so they act as unauthenticated until an AuthenticateAsync call has succeeded.
 * GetCredentialsAsync calls AuthenticateAsync itself when the field is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Privalix.Office365Backup.OfficeClientWrapper.Helpers;
using PrivaLix.Base.Configurations;
using PrivaLix.Base.Configurations.Log4Net;
using PrivaLix.Base.Interfaces;

namespace Privalix.Office365Backup.OfficeClientWrapper.Auth
{
    public class Office365Auth : IAuth
    {
        /// <summary>
        /// Null until AuthenticateAsync completes without throwing; each async member checks it
        /// before use.
        /// </summary>
        private AuthenticationHelper authenticationHelper;
       
        public Office365Auth()
        {


        }

        /// <summary>
        /// Reports true whatever the state of authenticationHelper.
        /// </summary>
        public bool IsAuthenticate => true;
        public NetworkCredential Authorize()
        {
            return null;
        }
        public bool Authenticate(string emailAddress, string refreshToken)
        {

            return true  ;
        }
        public async Task<bool> AuthenticateAsync(
             string emailAddress,
            string refreshToken
            )
        {
            try
            {
                #region " Session Check "
                    
                AuthenticationHelper authHelper = new AuthenticationHelper();
                await authHelper.SignOutSilent(emailAddress);


                #endregion
                // Stored only after SignOutSilent returns, so a throwing call leaves the previous
                // helper in place and the method returns false.
                this.authenticationHelper = authHelper;                
                
                return true;
                
            }
            catch (Exception x)
            {
                Logger.Error(x);
            }


            return false;
        }

        public bool SignOut(Configuration p_configuration)
        {
            return true;
        }

        public async Task<bool> SignOutAsync(Configuration p_configuration)
        {
            if (authenticationHelper != null)
            {
                // Passes null when there is no current user; the field keeps its helper after this
                // call.
                await authenticationHelper.SignOutSilent(authenticationHelper.CurrentUser?.Mail);
            }
            return true;
        }

        public NetworkCredential GetCredential(String emailAddress, String refreshToken)
        {
            return null;
        }

        public async Task<NetworkCredential> GetCredentialsAsync(String emailAddress, String refreshToken)
        {
            if (null == this.authenticationHelper)
            {
                await this.AuthenticateAsync(emailAddress, refreshToken);
            }
            if (null != this.authenticationHelper)
            {
                // Mail is trimmed but emailAddress is not, and case is ignored: Mail " A@B "
                // matches "a@b", yet emailAddress " a@b" does not.
                if ((authenticationHelper.CurrentUser?.Mail?.Trim().Equals(emailAddress, StringComparison.InvariantCultureIgnoreCase)).GetValueOrDefault())
                {
                    return new NetworkCredential(emailAddress, authenticationHelper.AccessToken);
                }
            }
            // Returns an empty credential, not null, when no helper exists or the signed-in user
            // differs.
            return new NetworkCredential();
        }

        public IEnumerable<String> GetEmails(String emailAddress)
        {
            return null;
        }

        public Task<IEnumerable<String>> GetEmailsAsync(String emailAddress)
        {
            // Gives a null task result while unauthenticated; otherwise it prefixes each name, so
            // address "user" and name "Inbox" give "user\Inbox".
            return Task.FromResult(authenticationHelper?.GetEmails(emailAddress).Select(email => String.Concat(emailAddress, "\\", email.Name)));
        }

        public override string ToString()
        {

            return $"{this.GetType()} -> Email: {authenticationHelper?.CurrentUser?.Mail}";
        }
    }
}
