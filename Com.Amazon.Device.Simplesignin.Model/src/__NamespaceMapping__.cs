using System;

// Marshal delegate types for the Java-to-managed callbacks of this binding, as the binding generator emits them:
// P = pointer (JNIEnv*, this, object), J = long, Z = boolean, L = object reference, V = void; '_' parts arguments
// from the return type.
delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
delegate void _JniMarshal_PPJ_V (IntPtr jnienv, IntPtr klass, long p0);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
