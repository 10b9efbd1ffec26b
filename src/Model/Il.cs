namespace DernekDesktop.Model
{
    /// <summary>
    /// Province, the top of the location chain.
    /// </summary>
    public class Il
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }
    }
}
