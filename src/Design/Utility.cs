using System;

namespace Design
{
    public static class Utility
    {
        /// <summary>
        /// 0 for null or DBNull.
        /// </summary>
        public static int ToInt32(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// DBNull.Value for a null or empty string, else the string.
        /// </summary>
        public static object GetNullOrValue(string value)
        {
            return string.IsNullOrEmpty(value) ? DBNull.Value : (object)value;
        }
    }
}
