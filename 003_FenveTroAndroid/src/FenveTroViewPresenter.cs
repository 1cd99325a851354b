using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platforms.Android.Presenters;

namespace FenveTro.Android
{
    /// <summary>The app's presenter: shows the view of a view model found in the view assemblies.</summary>
    public class FenveTroViewPresenter : MvxAndroidViewPresenter
    {
        public FenveTroViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }
    }
}
