/*
 * Runs DataAccess's family operations against one shared database. Every class in the "Veritabani"
 * collection runs one at a time, and xUnit makes a new instance for each test, so the constructor
 * signs in before every test. YeniAile makes a new il, ilçe, mahalle, sokak and okul for each Tc,
 * so every test's rows are its own. The saved family is then read back through GetAile and the
 * document and child queries.
 */
using System;
using System.Linq;
using DernekDesktop.Model;
using Xunit;

namespace DernekDesktop.Tests
{
    [Collection("Veritabani")]
    public class AileTests
    {
        public AileTests()
        {
            // The sign-in runs before each test because the saves and listings below assume a
            // signed-in user of association 1.
            Assert.True(DataAccess.Kullanicigiris(new Kullanici { Adi = "admin", Sifre = "admin123" }));
        }

        /// <summary>
        /// A family with an address on places of its own, one child at a school, living on rent
        /// (Entity 4) with SGK (Entity 1), as the register screen fills it.
        /// </summary>
        internal static Aile YeniAile(string tc, int dernekID = 1)
        {
            DataAccess.SetIl(new Il { Ad = "İl " + tc });
            int ilID = DataAccess.GetIl().Last().ID;
            DataAccess.SetIlce(new Ilce { IlID = ilID, Ad = "İlçe " + tc });
            // The il was created just above, so it has exactly one ilçe; Single throws if the
            // lookup returns any other count, which would show the ilçe went elsewhere.
            int ilceID = DataAccess.GetIlce(ilID).Single().ID;
            DataAccess.SetMahalle(new Mahalle { IlceID = ilceID, Ad = "Mahalle" });
            int mahalleID = DataAccess.GetMahalle(ilceID).Single().ID;
            DataAccess.SetSokak(new Sokak { MahalleID = mahalleID, Ad = "Sokak" });
            DataAccess.SetOkul(new Okul { Ad = "Okul " + tc, DernekID = dernekID });
            var aile = new Aile
            {
                AdSoyad = "Aile " + tc, Tc = tc, IBAN = "TR00", DogumTarihi = new DateTime(1980, 5, 17),
                AylikGelir = 1234.56m, Aktif = true, EvDurumID = 4, SosyalGuvenceID = 1, KullaniciID = 1, DernekID = dernekID
            };
            aile.Adres = new Adres
            {
                IlID = ilID, IlceID = ilceID, MahalleID = mahalleID, SokakID = DataAccess.GetSokak(mahalleID).Single().ID,
                Cadde = "Cadde", Apartman = "Apt", DisKapiNo = "5", IcKapiNo = "3", DernekID = dernekID
            };
            aile.Cocuks.Add(new Cocuk { AdSoyad = "Çocuk " + tc, Tc = "9" + tc, DogumTarihi = new DateTime(2010, 1, 2), OkulID = DataAccess.GetOkul().Last().ID });
            return aile;
        }

        [Fact]
        public void SetAile_YeniAileKendiIDsiIleKaydolurKaydiAcilir()
        {
            int birinci = DataAccess.SetAile(YeniAile("10000000001"));
            int ikinci = DataAccess.SetAile(YeniAile("10000000002"));
            // Two saves in a row must give different IDs, since SetAile's result is what
            // identifies the family in every later call.
            Assert.NotEqual(birinci, ikinci);
            DataAccess.SetDokuman(new Dokuman { AileID = ikinci, Yolu = "belge.pdf", DernekID = 1, KullaniciID = 1 });

            var aile = DataAccess.GetAile(ikinci);
            Assert.Equal((ikinci, "Aile 10000000002"), (aile.ID, aile.AdSoyad));
            // The date and the decimal 1234.56 must come back exactly as written, which checks
            // that the stored types keep them unchanged.
            Assert.Equal((new DateTime(1980, 5, 17), 1234.56m, true), (aile.DogumTarihi, aile.AylikGelir, aile.Aktif));
            Assert.Equal(ikinci, aile.Adres.AileID);
            Assert.Equal("Cadde", aile.Adres.Cadde);
            Assert.Equal(new DateTime(2010, 1, 2), aile.Cocuks.Single().DogumTarihi);
            Assert.Equal("belge.pdf", aile.Dokumans.Single().Yolu);
            Assert.Equal("belge.pdf", DataAccess.GetDokuman(ikinci).Rows[0]["Yolu"]);
        }

