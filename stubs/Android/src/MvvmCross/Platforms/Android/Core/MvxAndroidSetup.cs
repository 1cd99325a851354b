// Stand-in for MvvmCross's Android setup (MvvmCross.Platforms.Android.Core: MvxAndroidSetup, MvxAndroidSetupSingleton).
// The singleton finds the app's Setup class (the class deriving MvxAndroidSetup in the app assembly), creates it once
// and runs its overrides in MvvmCross's order: logging, IoC, InitializeFirstChance, plugins (LoadPlugins), framework
// services (navigation, binding registry, value converters by name, view factory), CreateApp + Initialize,
// CreateViewPresenter, InitializeLastChance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Runtime;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding.Binders;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        public Context ApplicationContext { get; private set; }

        /// <summary>The assemblies searched for views: the app's.</summary>
        public virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        /// <summary>
        /// In this stub both log hooks return null by default, and Initialize then registers no
        /// logger, whereas in MvvmCross 8 CreateLogProvider and CreateLogFactory are abstract, so
        /// every Setup must override them.
        /// </summary>
        protected virtual ILoggerProvider CreateLogProvider() => null;

        protected virtual ILoggerFactory CreateLogFactory() => null;

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
        }

        protected abstract IMvxApplication CreateApp(IMvxIoCProvider iocProvider);

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
        }

        /// <summary>Runs the setup steps in MvvmCross's order.</summary>
        internal void Initialize(Context applicationContext)
        {
            ApplicationContext = applicationContext;
            var ioc = Mvx.IoCProvider;
            var provider = CreateLogProvider();
            if (provider != null)
                ioc.RegisterSingleton(provider);
            var factory = CreateLogFactory();
            if (factory != null)
            {
                ioc.RegisterSingleton(factory);
                MvxLogHost.Default = factory.CreateLogger("Default");
            }
            InitializeFirstChance(ioc);
            var plugins = new MvxPluginManager();
            ioc.RegisterSingleton<IMvxPluginManager>(plugins);
            LoadPlugins(plugins);
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            var app = CreateApp(ioc);
            ioc.RegisterSingleton(app);
            app.Initialize();
            var presenter = CreateViewPresenter();
            ioc.RegisterSingleton<IMvxViewPresenter>(presenter);
            ioc.RegisterSingleton(presenter);
            ioc.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(new MvxTargetBindingFactoryRegistry());
            ioc.RegisterSingleton<IMvxValueConverterRegistry>(ValueConverters());
            if (!ioc.CanResolve<IMvxAndroidViewFactory>())
                ioc.RegisterType<IMvxAndroidViewFactory, MvxAndroidViewFactory>();
            InitializeLastChance(ioc);
        }

        /// <summary>Every value converter class of the view assemblies, under its name less "ValueConverter" / "Converter".</summary>
        IMvxValueConverterRegistry ValueConverters()
        {
            var registry = new MvxValueConverterRegistry();
            registry.AddOrOverwrite("CommandParameter", new MvvmCross.Binding.MvxCommandParameterValueConverter());
            foreach (var type in AndroidViewAssemblies.SelectMany(MvvmCross.Platforms.Android.Views.MvxViewModelLoader.SafeTypes)
                .Where(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                    if (name.EndsWith(suffix) && name.Length > suffix.Length)
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                registry.AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
            return registry;
        }
    }

    public class MvxAndroidSetupSingleton : MvxSetupSingleton
    {
        static MvxAndroidSetupSingleton instance;
        Context applicationContext;

        /// <summary>The process's setup singleton (created on first use).</summary>
        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (typeof(MvxAndroidSetupSingleton))
            {
                instance ??= new MvxAndroidSetupSingleton();
                instance.applicationContext ??= applicationContext;
                return instance;
            }
        }

        /// <summary>Creates the app's Setup and runs it.</summary>
        protected override void InitializeSetup()
        {
            var setupType = MvvmCross.Platforms.Android.Views.MvxViewModelLoader.SafeTypes(AndroidDevice.AppAssembly)
                .FirstOrDefault(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t))
                ?? throw new MvvmCross.Exceptions.MvxException("No setup class deriving MvxAndroidSetup in " + AndroidDevice.AppAssembly.GetName().Name);
            ((MvxAndroidSetup)Activator.CreateInstance(setupType)).Initialize(applicationContext);
        }
    }
}
