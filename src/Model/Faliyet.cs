using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// Activity held by an association. Tarih is nullable, and there is no link to families.
    /// </summary>
    public class Faliyet
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }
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
        public int? DernekID { get; set; }

    }
}
