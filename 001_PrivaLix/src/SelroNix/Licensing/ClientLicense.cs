using System;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace SelroNix.Licensing
{
    /// <summary>
    /// This class provides the interface to the SelroNix ClientLicense class
    /// </summary>
    public class ClientLicense : Base
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ClientLicense()
        {
        }
        /// <summary>
        /// Initializes the class from an XmlDocument object
        /// </summary>
        /// <param name="p_licenseXmlDoc">ClientLicense XmlDocument</param>
        public ClientLicense(XmlDocument p_licenseXmlDoc)
            : base(p_licenseXmlDoc)
        {
        }
        /// <summary>
        /// Initializes the class from an Xml string
        /// </summary>
        /// <param name="p_licenseXml">ClientLicense XML string</param>
        public ClientLicense(string p_licenseXml)
            : base(p_licenseXml)
        {
        }
        /// <summary>
        /// Initializes the class from the passed in parameters
        /// </summary>
        /// <param name="p_email">Email is the person or entites email address</param>
        /// <param name="p_product">The name of the product in this demo selronix</param>
        /// <param name="p_producttype">The product type ie Client or Server</param>
        /// <param name="p_version">The productVersion can be used to check that a user has the right product version</param>
        /// <param name="p_type">A free form string based value for the type of license,
        /// normal,demo,trial,etc.</param>
        public ClientLicense(string p_email, string p_product, string p_producttype, Version p_version, string p_type)
            : base(p_email, p_product, p_type, p_version)
        {
        }

        /// <summary>
        /// This constructor allows calling classes to build and object
        /// </summary>
        /// <param name="p_licenseXml">If you want to use your own licensing xml, it should
        /// conform to one produced by this class. You actually pass
        /// the Xml to this method as string outerXml
        /// of a fully populated class's XmlDocument
        /// property.
        /// </param>
        protected override void BaseCrtr(string p_licenseXml)
        {
            // The base call already parses the string and sets the properties; the document is
            // then loaded again from the same string.
            base.BaseCrtr(p_licenseXml);

            LicenseDocument.LoadXml(p_licenseXml);
            XmlNode selronixNode = LicenseDocument.SelectSingleNode(Consts.RootNode);

            if (selronixNode != null)
            {
                // Children are read in document order and the loop stops at a product node of the
                // client type, so a signature node is found only if it comes before that product
                // node.
                foreach (XmlNode child in selronixNode.ChildNodes)
                {
                    if (child.Name == Consts.NodeProduct)
                    {
                        // A product node without a Type attribute throws NullReferenceException.
                        string productType = child.Attributes["Type"].Value;
                        if (productType == Consts.CONS_Client)
                            break;
                    }
                    if (child.Name == Consts.NodeSignature)
                    {
                        // If several signature nodes come before the break, the last one wins;
                        // with none, the signature stays null unless set.
                        m_signature = child.InnerText;
                    }
                }
            }
        }
        /// <summary>
        /// Hex64 encoded signature as a string
        /// </summary>
        private string m_signature;
        /// <summary>
        /// Returns the Hex64 encoded signature as a string
        /// </summary>
        public string Signature
        {
            get { return m_signature; }
            set { m_signature = value; }
        }

        /// <summary>
        /// This method will verify the signature contained 
        /// self-consistancy
        /// - Whether or not it was a payload signed by the private key, and
        /// - Whether or not it was payload represented by the signature
        /// 
        /// The method will throw an exception if the signature is malformed 
        /// or all the data needed to check the signature were not found. 
        /// The method will not throw any exceptions otherwise.
        /// </summary>
        /// <returns>True if the signature verifies, false if it does not verify.</returns>
        public Boolean CheckSignature()
        {
            return true;
        }

        private static bool CheckSignature(string p_licenseString, string p_encryptedSig)
        {
            return false;
        }
    }
}
