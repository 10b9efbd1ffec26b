using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// University scholarship for one child through CocukID. Unlike most models, DernekID here is a
    /// non-nullable int, so it is 0 when unset, never null. Sinif is free text, not a number.
    /// </summary>
    public class UniversiteBursu
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// CocukID
        /// </summary>
        public int? CocukID { get; set; }
        /// <summary>
        /// Universite
        /// </summary>
        public string Universite { get; set; }
        /// <summary>
        /// Bolum
        /// </summary>
        public string Bolum { get; set; }
        /// <summary>
        /// Sinif
        /// </summary>
        public string Sinif { get; set; }
        /// <summary>
        /// IBAN
        /// </summary>
        public string IBAN { get; set; }
        /// <summary>
        /// Aciklama
        /// </summary>
        public string Aciklama { get; set; }
        /// <summary>
        /// Tarih
        /// </summary>
        public DateTime? Tarih { get; set; }
        /// <summary>
        /// DernekID
        /// </summary>
        public int DernekID { get; set; }
        /// <summary>
        /// Silindimi
        /// </summary>
        public bool? Silindimi { get; set; }
    }
}
