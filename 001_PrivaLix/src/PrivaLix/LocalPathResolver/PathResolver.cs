using System;
using System.Collections.Generic;
using System.IO;

using PrivaLix.Base;
using PrivaLix.Base.Constants;
using PrivaLix.Base.Interfaces;


namespace PrivaLix.LocalPathResolver
{
    /// <summary>
    /// Builds file paths under one root folder; it only combines strings and never creates or
    /// checks directories.
    /// </summary>
    public class PathResolver : IPathResolver
    {
        #region instance variables

        /// <summary>
        /// Not read or written by any member of this class.
        /// </summary>
        private readonly Dictionary<Guid, string> _folderStore = new Dictionary<Guid, string>();

        /// <summary>
        /// The path to the root folder.
        /// </summary>
        private String _dataFolder;

        public string HeaderExtension
        {
            get
            {
                return PrivaLixExtensions.HeaderExtension;
            }
        }

        public string DataFolder
        {
            get { return _dataFolder; }
            private set { _dataFolder = value; }
        }

        #endregion instance variables


        #region constructors

        public PathResolver(String dataFolder)
        {
            // Stored as given; a null root makes every Path.Combine call below throw
            // ArgumentNullException.
            DataFolder = dataFolder;
        }
        #endregion constructors

        #region interface methods


        /// <summary>
        /// Returns the path to a message's body with the specified ID.
        /// </summary>
        /// <param name="messageIdentifier">The ID of the requested message.</param>
        /// <param name="user">The user of the requested message.</param>
        public String GetPathToEMail(Guid messageIdentifier, string user)
        {
            // The user argument is ignored, so every user's message maps to the same path, e.g.
            // root\email\{id}\email.txt.
            return GetPathToEMailFile(messageIdentifier, "email.txt");
        }

        /// <summary>
        /// Returns the path to a messages inner content file
        /// </summary>
        /// <param name="fileName">Yhe inner E-Mail body file. </param>
        /// <param name="id">The ID of the requested message.</param>
        public String GetPathToMessage(Guid id, string fileName)
        {
            return GetPathToEMailFile(id, fileName);
        }

        public String GetPathToAttachment(string directory, int index)
        {
            // The file name comes from the attachment index through MultiData.ToFileName, so equal
            // indices in one directory give the same path.
            return Path.Combine(GetAttachmentDir(directory), MultiData.ToFileName(index));
        }

        public String GetPathToAttachmentHeaders(string directory, int index)
        {
            // Headers sit beside the attachment, named as the attachment path with the header
            // extension appended.
            return GetPathToAttachment(directory, index) + HeaderExtension;
        }

        private String GetPathToEMailFile(System.Guid id, string fileName)
        {
            // Guid.ToString uses the hyphenated "D" form, so folder names are 36 characters long.
            return Path.Combine(_dataFolder, EMailMessageConstants.email, id.ToString(), fileName);
        }

        public string GetAttachmentDir(string directory)
        {
            return Path.Combine(DataFolder, EMailMessageConstants.attmeants, directory);
        }

        public string GetPathToMsg(Guid mail, Guid message, Guid recepient)
        {
            // The recipient Guid becomes the file name itself, with the header extension appended.
            return Path.Combine(DataFolder, EMailMessageConstants.email, mail.ToString(), EMailMessageConstants.msg, message.ToString(), recepient + PrivaLixExtensions.HeaderExtension);
        }

        public override string ToString()
        {
            return "root dir = "+ DataFolder;
        }
        #endregion interface methods

    }
}
