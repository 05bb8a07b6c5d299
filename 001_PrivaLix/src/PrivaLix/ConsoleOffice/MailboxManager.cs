using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PrivaLix.Base.DataItems;
using PrivaLix.LocalStorageEngine;

namespace PrivaLix.ConsoleOffice
{
    /// <summary>
    /// The accounts the console keeps backups of.
    /// </summary>
    public static class MailboxManager
    {
        /// <summary>
        /// The accounts with a backup in the local database and the signed-in one, which is the one IsActiveSync marks.
        /// </summary>
        public static Task<IEnumerable<MailBox>> SynchronizeMailboxes()
        {
            return Task.Run(() =>
            {
                var active = Globals.Instance.SignedInAddress;
                var addresses = Localstorage.Database.Query("SELECT email FROM backups").Rows.Cast<DataRow>().Select(p_row => (string)p_row["email"]);
                if (!string.IsNullOrEmpty(active))
                    addresses = addresses.Union(new[] { active });
                return (IEnumerable<MailBox>)addresses.Select(p_address => new MailBox(p_address, Guid.Empty) { IsActiveSync = p_address == active }).ToList();
            });
        }
    }
}
