using PrivaLix.ConsoleOffice.Utils;

namespace PrivaLix.DataItems
{
    /// <summary>
    /// Readable texts of sizes and stop reasons, as Utils.Convert writes them.
    /// </summary>
    internal static class Extensions
    {
        public static string ToReadableString(this long p_bytes)
        {
            return Convert.FormatBytes(p_bytes);
        }

        public static string ToReadableStatus(this StopReason p_stopReason)
        {
            return Convert.ToString(p_stopReason);
        }
    }
}
