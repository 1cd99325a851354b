// Stand-in for MvvmCross's Android activity (MvvmCross.Platforms.Android.Views: MvxActivity, IMvxSingleViewModelCache):
// an activity with a view model. OnCreate takes the view model the presenter put in the child view-model cache (the
// intent extra names it), or else creates the view model its name implies (XxxView -> XxxViewModel) and runs its
// Start, Prepare and Initialize.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>Keeps a view model across an activity's saved state (implemented by the app).</summary>
    public interface IMvxSingleViewModelCache
    {
        void Cache(IMvxViewModel viewModelToCache, Bundle bundle);

        IMvxViewModel GetAndClear(Bundle bundle);
    }

    public class MvxActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxBindingContextOwner
    {
        public MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ViewModel ??= MvxViewModelLoader.Load(GetType(), Intent);
        }

        /// <summary>Shows the layout bound to the view model (its MvxBind attributes).</summary>
        public override void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);
            (BindingContext as MvxBindingContext)?.AddRoot(((ViewGroup)Window.DecorView).GetChildAt(0));
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) =>
            ((IMvxAndroidBindingContext)BindingContext).BindingInflate(resourceId, viewGroup, false);
    }

    /// <summary>Finds or creates the view model of a view (the presenter's cached instance or a new one).</summary>
    internal static class MvxViewModelLoader
    {
        public const string SubViewModelKey = "MvxSubViewModelKey";

        static readonly ConcurrentDictionary<Type, Type> viewModelTypes = new();

        public static IMvxViewModel Load(Type viewType, global::Android.Content.Intent intent)
        {
            if (intent?.HasExtra(SubViewModelKey) == true && Presenters.MvxAndroidViewPresenter.TakeCached(intent.GetIntExtra(SubViewModelKey, 0)) is IMvxViewModel cached)
                return cached;
            var viewModelType = ViewModelType(viewType);
            if (viewModelType == null)
                return null;
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Start();
            viewModel.Prepare();
            _ = viewModel.Initialize();
            return viewModel;
        }

        /// <summary>The concrete view model named after the view (XxxView -> XxxViewModel), or null.</summary>
        static Type ViewModelType(Type viewType)
        {
            if (viewModelTypes.TryGetValue(viewType, out var cached))
                return cached;
            var name = viewType.Name.EndsWith("View") ? viewType.Name + "Model" : viewType.Name + "ViewModel";
            var found = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.IsDynamic ? Type.EmptyTypes : SafeTypes(a))
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(t));
            // Only a found type is kept: an assembly loaded later may still bring the view model.
            if (found != null)
                viewModelTypes[viewType] = found;
            return found;
        }

        internal static Type[] SafeTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
