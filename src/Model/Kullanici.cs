namespace DernekDesktop.Model
{
    /// <summary>
    /// Login user bound to an association through DernekID. Sifre is stored as a plain string
    /// field.
    /// </summary>
    public class Kullanici
    {
        /// <summary>
        /// User ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Adi
        /// </summary>
        public string Adi { get; set; }
        /// <summary>
        /// Sifre
        /// </summary>
        public string Sifre { get; set; }
        /// <summary>
        /// AdSoyad
        /// </summary>
        public string AdSoyad { get; set; }
        /// <summary>
        /// DernekID
        /// </summary>
        public int? DernekID { get; set; }
    }
}
