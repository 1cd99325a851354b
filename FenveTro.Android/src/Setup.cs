/*
 * Configures MvvmCross for the Android app. The framework first calls InitializeFirstChance, which
 * registers platform services in the IoC container, and then InitializeLastChance, which adds the
 * custom binding names that layouts use. The framework also asks this class for the view
 * presenter, the App, the logging objects and the plugins. View models and views later get these
 * services by resolving them from the container. Logging goes through Serilog, and the global
 * logger is configured before the factory is returned.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.DroidX.RecyclerView;
using FenveTro.MVVM;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.Database;
using FenveTro.Android.Support;
using FenveTro.MVVM.Models;
using Plugin.InAppBilling;
using FenveTro.Android.Bindings;
using MvvmCross.IoC;
using MvvmCross.Base;
using MvvmCross.Plugin;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Core;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;
using MvvmCross.Logging;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.Binders;

namespace FenveTro.Android
{
    public class Setup : MvxAndroidSetup
    {
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            // The base call runs first so the framework's own registrations exist before the app's
            // entries are added.
            base.InitializeFirstChance(iocProvider);

            // RegisterSingleton with an instance shares that one object with every Resolve. The
            // RegisterType lines instead build a new implementation on each Resolve.
            Mvx.IoCProvider.RegisterSingleton<ICrashLogger>(new CrashLogger());
            Mvx.IoCProvider.RegisterType<IMvxJsonConverter, MyJsonConverter>();
            Mvx.IoCProvider.RegisterType<IMvxAndroidViewFactory, MvxAndroidViewFactory>();
            Mvx.IoCProvider.RegisterSingleton<IFileAccessService>(new FileAccessService());
            Mvx.IoCProvider.RegisterSingleton<IDatabaseService>(new DatabaseService());
            Mvx.IoCProvider.RegisterSingleton<IImageLoadingService>(new ImageLoadingService());
            Mvx.IoCProvider.RegisterSingleton<IPictureService>(new PictureService());
            Mvx.IoCProvider.RegisterSingleton<IInAppBillingService<GooglePlayRequestModel>>(new InAppBillingService());
            // Built eagerly with the application context that the base setup holds, rather than
            // with an activity context.
            Mvx.IoCProvider.RegisterSingleton<IAnalyticsService>(new AnalyticsServiceAndroid(base.ApplicationContext));
            // Replaces the framework's single view-model cache with the app's own implementation.
            Mvx.IoCProvider.RegisterSingleton<IMvxSingleViewModelCache>(new MyCustomViewModelCache());
        }

        protected override void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeLastChance(iocProvider);

            // Resolved after the base call, at which point the binding registry is in place.
            var bindingFactory = Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>();
            // Each string is the target name written in layout bindings. The lambda runs for each
            // bound view and creates a new binding object for that view.
            bindingFactory.RegisterCustomBindingFactory<View>("ShowMe", (v) => new ViewScalingCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("BgColor", (v) => new BackgroundColorCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("ScaleMe", (v) => new ViewSizingCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("CustomFont", (v) => new FontCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("CustomStateFont", (v) => new StateFontCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("OtherCustomFont", (v) => new FontDincCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("ImageResize", (v) => new ImageResizeCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("InAppImageResize", (v) => new InAppImageResizeCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("ProfResize", (v) => new ProfResizeCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("PrizeResize", (v) => new PrizeResizeCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("PrizeDetailResize", (v) => new PrizeDetailResizeCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("ByteArrayToBitmap", (v) => new ByteArrayToBitmapCustomBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("FocusChange", (v) => new FocusChangeBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("TextUnderline", (v) => new TextUnderlineBinding(v));
            bindingFactory.RegisterCustomBindingFactory<View>("EatingPlanBackground", (v) => new EatingPlanBackgroundBinding(v));
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // Registered as IMvxViewPresenter as well as returned, so code that resolves the
            // presenter interface gets this same instance.
            var presenter = new FenveTroViewPresenter(AndroidViewAssemblies);
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            return presenter;
        }

        protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider)
        {
            return new App();
        }

        /// <summary>
        /// Makes Serilog the provider behind the framework's ILogger instances.
        /// </summary>
        protected override ILoggerProvider CreateLogProvider()
        {
            return new SerilogLoggerProvider();
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            // configure Serilog
            // For more information see https://github.com/serilog/serilog/wiki/Getting-Started
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .CreateLogger();

            // SerilogLoggerFactory is built with no logger, so it writes to the static Log.Logger.
            // That is why Log.Logger must be assigned first, with Debug as the lowest level passed
            // through.
            return new SerilogLoggerFactory();
        }

        public override void LoadPlugins(IMvxPluginManager pluginManager)
        {
            base.LoadPlugins(pluginManager);

            // This must be here else the Messenger plugin is not loaded by default!
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Messenger.Plugin>();
        }
    }
}
