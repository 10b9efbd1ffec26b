/*
 * Static data layer over SQL Server for the desktop forms. Each data method opens its own
 * DbManager on conStr inside a using block and binds typed parameters to db.DataCommand. It then
 * runs one SQL text, and either maps the rows into Model objects or returns a DataTable, a DataSet
 * or RunCommand's result. Kullanicigiris has to run before the methods that read
 * Model.BaseEntity.DernekID, because it stores the logged-in user's IDs in those static fields and
 * later queries use them to scope rows to one association. Optional filters share one pattern: a
 * value of 0, or an empty string, turns that condition off.
 */
using Design;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DernekDesktop
{
    /// <summary>
    /// Every member is static, so there is no instance state. What the methods share lives in
    /// conStr, the Model.BaseEntity ID fields and the Model.Entity cache.
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// Set once, when the class is first used. The field is public and not readonly, so
        /// assigning it later redirects every following call. Changing the environment variable
        /// after first use has no effect.
        /// </summary>
        public static string conStr = GetConnStrFromAccessKey();
        /// <summary>
        /// Returns the DERNEK_CONNSTR environment variable when it holds a value. Otherwise it
        /// returns a fixed connection string that uses integrated (Windows) authentication against
        /// the dbDernekDesktop database.
        /// </summary>
        public static string GetConnStrFromAccessKey()

        {
            string connStr = Environment.GetEnvironmentVariable("DERNEK_CONNSTR");
            // An unset variable gives null and an empty one gives "". IsNullOrEmpty sends both to
            // the fallback.
            if (!string.IsNullOrEmpty(connStr))
                return connStr;
            return "Data Source =203.0.113.10; Database =dbDernekDesktop; Integrated Security=true";
        }
        #region Kullanici
        /// <summary>
        /// Checks the name and password with a parameterized equality match in SQL. On a match it
        /// stores the user's ID and DernekID in the static Model.BaseEntity fields and returns
        /// true. With no match it leaves those fields as they were and returns false. Returning
        /// from inside the using still disposes the DbManager.
        /// </summary>
        public static bool Kullanicigiris(Model.Kullanici kullanici)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Select * from Kullanici where Adi=@adi and Sifre=@sifre";
                db.DataCommand.Parameters.Add("@adi", System.Data.SqlDbType.NVarChar).Value = kullanici.Adi;
                db.DataCommand.Parameters.Add("@sifre", System.Data.SqlDbType.NVarChar).Value = kullanici.Sifre;
                SqlDataReader dr = db.GetDataReader(strCommand);

                // The body returns on its first pass, so the loop acts as an if. Only the first
                // matching row is used.
                while (dr.Read())
                {
                    Model.BaseEntity.KullaniciID = Utility.ToInt32(dr["ID"]);
                    Model.BaseEntity.DernekID = Utility.ToInt32(dr["DernekID"]);
                    return true;
                }

                return false;
            }
        }

        #endregion
        #region Tanimlar

        /// <summary>
        /// Rebuilds the shared Model.Entity.Entities cache from the Entity table. It clears the
        /// cache first so a reload replaces the entries instead of adding to them. Each row is then
        /// mapped and registered through Model.Entity.SetEntity. If the query throws after Clear,
        /// the cache is left empty or partly filled.
        /// </summary>
        public static void GetEntity()
        {
            using (DbManager db = new DbManager(conStr))
            {
                // Clear runs before the reader opens, so a failing query leaves the cache empty
                // rather than stale.
                Model.Entity.Entities.Clear();
                string strCommand = "Select * from Entity";
                SqlDataReader dr = db.GetDataReader(strCommand);
              
                while (dr.Read())
                {
                    var entity = new Model.Entity()
                    {

                        GrupID = Utility.ToInt32(dr["GrupID"]),
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    Model.Entity.SetEntity(entity);
                }
            }
        }
        #endregion

        #region Yer

        internal static List<Model.Okul> GetOkul(int okulID = 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                var liste = new List<Model.Okul>();
                // Example: GetOkul(0) makes (@IlID=0 OR ...) true for every row, so only the
                // DernekID condition applies. GetOkul(7) keeps rows whose ID is 7.
                string strCommand = "Select * from Okul where DernekID=@DernekID and (@IlID=0 OR ID=@IlID)";

                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = okulID;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                SqlDataReader dr = db.GetDataReader(strCommand);
                while (dr.Read())
                {
                    var okul = new Model.Okul()
                    {
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    liste.Add(okul);
                }

                return liste;
            }
        }

        /// <summary>
        /// Returns all provinces for 0, or only the row with the given ID. Unlike GetOkul, the
        /// query is not scoped by DernekID.
        /// </summary>
        internal static List<Model.Il> GetIl(int ilID= 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                var liste= new List<Model.Il>();
                string strCommand = "Select * from Il where (@IlID=0 OR ID=@IlID)";

                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = ilID;
                SqlDataReader dr = db.GetDataReader(strCommand);
                while (dr.Read())
                {
                    var il = new Model.Il()
                    {
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    liste.Add(il);
                }

                return liste;
            }
        }
        
        /// <summary>
        /// Filters districts by their parent province: the argument is matched against Ilce.IlID,
        /// not the district's own ID, so GetIlce(34) lists the districts of province 34. Calling
        /// GetIlce() with no argument binds to the parameterless DataTable overload, because C#
        /// prefers the candidate that needs no default values. Pass 0 explicitly to get every
        /// district as a list.
        /// </summary>
        internal static List<Model.Ilce> GetIlce(int ilID= 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                var liste= new List<Model.Ilce>();
                string strCommand = "Select * from Ilce where (@IlID=0 OR IlID=@IlID)";

                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = ilID;
                SqlDataReader dr = db.GetDataReader(strCommand);
                while (dr.Read())
                {
                    var ilce = new Model.Ilce()
                    {
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    liste.Add(ilce);
                }

                return liste;
            }
        }

        internal static List<Model.Mahalle> GetMahalle(int ilceID= 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                var liste= new List<Model.Mahalle>();
                string strCommand = "Select * from Mahalle where (@IlID=0 OR IlceID=@IlID)";

                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = ilceID;
                SqlDataReader dr = db.GetDataReader(strCommand);
                while (dr.Read())
                {
                    var mahalle = new Model.Mahalle()
                    {
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    liste.Add(mahalle);
                }

                return liste;
            }
        }
        /// <summary>
        /// Returns streets of one neighbourhood, matched on MahalleID, or all of them for 0. A call
        /// with no argument resolves to the DataTable overload below.
        /// </summary>
        internal static List<Model.Sokak> GetSokak( int mahalleID= 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                var liste= new List<Model.Sokak>();
                string strCommand = "Select * from Sokak where (@IlID=0 OR MahalleID=@IlID)";

                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = mahalleID;
                SqlDataReader dr = db.GetDataReader(strCommand);
                while (dr.Read())
                {
                    var sokak = new Model.Sokak()
                    {
                        Ad = dr["Ad"].ToString(),
                        ID = Utility.ToInt32(dr["ID"])
                    };
                    liste.Add(sokak);
                }

                return liste;
            }
        }

        /// <summary>
        /// Returns every district with its province name added as column Il, for display. The inner
        /// join drops districts whose IlID matches no province row.
        /// </summary>
        internal static DataTable GetIlce()
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Select Ilce.*,Il.Ad as Il from Ilce inner join Il on Ilce.IlID=Il.ID";
                return db.GetDataTable(strCommand);
            }
        }

        /// <summary>
        /// Returns every neighbourhood with its district name as Ilce and its province name as Il,
        /// through two inner joins. A row whose parent link is broken at either level is left out.
        /// </summary>
        internal static DataTable GetMahalle()
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Select Mahalle.*,Ilce.Ad Ilce, Il.Ad as Il from Mahalle 
                inner join Ilce on Mahalle.IlceID = Ilce.ID
                inner join Il on Ilce.IlID = Il.ID";
                return db.GetDataTable(strCommand);
            }
        }

        /// <summary>
        /// Returns every street with the names of its neighbourhood, district and province, found
        /// through three inner joins. A street is listed only when the whole chain up to Il
        /// resolves.
        /// </summary>
        internal static DataTable GetSokak()
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"SELECT  dbo.Sokak.*,Mahalle.Ad as Mahalle,Ilce.Ad as Ilce, Il.Ad as Il
                               FROM dbo.Sokak INNER JOIN
                               dbo.Mahalle ON dbo.Sokak.MahalleID = dbo.Mahalle.ID INNER JOIN
                               dbo.Ilce ON dbo.Mahalle.IlceID = dbo.Ilce.ID INNER JOIN
                               dbo.Il ON dbo.Ilce.IlID = dbo.Il.ID";
                return db.GetDataTable(strCommand);
            }
        }

        /// <summary>
        /// Inserts a province with just a name. There is no update path, and the method returns
        /// whether RunCommand's result is positive.
        /// </summary>
        public static bool SetIl(Model.Il il)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Il(Ad) Values(@Ad)";
                // The cast to object lets ?? combine a string with DBNull. It is needed because
                // SqlClient treats a null Value as a parameter that was never supplied, not as SQL
                // NULL. The save methods below repeat this pattern.
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = il.Ad ?? (object)DBNull.Value;

                return db.RunCommand(strCommand) > 0;
            }
        }

        /// <summary>
        /// Inserts a district under ilce.IlID. A null IlID is stored as SQL NULL, and such a row
        /// then fails the inner join in the parameterless GetIlce.
        /// </summary>
        public static bool SetIlce(Model.Ilce ilce)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Ilce(IlID, Ad) Values(@IlID, @Ad)";
                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = ilce.IlID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = ilce.Ad ?? (object)DBNull.Value;

                return db.RunCommand(strCommand) > 0;
            }
        }

        /// <summary>
        /// Inserts a neighbourhood under mahalle.IlceID. Like the other location saves, it has no
        /// update branch.
        /// </summary>
        public static bool SetMahalle(Model.Mahalle mahalle)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Mahalle(IlceID, Ad) Values(@IlceID, @Ad)";
                db.DataCommand.Parameters.Add("@IlceID", System.Data.SqlDbType.Int).Value = mahalle.IlceID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = mahalle.Ad ?? (object)DBNull.Value;

                return db.RunCommand(strCommand) > 0;
            }
        }

        /// <summary>
        /// Inserts a street under sokak.MahalleID, following the same insert-only pattern.
        /// </summary>
        public static bool SetSokak(Model.Sokak sokak)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Sokak(MahalleID, Ad) Values(@MahalleID, @Ad)";
                db.DataCommand.Parameters.Add("@MahalleID", System.Data.SqlDbType.Int).Value = sokak.MahalleID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = sokak.Ad ?? (object)DBNull.Value;

                return db.RunCommand(strCommand) > 0;
            }
        }
        /// <summary>
        /// Inserts a school with the DernekID carried on the model, not Model.BaseEntity.DernekID.
        /// The caller must set it for the school to appear in GetOkul, which filters by the
        /// logged-in association.
        /// </summary>
        public static bool SetOkul(Model.Okul okul)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Okul(Ad, DernekID) Values(@Ad, @DernekID)";
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = okul.Ad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = okul.DernekID ?? (object)DBNull.Value;

                return db.RunCommand(strCommand) > 0;
            }
        }
        /// <summary>
        /// Permanently deletes a row, unlike the Silindimi flag used for families. The method
        /// returns whether RunCommand's result is positive. SilIlce, SilMahalle, SilSokak and
        /// SilOkul below do the same for their own tables.
        /// </summary>
        public static bool SilIl(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "DELETE FROM Il where ID=@id";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                return db.RunCommand(strCommand) > 0;
            }
        }
        public static bool SilIlce(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "DELETE FROM Ilce where ID=@id";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                return db.RunCommand(strCommand) > 0;
            }
        }
        public static bool SilMahalle(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "DELETE FROM Mahalle where ID=@id";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                return db.RunCommand(strCommand) > 0;
            }
        }
        public static bool SilSokak(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "DELETE FROM Sokak where ID=@id";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                return db.RunCommand(strCommand) > 0;
            }
        }
        public static bool SilOkul(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "DELETE FROM Okul where ID=@id";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = id;
                return db.RunCommand(strCommand) > 0;
            }
        }
        #endregion

        #region Aile
        public static int SetAile(Model.Aile aile)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into Aile(AdSoyad, Tc,IBAN, DogumTarihi, AylikGelir, Meslek, Telefon, YakinAdSoyad, YakinTelefon, EsOlumTarihi, Nedeni, SaglikProblemleri, OzelNot, Aktif, EvDurumID, SosyalGuvenceID, KullaniciID, DernekID) 
