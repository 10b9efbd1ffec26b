/*
 * Walks one path through DataAccess, from sign-in to a listing. After a successful sign-in, the
 * static BaseEntity.KullaniciID and DernekID are printed and stamped on the new records. The
 * places are built parent first, and each new row's ID is read back as the last entry of its
 * parent's list. The family's address and child then point at those rows before SetAile saves the
 * family, its address and the child in one call.
 */
using System;
using System.Data;
using System.Linq;
using DernekDesktop;
using DernekDesktop.Model;

namespace Ornek
{
    /// <summary>
    /// Signs in with the user name and password on the command line, registers one family with
    /// its address and a child, and lists the active families with their address line.
    /// The database is the one DERNEK_CONNSTR points at.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // With fewer than two arguments the || stops before Kullanicigiris, so args[0] and
            // args[1] are never read; a short command line and a refused sign-in both end with
            // exit code 1.
            if (args.Length < 2 || !DataAccess.Kullanicigiris(new Kullanici { Adi = args[0], Sifre = args[1] }))
            {
                Console.WriteLine("Giriş başarısız: kullanıcı adı veya şifre yanlış.");
                return 1;
            }
            Console.WriteLine("Giriş yapıldı: kullanıcı " + BaseEntity.KullaniciID + ", dernek " + BaseEntity.DernekID);
            DataAccess.GetEntity();

            DataAccess.SetIl(new Il { Ad = "İzmir" });
            int ilID = DataAccess.GetIl().Last().ID;
            DataAccess.SetIlce(new Ilce { IlID = ilID, Ad = "Bornova" });
            int ilceID = DataAccess.GetIlce(ilID).Last().ID;
            DataAccess.SetMahalle(new Mahalle { IlceID = ilceID, Ad = "Kazımdirik" });
            int mahalleID = DataAccess.GetMahalle(ilceID).Last().ID;
            DataAccess.SetSokak(new Sokak { MahalleID = mahalleID, Ad = "372. Sokak" });
            DataAccess.SetOkul(new Okul { Ad = "Atatürk İlkokulu", DernekID = BaseEntity.DernekID });

            var aile = new Aile
            {
                AdSoyad = "Ayşe Yılmaz", Tc = "12345678901", IBAN = "TR000000000000000000000001", Aktif = true,
                EvDurumID = Entity.GetEntity((int)EntityGrup.EvDurumu).First().ID,
                SosyalGuvenceID = Entity.GetEntity((int)EntityGrup.SosyalGuvencesi).First().ID,
                KullaniciID = BaseEntity.KullaniciID, DernekID = BaseEntity.DernekID
            };
            aile.Adres = new Adres
            {
                IlID = ilID, IlceID = ilceID, MahalleID = mahalleID, SokakID = DataAccess.GetSokak(mahalleID).Last().ID,
                Cadde = "Ankara Caddesi", Apartman = "Gül Apt.", DisKapiNo = "12", IcKapiNo = "4", DernekID = BaseEntity.DernekID
            };
            aile.Cocuks.Add(new Cocuk { AdSoyad = "Ali Yılmaz", Tc = "12345678902", DogumTarihi = new DateTime(2012, 9, 1), OkulID = DataAccess.GetOkul().Last().ID });
            Console.WriteLine("Kaydedilen aile: " + DataAccess.SetAile(aile));

            Console.WriteLine("Aktif aileler:");
            // Tables[0] has one row per family with the joined EvDurum, SosyalGuvence and Adres
            // text columns, the same columns the tests read.
            foreach (DataRow satir in DataAccess.GetAile(0, "", true).Tables[0].Rows)
                Console.WriteLine("  " + satir["AileID"] + " " + satir["AdSoyad"] + " (" + satir["EvDurum"] + ", " + satir["SosyalGuvence"] + "): " + satir["Adres"]);
            return 0;
        }
    }
}
