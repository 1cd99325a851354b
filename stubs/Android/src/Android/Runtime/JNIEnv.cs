// Stand-in for Mono.Android's JNIEnv: the raw JNI calls of bindings. No JVM exists here: no reference is ever
// created, calls do nothing, and every result is the default (zero handle, null string, false, 0).
using System;

namespace Android.Runtime
{
    public static unsafe class JNIEnv
    {
        public static IntPtr NewString(string text) => IntPtr.Zero;

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;

        public static IntPtr NewGlobalRef(IntPtr jobject) => IntPtr.Zero;

        public static void DeleteLocalRef(IntPtr jobject) { }

        public static void DeleteGlobalRef(IntPtr jobject) { }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => IntPtr.Zero;

        /// <summary>
        /// Gives back the cached handle unchanged and never fills it. Mono.Android instead looks
        /// the class up when the cache is zero and stores a global reference in
        /// cachedJniClassHandle.
        /// </summary>
        public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle;

        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;

        public static string GetClassNameFromInstance(IntPtr jobject) => null;

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => false;

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType) => null;

        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters) => IntPtr.Zero;

        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters) { }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => false;

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod) => 0;

        public static double CallDoubleMethod(IntPtr jobject, IntPtr jmethod) => 0;
    }
}
