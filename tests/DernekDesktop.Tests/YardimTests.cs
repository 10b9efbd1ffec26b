/*
 * Exercises aid types, family–aid assignments, activities and university scholarships through
 * DataAccess against the shared database. Each test saves rows for association 1 and association
 * 2, then checks that the listings show only association 1's rows. Rows are found by names or TC
 * numbers unique to each test because the database is not reset between tests.
 */
using System;
using System.Data;
using System.Linq;
using DernekDesktop.Model;
using Xunit;

namespace DernekDesktop.Tests
{
    [Collection("Veritabani")]
    public class YardimTests
    {
        public YardimTests()
        {
            // xUnit builds a new instance for each test, so this login runs before every test and
            // puts the static session IDs into a known state.
            Assert.True(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "admin123" }));
        }

        /// <summary>
        /// Reads one string column from every row in table order. A DBNull value would make the
        /// cast throw.
        /// </summary>
        static string[] Adlar(DataTable dt, string kolon) => dt.Rows.Cast<DataRow>().Select(r => (string)r[kolon]).ToArray();

        [Fact]
        public void Yardim_EklenirAdiDegisirDernegeGoreListelenirSilinir()
        {
            int yardimID = DataAccess.SetYardim(new Yardim { Ad = "Gıda", DernekID = 1 });
            DataAccess.SetYardim(new Yardim { Ad = "Öteki Dernek Yardımı", DernekID = 2 });
            // Passing an existing ID turns the save into an update. The test expects this call to
            // return 1, while the insert above returns the new ID.
            Assert.Equal(1, DataAccess.SetYardim(new Yardim { ID = yardimID, Ad = "Gıda Kolisi", DernekID = 1 }));

            Assert.Equal(new[] { "Gıda Kolisi" }, Adlar(DataAccess.GetYardim(yardimID), "Ad"));
            Assert.DoesNotContain("Öteki Dernek Yardımı", Adlar(DataAccess.GetYardim(), "Ad"));
            DataAccess.SilYardim(yardimID);
            Assert.Empty(DataAccess.GetYardim(yardimID).Rows);
        }

        /// <summary>
        /// Builds the in-memory table that SetAileYarim takes, with one row per aid ID for the
        /// given family. Every row has the same fixed time, user 1 and association 1. For example,
        /// AileYardimTablosu(7, 3, 4) gives the rows (7,3) and (7,4).
        /// </summary>
        static DataTable AileYardimTablosu(int aileID, params int[] yardimIDs)
        {
            var dt = new DataTable();
            dt.Columns.Add("AileID", typeof(int));
            dt.Columns.Add("YardimID", typeof(int));
            dt.Columns.Add("Aciklama", typeof(string));
            dt.Columns.Add("Tarih", typeof(DateTime));
            dt.Columns.Add("KullaniciID", typeof(int));
            dt.Columns.Add("DernekID", typeof(int));
            foreach (int yardimID in yardimIDs)
                dt.Rows.Add(aileID, yardimID, "Yardım " + yardimID, new DateTime(2026, 3, 4, 10, 30, 0), 1, 1);
            return dt;
        }

        [Fact]
        public void SetAileYarim_RaporAileVeYardimaGoreSuzerYeniKayitEskisininYerineGecer()
        {
            int aileID = DataAccess.SetAile(AileTests.YeniAile("50000000001"));
            int digerAileID = DataAccess.SetAile(AileTests.YeniAile("50000000002"));
            int gida = DataAccess.SetYardim(new Yardim { Ad = "Gıda", DernekID = 1 });
            int kömür = DataAccess.SetYardim(new Yardim { Ad = "Kömür", DernekID = 1 });
            DataAccess.SetAileYarim(AileYardimTablosu(aileID, gida, kömür));
            // The other family also gets Gıda, so the report filtered by aid alone must return
            // both families.
            DataAccess.SetAileYarim(AileYardimTablosu(digerAileID, gida));

            // Going by the assertions, a zero aid ID means no aid filter here, and the zero family
            // ID in the next call means no family filter.
            var rapor = DataAccess.GetAileYardimRaporu(aileID, 0);
            Assert.Equal(new[] { "Gıda", "Kömür" }, Adlar(rapor, "YardimAd"));
            Assert.Equal(("Aile 50000000001", new DateTime(2026, 3, 4, 10, 30, 0)), ((string)rapor.Rows[0]["AdSoyad"], (DateTime)rapor.Rows[0]["Tarih"]));
            Assert.Equal(new[] { "Aile 50000000001", "Aile 50000000002" }, Adlar(DataAccess.GetAileYardimRaporu(0, gida), "AdSoyad"));

            // Saving a second table for the same family replaces its earlier rows instead of
            // adding to them, so only Kömür is left.
            DataAccess.SetAileYarim(AileYardimTablosu(aileID, kömür));
            Assert.Equal(new[] { "Kömür" }, Adlar(DataAccess.GetAileYardimRaporu(aileID, 0), "YardimAd"));
        }

        [Fact]
        public void Faliyet_EklenirGuncellenirDernegeGoreListelenirSilinir()
        {
            Assert.True(DataAccess.SetFaliyet(new Faliyet { Ad = "Kermes", Aciklama = "Okul bahçesi", Tarih = new DateTime(2026, 5, 1), DernekID = 1 }));
            DataAccess.SetFaliyet(new Faliyet { Ad = "Öteki Kermes", DernekID = 2 });
            // SetFaliyet returns only a success flag, so the new row and its ID are found by its
            // unique name.
            var kermes = DataAccess.GetFaliyet().Rows.Cast<DataRow>().Single(r => (string)r["Ad"] == "Kermes");
            Assert.Equal(("Okul bahçesi", new DateTime(2026, 5, 1)), ((string)kermes["Aciklama"], (DateTime)kermes["Tarih"]));
            Assert.DoesNotContain("Öteki Kermes", Adlar(DataAccess.GetFaliyet(), "Ad"));

            int id = (int)kermes["ID"];
            Assert.True(DataAccess.SetFaliyet(new Faliyet { ID = id, Ad = "Bahar Kermesi", Aciklama = "Park", DernekID = 1 }));
            Assert.Contains("Bahar Kermesi", Adlar(DataAccess.GetFaliyet(), "Ad"));
            DataAccess.SilFaliyet(id);
            Assert.DoesNotContain("Bahar Kermesi", Adlar(DataAccess.GetFaliyet(), "Ad"));
        }

        [Fact]
        public void UniversiteBursu_CocuguylaListelenirDernegeGoreSuzulurSilinir()
        {
            var aile = DataAccess.GetAile(DataAccess.SetAile(AileTests.YeniAile("60000000001")));
            var cocuk = aile.Cocuks.Single();
            Assert.True(DataAccess.SetUniversiteBursu(new UniversiteBursu { CocukID = cocuk.ID, Universite = "Ege", Bolum = "Tıp", Sinif = "1", DernekID = 1 }));
            Assert.True(DataAccess.SetUniversiteBursu(new UniversiteBursu { CocukID = cocuk.ID, Universite = "Öteki", DernekID = 2 }));

            var burs = DataAccess.GetUniversiteBurs().Rows.Cast<DataRow>().Single(r => (int)r["CocukID"] == cocuk.ID);
            // The listing joins each scholarship with its child's name, TC number and birth date.
            // These are compared with the child loaded through GetAile.
            Assert.Equal(("Ege", cocuk.AdSoyad, cocuk.Tc, cocuk.DogumTarihi), ((string)burs["Universite"], (string)burs["AdSoyad"], (string)burs["Tc"], (DateTime?)burs["DogumTarihi"]));
            DataAccess.SilUniversiteBurs((int)burs["ID"]);
            Assert.DoesNotContain(DataAccess.GetUniversiteBurs().Rows.Cast<DataRow>(), r => (int)r["CocukID"] == cocuk.ID);
        }
    }
}
