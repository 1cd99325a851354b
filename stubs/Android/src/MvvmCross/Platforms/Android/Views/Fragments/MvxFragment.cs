// Stand-in for MvvmCross's Android fragments (MvvmCross.Platforms.Android.Views.Fragments: MvxFragment,
// MvxDialogFragment): fragments with a view model (set by whoever creates them) and BindingInflate.
using System;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxBindingContextOwner
    {
        public MvxFragment()
        {
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A plain MvxBindingContext, where MvvmCross's fragment sets up an Android binding context
        /// when its view is created; BindingInflate below does not go through it and builds a new
        /// context from Activity on each call.
        /// </summary>
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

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

        /// <summary>Inflates the layout with the host activity's context.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup) =>
            new MvxAndroidBindingContext(Activity, DataContext).BindingInflate(resourceId, viewGroup, false);
    }

    public class MvxDialogFragment : AndroidX.Fragment.App.DialogFragment, IMvxBindingContextOwner
    {
        public MvxDialogFragment()
        {
        }

        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

        public IMvxViewModel ViewModel
        {
            get => BindingContext.DataContext as IMvxViewModel;
            set => BindingContext.DataContext = value;
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) =>
            new MvxAndroidBindingContext(Activity, BindingContext.DataContext).BindingInflate(resourceId, viewGroup, false);
    }
}
