using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// File attached to a family. Yolu holds its path as text, and nothing here checks that the
    /// path exists.
    /// </summary>
    public class Dokuman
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
        /// Yolu
        /// </summary>
        public string Yolu { get; set; }
        /// <summary>
        /// DernekID
        /// </summary>
        public int? DernekID { get; set; }
        /// <summary>
        /// KullaniciID
        /// </summary>
        public int? KullaniciID { get; set; }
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
