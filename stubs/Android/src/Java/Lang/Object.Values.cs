// Stand-in for Mono.Android's Java.Lang.Object conversions: .NET values boxed as Java objects (Tag = (Object)1) and
// the Class of a peer.
namespace Java.Lang
{
    public partial class Object
    {
        object boxed;

        /// <summary>The Java class of this peer; here the .NET type.</summary>
        public Class Class => new Class(boxed?.GetType() ?? GetType());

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

        public override bool Equals(object obj) => boxed == null ? base.Equals(obj) : obj is Object o && Equals(boxed, o.boxed);

        public override int GetHashCode() => boxed?.GetHashCode() ?? base.GetHashCode();
    }
}
