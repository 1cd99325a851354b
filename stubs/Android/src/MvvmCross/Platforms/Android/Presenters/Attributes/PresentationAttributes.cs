// Stand-in for MvvmCross's Android presentation attributes (MvvmCross.Platforms.Android.Presenters.Attributes):
// which view model a view shows, and how.
using System;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        public Type ViewType { get; set; }

        public Type ViewModelType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    /// <summary>A fragment shown in the FragmentContentId container of the activity in front.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public int FragmentContentId { get; set; } = global::Android.Resource.Id.Content;

        public bool AddToBackStack { get; set; }
    }
}
