using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// One aid item given to a family, linking AileID to a Yardim type by YardimID. All links are
    /// nullable, so a row can exist without a family or an aid type.
    /// </summary>
    public class AileYardim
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
        /// YardimID
        /// </summary>
        public int? YardimID { get; set; }
        /// <summary>
        /// Aciklama
        /// </summary>
        public string Aciklama { get; set; }
        /// <summary>
        /// Tarih
        /// </summary>
        public DateTime? Tarih { get; set; }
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
    }
}
