namespace PrivaLix.LocalStorageEngine
{
    /// <summary>
    /// Applies the updates the setup splash screen takes from the queue.
    /// </summary>
    public static class SetupUpdater
    {
        /// <summary>
        /// Applies one update and waits for it; the update records its version in the database.
        /// </summary>
        public static void Execute(Update update)
        {
            update.Execute().WaitComleted();
        }
    }
}
