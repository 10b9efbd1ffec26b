using System;
using System.Collections.Generic;
namespace DernekDesktop.Model
{
    /// <summary>
    /// Needy family record. Only the lookup IDs and the owning user and association are stored as
    /// IDs; address, children and documents are held as object members.
    /// </summary>
    public class Aile
    {
        /// <summary>
        /// Created up front so forms can fill address fields without a null check; SetAile sets the
        /// address's AileID from this object's ID when it saves the family.
        /// </summary>
        public Adres Adres = new Adres();
        /// <summary>
        /// Starts empty, never null. SetAile sets each child's AileID when it saves the family.
        /// </summary>
        public List<Cocuk> Cocuks = new List<Cocuk>();
        /// <summary>
        /// Starts empty, never null, like the children list.
        /// </summary>
        public List<Dokuman> Dokumans = new List<Dokuman>();
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// AdSoyad
        /// </summary>
        public string AdSoyad { get; set; }
        /// <summary>
        /// Tc
        /// </summary>
        public string Tc { get; set; }
        /// <summary>
        /// IBAN
        /// </summary>
        public string IBAN { get; set; }
        /// <summary>
        /// DogumTarihi
        /// </summary>
        public DateTime? DogumTarihi { get; set; }
        /// <summary>
        /// AylikGelir
        /// </summary>
        public decimal? AylikGelir { get; set; }
        /// <summary>
        /// Meslek
        /// </summary>
        public string Meslek { get; set; }
        /// <summary>
        /// Telefon
        /// </summary>
        public string Telefon { get; set; }
        /// <summary>
        /// YakinAdSoyad
        /// </summary>
        public string YakinAdSoyad { get; set; }
        /// <summary>
        /// YakinTelefon
        /// </summary>
        public string YakinTelefon { get; set; }
        /// <summary>
        /// EsOlumTarihi
        /// </summary>
        public DateTime? EsOlumTarihi { get; set; }
        /// <summary>
        /// Nedeni
        /// </summary>
        public string Nedeni { get; set; }
        /// <summary>
        /// SaglikProblemleri
        /// </summary>
        public string SaglikProblemleri { get; set; }
        /// <summary>
        /// OzelNot
        /// </summary>
        public string OzelNot { get; set; }
        /// <summary>
        /// Aktif
        /// </summary>
        public bool? Aktif { get; set; }
        /// <summary>
        /// EvDurumID
        /// </summary>
        public int? EvDurumID { get; set; }
        /// <summary>
        /// SosyalGuvenceID
        /// </summary>
        public int? SosyalGuvenceID { get; set; }
        /// <summary>
        /// KullaniciID
        /// </summary>
        public int? KullaniciID { get; set; }
        /// <summary>
        /// DernekID
        /// </summary>
        public int? DernekID { get; set; }
        /// <summary>
        /// Silindimi
        /// </summary>
        public bool? Silindimi { get; set; }
        /// <summary>
        /// KayitTar
        /// </summary>
        public DateTime? KayitTar { get; set; }
    }
}
