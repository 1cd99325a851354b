// Stand-in for Mono.Android's Android.Companion (CompanionDeviceManager, AssociationRequest, BluetoothDeviceFilter):
// pairing a companion device; no device is ever found here, so the callback hears nothing.
using Android.Content;
using Android.OS;

namespace Android.Companion
{
    public class CompanionDeviceManager : Java.Lang.Object
    {
        public void Associate(AssociationRequest request, Callback callback, Handler handler)
        {
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual void OnDeviceFound(IntentSender intentSender)
            {
            }

            public virtual void OnAssociationPending(IntentSender intentSender)
            {
            }

            public virtual void OnAssociationCreated(AssociationInfo associationInfo)
            {
            }

            public abstract void OnFailure(Java.Lang.ICharSequence error);
        }
    }

    public sealed class AssociationInfo : Java.Lang.Object
    {
    }

    public sealed class AssociationRequest : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The filter and the single-device choice are dropped here, so each built request is
            /// empty, unlike Android's, which carries them.
            /// </summary>
            public Builder AddDeviceFilter(BluetoothDeviceFilter deviceFilter) => this;

            public Builder SetSingleDevice(bool singleDevice) => this;

            public AssociationRequest Build() => new AssociationRequest();
        }
    }

    public sealed class BluetoothDeviceFilter : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public Builder SetAddress(string address) => this;

            public BluetoothDeviceFilter Build() => new BluetoothDeviceFilter();
        }
    }
}
