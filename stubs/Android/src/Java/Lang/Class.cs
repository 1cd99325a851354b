// Stand-in for Mono.Android's Java.Lang.Class, Boolean, Integer and Java.Lang.Reflect: reflection on Java classes.
// There are no Java classes here: a Class wraps the .NET type, whose fields and methods of the Java names (the
// stand-ins of Android's private members) are its declared fields and methods.
namespace Java.Lang
{
    public sealed class Class : Object
    {
        readonly System.Type type;

        internal Class(System.Type type)
        {
            this.type = type;
        }

        public string SimpleName => type.Name;

        public string Name => type.FullName;

        const System.Reflection.BindingFlags Declared = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// Static fields are not searched, so they throw NoSuchFieldException here, unlike Java,
        /// whose getDeclaredField also finds static fields.
        /// </summary>
        public Reflect.Field GetDeclaredField(string name) =>
            type.GetField(name, Declared) is { } field ? new Reflect.Field(field) : throw new NoSuchFieldException(name);

        /// <summary>
        /// parameterTypes is ignored and the lookup goes by name only, so an overloaded name throws
        /// AmbiguousMatchException, where Java picks the overload by parameter types.
        /// </summary>
        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) =>
            type.GetMethod(name, Declared) is { } method ? new Reflect.Method(method) : throw new NoSuchMethodException(name);
    }

    public class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string message) : base(message)
        {
        }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }

    public sealed class Boolean : Object
    {
        public static Class Type => new Class(typeof(bool));
    }

    public sealed class Integer : Object
    {
        public static int HighestOneBit(int i) => i == 0 ? 0 : (int)(0x80000000u >> System.Numerics.BitOperations.LeadingZeroCount((uint)i));
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Object
    {
        readonly System.Reflection.FieldInfo field;

        internal Field(System.Reflection.FieldInfo field)
        {
            this.field = field;
        }

        public bool Accessible { get; set; }

        public Object Get(Object obj) => FromObject(field.GetValue(obj));
    }

    public sealed class Method : Object
    {
        readonly System.Reflection.MethodInfo method;

        internal Method(System.Reflection.MethodInfo method)
        {
            this.method = method;
        }

        public bool Accessible { get; set; }

        public Object Invoke(Object obj, params Object[] args) =>
            FromObject(method.Invoke(obj, System.Array.ConvertAll(args ?? new Object[0], a => a?.Unwrapped)));
    }
}
