/*
 * Backs up mail by writing each message and its attachments as encrypted files into an IStorage
 * and recording their metadata in a SQLite database reached through ISqlDataAccessEngine.
 * SaveMessage turns attachments, then the base64 EML text, into encrypted temporary files, hands
 * them to storage and inserts one MailAttachmentDbInfos row per attachment and one
 * MailMessageDbInfos row for the message. The read methods select MailMessageDbInfos rows and pass
 * them to GetMailMessageInfosAsync, which fetches, decrypts and parses each EML and attaches
 * attachment objects built from the attachment rows. The remaining methods resolve address and
 * folder ids, link messages to folders through ImapFolderMessages, and update the Backups,
 * BackupsHistory and EmailAddresses tables. The injected client, storage and SQL engine are
 * disposed together with this engine.
 */
namespace PrivaLix.LocalStorageEngine
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using System.Collections.Generic;


    using Base;
    using Base.Interfaces;
    using DataItems;
    using Storage;
    using Base.Configurations;
    using Helpers;

    using System.Data;
    using System.Data.SQLite;
    using Lib;

    /// <summary>
    /// Holds no data of its own beyond the injected services and configuration, so each call goes
    /// straight to the database or storage and nothing is cached between calls.
    /// </summary>
    public class MixedStorageEngine : IDataEngine, IDisposable
    {
        /// <summary>
        /// Receives the encrypted payload files; the FileName it returns from SaveFileAsync is
        /// stored in PathInArchiveLocation and later handed back to GetFileAsync to read the file.
        /// </summary>
        public IStorage Storage { get; private set; }

        /// <summary>
        /// Only Dispose uses the client; no query or storage call goes through it.
        /// </summary>
        public IClient Client { get; private set; }

        /// <summary>
        /// Supplies the CryptoKey that GetMailMessageInfosAsync decrypts with, while SaveMessage
        /// encrypts with the key passed to it, so stored files can only be read back when both keys
        /// are the same.
        /// </summary>
        public DataEngineConfiguration Configuration { get; set; }

        /// <summary>
        /// Every query, insert, update and script in this class runs through this engine, which
        /// also builds the typed parameters.
        /// </summary>
        public ISqlDataAccessEngine SqlDataAccessEngine { get; set; }



        /// <summary>
        /// Only stores the arguments without checking them, so a null service surfaces later at its
        /// first use.
        /// </summary>
        public MixedStorageEngine(DataEngineConfiguration ConfigurationInfo, IClient _Client, ISqlDataAccessEngine sqlDataAccessEngine, IStorage _Storage, IPathResolver _PathResolver)
        {
            this.Configuration = ConfigurationInfo;

            this.Client = _Client;

            this.SqlDataAccessEngine = sqlDataAccessEngine;

            this.Storage = _Storage;
            this.PathResolver = _PathResolver;


        }

        
        /// <summary>
        /// Synchronous lookup of the EmailAddresses row whose Address equals the text exactly; what
        /// comes back when no row matches is decided by ExecuteScalarQuery.
        /// </summary>
        public Guid GetEmailAddressId(string mailAddress)
        {
            var emailAddressId =  this.SqlDataAccessEngine.ExecuteScalarQuery<Guid>("SELECT `id` FROM `EmailAddresses` WHERE `Address` = @address"
                            , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, mailAddress));

            Debug.Assert(emailAddressId != null);
            Trace.WriteLine(string.Format("MixedStorageEngine.GetEmailAddressId  Key = {0}", emailAddressId));

            return emailAddressId;
        }

        public int GetDbVersion()
        {
            return Convert.ToInt32(this.SqlDataAccessEngine.ExecuteScalarQuery("PRAGMA user_version"));
        }

        /// <summary>
        /// Writes the fixed value 2 to user_version whatever the current value is, then reads it
        /// back, so every call returns 2 when the write succeeds.
        /// </summary>
        public int IncreaseDbVersion()
        {
            this.SqlDataAccessEngine.ExecuteNoneQuery("PRAGMA user_version=2");
            return this.GetDbVersion();


        }

        /// <summary>
        /// Runs caller-supplied SQL text as a single non-query and returns the int result of
        /// ExecuteNoneQuery; compare ExecuteScript, which goes through the script runner.
        /// </summary>
        public int ExecuteQuery(string query)
		{
			return this.SqlDataAccessEngine.ExecuteNoneQuery(query);
        }

        /// <summary>
        /// Folder names are matched together with the owning address id, because the same name such
        /// as one inbox per account can exist under several addresses.
        /// </summary>
        public async Task<Guid> GetFolderIdAsync(Guid idEmailAddress, string imapFolderName)
        {
			return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid>(
				  @"SELECT `id` FROM `ImapFolders` WHERE `ImapFolders`.`Name` = @Name AND `ImapFolders`.`idEmailAddress` = @idEmailAddress"
				, this.SqlDataAccessEngine.CreateSqlParameter("@Name", DbType.String, imapFolderName)
				, this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, idEmailAddress));
        }

        /// <summary>
        /// Storage reports both the quota limit and the free space through out parameters; only the
        /// free space is returned.
        /// </summary>
        public long GetStorageFreeSpace()
        {
            this.Storage.GetStorageQutoFreeSpace(out long quotaLimit, out long availableFreeSpace);

            return availableFreeSpace;
        }

        /// <summary>
        /// Runs the stored script with the message and folder ids bound and returns its scalar as a
        /// nullable long.
        /// </summary>
        private async Task<long?> GetMessageIdFromEnvelopePositionIndexAsync(Guid messageDbId, Guid imapFolderDbId)
        {
            return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<long?>(SqlScripts.GetMessageIdFromEnvelopePositionIndexFormat
                , this.SqlDataAccessEngine.CreateSqlParameter("@MessageDbId", DbType.Guid, messageDbId)
                , this.SqlDataAccessEngine.CreateSqlParameter("@idImapFolder", DbType.Guid, imapFolderDbId));
        }

        /// <summary>
        /// Counts the link rows between a message and a folder to decide whether
        /// RegisterMessageInFolderAsync must insert one.
        /// </summary>
        public async Task<bool> IsMessageAlreadyRegistredInFolderAsync(Guid messageDbId, Guid imapFolderDbId)
        {
			// Binds SQLiteParameter objects directly rather than through CreateSqlParameter; the
			// names match the placeholders in the text.
			long? count = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<long?>(@"SELECT COUNT(*) FROM `ImapFolderMessages` WHERE `ImapFolderMessages`.`idMessage` = @MessageDbId AND `ImapFolderMessages`.`idImapFolder` = @idImapFolder", new SQLiteParameter("@MessageDbId", messageDbId), new SQLiteParameter("@idImapFolder", imapFolderDbId));
            // A missing scalar is treated as an error rather than as not registered.
            if (count == null)
            {
				throw new NullReferenceException($"IsMessageAlreadyRegistredInFolderAsync: count is null for messageDbId: {messageDbId}, imapFolderDbId : {imapFolderDbId}  ");
			}

			// Converting the count gives true for any non-zero value: 0 gives false, while 1 or a
			// duplicated 2 both give true.
			return System.Convert.ToBoolean(count, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns an empty SavedMessage when key is null; otherwise writes all attachments first
        /// and the EML last. The same result.EmlId becomes idMailMessage on every attachment row
        /// and Id of the message row, which is how the two tables are linked, so the attachment
        /// rows exist before their message row does and stay behind if the final insert fails.
        /// </summary>
        public async Task<SavedMessage> SaveMessage(IFolder folder, Guid idEmailAddress, IMailMessage mailMessage, string key)
        {
            var result = new SavedMessage();

            // Checked before any temporary file is created, so a null key leaves storage and
            // database untouched; an empty key is not caught here.
            if (key == null)
                return result;

            var folderSize = 0L;
            // Each attachment is handled fully in turn: temporary file, encrypt, upload to
            // storage, database row, temporary file removal.
            foreach (var attachment in mailMessage.Attachments)
            {
                // Storage picks the temporary path; the text is only a name hint.
                var tempFilePath = this.Storage.GetFileName("attachment");

                using (var fileStream = new FileStream(tempFilePath, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // Counts the bytes written to the file so the stored, encrypted size is known
                    // without asking the file system.
                    using (var fileStreamCounter = new CountableStream(fileStream))
                    using (var attachmentStream = attachment.GetStream())
                    {
                        // Compression needs both a raw size above 655350 bytes and the helper's
                        // approval of the file name; a 1,000,000 byte attachment qualifies when
                        // the name is accepted, a 600,000 byte one never does. Reading Length
                        // requires the attachment stream to report its size.
                        var compress = attachmentStream.Length > 655350 && GZipHelper.ShouldCompress(attachment.FileName);

                        var stream = attachmentStream;
                        if (compress)
                        {
                            // The decorator wraps the raw stream before the crypto stream wraps
                            // it, so it is the decorator's output that gets encrypted and a reader
                            // must decrypt before undoing it.
                            stream = new Lib.EasyCryptography.Decorators.GzipStreamDecorator(stream);
                        }

                        // The crypto stream is read from, pulling bytes through the chain and
                        // yielding the transformed bytes created from the key.
                        using (var cryptoStream = new FlushableCryptoStream(stream, await CryptographyHelper.CreateTransformAsync(key)))
                        {

							// Writes go through the counter into the temporary file.
							await cryptoStream.CopyToAsync(fileStreamCounter);

							// The temporary file is closed before storage reads it, so storage gets
							// every written byte. Its size is taken first.
							var storedLength = fileStreamCounter.Length;
							fileStream.Dispose();

							// Starts empty so the catch can tell whether an id was assigned before
							// the failure.
							var attachmentDbId = Guid.Empty;

							Trace.WriteLine($"MixedStorageEngine.SaveMessage : SaveFile to Storage. FolderPath = {folder.FullName}, FilePath = {tempFilePath}");

							// This upload is outside the try, so a storage failure leaves
							// SaveMessage with the exception and skips the temporary file deletion
							// below.
							var savedAttachment = await this.Storage.SaveFileAsync(folder, tempFilePath);



							// A failed row insert is logged and swallowed: the file stays in
							// storage, the attachment is left out of SavedAttachments and the loop
							// goes on with the next attachment.
							try
							{
								var filePath = savedAttachment.FileName;

								attachmentDbId = Guid.NewGuid();
								// Length here is the raw attachment length, while SavedAttachment
								// below gets the stored length; a compressed attachment therefore
								// records different sizes in the row and in the result.
								// CompressionId records which algorithm readers must undo.
								await SqlDataAccessEngine.ExecuteNoneQueryAsync(
									 $"INSERT INTO `{SqlDataAccessEngine.CurrentSchema}`.`MailAttachmentDbInfos`(`Id`,`idMailMessage`,`PathInArchiveLocation`,`FileExtention`,`FileName`, `Length`, `CompressionId`, `ContentId`, `MimeType`, `IsAttachmentOnly`, `IsEmbedded`) VALUES (@Id, @idMailMessage, @PathInArchiveLocation, @FileExtention, @FileName, @Length, @CompressionId, @ContentId, @MimeType, @IsAttachmentOnly, @IsEmbedded)"
									, this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, attachmentDbId)
									, this.SqlDataAccessEngine.CreateSqlParameter("@idMailMessage", DbType.Guid, result.EmlId)
									, this.SqlDataAccessEngine.CreateSqlParameter("@PathInArchiveLocation", DbType.String, filePath)
									, this.SqlDataAccessEngine.CreateSqlParameter("@FileExtention", DbType.String, Path.GetExtension(attachment.FileName))
									, this.SqlDataAccessEngine.CreateSqlParameter("@FileName", DbType.String, attachment.FileName)
									, this.SqlDataAccessEngine.CreateSqlParameter("@Length", DbType.Int64, attachmentStream.Length)
									, this.SqlDataAccessEngine.CreateSqlParameter("@CompressionId", DbType.Guid, compress ? CompressionAlgorithm.GZip.Id : CompressionAlgorithm.None.Id)
									, this.SqlDataAccessEngine.CreateSqlParameter("@ContentId", DbType.String, attachment.ContentId)
									, this.SqlDataAccessEngine.CreateSqlParameter("@MimeType", DbType.String, attachment.MimeType)
									, this.SqlDataAccessEngine.CreateSqlParameter("@IsAttachmentOnly", DbType.Boolean, attachment.IsAttachmentOnly)
									, this.SqlDataAccessEngine.CreateSqlParameter("@IsEmbedded", DbType.Boolean, attachment.IsEmbedded));
								folderSize += storedLength;

								// IdMailMessage takes the message's own Id, not the result.EmlId
								// used for the database row.
								result.SavedAttachments.Add(new SavedAttachment() { AttachmentDbId = attachmentDbId, IdMailMessage = mailMessage.Id, FilePath = filePath, Length = storedLength, Compressed = compress, MimeType = attachment.MimeType });
							}
							catch (Exception ex)
							{
								Trace.WriteLine($"MixedStorageEngine.SaveMessage : Catch for AttachmentDb Insert");
								Trace.WriteLine(ex.Message);

								// Removes the row when the failure came after the insert, so the
								// table holds no entry that is absent from the returned
								// SavedAttachments.
								if (attachmentDbId != Guid.Empty)
								{
									await this.SqlDataAccessEngine.ExecuteNoneQueryAsync(
										@"DELETE FROM `MailAttachmentDbInfos` WHERE `MailAttachmentDbInfos`.`Id` = @AttachmentDbId"
										, SqlDataAccessEngine.CreateSqlParameter("@AttachmentDbId", DbType.Guid, attachmentDbId));
								}
							}
						}
                    }
                }

                // Runs after both success and a swallowed insert failure; the stored copy is what
                // remains.
                File.Delete(tempFilePath);
            }


            // The base64 encoded message text is what gets encrypted and stored as the EML file.
            var EML = mailMessage.EncodeAsBase64();


            // The same extension constant is also written to the FileExtention column of the
            // message row.
            var tempFilePathNew = this.Storage.GetFileName(EML_FILE_EXTENTION);
            // The text is written as UTF-16. GetMailMessageInfosAsync reads it back with
            // Encoding.Unicode, so both sides must keep the same encoding.
            // It is encrypted with the key the same way as the attachments.
            using (var emlFileStream = new FileStream(tempFilePathNew, FileMode.Create, FileAccess.Write))
            using (var emlCryptoStream = new FlushableCryptoStream(new MemoryStream(System.Text.Encoding.Unicode.GetBytes(EML)), await CryptographyHelper.CreateTransformAsync(key)))
            {
                // Copies the encrypted bytes of the whole UTF-16 text, which is held in memory at
                // once.
                await emlCryptoStream.CopyToAsync(emlFileStream);
            }
            Debug.WriteLine($"MixedStorageEngine.SaveMessage : SaveFile to Storage. FolderPath = {folder.FullName}, FilePath = {tempFilePathNew}");

            // Unlike the attachments, the EML upload passes the message date to storage.
            var savedEml = await this.Storage.SaveFileAsync(folder, tempFilePathNew, mailMessage.Date);
            result.Eml = savedEml;
            File.Delete(tempFilePathNew);

            // The storage path, not the temporary path, is recorded so that GetFileAsync can find
            // the file later.
            var emlFilePath = savedEml.FileName;

            // isEml is fixed at 1, marking this as the message row that the lookups filtering on
            // isEml = 1 find; MessageExtendedId holds the message's own id, which
            // SetMessageArchivedAsync, UpdateMessageId and
            // GetMailMessageDbInfoWithAttachmentDbInfosAsync search by.
            await SqlDataAccessEngine.ExecuteNoneQueryAsync(@"INSERT INTO `MailMessageDbInfos` (`Id` , `idImapFolder`, `PathInArchiveLocation` , `FileExtention`, `isEml`, `idEmailAddress`, `MessageExtendedId`, `date`, `Length`) VALUES ( @Id, @idImapFolder, @PathInArchiveLocation , @FileExtention, 1, @idEmailAddress, @MessageExtendedId, @date, @Length )"
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, result.EmlId)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@idImapFolder", DbType.Guid, folder.Id)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@PathInArchiveLocation", DbType.String, emlFilePath)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@FileExtention", DbType.String, EML_FILE_EXTENTION)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, idEmailAddress)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@MessageExtendedId", DbType.String, mailMessage.Id)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@date", DbType.DateTimeOffset, mailMessage.Date)
                                            , this.SqlDataAccessEngine.CreateSqlParameter("@Length", DbType.Int64, savedEml.Length)
                                            );
            folderSize += savedEml.Length;

            return result;
        }

		/// <summary>
		/// Register message with same messageimapId in foldee
		/// </summary>
		public async Task RegisterMessageInFolderAsync(Guid idEmailAddr, Guid p_messageDbId, Guid imapFolderDbId, string p_imapFolderName, long? imapFolderMessageUId, DateTimeOffset date)
		{
			// Each empty id or empty folder name throws before any database access, so a bad call
			// writes nothing.
			if (idEmailAddr == Guid.Empty)
			{
				throw new Exception($"MixedStorageEngine.RegisterMessageInFolder : Bad idEmailAddr value");

			}
			if (p_messageDbId == Guid.Empty)
			{
				throw new Exception($"MixedStorageEngine.RegisterMessageInFolder : Bad p_messageDbId value");

			}
			if (imapFolderDbId == Guid.Empty)
			{
				throw new Exception($"MixedStorageEngine.RegisterMessageInFolder : Bad imapFolderDbId value");

			}
			if (string.IsNullOrEmpty(p_imapFolderName))
			{
				throw new Exception($"MixedStorageEngine.RegisterMessageInFolder : Empty p_imapFolderName");
			}

			// If database already has register in folder = we don't bother...
			if (await this.IsMessageAlreadyRegistredInFolderAsync(p_messageDbId, imapFolderDbId) == false)
			{
				// The date is checked only when a link is about to be inserted; an already
				// registered message returns without looking at it.
				if (date == default(DateTimeOffset))
					throw new Exception();


				Debug.WriteLine($"RegisterMessageInFolder MessageImapId = {p_messageDbId}, imapFolderId = {imapFolderDbId}");

				Trace.WriteLine("Entering SqlScripts.InsertInFolderMessageIdFormat");


				// Inserts the link row with the folder name, date index, address and IMAP UID; the
				// existence check above and this insert are separate statements.
				await this.SqlDataAccessEngine.ExecuteNoneQueryAsync(SqlScripts.InsertInFolderMessageIdFormat
					, this.SqlDataAccessEngine.CreateSqlParameter("@IdMessage", DbType.Guid, p_messageDbId)
					, this.SqlDataAccessEngine.CreateSqlParameter("@IdImapFolder", DbType.Guid, imapFolderDbId)
					, this.SqlDataAccessEngine.CreateSqlParameter("@ImapFolderName", DbType.String, p_imapFolderName)
					, this.SqlDataAccessEngine.CreateSqlParameter("@DateIndex", DbType.DateTimeOffset, date)
					, this.SqlDataAccessEngine.CreateSqlParameter("@IdEmailAddress", DbType.Guid, idEmailAddr)
					, this.SqlDataAccessEngine.CreateSqlParameter("@ImapUID", DbType.Int32, imapFolderMessageUId)
					);

				Trace.WriteLine("Leaving SqlScripts.InsertInFolderMessageIdFormat");




			}
        }

        /// <summary>
        /// Validates the address id, folder name and message id, then resolves the folder id from
        /// name and address.
        /// </summary>
        private async Task InsertInFolderMessageIdAsync(Guid p_emailDbId, string p_imapFolderName, long? imapFolderMessageUId, Guid p_messageDbId, DateTimeOffset? date)
        {

            if (p_emailDbId == Guid.Empty)
            {
                throw new Exception($"MixedStorageEngine.InsertInFolderMessageId : Bad p_emailDbId value");
            }
            if (string.IsNullOrEmpty(p_imapFolderName))
            {
                throw new Exception($"MixedStorageEngine.InsertInFolderMessageId : Empty p_imapFolderName");
            }
            if (p_messageDbId == Guid.Empty)
            {
                throw new Exception($"MixedStorageEngine.InsertInFolderMessageId : Bad p_emailDbId value");
            }


            // The folder is identified by name within the address, as in GetFolderIdAsync.
            var imapFolderDbId = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>(@"SELECT `id` FROM `ImapFolders`
																	WHERE `ImapFolders`.`Name` = @p_imapFolderName AND `ImapFolders`.`idEmailAddress` = @p_emailDbId"
                , new SQLiteParameter("@p_imapFolderName", p_imapFolderName), new SQLiteParameter("@p_emailDbId", p_emailDbId));
            // A folder name unknown for this address throws.
            if(imapFolderDbId == null)
            {
                throw new Exception();
            }

            Debug.WriteLine(string.Format("InsertInFolderMessageIdAsync. MessageDbId = {0}, MessageImapFolderUId = {1}, idImapFolder = {2}, idEmailAddress = {3}", p_messageDbId, imapFolderMessageUId, imapFolderDbId, p_emailDbId));
        }

        /// <summary>
        /// Mark The mail message as elegible to delete
        /// </summary>
        /// <param name="emailAddress">The email address of the message</param>
        /// <param name="messageExtendedId">The extended message id</param>
        /// <param name="status">the is archived status</param>
        /// <param name="archivingDate">The archiving date if status is true otherwise null</param>
        /// <returns></returns>
        public async Task SetMessageArchivedAsync(string emailAddress, string messageExtendedId, bool status, DateTimeOffset? archivingDate)
        {
            // Three steps: address id from its text, EML row id by extended id within that
            // address, then an update by that row id.
            var emailAddressId = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>("SELECT `id` FROM `EmailAddresses` WHERE `address` = @address"
                , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, emailAddress));

            // Restricting to isEml = 1 and the address keeps the same extended id under another
            // account from being matched.
            var messageDbId = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>("SELECT `id` FROM `MailMessageDbInfos` WHERE `MessageExtendedId` = @MessageExtendedId AND `MailMessageDbInfos`.`isEml` = 1 AND `MailMessageDbInfos`.`idEmailAddress` = @idEmailAddress"
                , this.SqlDataAccessEngine.CreateSqlParameter("@MessageExtendedId", DbType.String, messageExtendedId)
                , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailAddressId));



            // A null archivingDate writes NULL, which suits clearing the archived state with
            // status false.
            await this.SqlDataAccessEngine.ExecuteNoneQueryAsync(
                                 "UPDATE `MailMessageDbInfos` SET `IsArchived` = @IsArchived , `ArchivingDate` = @ArchivingDate  WHERE `Id` = @Id"
                                , this.SqlDataAccessEngine.CreateSqlParameter("@IsArchived", DbType.Boolean, status)
                                , this.SqlDataAccessEngine.CreateSqlParameter("@ArchivingDate", DbType.DateTimeOffset, archivingDate)
                                , this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, messageDbId));
        }

        /// <summary>
        /// Hands the text to the script runner, which suits several statements in one string.
        /// </summary>
        public void ExecuteScript(string query)
        {
            this.SqlDataAccessEngine.ExecuteScriptNoneQuery(query);
        }

        /// <summary>
        /// Stamps the current local time with its offset on the address's Backups row; it only
        /// updates, so an address without a Backups row is left unchanged.
        /// </summary>
        public void SetLastBackupDate(string emailAddress)
        {
            var emailAddressId = this.SqlDataAccessEngine.ExecuteScalarQuery<Guid?>("SELECT `id` FROM `EmailAddresses` WHERE `address` = @address"
                , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, emailAddress));

            // Unlike SetLastBackupDateAsync, the time comes from the clock here rather than from
            // the caller.
            this.SqlDataAccessEngine.ExecuteNoneQuery(
                                @"UPDATE `Backups` SET `LastSavedDate` = @LastSavedDate WHERE `idEmailAddress` = @idEmailAddress"
                                , this.SqlDataAccessEngine.CreateSqlParameter("@LastSavedDate", DbType.DateTimeOffset, DateTimeOffset.Now)
                                , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailAddressId));
        }

        /// <summary>
        /// Adds one BackupsHistory row keyed by the item's IdKey, after resolving the address id
        /// from the item's address text.
        /// </summary>
        public void WriteCurrentStatistic(UsageHistoryItem p_uhi)
        {
            var emailAddressId = this.SqlDataAccessEngine.ExecuteScalarQuery<Guid?>("SELECT `id` FROM `EmailAddresses` WHERE `address` = @address"
                , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, p_uhi.EmailAddress));

            // A missing EndDate is written as DBNull and the stop reason enum as its int value.
            this.SqlDataAccessEngine.ExecuteNoneQuery("INSERT INTO `BackupsHistory` (`Id`, `idEmailAddress`, `NbFoldersBackuped`, `NbkMessagesBackuped`, `NbkMessagesArchived`, `NbkMessagesRestored`, `Duration`, `StartDate`, `EndDate`, `StopReason`) VALUES (@Id, @idEmailAddress, @NbFoldersBackuped, @NbkMessagesBackuped, @NbkMessagesArchived, @NbkMessagesRestored, @Duration, @StartDate, @EndDate, @StopReason)"
                 , this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, p_uhi.IdKey)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailAddressId)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbFoldersBackuped", DbType.Int32, p_uhi.NbFoldersBackuped)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesBackuped", DbType.Int32, p_uhi.NbkMessagesBackuped)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesArchived", DbType.Int32, p_uhi.NbkMessagesArchived)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesRestored", DbType.Int32, p_uhi.NbkMessagesRestored)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@Duration", DbType.Int32, p_uhi.Duration)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@StartDate", DbType.DateTimeOffset, p_uhi.StartDate)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@EndDate", DbType.DateTimeOffset, p_uhi.EndDate.HasValue ? p_uhi.EndDate.Value : (object)DBNull.Value)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@StopReason", DbType.Int32, ((int)p_uhi.StopReason)));
        }

        /// <summary>
        /// Same insert as WriteCurrentStatistic, run asynchronously; the two SQL texts must be kept
        /// in step.
        /// </summary>
        public async Task WriteCurrentStatisticAsync(UsageHistoryItem currentBackupStatistic)
        {

            var emailAddressId = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>("SELECT `id` FROM `EmailAddresses` WHERE `address` = @address"
                                                            , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, currentBackupStatistic.EmailAddress));

            await this.SqlDataAccessEngine.ExecuteNoneQueryAsync("INSERT INTO `BackupsHistory` (`Id`, `idEmailAddress`, `NbFoldersBackuped`, `NbkMessagesBackuped`, `NbkMessagesArchived`, `NbkMessagesRestored`, `Duration`, `StartDate`, `EndDate`, `StopReason`) VALUES (@Id, @idEmailAddress, @NbFoldersBackuped, @NbkMessagesBackuped, @NbkMessagesArchived, @NbkMessagesRestored, @Duration, @StartDate, @EndDate, @StopReason)"
                 , this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, currentBackupStatistic.IdKey)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailAddressId)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbFoldersBackuped", DbType.Int32, currentBackupStatistic.NbFoldersBackuped)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesBackuped", DbType.Int32, currentBackupStatistic.NbkMessagesBackuped)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesArchived", DbType.Int32, currentBackupStatistic.NbkMessagesArchived)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@NbkMessagesRestored", DbType.Int32, currentBackupStatistic.NbkMessagesRestored)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@Duration", DbType.Int32, currentBackupStatistic.Duration)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@StartDate", DbType.DateTimeOffset, currentBackupStatistic.StartDate)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@EndDate", DbType.DateTimeOffset, currentBackupStatistic.EndDate.HasValue ? currentBackupStatistic.EndDate.Value : (object)DBNull.Value)
                 , this.SqlDataAccessEngine.CreateSqlParameter("@StopReason", DbType.Int32, ((int)currentBackupStatistic.StopReason)));
        }

        /// <summary>
        /// Stores the operation type enum as its int value in State for the row whose Address
        /// matches exactly.
        /// </summary>
        public void SetUserState(OperationType operationType, string emailAddress)
        {
            this.SqlDataAccessEngine.ExecuteNoneQuery("UPDATE `EmailAddresses` SET `State` = @State WHERE `Address` = @Address"
                                                            , this.SqlDataAccessEngine.CreateSqlParameter("@State", DbType.Int32, (int)operationType)
                                                            , this.SqlDataAccessEngine.CreateSqlParameter("@Address", DbType.String, emailAddress));
        }

        /// <summary>
        /// Asynchronous form of SetUserState with the same statement.
        /// </summary>
        public async Task SetUserStateAsync(OperationType operationType, string emailAddress)
        {
            await this.SqlDataAccessEngine.ExecuteNoneQueryAsync("UPDATE `EmailAddresses` SET `State` = @State WHERE `Address` = @Address"
                                                            , this.SqlDataAccessEngine.CreateSqlParameter("@State", DbType.Int32, (int)operationType)
                                                            , this.SqlDataAccessEngine.CreateSqlParameter("@Address", DbType.String, emailAddress));
        }

        /// <summary>
        /// Runs a caller-built script as is; no parameters are bound.
        /// </summary>
        public void UpdateStatistic(string scriptQuery)
        {
            this.SqlDataAccessEngine.ExecuteScriptNoneQuery(scriptQuery);
        }

        /// <summary>
        /// Asynchronous form of UpdateStatistic.
        /// </summary>
        public async Task UpdateStatisticAsync(string scriptQuery)
        {
            await this.SqlDataAccessEngine.ExecuteScriptNoneQueryAsync(scriptQuery);
        }

        /// <summary>
        /// Finds the latest date linked to the folder, then counts the folder's links whose
        /// dateindex lies before it. Example: MAX(date) of 30 with dateindex values 10, 20 and 30
        /// gives 2.
        /// </summary>
        public async Task<int> GetStartIndexAsync(IFolder folder, Guid emailDbId)
        {
            Debug.WriteLine(string.Format("GetStartIndex folder =  {0}", folder.FullName));

            // The folder is found here by its name within the address.
            var dateIndex = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<long?>(@"SELECT   MAX(date) FROM `ImapFolderMessages` WHERE `ImapFolderMessages`.`idEmailAddress` = @idEmailAddress
																							AND `ImapFolderMessages`.`idImapFolder` = (SELECT `id` FROM `ImapFolders` WHERE `ImapFolders`.`idEmailAddress` = @idEmailAddress AND `ImapFolders`.`Name` = @folderName  )"
																							, this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailDbId), this.SqlDataAccessEngine.CreateSqlParameter("@folderName", DbType.String, folder.FullName));

            // A folder with no link rows makes MAX return NULL, and the index starts at 1.
            if (dateIndex == null)
                return 1;

            // The second query uses folder.DbId, so it must identify the same folder as the name
            // lookup above.
            return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Int32>(@"SELECT COUNT(*) FROM `ImapFolderMessages` WHERE `ImapFolderMessages`.`dateindex` < @dateIndex
                                                                                    AND `ImapFolderMessages`.`idImapFolder` = @imapFolderDbId"
                                                                                , this.SqlDataAccessEngine.CreateSqlParameter("@dateIndex", DbType.Int64, dateIndex),
                                                                                    this.SqlDataAccessEngine.CreateSqlParameter("@imapFolderDbId", DbType.Guid, folder.DbId));
        }

        /// <summary>
        /// Resolves the storage location from the full mailbox list, matching the address without
        /// regard to case; an address that is not listed makes FirstOrDefault return null and
        /// reading StorageLocation then throws NullReferenceException.
        /// </summary>
        public async Task<StorageSummaryItem> GetStorageSingleSummaryAsync(string email)
        {
            var storageLocation = (await this.GetStoredFoldersAsync(null)).FirstOrDefault(s => s.MailAddress.Equals(email, StringComparison.InvariantCultureIgnoreCase)).StorageLocation;

            // Aggregates one summary row for the address: the Messages subquery counts rows per
            // address, folder backup counts and space are summed over ImapFolders, and COALESCE
            // counts rows with a NULL IsArchived as still archivable.
            return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<StorageSummaryItem>(@"SELECT `EmailAddresses`.`address` AS `MailAddress`, `Backups`.`LastSavedDate` AS `LastBackupDate`, 
                                                                                                `Backups`.`LastRetoreDate`, 
                                                                                                `Messages`.`NbkMessagesBackuped`, SUM(`ImapFolders`.`NbkMessagesBackuped`) AS `NbkMessagesBackuped`, 
                                                                                                 SUM(`ImapFolders`.`UsedStorageSpace`) AS `UsedStorageSpace`, 
                                                                                                (SELECT COUNT(`MailMessageDbInfos`.`id`) FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`idEmailAddress` = `EmailAddresses`.`id`) AS `NbkMessagesStored`, 
                                                                                                (SELECT COUNT(`MailMessageDbInfos`.`id`) FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`idEmailAddress` = `EmailAddresses`.`id` AND COALESCE(`MailMessageDbInfos`.`IsArchived`, 0) = 0) AS `NbkMessagesArchivable`,
                                                                                                `EmailAddresses`.State As State
                                                                                                 FROM `EmailAddresses` LEFT JOIN (
	                                                                                                SELECT `idEmailAddress`, `isEml`, `IsArchived`, COUNT(`MailMessageDbInfos`.id) AS `NbkMessagesBackuped` FROM `MailMessageDbInfos` GROUP BY `MailMessageDbInfos`.`idEmailAddress`
                                                                                                ) AS `Messages` ON `Messages`.`idEmailAddress` = `EmailAddresses`.`id`
                                                                                                LEFT JOIN `Backups` ON `Backups`.`idEmailAddress` = `EmailAddresses`.`id`
                                                                                                LEFT JOIN `ImapFolders` ON `ImapFolders`.`idEmailAddress` = `EmailAddresses`.`id`
                                                                                                WHERE `EmailAddresses`.`address` = @email
                                                                                                GROUP BY `EmailAddresses`.`address`", new SQLiteParameter("storageLocation", storageLocation), new SQLiteParameter("email", email));
        }

        /// <summary>
        /// Returns the first mailbox of the filtered list, or null when none matches; a null or
        /// empty address applies no filter, so the first mailbox of all is returned.
        /// </summary>
        public async Task<MailBox> GetMailboxAsync(string email)
        {
            return (await this.GetStoredFoldersAsync(email).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Builds an optional list of name/value constraints for the GetMailBox script; a null or
        /// empty address leaves it empty, returning every mailbox.
        /// </summary>
        public async Task<IEnumerable<MailBox>> GetStoredFoldersAsync(string emailAddress)
        {
            var constrainsParam = new List<Tuple<string, object>>();

            if (string.IsNullOrEmpty(emailAddress) == false)
            {
                constrainsParam.Add(new Tuple<string, object>("email", emailAddress));

            }

            // ConfigureAwait(false) lets the continuation run on any thread.
            return await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailBox>(SqlScripts.GetMailBox, constrainsParam).ConfigureAwait(false);


        }

        /// <summary>
        /// Throws when the address is not found and when its Backups row has no date, so it never
        /// returns null despite the nullable type.
        /// </summary>
        public async Task<DateTimeOffset?> GetLastBackupDateAsync( string emailAddres)
        {
            // Rechecks the address without regard to case on the rows the filtered query returned.
            var foundMailbox = ( await this.GetStoredFoldersAsync ( emailAddres ) ).FirstOrDefault ( e => e.MailAddress.Equals ( emailAddres, StringComparison.InvariantCultureIgnoreCase ) );

            if ( foundMailbox == null )
            {
                throw new Exception ( $"{nameof(emailAddres)} : {emailAddres} not found in database ." );
            }
          

            // The mailbox's DbId selects the Backups row.
            var result = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<DateTimeOffset?>("SELECT LastSavedDate FROM Backups WHERE idEmailAddress=@idEmailAddress"
                , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, foundMailbox.DbId));

			if (result == null)
            {
				throw new NullReferenceException($"GetLastBackupDateAsync: result is null for emailAddres: {emailAddres} ");
			}
			return result;
        }

        /// <summary>
        /// Selects rows through the GetMessageFromFolders script for one folder id and loads each
        /// message.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoFromFolderAsync(Guid folderId)
        {
            var mailMessageDbInfos = await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailMessageDbInfo>(SqlScripts.GetMessageFromFolders
                , SqlDataAccessEngine.CreateSqlParameter("@idFolder", DbType.Guid, folderId));

            return await this.GetMailMessageInfosAsync(mailMessageDbInfos);
        }

        /// <summary>
        /// Loads ids one at a time in list order; an id without a row adds nothing to the result.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoAsync(List<Guid> ids)
        {
            var result = new List<IMailMessage>();
            foreach (var id in ids)
            {
                result.AddRange(await this.GetStoredMessagesInfoAsync(id));
            }

            return result;
        }

        /// <summary>
        /// count is inserted into LIMIT as an int, so only a number can appear there; the
        /// int.MaxValue default sets no practical limit, and SQLite treats a negative LIMIT as no
        /// limit.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoAsync(MailboxFolder mailbox, int count = int.MaxValue)
        {
            var mailDbInfos = await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailMessageDbInfo>(
                                        $"SELECT * FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`isEml` = 1 AND `MailMessageDbInfos`.`idEmailAddress` = @idEmailAddress LIMIT {count}"
                                        , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, mailbox.EmailDbId));

            return await this.GetMailMessageInfosAsync(mailDbInfos);
        }

        /// <summary>
        /// For each row: open the stored file, decrypt with the configured key, read the UTF-16
        /// text, parse it, then replace the parsed attachments with objects built from the
        /// attachment rows. Rows whose file storage does not return are skipped, so the result can
        /// be shorter than the input.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetMailMessageInfosAsync(IList<MailMessageDbInfo> p_mailMessageDbInfos)
        {
            var mailMessages = new List<IMailMessage>();

            foreach (var mailMessageDbInfo in p_mailMessageDbInfos)
            {
                // GetFileAsync receives the path recorded by SaveMessage.
                var fileStream = await this.Storage.GetFileAsync(mailMessageDbInfo.PathInArchiveLocation);

                if (fileStream == null)
                {
                    continue;
                }

                using (fileStream)
                {
                    // The transform is created from Configuration.CryptoKey; files written by
                    // SaveMessage with another key do not decrypt to readable text.
                    CountableStream cs = new CountableStream(fileStream);
                    FlushableCryptoStream fcs = new FlushableCryptoStream(cs, await CryptographyHelper.CreateTransformAsync(this.Configuration.CryptoKey));
                    IMailMessage emlMessage;

                    // Must match the UTF-16 encoding used when SaveMessage wrote the EML. The reader
                    // leaves the file open for the rewind below; the using above closes it.
                    using (var reader = new StreamReader(fcs, Encoding.Unicode, true, 1024, true))
                    {
                        // The whole decrypted text is held in memory before parsing.
                        var lines = reader.ReadToEnd();

                        // The parsed message is given the row's database Id.
                        emlMessage = PrivaLix.Base.Helpers.MimeMessage.CreateFromEml(lines, mailMessageDbInfo.Id);
                    }
                    mailMessages.Add(emlMessage);

                    fileStream.Position = 0;
                    // The caller's row object is changed to carry the key.
                    mailMessageDbInfo.CryptoKey = this.Configuration.CryptoKey;
                    // The row is fetched again by Id; its MailAttachmentDbInfos decide the
                    // attachments, and when they are null the message keeps what CreateFromEml
                    // produced.
                    var messageDbInfo = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<MailMessageDbInfo>(@"SELECT * FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`Id` = @Id"
                                                                    , this.SqlDataAccessEngine.CreateSqlParameter("@Id", DbType.Guid, mailMessageDbInfo.Id));

                    if (messageDbInfo == null || messageDbInfo.MailAttachmentDbInfos == null)
                    {
                        continue;
                    }

                    // Finds the parsed message whose Id equals the row's MessageExtendedId; when
                    // none matches, First throws InvalidOperationException, and with duplicates
                    // the earliest message in the list is used. ToList runs the projection now,
                    // once per attachment row.
                    mailMessages.First(mailMessage => mailMessage.Id.Equals(mailMessageDbInfo.MessageExtendedId)).Attachments
                        = messageDbInfo.MailAttachmentDbInfos.Select(attachmentInfo =>
                          {
                              // Looks up the same message object as the outer call, so every
                              // attachment points back to the message it is added to.
                              var mailMessage = mailMessages.First(message => message.Id.Equals(mailMessageDbInfo.MessageExtendedId));
                              var attachment = new Base.DataItems.MailAttachment();
                              attachment.FileName = attachmentInfo.FileName;

                              attachment.ParentMailMessage = mailMessage;
                              attachment.MailAttachmentDbInfo = attachmentInfo;
                              return (IAttachment)attachment;
                          }).ToList();
                }

            }

            return mailMessages;



        }

        /// <summary>
        /// Selects the EML rows of the mailbox address, not yet archived, whose id appears in the
        /// folder link table for the folder id.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetNotArchivedMessagesInfosAsync(MailboxFolder mailbox)
        {
            // COALESCE treats a NULL IsArchived as not archived, so messages never passed to
            // SetMessageArchivedAsync are included.
            var strScript = @"SELECT `MailMessageDbInfos`.* FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`id`
								IN (SELECT `idMessage` FROM `ImapFolderMessages` WHERE `ImapFolderMessages`.`idImapFolder` = @folderId ORDER BY `dateindex` DESC) AND `MailMessageDbInfos`.`isEml` = 1 AND `MailMessageDbInfos`.`idEmailAddress` = @idEmailAddress AND COALESCE(`MailMessageDbInfos`.`IsArchived`, 0) = 0";


            // The mailbox's DbId is bound as the folder id and its EmailDbId as the address id.
            var mailDbInfos = await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailMessageDbInfo>(strScript
                , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, mailbox.EmailDbId)
                , this.SqlDataAccessEngine.CreateSqlParameter("@folderId", DbType.Guid, mailbox.DbId));

            return await this.GetMailMessageInfosAsync(mailDbInfos);
        }

        /// <summary>
        /// Has no isEml filter, so every MailMessageDbInfos row of the address is handed to
        /// GetMailMessageInfosAsync.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoFromEmailAsync(Guid emailAddressId)
        {
            var mailMessageDbInfos = await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailMessageDbInfo>("SELECT * FROM `MailMessageDbInfos` WHERE `MailMessageDbInfos`.`idEmailAddress` = @emailAddressId;"
                , this.SqlDataAccessEngine.CreateSqlParameter("@emailAddressId", DbType.Guid, emailAddressId));

            return await this.GetMailMessageInfosAsync(mailMessageDbInfos);
        }

        /// <summary>
        /// Creates an open history item stamped with the current time, writes its BackupsHistory
        /// row on a pool thread and returns it so the caller can fill in the end later; EndDate is
        /// still empty and is stored as NULL.
        /// </summary>
        public Task<UsageHistoryItem> RegisterStartingBackupAsync(string emailAddres, Guid p_emailDbId)
        {
            return Task.Run<UsageHistoryItem>(async () =>
             {
                 var currentBackupStatistic = new UsageHistoryItem()
                 {
                     EmailAddress = emailAddres,
                     IdEmailAddress = p_emailDbId,
                     IsCurrent = true,
                     StartDate = DateTimeOffset.Now
                 };

                 await this.WriteCurrentStatisticAsync(currentBackupStatistic);

                 return currentBackupStatistic;
             });
        }

        /// <summary>
        /// Same body as RegisterStartingBackupAsync, so the history row does not record that a
        /// restore started it.
        /// </summary>
        public Task<UsageHistoryItem> RegisterStartRestoringAsync(string emailAddres, Guid p_emailDbId)
        {
            return Task.Run<UsageHistoryItem>(async () =>
            {
                var currentBackupStatistic = new UsageHistoryItem()
                {
                    EmailAddress = emailAddres,
                    IdEmailAddress = p_emailDbId,
                    IsCurrent = true,
                    StartDate = DateTimeOffset.Now
                };

                await this.WriteCurrentStatisticAsync(currentBackupStatistic);

                return currentBackupStatistic;
            });
        }

        /// <summary>
        /// Same body again; archiving runs are stored exactly like backup and restore runs.
        /// </summary>
        public Task<UsageHistoryItem> RegisterStartingArchivingAsync(string emailAddres, Guid p_emailDbId)
        {
            return Task.Run<UsageHistoryItem>(async () =>
            {
                var currentBackupStatistic = new UsageHistoryItem()
                {
                    EmailAddress = emailAddres,
                    IdEmailAddress = p_emailDbId,
                    IsCurrent = true,
                    StartDate = DateTimeOffset.Now,

                };

                await this.WriteCurrentStatisticAsync(currentBackupStatistic);

                return currentBackupStatistic;
            });
        }

        /// <summary>
        /// Runs the synchronous query on a pool thread and marks each row as current when the
        /// present moment lies between its start and end dates.
        /// </summary>
        public async Task<IEnumerable<UsageHistoryItem>> GetUsageHistoryAsync(string email)
        {
            return await Task.Run(() =>
            {
                var result = this.SqlDataAccessEngine.ExecuteQueryCollection<UsageHistoryItem>("SELECT * FROM `BackupsHistory` WHERE `idEmailAddress` = (SELECT `id` FROM `EmailAddresses` WHERE `address`= @email)"
                                                                                                    , this.SqlDataAccessEngine.CreateSqlParameter("@email", DbType.String, email));

                // Count and ElementAt walk the result from the start for each index.
                for (int i = 0; i < result.Count(); i++)
                {
                    var currentItem = result.ElementAt(i);
                    // DateTimeOffset compares instants, so StartDate written with Now compares
                    // correctly against UtcNow; with a null EndDate the lifted comparison is false
                    // and the row is not marked here.
                    if (currentItem.StartDate <= DateTimeOffset.UtcNow && currentItem.EndDate >= DateTimeOffset.UtcNow)
                        currentItem.IsCurrent = true;
                    currentItem.Email = email;
                }

                return result;
            });
        }

        /// <summary>
        /// Fetches at most one row through the GetMessageFromFolder script; when none is found an
        /// empty list goes on and an empty result comes back.
        /// </summary>
        public async Task<IEnumerable<IMailMessage>> GetStoredMessagesInfoAsync(Guid p_id, int count = int.MaxValue)
        {
            var mailMessageDbInfo = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<MailMessageDbInfo>(SqlScripts.GetMessageFromFolder
                            , SqlDataAccessEngine.CreateSqlParameter("@idMessage", DbType.Guid, p_id));

            var mailDbInfos = new List<MailMessageDbInfo>();
            if (mailMessageDbInfo != null)
                mailDbInfos.Add(mailMessageDbInfo);

            return await this.GetMailMessageInfosAsync(mailDbInfos);

        }

        /// <summary>
        /// Returns the EML row for the address and extended id with its attachment rows filled in,
        /// or null when no such row exists; an unknown address throws.
        /// </summary>
        public async Task<MailMessageDbInfo> GetMailMessageDbInfoWithAttachmentDbInfosAsync(string emailAddress, string messageExtendedId)
        {

            // The address id is read into a MailMessageDbInfo, so the id is taken from its Id
            // property below.
            var mmdi = await SqlDataAccessEngine.ExecuteScalarQueryAsync<MailMessageDbInfo>("SELECT `id` FROM `EmailAddresses` WHERE `Address`=@address"
                , SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, emailAddress));
            if(mmdi == null)
            {
                throw new NullReferenceException($"{nameof(GetMailMessageDbInfoWithAttachmentDbInfosAsync)}: idEmail null for emailAdress {emailAddress}");
            }
            // The isEml and address filters keep the same extended id under another account or on
            // a non-message row from matching.
            var eml = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<MailMessageDbInfo>(
                                    "SELECT * FROM `MailMessageDbInfos` WHERE `MessageExtendedId` = @MessageExtendedId AND `isEml` = 1 AND `MailMessageDbInfos`.`idEmailAddress` = @idEmailAddress"
                                    , SqlDataAccessEngine.CreateSqlParameter("@MessageExtendedId", DbType.String, messageExtendedId)
                                    , SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, mmdi.Id));


            if (eml != null)
            {
                var attachments = await this.SqlDataAccessEngine.ExecuteQueryCollectionAsync<MailAttachmentDbInfo>(SqlScripts.GetAttachmentDbInfoListFromMailMessageIdFormat
                        , SqlDataAccessEngine.CreateSqlParameter("@idMailMessage", DbType.Guid, eml.Id));
                // When the script returns no list, the property keeps whatever the row read gave
                // it.
                if (attachments != null)
                {
                    eml.MailAttachmentDbInfos = attachments;
                }
            }

            return eml;
        }

        public bool UpdateDatabase(Configuration p_configuration)
        {


            return true;
        }

        /// <summary>
        /// Validates the folder and address, resolves the folder id by name within the address,
        /// then returns the ImapUid stored on the link row for the message.
        /// </summary>
        private async Task<long?> GetImapFolderMessageUIdAsync(IFolder p_mailbox, Guid p_emailDbId, Guid p_messageDbId)
        {
            if (p_mailbox == null)
            {
                throw new Exception($"MixedStorageEngine.GetMessageIdFromUid  Bad value for p_mailbox");

            }

            if (p_emailDbId == Guid.Empty)
            {
                throw new Exception($"MixedStorageEngine.GetMessageIdFromUid  Bad value for p_emailDbId");
            }

            // A folder name unknown for this address throws instead of returning null.
            var idFolder = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>(@"SELECT `id` FROM `ImapFolders`
																	WHERE `ImapFolders`.`Name` = @FolderName AND `ImapFolders`.`idEmailAddress` = @idEmailAddress "
                , SqlDataAccessEngine.CreateSqlParameter("@FolderName", DbType.String, p_mailbox.FullName)
           , SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, p_emailDbId));


            if (idFolder == null)
            {
                throw new Exception($"MixedStorageEngine.GetMessageIdFromUid Folder not found from  FolderName :{p_mailbox.FullName}, idEmailAddress : {p_emailDbId} ");
            }
            Debug.WriteLine(string.Format("GetImapFolderMessageUIdAsync imapFolderDbId = {0},  FolderName = {1}", idFolder, p_mailbox.FullName));


            // Reads the UID that RegisterMessageInFolderAsync stored on the link row.
            return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<long?>(@"SELECT ImapFolderMessages.ImapUid
																			FROM `ImapFolderMessages`
																			WHERE `ImapFolderMessages`.`idMessage` = @messageDbId AND `ImapFolderMessages`.`idImapFolder` = @imapFolderDbId"
				, SqlDataAccessEngine.CreateSqlParameter("@messageDbId", DbType.Guid, p_messageDbId)
				, SqlDataAccessEngine.CreateSqlParameter("@imapFolderDbId", DbType.Guid, idFolder));
		}

        /// <summary>
        /// Renames the extended id on the address's EML rows from the old value to the new one.
        /// </summary>
        public async Task<string> UpdateMessageId(string emailAddress, string oldMessageExtendedId, string newMessageExtendedId)
        {
            var emailAdressId = await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<Guid?>("SELECT `id` FROM EmailAddresses WHERE `Address` = @address"
                , this.SqlDataAccessEngine.CreateSqlParameter("@address", DbType.String, emailAddress));

            // The isEml and address filters leave rows of other accounts with the same old id
            // unchanged.
            var result = await this.SqlDataAccessEngine.ExecuteNoneQueryAsync("UPDATE MailMessageDbInfos SET `MessageExtendedId` = @newMessageExtendedId WHERE `MessageExtendedId` = @messageExtendedId AND `MailMessageDbInfos`.`isEml` = 1 AND `MailMessageDbInfos`.`idEmailAddress` = @idEmailAddress"
                , this.SqlDataAccessEngine.CreateSqlParameter("@newMessageExtendedId", DbType.String, newMessageExtendedId)
                , this.SqlDataAccessEngine.CreateSqlParameter("@messageExtendedId", DbType.String, oldMessageExtendedId)
                , this.SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailAdressId));

			if (result == null)
            {
				throw new NullReferenceException($"UpdateMessageId: result is null for emailAddress: {emailAddress} ");
			}
			// Returns the int result of ExecuteNoneQueryAsync converted to text.
			return result.ToString();
        }

        /// <summary>
        /// Writes the caller's date on the Backups row by address id; any exception is traced and
        /// swallowed, so callers never learn that the update failed.
        /// </summary>
        public async Task SetLastBackupDateAsync(Guid emailDbId, DateTimeOffset date)
        {
			try
			{
				await this.SqlDataAccessEngine.ExecuteNoneQueryAsync(@"UPDATE `Backups` SET `LastSavedDate` = @LastSavedDate WHERE `idEmailAddress` = @idEmailAddress"
																, SqlDataAccessEngine.CreateSqlParameter("@LastSavedDate", DbType.DateTimeOffset, date)
																, SqlDataAccessEngine.CreateSqlParameter("@idEmailAddress", DbType.Guid, emailDbId));
			}
			catch(Exception ex)
            {
				Trace.WriteLine($"SetLastBackupDateAsync Exception: {ex.Message}");
            }
        }

        #region IDisposable
        /// <summary>
        /// Disposes the client, storage and SQL engine in that order; an exception from one stops
        /// the ones after it from being disposed.
        /// </summary>
        public void Dispose()
        {
            this.Client.Dispose();
            this.Storage.Dispose();
            this.SqlDataAccessEngine.Dispose();
        }

        #endregion


        private IPathResolver PathResolver { get; set; }

        /// <summary>
        /// Total stored bytes for the address: attachment lengths under the EML rows plus the
        /// lengths of the EML rows.
        /// </summary>
        public async Task<long> GetUsedStorageSpace(string emailAddress)
        {
            // COALESCE turns a missing sum into 0. Example: attachments of 100 and 50 under
            // an EML row of 300 give 450.
            return await this.SqlDataAccessEngine.ExecuteScalarQueryAsync<long>(@"SELECT
																				(
																					(SELECT COALESCE(SUM(`MailAttachmentDbInfos`.`Length`), 0) FROM `MailMessageDbInfos` INNER JOIN `MailAttachmentDbInfos` ON `MailAttachmentDbInfos`.`idMailMessage` = `MailMessageDbInfos`.`id`  WHERE `EmailAddresses`.`id` = `MailMessageDbInfos`.`idEmailAddress`  AND `MailMessageDbInfos`.`isEml` = 1)
																					+
																					(SELECT COALESCE(SUM(`MailMessageDbInfos`.`Length`), 0) FROM `MailMessageDbInfos` WHERE `EmailAddresses`.`id` = `MailMessageDbInfos`.`idEmailAddress`  AND `MailMessageDbInfos`.`isEml` = 1 )
																				)
																				 FROM `EmailAddresses` WHERE `EmailAddresses`.`address` = @emailAddress"
                        , this.SqlDataAccessEngine.CreateSqlParameter("@emailAddress", DbType.String, emailAddress));
        }
    }
}
