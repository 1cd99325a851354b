/*
 * Exposes a Java class to managed code by forwarding each member through JNI. One static
 * peer-members table, _members, finds the Java class and its methods by JNI signature strings.
 * Every property and method passes its arguments as JNI handles and turns returned references into
 * managed objects. The managed side checks no call order between Initialize, the properties and
 * Teardown; each member forwards directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;

namespace Com.Amazon.Whisperplay.Fling.Media.Controller.Impl
{
    [Register("com/amazon/whisperplay/fling/media/controller/impl/WhisperplayControllerAdaptor", DoNotGenerateAcw = true)]
    public class WhisperplayControllerAdaptor : Java.Lang.Object
    {
        /// <summary>
        /// All members share this table. Each signature string passed to it must match the Java
        /// declaration exactly, or the method lookup fails when the call is made.
        /// </summary>
        internal static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/amazon/whisperplay/fling/media/controller/impl/WhisperplayControllerAdaptor", typeof(WhisperplayControllerAdaptor));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The runtime uses this to wrap an existing Java object; transfer says whether the wrapper
        /// takes over the handle's reference.
        /// </summary>
        protected WhisperplayControllerAdaptor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe WhisperplayControllerAdaptor() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A set handle means the Java object already exists, so no second instance is created.
            if (Handle != IntPtr.Zero)
                return;

            // SetHandle runs between the start and finish calls, so this wrapper is bound to the
            // new Java object before construction completes.
            Java.Interop.JniObjectReference reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        public static unsafe string ClientPackageName
        {
            [Register("getClientPackageName", "()Ljava/lang/String;", "GetGetClientPackageNameHandler")]
            get
            {
                var result = _members.StaticMethods.InvokeObjectMethod("getClientPackageName.()Ljava/lang/String;", null);
                // TransferLocalRef makes the conversion release the JNI local reference, so
                // repeated reads do not pile up references.
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        protected static unsafe IDictionary<string, PlayerDeviceImpl> ListenerMap
        {
            [Register("getListenerMap", "()Ljava/util/Map;", "GetGetListenerMapHandler")]
            get
            {
                var result = _members.StaticMethods.InvokeObjectMethod("getListenerMap.()Ljava/util/Map;", null);
                // Converts the returned java.util.Map reference into a managed dictionary,
                // releasing the local reference the same way ClientPackageName does.
                return JavaDictionary<string, PlayerDeviceImpl>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register("initialize", "(Landroid/content/Context;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", "")]
        public static unsafe void Initialize(Android.Content.Context ctx, DiscoveryController.IDiscoveryListener listener)
        {
            try
            {
                Java.Interop.JniArgumentValue* args = stackalloc Java.Interop.JniArgumentValue[2];
                // A null context is passed as a zero handle, which Java sees as null.
                args[0] = new Java.Interop.JniArgumentValue(ctx == null ? IntPtr.Zero : ctx.Handle);
                // The cast to Java.Lang.Object gets the handle; a listener that is not such an
                // object throws InvalidCastException here.
                args[1] = new Java.Interop.JniArgumentValue(listener == null ? IntPtr.Zero : ((Java.Lang.Object)listener).Handle);
                _members.StaticMethods.InvokeVoidMethod("initialize.(Landroid/content/Context;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", args);
            }
            finally
            {
                // KeepAlive keeps the wrappers, and so their Java references, alive until the
                // native call has finished using their handles.
                GC.KeepAlive(ctx);
                GC.KeepAlive(listener);
            }
        }

        [Register("initialize", "(Landroid/content/Context;Ljava/lang/String;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", "")]
        public static unsafe void Initialize(Android.Content.Context ctx, string serviceId, DiscoveryController.IDiscoveryListener listener)
        {
            // Makes a Java string local reference; the finally block deletes it even if the call
            // throws.
            IntPtr nativeServiceId = JNIEnv.NewString(serviceId);
            try
            {
                Java.Interop.JniArgumentValue* args = stackalloc Java.Interop.JniArgumentValue[3];
                args[0] = new Java.Interop.JniArgumentValue(ctx == null ? IntPtr.Zero : ctx.Handle);
                args[1] = new Java.Interop.JniArgumentValue(nativeServiceId);
                args[2] = new Java.Interop.JniArgumentValue(listener == null ? IntPtr.Zero : ((Java.Lang.Object)listener).Handle);
                _members.StaticMethods.InvokeVoidMethod("initialize.(Landroid/content/Context;Ljava/lang/String;Lcom/amazon/whisperplay/fling/media/controller/DiscoveryController$IDiscoveryListener;)V", args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeServiceId);
                GC.KeepAlive(ctx);
                GC.KeepAlive(listener);
            }
        }

        [Register("teardown", "()V", "")]
        public static unsafe void Teardown()
        {
            // This static call takes no arguments, so a null argument pointer is passed.
            _members.StaticMethods.InvokeVoidMethod("teardown.()V", null);
        }
    }
}
