/*
 * Holds the details of a related bundle found during detection, for later uninstall and name
 * lookup.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SetupBootstraper
{
    public class BundleInformation
    {
        public string BundleTag { get; set; }
        public RelatedOperation Operation { get; set; }
        public bool PerMachine { get; set; }
        public string ProductCode { get; set; }
    }
}
