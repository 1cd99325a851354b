// Stand-in for the Plugin.CurrentActivity package (CrossCurrentActivity, ICurrentActivity): the activity in front.
// The device sets it each time an activity resumes.
namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Android.App.Activity Activity { get; set; }

        void Init(Android.App.Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Android.App.Activity Activity { get; set; }

            public void Init(Android.App.Application application)
            {
            }
        }
    }
}
