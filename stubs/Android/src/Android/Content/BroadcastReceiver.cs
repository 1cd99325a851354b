// Stand-in for Mono.Android's Android.Content.BroadcastReceiver: receives broadcast intents (none are sent here).
namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
