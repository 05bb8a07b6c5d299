namespace PrivaLix.Base.DataEngine
{
    /// <summary>
    /// Runs SQL statements against a database.
    /// </summary>
    public abstract class QueryExecuter
    {
        /// <summary>
        /// Runs the statements and returns the number of rows changed.
        /// </summary>
        public abstract int ExecuteQuery(string sqlQuery);
    }
}
