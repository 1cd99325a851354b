/*
 * Wraps a Java request-identifier class that also implements Android's Parcelable, so the value
 * can be written into a Parcel. Either constructor creates the Java object, optionally from a
 * string, and binds it to this wrapper. DescribeContents and WriteToParcel forward to the Java
 * implementations, and Creator exposes the Java class's static CREATOR field used to read the
 * value back from a Parcel.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Amazon.Device.Simplesignin.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']"
	[global::Android.Runtime.RegisterAttribute ("com/amazon/device/simplesignin/model/RequestId", DoNotGenerateAcw=true)]
	public sealed class RequestId : global::Java.Lang.Object, global::Android.OS.IParcelable
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator? Creator {
			get {
				// The static field is read again on each access; the key joins the field name and
				// its JNI type.
				const string __id = "CREATOR.Landroid/os/Parcelable$Creator;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Wraps the returned local reference as an IParcelableCreator and takes ownership
				// of it.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal rather than protected because the class is sealed; it wraps an existing Java
		/// reference under the given ownership.
		/// </summary>
		internal RequestId (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']/constructor[@name='RequestId' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RequestId () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this wrapper, so no second
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {

				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']/constructor[@name='RequestId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe RequestId (string? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The string argument becomes a Java local reference owned by this constructor and
			// deleted in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The same argument array goes to StartCreateInstance and FinishCreateInstance, so
				// both steps use the String constructor signature.
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Frees the temporary Java string whether construction succeeds or throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			try {
				// Calls describeContents on the Java object and returns its int result unchanged.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method ("describeContents.()I", this, null);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amazon.device.simplesignin.model']/class[@name='RequestId']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel? p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((int) p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
			} finally {
				// Keeps the Parcel wrapper reachable until writeToParcel has returned, so its
				// handle stays valid during the call.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Shared metadata table that the constructors, the methods and the Creator field all use
		/// to reach the Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/device/simplesignin/model/RequestId", typeof (RequestId));
	}
}
