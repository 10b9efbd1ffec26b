using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// Address row of one family, linked by AileID. The location chain runs IlID, IlceID,
    /// MahalleID, SokakID; each is nullable, so a partial address can be stored and nothing here
    /// checks that the IDs belong to one chain.
    /// </summary>
    public class Adres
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
        /// IlID
        /// </summary>
        public int? IlID { get; set; }
        /// <summary>
        /// IlceID
        /// </summary>
        public int? IlceID { get; set; }
        /// <summary>
        /// MahalleID
        /// </summary>
        public int? MahalleID { get; set; }
        /// <summary>
        /// SokakID
        /// </summary>
        public int? SokakID { get; set; }
        /// <summary>
        /// Cadde
        /// </summary>
        public string Cadde { get; set; }
        /// <summary>
        /// Apartman
        /// </summary>
        public string Apartman { get; set; }
        /// <summary>
        /// DisKapiNo
        /// </summary>
        public string DisKapiNo { get; set; }
        /// <summary>
        /// IcKapiNo
        /// </summary>
        public string IcKapiNo { get; set; }
        /// <summary>
        /// EvTarifi
        /// </summary>
        public string EvTarifi { get; set; }
        /// <summary>
        /// DernekID
        /// </summary>
        public int? DernekID { get; set; }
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
