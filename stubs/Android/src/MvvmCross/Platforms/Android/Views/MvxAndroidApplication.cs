// Stand-in for MvvmCross's Android application base (MvvmCross.Platforms.Android.Views.MvxAndroidApplication<TSetup,
// TApplication>): an Application whose setup and MvvmCross app are the given types; the setup singleton finds the
// setup class itself, so this adds nothing to Application.
using System;
using Android.Runtime;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : global::Android.App.Application
        where TMvxAndroidSetup : MvxAndroidSetup, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication()
        {
        }

        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
