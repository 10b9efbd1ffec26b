/*
 * Tests the lookup groups, the place hierarchy of province, district, neighbourhood and street,
 * and schools, all through DataAccess on the shared database. Child records are listed by their
 * parent's ID, and the full listings carry the names of their parents. Schools are filtered by the
 * association that is logged in.
 */
using System.Linq;
using DernekDesktop.Model;
using Xunit;

namespace DernekDesktop.Tests
{
    [Collection("Veritabani")]
    public class YerTests
    {
        public YerTests()
        {
            // Logging in before each test sets DernekID to 1, which the school filter test depends
            // on.
            Assert.True(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "admin123" }));
        }

        [Fact]
        public void GetEntity_GrubunOgeleriniVerir()
        {
            // DataAccess.GetEntity is called for its side effect before Entity.GetEntity reads a
            // group. The test expects the house-status items in exactly this order.
            DataAccess.GetEntity();
            var evDurumlari = Entity.GetEntity((int)EntityGrup.EvDurumu);
            Assert.Equal(new[] { "Kira", "Ev Sahibi", "Akraba Yanı" }, evDurumlari.Select(e => e.Ad));
            Assert.All(evDurumlari, e => Assert.Equal((int)EntityGrup.EvDurumu, e.GrupID));
        }

        [Fact]
        public void Yerler_EklenirUstuneGoreListelenirSilinir()
        {
            Assert.True(DataAccess.SetIl(new Il { Ad = "Yer İli" }));
            Assert.True(DataAccess.SetIl(new Il { Ad = "Başka İl" }));
            int ilID = DataAccess.GetIl().Single(i => i.Ad == "Yer İli").ID;
            int baskaIlID = DataAccess.GetIl().Single(i => i.Ad == "Başka İl").ID;
            Assert.Equal("Yer İli", DataAccess.GetIl(ilID).Single().Ad);

            Assert.True(DataAccess.SetIlce(new Ilce { IlID = ilID, Ad = "Yer İlçesi" }));
            // A district under another province checks that GetIlce(ilID) filters by province, so
            // Single finds exactly one.
            Assert.True(DataAccess.SetIlce(new Ilce { IlID = baskaIlID, Ad = "Başka İlçe" }));
            int ilceID = DataAccess.GetIlce(ilID).Single().ID;
            Assert.True(DataAccess.SetMahalle(new Mahalle { IlceID = ilceID, Ad = "Yer Mahallesi" }));
            int mahalleID = DataAccess.GetMahalle(ilceID).Single().ID;
            Assert.True(DataAccess.SetSokak(new Sokak { MahalleID = mahalleID, Ad = "Yer Sokağı" }));
            int sokakID = DataAccess.GetSokak(mahalleID).Single().ID;

            // DataTable.Select with an ID filter picks this street out of the full listing, whose
            // rows carry the names of every level above it.
            var sokak = DataAccess.GetSokak().Select("ID=" + sokakID).Single();
            Assert.Equal(("Yer Mahallesi", "Yer İlçesi", "Yer İli"), ((string)sokak["Mahalle"], (string)sokak["Ilce"], (string)sokak["Il"]));
            Assert.Equal("Yer İli", DataAccess.GetMahalle().Select("ID=" + mahalleID).Single()["Il"]);
            Assert.Equal("Yer İli", DataAccess.GetIlce().Select("ID=" + ilceID).Single()["Il"]);

            Assert.True(DataAccess.SilSokak(sokakID));
            // Deleting the same street a second time returns false, so the result reports whether
            // a row was actually removed.
            Assert.False(DataAccess.SilSokak(sokakID));
            Assert.Empty(DataAccess.GetSokak(mahalleID));
            // Deletes run from child to parent, street first and province last.
            Assert.True(DataAccess.SilMahalle(mahalleID));
            Assert.True(DataAccess.SilIlce(ilceID));
            Assert.True(DataAccess.SilIl(ilID));
            Assert.Empty(DataAccess.GetIl(ilID));
        }

        [Fact]
        public void Okul_DernegeGoreListelenirSilinir()
        {
            Assert.True(DataAccess.SetOkul(new Okul { Ad = "Dernek Okulu", DernekID = 1 }));
            Assert.True(DataAccess.SetOkul(new Okul { Ad = "Öteki Dernek Okulu", DernekID = 2 }));
            var okul = DataAccess.GetOkul().Single(o => o.Ad == "Dernek Okulu");
            Assert.DoesNotContain(DataAccess.GetOkul(), o => o.Ad == "Öteki Dernek Okulu");
            Assert.Equal("Dernek Okulu", DataAccess.GetOkul(okul.ID).Single().Ad);

            Assert.True(DataAccess.SilOkul(okul.ID));
            Assert.Empty(DataAccess.GetOkul(okul.ID));
        }
    }
}
