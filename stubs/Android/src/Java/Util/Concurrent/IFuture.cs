// Stand-in for Mono.Android's Java.Util.Concurrent.IFuture: java.util.concurrent.Future, named by bindings only.
using Android.Runtime;

namespace Java.Util.Concurrent
{
    [Register("java/util/concurrent/Future", "", "Java.Util.Concurrent.IFutureInvoker")]
    public interface IFuture : IJavaObject
    {
    }
}
