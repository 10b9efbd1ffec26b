namespace DernekDesktop.Model
{
    /// <summary>
    /// School that children refer to by OkulID. It is scoped per association through DernekID.
    /// </summary>
    public class Okul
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
        public int? DernekID { get; set; }
    }
}