Values(@AdSoyad, @Tc,@IBAN, @DogumTarihi, @AylikGelir, @Meslek, @Telefon, @YakinAdSoyad, @YakinTelefon, @EsOlumTarihi, @Nedeni, @SaglikProblemleri, @OzelNot, @Aktif, @EvDurumID, @SosyalGuvenceID, @KullaniciID, @DernekID)";
                // Example: aile.ID 12 runs the UPDATE with "where ID=12", while aile.ID 0 runs the
                // INSERT.
                if (aile.ID > 0)
                    strCommand = @"Update Aile set AdSoyad=@AdSoyad, Tc=@Tc,IBAN=@IBAN, DogumTarihi=@DogumTarihi, AylikGelir=@AylikGelir, Meslek=@Meslek, Telefon=@Telefon, YakinAdSoyad=@YakinAdSoyad, YakinTelefon=@YakinTelefon, EsOlumTarihi=@EsOlumTarihi, Nedeni=@Nedeni, SaglikProblemleri=@SaglikProblemleri, OzelNot=@OzelNot, Aktif=@Aktif, EvDurumID=@EvDurumID, SosyalGuvenceID=@SosyalGuvenceID, KullaniciID=@KullaniciID, DernekID=@DernekID where ID=@ID";
                db.DataCommand.Parameters.Add("@AdSoyad", SqlDbType.NVarChar).Value = aile.AdSoyad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Tc", SqlDbType.NVarChar).Value = aile.Tc ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@IBAN", SqlDbType.NVarChar).Value = aile.IBAN ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DogumTarihi", SqlDbType.Date).Value = aile.DogumTarihi ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@AylikGelir", SqlDbType.Money).Value = aile.AylikGelir ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Meslek", SqlDbType.NVarChar).Value = aile.Meslek ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Telefon", SqlDbType.NVarChar).Value = aile.Telefon ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@YakinAdSoyad", SqlDbType.NVarChar).Value = aile.YakinAdSoyad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@YakinTelefon", SqlDbType.NVarChar).Value = aile.YakinTelefon ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@EsOlumTarihi", SqlDbType.Date).Value = aile.EsOlumTarihi ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Nedeni", SqlDbType.NVarChar).Value = aile.Nedeni ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@SaglikProblemleri", SqlDbType.NVarChar).Value = aile.SaglikProblemleri ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@OzelNot", SqlDbType.NVarChar).Value = aile.OzelNot ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Aktif", SqlDbType.Bit).Value = aile.Aktif ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@EvDurumID", SqlDbType.Int).Value = aile.EvDurumID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@SosyalGuvenceID", SqlDbType.Int).Value = aile.SosyalGuvenceID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@KullaniciID", SqlDbType.Int).Value = aile.KullaniciID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", SqlDbType.Int).Value = aile.DernekID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = aile.ID;

                var val = db.RunCommand(strCommand);
                // Only the insert path takes RunCommand's return value as the family ID. On
                // update, the caller's ID is kept.
                if (aile.ID == 0) aile.ID = val;
                // The address and children are saved after the family so they can carry its ID. A
                // null Adres or Cocuks skips that part, and an empty Cocuks list saves nothing.
                // Each SetAdres and SetCocuk call opens its own DbManager, separate from the
                // family write above.
                if (aile.Adres != null)
                {
                    var adres = aile.Adres;
                    adres.AileID = aile.ID;
                    SetAdres(adres);
                }
                if (aile.Cocuks != null)
                {
                    foreach (var cocuk in aile.Cocuks)
                    {
                        cocuk.AileID = aile.ID;
                        SetCocuk(cocuk);
                    }
                }
                return aile.ID;
            }
        }

        /// <summary>
        /// Inserts or updates one child using the same ID &gt; 0 switch, and returns RunCommand's
        /// result directly. AileID must already be set; SetAile sets it before calling here.
        /// </summary>
        public static int SetCocuk(Model.Cocuk cocuk)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into cocuk(AileID, OkulID, AdSoyad, Tc, DogumTarihi) Values(@AileID, @OkulID, @AdSoyad, @Tc, @DogumTarihi)";
                if (cocuk.ID > 0)
                    strCommand = @"Update cocuk set AileID=@AileID, OkulID=@OkulID, AdSoyad=@AdSoyad, Tc=@Tc, DogumTarihi=@DogumTarihi where ID=@ID";
                db.DataCommand.Parameters.Add("@AileID", System.Data.SqlDbType.Int).Value = cocuk.AileID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@OkulID", System.Data.SqlDbType.Int).Value = cocuk.OkulID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@AdSoyad", System.Data.SqlDbType.NVarChar).Value = cocuk.AdSoyad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Tc", System.Data.SqlDbType.NVarChar).Value = cocuk.Tc ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DogumTarihi", System.Data.SqlDbType.Date).Value = cocuk.DogumTarihi ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = cocuk.ID;
                return db.RunCommand(strCommand);
            }
        }

        /// <summary>
        /// Inserts or updates a family address using the ID &gt; 0 switch. DisKapiNo is bound as
        /// NChar through Utility.GetNullOrValue instead of the ?? DBNull pattern used by the other
        /// fields.
        /// </summary>
        public static int SetAdres(Model.Adres adres)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into Adres(AileID,IlID,IlceID, MahalleID, SokakID, Cadde, Apartman, DisKapiNo, IcKapiNo, EvTarifi, DernekID) 
