namespace DernekDesktop.Model
{
    /// <summary>
    /// District. IlID links it to its Il and may be null.
    /// </summary>
    public class Ilce
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// IlID
        /// </summary>
        public int? IlID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }

    }
}
