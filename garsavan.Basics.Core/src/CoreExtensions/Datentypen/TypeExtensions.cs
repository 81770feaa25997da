using System;

namespace garsavan.Basics.Core.CoreExtensions.Datentypen
{
    public static class TypeExtensions
    {
        /// <summary>int? gives int, any other type itself</summary>
        public static Type GetUnderlyingType(this Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        public static TypeCode GetUnderlyingTypeCode(this Type type)
        {
            return Type.GetTypeCode(type.GetUnderlyingType());
        }

        /// <summary>true when the type can hold null: reference types and Nullable&lt;T&gt;</summary>
        public static bool IsNullable(this Type type)
        {
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }
    }
}
