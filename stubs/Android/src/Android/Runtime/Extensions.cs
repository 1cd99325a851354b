// Stand-in for Mono.Android's Android.Runtime.Extensions: JavaCast, the checked cast between Java peers.
using System;

namespace Android.Runtime
{
    public static class Extensions
    {
        /// <summary>Returns the instance itself as a TResult; there is no Java object to convert, so any other type is an invalid cast.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            if (instance is TResult result)
                return result;
            throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType().FullName}' to type '{typeof(TResult).FullName}'.");
        }
    }
}
