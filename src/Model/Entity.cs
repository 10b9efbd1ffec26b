/*
 * Keeps Entity records in one static list that SetEntity appends to and both GetEntity overloads
 * read.
 */
using System.Collections.Generic;
using System.Linq;
namespace DernekDesktop.Model
{
    public class Entity
    {
        public static List<Entity> Entities = new List<Entity>();
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// GrupID
        /// </summary>
        public int? GrupID { get; set; }
        /// <summary>
        /// Ad
        /// </summary>
        public string Ad { get; set; }
        public static List<Entity> GetEntity(int entityGrupID)
        {
            // Null GrupID never matches; returns a new list, separate from Entities.
            return Entities.Where(i => i.GrupID == entityGrupID).ToList();
        }
        public static List<Entity> GetEntity() {
            // Returns the shared list itself, so changes to it alter Entities.
            return Entities;
        }
        public static void SetEntity(Entity entity)
        {
            Entities.Add(entity);
        }

    }
}