        [Fact]
        public void SetAile_IDIleAileyiAdresiniCocuklariniGunceller()
        {
            var aile = DataAccess.GetAile(DataAccess.SetAile(YeniAile("20000000001")));
            aile.AdSoyad = "Yeni Ad";
            aile.Adres.Cadde = "Yeni Cadde";
            aile.Cocuks[0].AdSoyad = "Yeni Çocuk";
            // Saving an Aile whose ID is already set updates the family, its address and its
            // children rather than adding new rows.
            DataAccess.SetAile(aile);

            var guncel = DataAccess.GetAile(aile.ID);
            Assert.Equal(("Yeni Ad", "Yeni Cadde"), (guncel.AdSoyad, guncel.Adres.Cadde));
            Assert.Equal("Yeni Çocuk", guncel.Cocuks.Single().AdSoyad);
        }

        [Fact]
        public void GetAile_TcIleArarAdresiTekSatirVerirBaskaDernegiListelemez()
        {
            int aileID = DataAccess.SetAile(YeniAile("30000000001"));
            DataAccess.SetAile(YeniAile("30000000002", dernekID: 2));

            var sonuc = DataAccess.GetAile(0, "30000000001", true);
            var satir = sonuc.Tables[0].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal((aileID, "Kira", "SGK"), ((int)satir["AileID"], (string)satir["EvDurum"], (string)satir["SosyalGuvence"]));
            // The address text is Cadde, Mahalle, Sokak, Apartman, then DisKapiNo/IcKapiNo
            // ("5/3"), then "İl / İlçe" from the rows made in YeniAile.
            Assert.Equal("Cadde Mahalle Sokak Apt 5/3 İl 30000000001 / İlçe 30000000001", satir["Adres"]);
            Assert.Equal("Çocuk 30000000001", sonuc.Tables[1].Rows.Cast<System.Data.DataRow>().Single()["AdSoyad"]);
            Assert.Contains(DataAccess.GetAile(true), a => a.ID == aileID);
            Assert.DoesNotContain(DataAccess.GetAile(true), a => a.Tc == "30000000002");
            Assert.Empty(DataAccess.GetAile(0, "30000000002", true).Tables[0].Rows);
        }

        [Fact]
        public void SilAile_PasifeAlirGeriAlirSilinenHicbirListedeKalmaz()
        {
            var aile = YeniAile("40000000001");
            int aileID = DataAccess.SetAile(aile);
            DataAccess.SetDokuman(new Dokuman { AileID = aileID, Yolu = "belge.pdf", DernekID = 1, KullaniciID = 1 });

            // With false the family is made passive, so it appears in GetAile(false) and not in
            // GetAile(true); passing true brings it back.
            Assert.True(DataAccess.SilAile(aileID, false));
            Assert.Contains(DataAccess.GetAile(false), a => a.ID == aileID);
            Assert.DoesNotContain(DataAccess.GetAile(true), a => a.ID == aileID);
            Assert.True(DataAccess.SilAile(aileID, true));
            Assert.Contains(DataAccess.GetAile(true), a => a.ID == aileID);

            // Without the flag the family is removed for good, together with its children and
            // documents, as the three Empty checks confirm.
            Assert.True(DataAccess.SilAile(aileID));
            Assert.DoesNotContain(DataAccess.GetAile(true), a => a.ID == aileID);
            Assert.Empty(DataAccess.GetAile(aileID, "", true).Tables[0].Rows);
            Assert.Empty(DataAccess.GetCocuk(0, aileID).Rows);
            Assert.Empty(DataAccess.GetDokuman(aileID).Rows);
        }

        [Fact]
        public void SetAile_TcsizAdressizAileOkulsuzCocuguylaKaydolurOlmayanAileNullGelir()
        {
            // No Tc, no IBAN, no address and a child with no school must still save; the missing
            // texts come back as null.
            var aile = new Aile { AdSoyad = "Tcsiz Aile", Aktif = true, DernekID = 1, Adres = null };
            aile.Cocuks.Add(new Cocuk { AdSoyad = "Okulsuz Çocuk" });
            int aileID = DataAccess.SetAile(aile);

            var kayit = DataAccess.GetAile(aileID);
            Assert.Equal(("Tcsiz Aile", (string)null, (string)null), (kayit.AdSoyad, kayit.Tc, kayit.IBAN));
            Assert.Equal("Okulsuz Çocuk", kayit.Cocuks.Single().AdSoyad);
            // An ID that was never given out makes GetAile return null rather than throw.
            Assert.Null(DataAccess.GetAile(aileID + 1000));
        }
    }
}
