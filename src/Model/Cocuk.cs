using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// Child of a family. OkulID points to an Okul row, and the nullable fields allow a child to be
    /// saved before the school or birth date is known.
    /// </summary>
    public class Cocuk
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// AileID
        /// </summary>
        public int? AileID { get; set; }
        /// <summary>
        /// OkulID
        /// </summary>
        public int? OkulID { get; set; }
        /// <summary>
        /// AdSoyad
        /// </summary>
        public string AdSoyad { get; set; }
        /// <summary>
        /// Tc
        /// </summary>
        public string Tc { get; set; }
        /// <summary>
        /// DogumTarihi
        /// </summary>
        public DateTime? DogumTarihi { get; set; }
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
