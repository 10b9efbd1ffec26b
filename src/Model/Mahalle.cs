namespace DernekDesktop.Model
{
    /// <summary>
    /// Neighbourhood. IlceID links it to its Ilce and may be null.
    /// </summary>
    public class Mahalle
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// IlceID
        /// </summary>
        public int? IlceID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }

    }
}
