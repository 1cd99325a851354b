// Stand-in for Mono.Android's Java.Lang.Class, Boolean, Integer and Java.Lang.Reflect: reflection on Java classes.
// There are no Java classes here: a Class wraps the .NET type and finds no declared fields or methods.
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

        /// <summary>Java fields do not exist here: always NoSuchFieldException.</summary>
        public Reflect.Field GetDeclaredField(string name) => throw new NoSuchFieldException(name);

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) => throw new NoSuchMethodException(name);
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
        public bool Accessible { get; set; }

        public Object Get(Object obj) => null;
    }

    public sealed class Method : Object
    {
        public bool Accessible { get; set; }

        public Object Invoke(Object obj, params Object[] args) => null;
    }
}
