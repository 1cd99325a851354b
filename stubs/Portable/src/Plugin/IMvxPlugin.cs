// Stand-in for MvvmCross's plugin contract (MvvmCross.Plugin.IMvxPlugin): a setup loads a plugin by
// type and calls Load, which registers the plugin's services.
namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load();
    }
}