Values(@AileID,@IlID,@IlceID, @MahalleID, @SokakID, @Cadde, @Apartman, @DisKapiNo, @IcKapiNo, @EvTarifi, @DernekID)";
                if (adres.ID > 0)
                    strCommand = @"Update Adres set AileID=@AileID,IlID=@IlID,IlceID=@IlceID, MahalleID=@MahalleID, SokakID=@SokakID, Cadde=@Cadde, Apartman=@Apartman, DisKapiNo=@DisKapiNo, IcKapiNo=@IcKapiNo, EvTarifi=@EvTarifi, DernekID=@DernekID where ID=@ID";
                db.DataCommand.Parameters.Add("@AileID", System.Data.SqlDbType.Int).Value = adres.AileID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@IlID", System.Data.SqlDbType.Int).Value = adres.IlID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@IlceID", System.Data.SqlDbType.Int).Value = adres.IlceID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@MahalleID", System.Data.SqlDbType.Int).Value = adres.MahalleID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@SokakID", System.Data.SqlDbType.Int).Value = adres.SokakID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Cadde", System.Data.SqlDbType.NVarChar).Value = adres.Cadde ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Apartman", System.Data.SqlDbType.NVarChar).Value = adres.Apartman ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DisKapiNo", System.Data.SqlDbType.NChar).Value = Utility.GetNullOrValue(adres.DisKapiNo);
                db.DataCommand.Parameters.Add("@IcKapiNo", System.Data.SqlDbType.NVarChar).Value = adres.IcKapiNo ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@EvTarifi", System.Data.SqlDbType.NVarChar).Value = adres.EvTarifi ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = adres.DernekID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = adres.ID;
                return db.RunCommand(strCommand);
            }
        }
        /// <summary>
        /// Returns families of the logged-in association that are not marked Silindimi and whose
        /// Aktif flag equals aktifMi. The query reads only the Aile table, so children, address and
        /// documents are not loaded here.
        /// </summary>
        public static List<Model.Aile> GetAile(bool aktifMi = true)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Select * from Aile where DernekID=@DernekID and Silindimi=0 and Aktif=@aktifMi";
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                db.DataCommand.Parameters.Add("@aktifMi", System.Data.SqlDbType.Bit).Value = aktifMi;
                var dt = db.GetDataTable(strCommand);
                List<Model.Aile> aileler = Helper.ConvertDataTable<Model.Aile>(dt);
                return aileler;
            }
        }
        /// <summary>
        /// Loads one family by ID within the logged-in association, excluding rows marked
        /// Silindimi. When found, its children, documents and first address are attached from
        /// GetCocuk, GetDokuman and GetAdres. Returns null when no row matches. A single int
        /// argument binds here rather than to the DataSet overload, because this one needs no
        /// default values.
        /// </summary>
        public static Model.Aile GetAile(int aileID)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Select * from Aile where ID=@id and DernekID=@DernekID and Silindimi=0";
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = aileID;
                var dt = db.GetDataTable(strCommand);
                List<Model.Aile> aileler = Helper.ConvertDataTable<Model.Aile>(dt);
                if (aileler.Count > 0)
                {
                    // Passing 0 as the first argument turns off the child and address ID filters,
                    // so only the aileID condition applies. DernekID is not rechecked here; the
                    // family found above already enforces it.
                    List<Model.Cocuk> cocuks = Helper.ConvertDataTable<Model.Cocuk>(GetCocuk(0, aileID));

                    List<Model.Adres> adres = Helper.ConvertDataTable<Model.Adres>(GetAdres(0, aileID));

                    List<Model.Dokuman> dokumans = Helper.ConvertDataTable<Model.Dokuman>(GetDokuman(aileID));
                    aileler[0].Cocuks = cocuks;
                    aileler[0].Dokumans = dokumans;
                    // Only the first unmarked address is used. With none, the Adres value the
                    // mapped object already held is kept instead of being replaced by null.
                    aileler[0].Adres = adres.FirstOrDefault() ?? aileler[0].Adres;

                }
                return aileler.FirstOrDefault();
            }

        }

        /// <summary>
        /// Builds a two-table view for display. Table 0 holds family rows with the Entity names for
        /// EvDurumID and SosyalGuvenceID and a one-line address text. Table 1 holds the children of
        /// exactly those families. aileID 0 and tc "" each turn their filter off. Because of the
        /// inner joins, a family appears only if both Entity lookups resolve and it has an Adres
        /// row, and a family with two Adres rows appears twice.
        /// </summary>
        public static DataSet GetAile(int aileID = 0, string tc = "", bool aktifMi = true)
        {
            using (DbManager db = new DbManager(conStr))
            {
                // COALESCE turns each missing part into '', because string + NULL yields NULL by
                // default and would blank the whole text. The parts are joined in this order:
                // Cadde, Mahalle, Sokak, Apartman, DisKapiNo/IcKapiNo, then Il / Ilce. Each name
                // comes from a TOP 1 subquery on the stored ID.
                string strCommand = @"Select Aile.*, Aile.ID as AileID,e.Ad EvDurum,e2.Ad SosyalGuvence,
                COALESCE(Adres.Cadde, '') + ' ' +
                    COALESCE((select top 1 Ad from Mahalle where Adres.MahalleID = ID), '')+' ' +
                    COALESCE((select top 1 Ad from Sokak where Adres.SokakID = ID), '') +' ' +
                    COALESCE(Adres.Apartman, '') + ' ' + COALESCE(Adres.DisKapiNo, '') + '/' + COALESCE(Adres.IcKapiNo, '') + ' ' +
                    COALESCE((select top 1 Ad from Il where Adres.IlID = ID), '') +' / ' +
                    COALESCE((select top 1 Ad from Ilce where Adres.IlceID = ID), '') as Adres
                    from Aile inner join Entity e on Aile.EvDurumID = e.ID
                    inner join Entity e2 on Aile.SosyalGuvenceID = e2.ID
                    inner join Adres on Aile.ID = Adres.AileID
                    where Aile.DernekID =@DernekID and Aile.Silindimi=0 and (@id=0 OR Aile.ID=@id) and (@Tc='' OR Aile.Tc=@tc) and Aile.Aktif=@aktif";
                db.DataCommand.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = aileID;
                db.DataCommand.Parameters.Add("@tc", System.Data.SqlDbType.NVarChar).Value = tc;
                db.DataCommand.Parameters.Add("@aktif", System.Data.SqlDbType.Bit).Value = aktifMi;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                DataTable aile = db.GetDataTable(strCommand);
                // Children are fetched with the same aileID, so with 0 every unmarked child row in
                // every association comes back. The loop below cuts that set down to the families
                // in the first table.
                DataTable cocuk = GetCocuk(0, aileID);
                var aileIDs = aile.Rows.Cast<DataRow>().Select(r => r["ID"]).ToList();
                // Select() returns an array snapshot, so removing rows while iterating it does not
                // disturb the enumeration. Contains compares boxed values with Equals, so ID and
                // AileID must come back as the same CLR type to match. Example: with family IDs
                // {3, 8}, a child with AileID 8 stays and one with AileID 5 is removed.
                foreach (DataRow row in cocuk.Select().Where(c => !aileIDs.Contains(c["AileID"])))
                    cocuk.Rows.Remove(row);
                DataSet result = new DataSet();
                // The family table is added first, so callers read families at Tables[0] and
                // children at Tables[1].
                result.Tables.Add(aile);result.Tables.Add(cocuk);
                return result;
            }

        }

        /// <summary>
        /// Returns children with their school columns through a LEFT JOIN, so a child without a
        /// matching school still comes back, with null school fields. A 0 for either argument turns
        /// that filter off. Rows marked Silindimi are excluded, and there is no DernekID condition.
        /// </summary>
        public static DataTable GetCocuk(int cocukID = 0, int aileID = 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"select * from cocuk left join Okul on Cocuk.OkulID = Okul.ID  where Cocuk.Silindimi=0  and (@aileID=0 OR Cocuk.AileID=@aileID) and (@cocukID=0 OR Cocuk.ID=@cocukID)";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                db.DataCommand.Parameters.Add("@cocukID", System.Data.SqlDbType.Int).Value = cocukID;
                return db.GetDataTable(strCommand);
            }
        }
        /// <summary>
        /// Returns unmarked addresses filtered by family ID, address ID or both, where 0 means no
        /// filter. With both at 0, every unmarked address is returned.
        /// </summary>
        public static DataTable GetAdres(int adresID = 0, int aileID = 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"select * from Adres where Silindimi=0 and (@aileID=0 OR AileID=@aileID) and (@adresID=0 OR ID=@adresID)";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                db.DataCommand.Parameters.Add("@adresID", System.Data.SqlDbType.Int).Value = adresID;
                return db.GetDataTable(strCommand);
            }
        }

        /// <summary>
        /// Marks a family as deleted without removing rows. One batch of three UPDATEs sets
        /// Silindimi=1 on the family, its children and its documents, which then drop out of the
        /// Silindimi=0 queries above. Returns whether RunCommand's result is positive.
        /// </summary>
        public static bool SilAile(int aileID)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Update Aile set Silindimi=1 where ID=@aileID" +
                                    " Update Cocuk set Silindimi=1 where AileID=@aileID" +
                                    " Update Dokuman set Silindimi=1 where AileID=@aileID";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                return db.RunCommand(strCommand) > 0;
            }
        }
        /// <summary>
        /// This overload only writes the Aktif flag, which moves the family between the lists
        /// GetAile(bool) returns for true and false. Silindimi is not touched.
        /// </summary>
        public static bool SilAile(int aileID,bool aktifMi)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Update Aile set Aktif=@aktifMi where ID=@aileID";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                db.DataCommand.Parameters.Add("@aktifMi", System.Data.SqlDbType.Bit).Value = aktifMi;
                return db.RunCommand(strCommand) > 0;
            }
        }
        /// <summary>
        /// Inserts or updates a document record using the ID &gt; 0 switch, storing Yolu as the
        /// given text. Returns RunCommand's result.
        /// </summary>
        public static int SetDokuman(Model.Dokuman dokuman)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into Dokuman(AileID, Yolu, DernekID, KullaniciID) Values(@AileID, @Yolu, @DernekID, @KullaniciID)";
                if (dokuman.ID > 0)
                    strCommand = @"Update Dokuman set AileID=@AileID, Yolu=@Yolu, DernekID=@DernekID, KullaniciID=@KullaniciID where ID=@ID";
                db.DataCommand.Parameters.Add("@AileID", System.Data.SqlDbType.Int).Value = dokuman.AileID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Yolu", System.Data.SqlDbType.NVarChar).Value = dokuman.Yolu ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = dokuman.DernekID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@KullaniciID", System.Data.SqlDbType.Int).Value = dokuman.KullaniciID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = dokuman.ID;
                return db.RunCommand(strCommand);
            }
        }
        /// <summary>
        /// Returns unmarked documents of one family, or of all families for 0, with no DernekID
        /// condition.
        /// </summary>
        public static DataTable GetDokuman(int aileID = 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"select * from Dokuman where Silindimi=0 and (@aileID=0 OR AileID=@aileID)";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                return db.GetDataTable(strCommand);
            }
        }
        #endregion

        #region Yardım

        /// <summary>
        /// Inserts or updates an aid type using the ID &gt; 0 switch. DernekID is bound straight
        /// from the model without the DBNull fallback used for Ad. Returns RunCommand's result.
        /// </summary>
        public static int SetYardim(Model.Yardim yardim)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Insert Into Yardim(Ad, DernekID) Values(@Ad, @DernekID)";
                if (yardim.ID > 0)
                    strCommand = "Update Yardim set Ad=@Ad, DernekID=@DernekID where ID=@ID";
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = yardim.Ad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = yardim.DernekID;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = yardim.ID;

                return db.RunCommand(strCommand);
            }
        }
        /// <summary>
        /// Returns aid types of the logged-in association: all of them for 0, or only rows with the
        /// given ID.
        /// </summary>
        public static DataTable GetYardim(int yardimID = 0)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "Select * from Yardim WHERE (@ID=0 OR ID=@ID) and DernekID=@DernekID";
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = yardimID;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;

                return db.GetDataTable(strCommand);
            }
        }
        /// <summary>
        /// Permanently deletes the row, running the DELETE through GetDataTable and discarding the
        /// result. The caller gets no indication of whether a row was removed.
        /// </summary>
        public static void SilYardim(int yardimID)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "delete from Yardim WHERE ID=@ID";
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = yardimID;
                db.GetDataTable(strCommand);
            }
        }
        public static void SetAileYarim(DataTable dt)
        {
            using (DbManager db = new DbManager(conStr))
            {
                SqlParameter[] sqlParameter =
                {
                    new SqlParameter("@ID",Utility.ToInt32(dt.Rows[0][0])),
                    new SqlParameter("@AileYardim_Type",dt)
                };
                db.GetDataCell("[spAileYardim]", sqlParameter);
            }
        }
        /// <summary>
        /// Reads ViewAileYardim for the logged-in association, skipping rows marked Silindimi.
        /// aileID 0 and yardimID 0 each widen the report: (0, 0) returns every aid record of the
        /// association, and (5, 0) returns every aid given to family 5.
        /// </summary>
        internal static DataTable GetAileYardimRaporu(int aileID, int yardimID)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Select * from ViewAileYardim WHERE (@aileID=0 OR AileID=@aileID) and (@yardimID=0 OR YardimID=@yardimID) and Silindimi=0 and DernekID=@dernekID";
                db.DataCommand.Parameters.Add("@aileID", System.Data.SqlDbType.Int).Value = aileID;
                db.DataCommand.Parameters.Add("@yardimID", System.Data.SqlDbType.Int).Value = yardimID;
                db.DataCommand.Parameters.Add("@dernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                return db.GetDataTable(strCommand);
            }
        }

        #endregion

        #region Faliyet

        /// <summary>
        /// Inserts or updates an activity using the ID &gt; 0 switch, taking DernekID from the
        /// model. Returns whether RunCommand's result is positive.
        /// </summary>
        internal static bool SetFaliyet(Model.Faliyet faliyet)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into Faliyet(Ad,Aciklama, Tarih, DernekID) Values(@Ad,@Aciklama, @Tarih, @DernekID)";
                if (faliyet.ID > 0)
                    strCommand = @"Update Faliyet set Ad=@Ad, Aciklama=@Aciklama, Tarih=@Tarih, DernekID=@DernekID where ID=@ID";
                db.DataCommand.Parameters.Add("@Ad", System.Data.SqlDbType.NVarChar).Value = faliyet.Ad ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Tarih", System.Data.SqlDbType.Date).Value = faliyet.Tarih ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Aciklama ", System.Data.SqlDbType.NVarChar).Value = faliyet.Aciklama ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = faliyet.DernekID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = faliyet.ID;
                return db.RunCommand(strCommand) > 0;
            }
        }

        /// <summary>
        /// Permanently deletes the row through GetDataTable and discards the result, so the caller
        /// gets nothing back.
        /// </summary>
        public static void SilFaliyet(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "delete from Faliyet WHERE ID=@ID";
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = id;
                db.GetDataTable(strCommand);
            }
        }

        public static DataTable GetFaliyet()
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "select * from Faliyet WHERE DernekID=@ID";
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                return db.GetDataTable(strCommand);
            }
        }

        #endregion

        /// <summary>
        /// Returns scholarship rows of the logged-in association joined to their child, adding the
        /// child's AdSoyad, Tc and DogumTarihi. The inner join leaves out any scholarship whose
        /// CocukID matches no child.
        /// </summary>
        internal static DataTable GetUniversiteBurs()
        {
            using (DbManager db = new DbManager(conStr))
            {
                var strCommand = @"SELECT  dbo.UniversiteBursu.CocukID,dbo.UniversiteBursu.IBAN,dbo.UniversiteBursu.Aciklama, dbo.UniversiteBursu.ID, dbo.UniversiteBursu.Universite, dbo.UniversiteBursu.Bolum, dbo.UniversiteBursu.Sinif, dbo.UniversiteBursu.Tarih, dbo.Cocuk.AdSoyad, dbo.Cocuk.Tc, 
                         dbo.Cocuk.DogumTarihi FROM dbo.Cocuk INNER JOIN
                         dbo.UniversiteBursu ON dbo.Cocuk.ID = dbo.UniversiteBursu.CocukID WHERE dbo.UniversiteBursu.DernekID=@DernekID";
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = Model.BaseEntity.DernekID;
                return db.GetDataTable(strCommand);
            }
        }
        /// <summary>
        /// Has no ID switch, so every call inserts a new row. Silindimi is written from the model
        /// and stored as SQL NULL when unset. DernekID is bound without the DBNull fallback.
        /// Returns whether RunCommand's result is positive.
        /// </summary>
        public static bool SetUniversiteBursu(Model.UniversiteBursu universiteBursu)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = @"Insert Into UniversiteBursu(CocukID, Universite, Bolum, Sinif,IBAN,Aciklama, Tarih, DernekID, Silindimi) Values(@CocukID, @Universite, @Bolum, @Sinif,@IBAN,@Aciklama, @Tarih, @DernekID, @Silindimi)";

                db.DataCommand.Parameters.Add("@CocukID", System.Data.SqlDbType.Int).Value = universiteBursu.CocukID ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Universite", System.Data.SqlDbType.NVarChar).Value = universiteBursu.Universite ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Bolum", System.Data.SqlDbType.NVarChar).Value = universiteBursu.Bolum ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Sinif", System.Data.SqlDbType.NVarChar).Value = universiteBursu.Sinif ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@IBAN", System.Data.SqlDbType.NVarChar).Value = universiteBursu.IBAN ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Aciklama", System.Data.SqlDbType.NVarChar).Value = universiteBursu.Aciklama ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Tarih", System.Data.SqlDbType.Date).Value = universiteBursu.Tarih ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@Silindimi", System.Data.SqlDbType.Bit).Value = universiteBursu.Silindimi ?? (object)DBNull.Value;
                db.DataCommand.Parameters.Add("@DernekID", System.Data.SqlDbType.Int).Value = universiteBursu.DernekID;

                return db.RunCommand(strCommand) > 0;
            }
        }
        /// <summary>
        /// Permanently deletes a scholarship by ID through RunCommand and ignores its result.
        /// </summary>
        public static void SilUniversiteBurs(int id)
        {
            using (DbManager db = new DbManager(conStr))
            {
                string strCommand = "delete from UniversiteBursu WHERE ID=@ID";
                db.DataCommand.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = id;
                db.RunCommand(strCommand);
            }
        }
    }
}
