/*
 * Maps a generic Java future from the remote install service onto a .NET interface. Besides the
 * inherited IFuture members, it adds a listener-based GetAsync.
 */
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Com.Amazon.Whisperplay.Install;


namespace Com.Amazon.Whisperplay.Install
{
    [global::Android.Runtime.Register("com/amazon/whisperplay/install/RemoteInstallService$AsyncFuture",
    "", "Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFutureInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[] { "T" })]
    public interface IRemoteInstallServiceAsyncFuture
            : global::Java.Util.Concurrent.IFuture, global::Android.Runtime.IJavaObject, global::System.IDisposable
    {
        // The JNI signature takes one FutureListener and returns void. The connector string names
        // the invoker type and assembly that route Java calls to a .NET implementation.
        [global::Android.Runtime.Register("getAsync", "(Lcom/amazon/whisperplay/install/RemoteInstallService$FutureListener;)V", "GetGetAsync_Lcom_amazon_whisperplay_install_RemoteInstallService_FutureListener_Handler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFutureInvoker, AmazonFlingSDKXamarinBinding")]
        void GetAsync(global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceFutureListener p0);
    }
}
