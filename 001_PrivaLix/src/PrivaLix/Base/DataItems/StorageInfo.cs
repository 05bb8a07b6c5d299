namespace PrivaLix.Base.DataItems
{
    /// <summary>
    /// What a backup takes on disk.
    /// </summary>
    public class StorageInfo
    {
        /// <summary>
        /// Bytes of all the backup's files.
        /// </summary>
        public long Length { get; set; }
    }
}
