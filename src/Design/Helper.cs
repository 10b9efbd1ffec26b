using System;
using System.Collections.Generic;
using System.Data;

namespace Design
{
    public static class Helper
    {
        /// <summary>
        /// One T a row: each public property is set from the column of the same name; DBNull,
        /// columns without a property and properties without a column are passed over.
        /// </summary>
        public static List<T> ConvertDataTable<T>(DataTable dt) where T : new()
        {
            List<T> liste = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T item = new T();
                foreach (var property in typeof(T).GetProperties())
                {
                    if (dt.Columns.Contains(property.Name) && row[property.Name] != DBNull.Value)
                        property.SetValue(item, row[property.Name]);
                }
                liste.Add(item);
            }
            return liste;
        }
    }
}
