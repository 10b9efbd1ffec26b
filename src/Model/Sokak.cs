namespace DernekDesktop.Model
{
    /// <summary>
    /// Street. MahalleID links it to its Mahalle and may be null.
    /// </summary>
    public class Sokak
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// MahalleID
        /// </summary>
        public int? MahalleID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }

    }
}
