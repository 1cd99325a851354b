// Stand-in for Mono.Android's JniHandleOwnership: who owns a JNI reference handed to a wrapper.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}
