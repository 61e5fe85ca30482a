using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BLL
{
    /// <summary>
    /// Reflection helpers that test whether every public property of an object is empty.
    /// </summary>
    public static class ExtensionHelper
    {
        /// <summary>
        /// An object counts as empty when every property (indexers aside) is empty; a null object is
        /// empty too.
        /// </summary>
        public static bool IsObjectEmpty(this object obj)
        {
            if (obj == null) return true;
            return obj.GetType().GetProperties().Where(x => x.GetIndexParameters().Length == 0)
                        .All(x => IsNullOrEmpty(x.GetValue(obj)));
        }

        private static bool IsNullOrEmpty(object value)
        {
            if (value == null)
                return true;

            var type = value.GetType();

            // Nested class values are checked recursively, so reference cycles could recurse
            // without end.
            if (type.GetTypeInfo().IsClass && !(value is string))
                return IsObjectEmpty(value);

            if (value is string || value is char || value is short)
                return String.IsNullOrEmpty(Convert.ToString(value));

            // Zero or negative numbers count as empty.
            if (value is int)
                return ((int)value) <= 0;

            if (value is double)
                return ((double)value) <= 0;

            if (value is decimal)
                return ((decimal)value) <= 0;

            // A DateTime is never empty, even its default value.
            if (value is DateTime)
                return false;

            // Other value types such as bool or long are empty only at their default value.
            if (type.IsValueType && value.Equals(Activator.CreateInstance(type)))
                return true;

            return false;
        }
    }
}
