// Stand-in for Mono.Android's Java.Lang.Throwable, Exception and RuntimeException: Java exceptions as real .NET
// exceptions.
namespace Java.Lang
{
    public class Throwable : System.Exception, Android.Runtime.IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Always IntPtr.Zero, so no Throwable here has a Java object behind it, unlike
        /// Mono.Android's.
        /// </summary>
        public System.IntPtr Handle => System.IntPtr.Zero;

        /// <summary>The exception as a Java throwable (wrapped unless it is one).</summary>
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }
    }
}

namespace Java.Lang
{
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
