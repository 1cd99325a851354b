/*
 * Binds a service for installing applications on another device. Name and UniqueIdentifier return
 * strings directly, while GetInstalledPackageVersion and InstallByASIN each take one string and
 * return an IRemoteInstallServiceAsyncFuture, so their results arrive later. Each Register
 * attribute ties a member to its Java method and JNI signature.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Amazon.Whisperplay.Install {
    /// <summary>
    /// A remote service capable of installing applications on a remote device.
    /// </summary>
    [Register ("com/amazon/whisperplay/install/RemoteInstallService", "", "Com.Amazon.Whisperplay.Install.IRemoteInstallServiceInvoker")]
    public interface IRemoteInstallService : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}

		/// <summary>
		/// Returns RemoteInstallService$AsyncFuture rather than a version value.
		/// </summary>
		[Register ("getInstalledPackageVersion", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;", "GetGetInstalledPackageVersion_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture GetInstalledPackageVersion (string p0);

		/// <summary>
		/// Takes a java.lang.String and, like the version query, returns a future.
		/// </summary>
		[Register ("installByASIN", "(Ljava/lang/String;)Lcom/amazon/whisperplay/install/RemoteInstallService$AsyncFuture;", "GetInstallByASIN_Ljava_lang_String_Handler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceInvoker, AmazonFlingSDKXamarinBinding")]
		global::Com.Amazon.Whisperplay.Install.IRemoteInstallServiceAsyncFuture InstallByASIN (string p0);

		string UniqueIdentifier {
			[Register ("getUniqueIdentifier", "()Ljava/lang/String;", "GetGetUniqueIdentifierHandler:Com.Amazon.Whisperplay.Install.IRemoteInstallServiceInvoker, AmazonFlingSDKXamarinBinding")]
			get;
		}
	}
}
