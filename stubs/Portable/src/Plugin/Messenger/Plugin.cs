// Stand-in for MvvmCross's Messenger plugin entry (MvvmCross.Plugin.Messenger.Plugin).
namespace MvvmCross.Plugin.Messenger
{
    /// <summary>Loading the plugin registers one shared in-memory messenger.</summary>
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}
