using System;
namespace DernekDesktop.Model
{
    /// <summary>
    /// Association that owns the other records through their DernekID fields. Aktif is nullable, so
    /// a null value means the status is unset, not false.
    /// </summary>
    public class Dernek
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Adi
        /// </summary>
        public string Adi { get; set; }
        /// <summary>
        /// Aktif
        /// </summary>
        public bool? Aktif { get; set; }
        /// <summary>
        /// KayitTar
        /// </summary>
        public DateTime? KayitTar { get; set; }
    }
}
