using System;

namespace MethodExtensions
{
    public static class StringMethods
    {
        public static string NullToEmptyString(string value)
        {
            return value ?? string.Empty;
        }
    }

    public static class ObjectMethods
    {
        // null and DBNull are false; anything else is converted, so 1 from the database is true.
        public static bool NullToFalseValue(object value)
        {
            if (value == null || value == DBNull.Value) return false;

            return Convert.ToBoolean(value);
        }
    }
}
