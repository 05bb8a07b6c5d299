namespace PrivaLix.Base
{
    /// <summary>
    /// Fixed texts shared by the program's parts.
    /// </summary>
    internal static class InfoTexts
    {
        /// <summary>
        /// The logger name ConsoleOffice.Logger writes through.
        /// </summary>
        public const string DefaultLoggerName = "MainLogger";
    }
}
