using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ZAdmin
{
    /// <summary>
    /// The site's SQLite database, named by the "zadmin" connection string in web.config.
    /// </summary>
    public static class Database
    {
        // Runs the SQL with its values bound to @p0, @p1, ... and gives the rows of its first result.
        public static DataTable Query(string sql, params object[] arrayValues)
        {
            DataTable dt = new DataTable();

            using (SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["zadmin"].ConnectionString))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                for (int i = 0; i < arrayValues.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, arrayValues[i]);
                }

                conn.Open();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    dt.Load(reader);
                }
            }

            return dt;
        }
    }

    public static class Configuration
    {
        public static DataTable GetConfigurationValue(string name)
        {
            return Database.Query("SELECT value FROM configuration WHERE name = @p0", name);
        }
    }

    public static class WebUsersGroups
    {
        // The account with this username and password, or null.
        public static DataRow GetUser(string username, string password)
        {
            DataTable dt = Database.Query("SELECT * FROM web_users WHERE username = @p0 AND password = @p1", username, password);

            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
    }
}
