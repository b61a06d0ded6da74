/*
 * Gives each test class its own services, wired over one in-memory SQLite connection loaded from
 * Schema.sql and over settings read from appsettings.json in the output folder. All four services
 * share that connection and configuration, so rows written through one are visible to the others,
 * and a setting a test changes affects later calls. Dispose closes the connection, which discards
 * the in-memory database.
 */
using CYRAREL.ADV.Core.Business.Services;
using CYRAREL.ADV.Core.Common;
using Me.Core.Business.Services;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Stubs;

namespace CYRAREL.ADV.Tests
{
    /// <summary>
    /// Builds the services as their caller does, over a fresh stand-in database made from the
    /// shipped schema and the shipped settings. xunit makes one per test.
    /// </summary>
    public abstract class ServiceHost : IDisposable
    {
        /// <summary>
        /// With ":memory:" the database lives only as long as this connection, so every instance
        /// starts from the schema alone.
        /// </summary>
        protected readonly SqliteConnection Connection = SqlServerStandIn.Open(":memory:", Path.Combine(AppContext.BaseDirectory, "Schema.sql"));
        protected readonly IConfigurationRoot Configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
        protected readonly Logger Logger = new Logger();
        protected readonly UtilityFunctions Utility;
        protected readonly CatalogueService Catalogue;
        protected readonly SiteService Site;
        protected readonly CoreService Core;
        protected readonly AdministrationService Administration;

        /// <summary>
        /// Field initializers have already run, so the services receive the same Logger, Connection
        /// and Configuration objects that tests inspect or change. Utility is built first because
        /// every service takes it.
        /// </summary>
        protected ServiceHost()
        {
            Utility = new UtilityFunctions(Configuration);
            Catalogue = new CatalogueService(Logger, Connection, Utility);
            Site = new SiteService(Logger, Connection, Configuration, Utility);
            Core = new CoreService(Logger, Connection, Utility);
            Administration = new AdministrationService(Logger, Connection, Configuration, Utility);
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
