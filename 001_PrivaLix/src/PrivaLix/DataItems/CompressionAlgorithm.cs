/*
 * Compression choices for a message; None is zero, the default.
 */
namespace PrivaLix.DataItems
{
    public enum CompressionAlgorithm
    {
        None,
        Deflate,
        GZip
    }
}
