using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;

namespace FenveTro.Android
{
    /// <summary>The app's presenter: shows the view of a view model found in the view assemblies.</summary>
    public class FenveTroViewPresenter : MvxAndroidViewPresenter
    {
        public FenveTroViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }

        /// <summary>
        /// The login screen starts the app's task afresh (NewTask, ClearTask): no screen of the session before it stays
        /// behind it, so a logout from any screen ends as the side menu's does.
        /// </summary>
        protected override Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = base.CreateIntentForRequest(request);
            if (request.ViewModelType == typeof(LoginViewModel))
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            return intent;
        }
    }
}
