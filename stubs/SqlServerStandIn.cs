// Stand-in for SQL Server, which can't be had here: a SQLite database opened through
// Microsoft.Data.Sqlite, with the two SQL Server functions that the project's SQL calls added,
// FORMAT(datetime, pattern) and SCOPE_IDENTITY(). A new database gets the shipped schema, with its
// DECIMAL columns stored as REAL, so that whole and fractional amounts read back as one type.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace Stubs
{
    public static class SqlServerStandIn
    {
        public static SqliteConnection Open(string dataSource, string schemaPath)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + dataSource);
            connection.Open();
            connection.CreateFunction("FORMAT", (string value, string pattern) => DateTime.Parse(value, CultureInfo.InvariantCulture).ToString(pattern, CultureInfo.InvariantCulture));
            connection.CreateFunction("SCOPE_IDENTITY", () => SQLitePCL.raw.sqlite3_last_insert_rowid(connection.Handle));
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM sqlite_master";
                if ((long)command.ExecuteScalar()! == 0)
                {
                    command.CommandText = File.ReadAllText(schemaPath).Replace("DECIMAL(18,2)", "REAL");
                    command.ExecuteNonQuery();
                }
            }
            return connection;
        }
    }
}
