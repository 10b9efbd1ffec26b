using System;
using System.IO;
using DernekDesktop;
using SqlServerStandIn;
using Xunit;

namespace DernekDesktop.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a new database file and points
    /// DataAccess at it, once for all the tests.
    /// </summary>
    public class VeritabaniFixture
    {
        public VeritabaniFixture()
        {
            string dbFile = Path.Combine(Path.GetTempPath(), "dernek-" + Guid.NewGuid().ToString("N") + ".db");
            int port = new Server(dbFile, Path.Combine(AppContext.BaseDirectory, "dbDernekDesktop.sql")).Start(0);
            DataAccess.conStr = "Data Source=127.0.0.1," + port + ";Initial Catalog=dbDernekDesktop;User ID=dernek;Password=dernek";
        }
    }

    [CollectionDefinition("Veritabani")]
    public class VeritabaniCollection : ICollectionFixture<VeritabaniFixture>
    {
    }
}
