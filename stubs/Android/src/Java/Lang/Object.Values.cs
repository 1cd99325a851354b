// Stand-in for Mono.Android's Java.Lang.Object conversions: .NET values boxed as Java objects (Tag = (Object)1), which
// System.Convert reads back as Java.Lang.Integer and the other boxes let it (IConvertible), and the Class of a peer.
using System;

namespace Java.Lang
{
    public partial class Object : IConvertible
    {
        object boxed;

        IConvertible Boxed => boxed as IConvertible ?? throw new InvalidCastException(GetType().FullName + " is not a boxed value");

        TypeCode IConvertible.GetTypeCode() => Boxed.GetTypeCode();
        bool IConvertible.ToBoolean(IFormatProvider provider) => Boxed.ToBoolean(provider);
        byte IConvertible.ToByte(IFormatProvider provider) => Boxed.ToByte(provider);
        char IConvertible.ToChar(IFormatProvider provider) => Boxed.ToChar(provider);
        DateTime IConvertible.ToDateTime(IFormatProvider provider) => Boxed.ToDateTime(provider);
        decimal IConvertible.ToDecimal(IFormatProvider provider) => Boxed.ToDecimal(provider);
        double IConvertible.ToDouble(IFormatProvider provider) => Boxed.ToDouble(provider);
        short IConvertible.ToInt16(IFormatProvider provider) => Boxed.ToInt16(provider);
        int IConvertible.ToInt32(IFormatProvider provider) => Boxed.ToInt32(provider);
        long IConvertible.ToInt64(IFormatProvider provider) => Boxed.ToInt64(provider);
        sbyte IConvertible.ToSByte(IFormatProvider provider) => Boxed.ToSByte(provider);
        float IConvertible.ToSingle(IFormatProvider provider) => Boxed.ToSingle(provider);
        string IConvertible.ToString(IFormatProvider provider) => Boxed.ToString(provider);
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) => Boxed.ToType(conversionType, provider);
        ushort IConvertible.ToUInt16(IFormatProvider provider) => Boxed.ToUInt16(provider);
        uint IConvertible.ToUInt32(IFormatProvider provider) => Boxed.ToUInt32(provider);
        ulong IConvertible.ToUInt64(IFormatProvider provider) => Boxed.ToUInt64(provider);

        /// <summary>The Java class of this peer; here the .NET type.</summary>
        public Class Class => new Class(boxed?.GetType() ?? GetType());

        /// <summary>
        /// A plain Object holding the .NET int, where Mono.Android makes a Java.Lang.Integer; the
        /// other implicit operators likewise box without a Java wrapper type.
        /// </summary>
        public static implicit operator Object(int value) => new Object { boxed = value };

        public static implicit operator Object(long value) => new Object { boxed = value };

        public static implicit operator Object(bool value) => new Object { boxed = value };

        public static implicit operator Object(double value) => new Object { boxed = value };

        public static implicit operator Object(string value) => value == null ? null : new Object { boxed = value };

        public static explicit operator int(Object value) => System.Convert.ToInt32(value.boxed);

        public static explicit operator long(Object value) => System.Convert.ToInt64(value.boxed);

        public static explicit operator bool(Object value) => (bool)value.boxed;

        public static explicit operator float(Object value) => System.Convert.ToSingle(value.boxed);

        public static explicit operator string(Object value) => value?.ToString();

        /// <summary>The .NET value this object boxes, else the object itself.</summary>
        internal object Unwrapped => boxed ?? this;

        /// <summary>Wraps any .NET object (what JavaObjectExtensions.ToJavaObject does on Android).</summary>
        public static Object FromObject(object value) => value == null ? null : value as Object ?? new Object { boxed = value };

        public override string ToString() => boxed?.ToString() ?? base.ToString();

        /// <summary>
        /// A boxed value equals another Object boxing an equal .NET value, so (Object)1 equals
        /// (Object)1, and an unboxed one equals only itself; Mono.Android calls Java's equals()
        /// instead.
        /// </summary>
        public override bool Equals(object obj) => boxed == null ? base.Equals(obj) : obj is Object o && Equals(boxed, o.boxed);

        public override int GetHashCode() => boxed?.GetHashCode() ?? base.GetHashCode();
    }
}
