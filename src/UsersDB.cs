/*
 * Opens NHibernate sessions on the database that DbType and ConnectionString name. It builds one
 * session factory for each distinct pair and caches it for later calls. Both properties are read
 * on every CreateSession call, so changing them moves later sessions to another database, while
 * sessions already open keep theirs.
 */
using System.Collections.Generic;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;

namespace SharedDatabase
{
    /// <summary>
    /// The users database that sessions are opened on, and one session factory for each.
    /// </summary>
    public static class UsersDB
    {
        public static Common.DBType DbType { get; set; }
        public static string ConnectionString { get; set; }

        static readonly Dictionary<string, ISessionFactory> factories = new Dictionary<string, ISessionFactory>();

        public static ISession CreateSession()
        {
            string key = DbType + "|" + ConnectionString;
            ISessionFactory factory;
            // The lock makes the lookup and the add one step, so concurrent first calls build at
            // most one factory per key; OpenSession runs outside the lock.
            lock (factories)
            {
                if (!factories.TryGetValue(key, out factory))
                {
                    // Mappings come from every ClassMap in GroupMap's assembly, and auto-quote
                    // makes NHibernate quote names that are SQL keywords.
                    factory = Fluently.Configure()
                        .Database(PostgreSQLConfiguration.PostgreSQL83.ConnectionString(ConnectionString))
                        .Mappings(m => m.FluentMappings.AddFromAssemblyOf<Mappings.GroupMap>())
                        .ExposeConfiguration(c => c.SetProperty(NHibernate.Cfg.Environment.Hbm2ddlKeyWords, "auto-quote"))
                        .BuildSessionFactory();
                    factories[key] = factory;
                }
            }
            return factory.OpenSession();
        }
    }
}
