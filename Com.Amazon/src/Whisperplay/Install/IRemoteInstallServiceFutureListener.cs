/*
 * Declares the .NET side of the Java listener that GetAsync accepts, through which the install
 * service hands back a future.
 */
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Com.Amazon.Whisperplay.Install;

namespace Com.Amazon.Whisperplay.Install
{
    [global::Android.Runtime.Register("com/amazon/whisperplay/install/RemoteInstallService$FutureListener",
    "", "Com.Amazon.Whisperplay.Install.IRemoteInstallServiceFutureListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[] { "T" })]
    public interface IRemoteInstallServiceFutureListener
            : global::Android.Runtime.IJavaObject, global::System.IDisposable
    {
        // Java passes a java.util.concurrent.Future here. The C# parameter is the non-generic
        // IFuture, so the T listed in JavaTypeParameters does not appear in this signature.
        [global::Android.Runtime.Register("futureIsNow", "(Ljava/util/concurrent/Future;)V", "GetFutureIsNow_Ljava_util_concurrent_Future_Handler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceFutureListenerInvoker, AmazonFlingSDKXamarinBinding")]
        void FutureIsNow(global::Java.Util.Concurrent.IFuture p0);
    }
}
