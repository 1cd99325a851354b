// Stand-in for MvvmCross's Android binding context (MvvmCross.Platforms.Android.Binding.BindingContext) and view
// factory (.Binders: IMvxAndroidViewFactory, MvxAndroidViewFactory): inflating a layout for a view that has a data
// context, and creating a view from a layout tag.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    /// <summary>Inflates layouts with the owner's context, bound to the data context.</summary>
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        readonly Context context;

        public MvxAndroidBindingContext(Context context, object dataContext = null)
        {
            this.context = context;
            DataContext = dataContext;
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var view = LayoutInflater.From(context).Inflate(resourceId, viewGroup, attachToRoot);
            AddRoot(attachToRoot && viewGroup != null ? viewGroup.GetChildAt(viewGroup.ChildCount - 1) : view);
            return view;
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Binders
{
    public interface IMvxAndroidViewFactory
    {
        View CreateView(View parent, string name, Context context, IAttributeSet attrs);
    }

    /// <summary>Creates the view class a layout tag names (an Android simple name or a full type name).</summary>
    public class MvxAndroidViewFactory : IMvxAndroidViewFactory
    {
        public View CreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            var type = LayoutInflater.FindViewType(name);
            return type == null ? null : (View)Activator.CreateInstance(type, context, attrs);
        }
    }
}
