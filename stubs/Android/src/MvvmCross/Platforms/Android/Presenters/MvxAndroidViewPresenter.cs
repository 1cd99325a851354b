// Stand-in for MvvmCross's Android presenter (MvvmCross.Platforms.Android.Presenters: IMvxAndroidViewPresenter,
// MvxAndroidViewPresenter). Show finds the view of the requested view model as MvvmCross does (XxxViewModel -> XxxView
// in the view assemblies, else a view whose presentation attribute names the view model): an activity is started with
// an intent whose extra keys the view-model instance in the child view-model cache, so the new MvxActivity gets the
// navigated instance; a fragment is put in the front activity. Close finishes the activity (or removes the fragment)
// that holds the view model.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        static readonly ConcurrentDictionary<int, IMvxViewModel> childViewModels = new();
        static int lastKey;
        readonly ConcurrentDictionary<Type, Type> viewTypes = new();

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies.ToList();
        }

        protected IEnumerable<Assembly> AndroidViewAssemblies { get; }

        /// <summary>Takes a view model out of the child view-model cache (null if the key is unknown).</summary>
        internal static IMvxViewModel TakeCached(int key) => childViewModels.TryRemove(key, out var viewModel) ? viewModel : null;

        /// <summary>The view class for a view-model type: by name, then by presentation attribute.</summary>
        protected virtual Type FindViewType(Type viewModelType) => viewTypes.GetOrAdd(viewModelType, ScanViewType);

        /// <summary>Searches the view assemblies (a fixed list) for the view of a view-model type.</summary>
        Type ScanViewType(Type viewModelType)
        {
            var views = AndroidViewAssemblies.SelectMany(MvxViewModelLoader.SafeTypes)
                .Where(t => !t.IsAbstract && (typeof(global::Android.App.Activity).IsAssignableFrom(t) || typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(t)))
                .ToList();
            var name = viewModelType.Name.EndsWith("ViewModel") ? viewModelType.Name.Substring(0, viewModelType.Name.Length - 5) : viewModelType.Name + "View";
            return views.FirstOrDefault(t => t.Name == name)
                ?? views.FirstOrDefault(t => t.GetCustomAttributes<MvxBasePresentationAttribute>().Any(a => a.ViewModelType == viewModelType));
        }

        public virtual Task<bool> Show(MvxViewModelRequest request)
        {
            var viewType = FindViewType(request.ViewModelType)
                ?? throw new KeyNotFoundException("Could not find view for " + request.ViewModelType);
            if (typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(viewType))
                return ShowFragment(viewType, (request as MvxViewModelInstanceRequest)?.ViewModelInstance);
            ShowIntent(CreateIntentForRequest(request), null);
            return Task.FromResult(true);
        }

        /// <summary>The intent that starts the request's activity, with its view-model instance keyed in the child view-model cache.</summary>
        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = new Intent(global::Android.App.Application.Context, FindViewType(request.ViewModelType));
            if ((request as MvxViewModelInstanceRequest)?.ViewModelInstance is { } viewModel)
            {
                int key = Interlocked.Increment(ref lastKey);
                childViewModels[key] = viewModel;
                intent.PutExtra(MvxViewModelLoader.SubViewModelKey, key);
            }
            return intent;
        }

        /// <summary>Starts the activity of the intent from the activity in front (or the application).</summary>
        protected virtual void ShowIntent(Intent intent, global::Android.OS.Bundle bundle) =>
            ((Context)AndroidDevice.TopActivity ?? global::Android.App.Application.Context).StartActivity(intent);

        Task<bool> ShowFragment(Type fragmentType, IMvxViewModel viewModel)
        {
            var attribute = fragmentType.GetCustomAttribute<MvxFragmentPresentationAttribute>() ?? new MvxFragmentPresentationAttribute();
            var completion = new TaskCompletionSource<bool>();
            global::Android.OS.Looper.MainLooper.Post(() =>
            {
                if (AndroidDevice.TopActivity is not AndroidX.Fragment.App.FragmentActivity host)
                {
                    completion.SetResult(false);
                    return;
                }
                var fragment = (AndroidX.Fragment.App.Fragment)Activator.CreateInstance(fragmentType);
                if (fragment is MvxFragment mvxFragment)
                    mvxFragment.ViewModel = viewModel;
                var transaction = host.SupportFragmentManager.BeginTransaction().Replace(attribute.FragmentContentId, fragment);
                if (attribute.AddToBackStack)
                    transaction.AddToBackStack(fragmentType.Name);
                transaction.Commit();
                completion.SetResult(true);
            });
            return completion.Task;
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            var completion = new TaskCompletionSource<bool>();
            global::Android.OS.Looper.MainLooper.Post(() =>
            {
                var activity = AndroidDevice.Activities.Reverse().FirstOrDefault(a => !a.IsFinishing && (a as MvxActivity)?.ViewModel == viewModel);
                if (activity != null)
                {
                    activity.Finish();
                    completion.SetResult(true);
                    return;
                }
                foreach (var host in AndroidDevice.Activities.OfType<AndroidX.Fragment.App.FragmentActivity>())
                {
                    var fragment = host.SupportFragmentManager.Fragments.OfType<MvxFragment>().FirstOrDefault(f => f.ViewModel == viewModel);
                    if (fragment != null)
                    {
                        host.SupportFragmentManager.BeginTransaction().Remove(fragment).Commit();
                        completion.SetResult(true);
                        return;
                    }
                }
                completion.SetResult(false);
            });
            return completion.Task;
        }
    }
}
