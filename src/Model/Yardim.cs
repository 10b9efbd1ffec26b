namespace DernekDesktop.Model
{
    /// <summary>
    /// Aid type used by AileYardim. DernekID is a non-nullable int, so it defaults to 0.
    /// </summary>
    public class Yardim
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
        /// DernekID
        /// </summary>
        public int DernekID { get; set; }

    }
}
