/*
 * Binds the outer Java SimplePlayer class, whose nested IIface interface and _args/_result types
 * are declared in the other SimplePlayer partial declarations.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amazon.whisperlink.service.fling.media']/class[@name='SimplePlayer']"
	[global::Android.Runtime.Register("com/amazon/whisperlink/service/fling/media/SimplePlayer", DoNotGenerateAcw=true)]
	public partial class SimplePlayer : global::Java.Lang.Object
	{
		internal static new IntPtr java_class_handle;

		internal static new IntPtr class_ref {
			get {
				// The class is looked up by its JNI name on the first read and cached in
				// java_class_handle.
				return JNIEnv.FindClass ("com/amazon/whisperlink/service/fling/media/SimplePlayer", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SimplePlayer); }
		}

		/// <summary>
		/// Protected, so only subclasses can wrap an existing Java reference; transfer decides
		/// ownership.
		/// </summary>
		protected SimplePlayer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amazon/whisperlink/service/fling/media/SimplePlayer", typeof (SimplePlayer));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SimplePlayer () : base ((IntPtr) 0, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the runtime has already bound a Java instance, so no second
			// object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() rather than typeof(SimplePlayer) lets a managed subclass have
				// its own Java type allocated; SetHandle then owns the reference before the ()V
				// constructor runs.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
