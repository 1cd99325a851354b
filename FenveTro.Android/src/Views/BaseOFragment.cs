/*
 * Base MvvmCross fragment that resolves the analytics service from the IoC container at creation,
 * so subclasses can use it.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace FenveTro.Android.Views{
    [MvxFragmentPresentation(ViewModelType=typeof(BaseViewModel))]
    public class BaseOFragment :MvxFragment{

        protected IAnalyticsService analyticsService;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // This runs before base.OnCreate, so subclasses that override OnCreate can read the
            // field once they have called this method.
            analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            base.OnCreate(savedInstanceState);    
        }

    }
}
