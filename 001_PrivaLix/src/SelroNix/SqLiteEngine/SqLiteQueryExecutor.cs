using System.Data;
using PrivaLix.Base.DataEngine;
#if !PORTABLE
using System.Data.SQLite;
#endif

namespace SelroNix.SqLiteEngine
{
    public class SqLiteQueryExecutor : QueryExecuter
    {
        private readonly SQLiteConnection _connection;

        public SqLiteQueryExecutor(SQLiteConnection connection)
        {
            _connection = connection;
        }
        public override int ExecuteQuery(string sqlQuery)
        {
            using (var cmd = new SQLiteCommand(_connection))
            {
                cmd.CommandText = sqlQuery;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Clear();
                return cmd.ExecuteNonQuery();
            }
        }

    }
}
