/*
 * Provides the connection strings, settings and schema reset for the database tests, each
 * connection string overridable from an environment variable. Reset drops and recreates the public
 * schema from db/schema.sql and then opens a session through Open. Open points the static UsersDB
 * configuration at the given connection string before creating the session, so UsersDB keeps
 * referring to whichever database was opened last.
 */
using System;
using System.IO;
using Common;
using NHibernate;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SharedDatabase.Tests
{
    /// <summary>
    /// The local and remote users databases that test.sh creates from db/schema.sql.
    /// </summary>
    static class TestDb
    {
        public static readonly string Local = Environment.GetEnvironmentVariable("SHAREDDB_LOCAL")
            ?? "Host=127.0.0.1;Username=postgres;Password=postgres;Database=shareddb_local";
        public static readonly string Remote = Environment.GetEnvironmentVariable("SHAREDDB_REMOTE")
            ?? "Host=127.0.0.1;Username=postgres;Password=postgres;Database=shareddb_remote";

        public static DBSettings Settings(string connectionString)
        {
            return new DBSettings { DbType = DBType.PostgreSQL, ConnectionString = connectionString };
        }

        /// <summary>
        /// Recreates the schema with its ten groups and opens a session on the database.
        /// </summary>
        public static ISession Reset(string connectionString)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the binaries' folder until db/schema.sql is found; at the root
            // Path.GetDirectoryName returns null and Path.Combine then throws.
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
                dir = Path.GetDirectoryName(dir);
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                // Dropping with cascade removes every table and its rows, so each test starts from
                // exactly what the script creates.
                using (var command = new NpgsqlCommand("drop schema public cascade; create schema public; " + File.ReadAllText(Path.Combine(dir, "db", "schema.sql")), connection))
                    command.ExecuteNonQuery();
            }
            return Open(connectionString);
        }

        public static ISession Open(string connectionString)
        {
            // UsersDB is static, so this affects every later session and lookup until another Open
            // or Reset changes it.
            UsersDB.DbType = DBType.PostgreSQL;
            UsersDB.ConnectionString = connectionString;
            return UsersDB.CreateSession();
        }
    }
}
