/*
 * Holds compile-time string constants for the product's display names and for two registry
 * locations under HKEY_CURRENT_USER.
 */
namespace SetupBootstraper
{
    static class Consts
    {
        public const string CompanyName = "PrivaLix";
 
        //PRODUCT
        public const string FullProductName = "PrivaLix GMail Backup Freeware";
        public const string ProductName = "GMail Backup";
 
        //REGISTRY
        public const string CurrentUserUninstPath = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Includes the hive name, the form that Registry.GetValue and Registry.SetValue take.
        /// </summary>
        public const string ProgramRegKey = @"HKEY_CURRENT_USER\Software\PrivaLix\GMail Backup";

    }
}
