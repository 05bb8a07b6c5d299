// Stand-in for the Exchange contacts service that PropertiesWindow reads and updates a mailbox's contact
// through; the service can't be had here. Contacts are kept in Contacts.xml in the program's folder under
// LocalApplicationData, one per mail address; a new address starts as an empty contact.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PrivaLix.Base.Exchange
{
    public class MailContact
    {
        public string MailAddress { get; set; }
        public string DisplayName { get; set; }
        public string Company { get; set; }
        public string JobTitle { get; set; }
        public string Office { get; set; }
        public string EmailAddresses { get; set; }
        public string BusinessHomePage { get; set; }
        public string BusinessPhones { get; set; }
    }

    public static class ExchangeHelper
    {
        private static string FileName => Path.Combine(AdminObject.Folders.RootPath, "Contacts.xml");

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<MailContact>));

        public static Task<MailContact> RetriveContact(string p_mailAddress)
        {
            return Task.Run(() => Load().FirstOrDefault(p_contact => p_contact.MailAddress == p_mailAddress)
                                  ?? new MailContact { MailAddress = p_mailAddress, EmailAddresses = p_mailAddress });
        }

        public static Task UpdateContact(MailContact p_contact)
        {
            return Task.Run(() =>
            {
                lock (Serializer)
                {
                    var contacts = Load().Where(p_other => p_other.MailAddress != p_contact.MailAddress).ToList();
                    contacts.Add(p_contact);
                    Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                    using (var stream = File.Create(FileName))
                        Serializer.Serialize(stream, contacts);
                }
            });
        }

        private static List<MailContact> Load()
        {
            if (!File.Exists(FileName))
                return new List<MailContact>();
            using (var stream = File.OpenRead(FileName))
                return (List<MailContact>)Serializer.Deserialize(stream);
        }
    }
}
