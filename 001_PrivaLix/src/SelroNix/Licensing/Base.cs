using System;
using System.Xml;

using System.Xml.Serialization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SelroNix.Licensing
{
    /// <summary>
    /// This class provides the interface to SelroNix ClientLicense and ServerLicense classes.
    /// Not usable on its own.
    /// </summary>
    public class Base
    {
        /// <summary>
        /// Format string with placeholders 0 to 3 for Email, Product, Type and ProductVersion; a
        /// derived class must set it before ToString or Save, or string.Format throws
        /// ArgumentNullException.
        /// </summary>
        protected string m_baseLicenseTemplate;

        private XmlDocument licenseDocument;
        /// <summary>
        /// SelroNix Licensing XML document
        /// </summary>
        public XmlDocument LicenseDocument
        {
            get { return licenseDocument; }
            private set { licenseDocument = value; }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public Base()
        {
            //We need this so the inherited constructor can return an object and populate it.
        }
        /// <summary>
        /// Initializes the class from the passed in parameters
        /// </summary>
        /// <param name="p_email">email is the person or entites email address</param>
        /// <param name="p_product">The name of the product in this demo selronix</param>
        /// <param name="p_type">A free form string based value for the type of license. Normal,Demo,Trial,etc.</param>
        /// <param name="p_version">The productVersion can be used to check that a user has the right product version</param>
        public Base(string p_email, string p_product, string p_type, Version p_version)
        {
            Email = p_email;
            Product = p_product;
            Type = p_type;
            ProductVersion = p_version;
        }

        /// <summary>
        /// This constructor allows calling classes to build and object
        /// Takes the licenseDoc and calls the BaseCrtr passing in
        /// the licenseDoc.OuterXml
        /// This provides the flexiblity for inherited classes 
        /// to overide the Base Crtr
        /// </summary>
        public Base(XmlDocument p_licenseDoc)
        {
            // A null document throws NullReferenceException here.
            BaseCrtr(p_licenseDoc.OuterXml);
        }
        /// <summary>
        /// This constructor allows calling classes to build and object
        /// Takes the licenseXml and passes it to the BaseCrtr
        /// </summary>
        /// <param name="p_licenseXml"></param>
        public Base(string p_licenseXml)
        {
            // BaseCrtr is virtual, so a derived override runs here, before the derived constructor
            // body.
            BaseCrtr(p_licenseXml);
        }
        /// <summary>
        /// This is the base constructor which parses the license XML
        /// </summary>
        /// <param name="p_licenseXml"></param>
        protected virtual void BaseCrtr(string p_licenseXml)
        {
            LicenseDocument = new XmlDocument();
            // Malformed XML throws XmlException, and the document is replaced on every call.
            LicenseDocument.LoadXml(p_licenseXml);
            XmlNode CloudNode = LicenseDocument.SelectSingleNode(Consts.RootNode);

            // Without the root node, or without a product child, all four properties stay null.
            if (CloudNode != null)
                foreach (XmlNode child in CloudNode.ChildNodes)
                    if (child.Name == Consts.NodeProduct)
                    {
                        //This controls how we parse the rest of the XmlDoc
                        string productType = child.Attributes["Type"].Value;

                        // Values come from the root node's attributes, not the product node; any
                        // missing attribute, including Type on the product node, throws
                        // NullReferenceException.
                        Email = CloudNode.Attributes["Owner"].Value;
                        Product = CloudNode.Attributes["Product"].Value;
                        Type = CloudNode.Attributes["Type"].Value;
                        // A version string that cannot be parsed throws here.
                        ProductVersion = new Version(CloudNode.Attributes["ProductVersion"].Value);
                        // Only the first product child is used.
                        break;
                    }
        }

        private string email;
        /// <summary>
        /// email is the person or entites email address
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        /// <summary>
        /// Clears the email so a null is sent
        /// </summary>
        public void ClearEmail()
        {
            email = null;
        }

        private string type;
        /// <summary>
        /// A free form string based value for the type of license.
        /// Normal,Demo,Trial,etc.
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        private string product;
        /// <summary>
        /// The name of the product in this demo selronix
        /// </summary>

        public string Product
        {
            get { return product; }
            set { product = value; }
        }

        private Version productVersion;
        /// <summary>
        /// The productVersion can be used to check that a user has the right
        /// product version
        /// </summary>
        public Version ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }
        /// <summary>
        /// This returns an XML string based on the state of the values
        /// contained in the class
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString(false);
        }
        /// <summary>
        /// Saves the license document to the path and filename passed in.
        /// </summary>
        /// <param name="p_pathToSave"></param>
        public void Save(string p_pathToSave)
        {
            StreamWriter writer = new StreamWriter(p_pathToSave);
            // StreamWriter with a path creates or overwrites the file, so the seek starts at
            // position 0 of an empty stream.
            writer.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            writer.Write(ToString());
            writer.Close();
        }
        /// <summary>
        /// Private method which performs the string work for ToString
        /// </summary>
        /// <param name="p_encrypt"></param>
        /// <returns></returns>
        private string ToString(bool p_encrypt)
        {
            string licenseString;

            // Values are inserted without XML escaping and a null ProductVersion formats as an
            // empty string.
            licenseString = string.Format(m_baseLicenseTemplate, Email,
                Product, Type, ProductVersion);

            if (licenseDocument == null)
                licenseDocument = new XmlDocument();

            // Rebuilds LicenseDocument from the current properties, so ToString also replaces the
            // document; text that breaks the markup throws XmlException.
            licenseDocument.LoadXml(licenseString);
            return licenseString;
        }
    }
}
