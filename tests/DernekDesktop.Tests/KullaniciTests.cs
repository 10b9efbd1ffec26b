/*
 * Checks login against the shared test database: a wrong password leaves the static session IDs at
 * zero and the right one sets the user and association IDs to 1. It also checks that the
 * DERNEK_CONNSTR environment variable overrides the built connection string.
 */
using System;
using DernekDesktop.Model;
using Xunit;

namespace DernekDesktop.Tests
{
    [Collection("Veritabani")]
    public class KullaniciTests
    {
        [Fact]
        public void Kullanicigiris_DogruSifreIleGirer_YanlisSifreyleGiremez()
        {
            // Resetting the static IDs first means the zero check after the failed login proves
            // something, even if another test in the collection has already logged in.
            BaseEntity.KullaniciID = 0;
            BaseEntity.DernekID = 0;
            Assert.False(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "yanlis" }));
            Assert.Equal(0, BaseEntity.KullaniciID);

            Assert.True(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "admin123" }));
            Assert.Equal(1, BaseEntity.KullaniciID);
            Assert.Equal(1, BaseEntity.DernekID);
        }

        [Fact]
        public void GetConnStrFromAccessKey_DERNEK_CONNSTRVarsaOnuVerir()
        {
            Environment.SetEnvironmentVariable("DERNEK_CONNSTR", "Data Source=127.0.0.1,1;Initial Catalog=dbDernekDesktop");
            Assert.Equal("Data Source=127.0.0.1,1;Initial Catalog=dbDernekDesktop", DataAccess.GetConnStrFromAccessKey());
            // Clearing the variable before the fallback checks also keeps it from leaking into
            // later tests in the same process.
            Environment.SetEnvironmentVariable("DERNEK_CONNSTR", null);
            Assert.Contains("Database =dbDernekDesktop", DataAccess.GetConnStrFromAccessKey());
            Assert.DoesNotContain("pwd", DataAccess.GetConnStrFromAccessKey());
        }
    }
}
