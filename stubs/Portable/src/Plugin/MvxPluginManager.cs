// Stand-in for MvvmCross's plugin manager (MvvmCross.Plugin.IMvxPluginManager, MvxPluginManager): loads each plugin
// once by creating it and calling Load.
using System;
using System.Collections.Generic;

namespace MvvmCross.Plugin
{
    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin;
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        readonly HashSet<Type> loaded = new HashSet<Type>();

        public void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin
        {
            if (!loaded.Add(typeof(TPlugin)) && !forceLoad)
                return;
            ((IMvxPlugin)Activator.CreateInstance(typeof(TPlugin))).Load();
        }
    }
}
