// Stand-in for AndroidX.Fragment.App.Fragment (Xamarin.AndroidX.Fragment): a part of a screen with its own view and
// lifecycle, run by a FragmentManager in step with its host activity (or parent fragment).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
    public class Fragment : Java.Lang.Object
    {
        FragmentManager childFragmentManager;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public View View { get; internal set; }

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        /// <summary>The id of the container view the fragment's view is in (0 for none).</summary>
        public int Id { get; internal set; }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager => childFragmentManager ??= new FragmentManager(() => Activity, this);

        public bool IsAdded => Activity != null && !IsRemoving;

        public bool IsRemoving { get; internal set; }

        public bool IsDetached { get; internal set; }

        public bool IsHidden { get; internal set; }

        public virtual bool UserVisibleHint { get; set; } = true;

        /// <summary>
        /// Does not depend on the fragment being attached, unlike AndroidX, where Resources and the
        /// GetString and GetText calls below throw IllegalStateException when the fragment has no
        /// host.
        /// </summary>
        public Android.Content.Res.Resources Resources => Android.Runtime.AndroidDevice.Resources;

        /// <summary>How far the fragment is in its lifecycle: 0 none, 1 created (view made), 2 started, 3 resumed.</summary>
        internal int Level { get; set; }

        internal FragmentManager ChildManager => childFragmentManager;

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public string GetText(int resId) => Resources.GetText(resId);

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        /// <summary>
        /// requestCode goes to the activity unchanged here; AndroidX routes the result back to this
        /// fragment's OnActivityResult.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityForResult(intent, requestCode);

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
        }

        /// <summary>Makes the fragment's view (DialogFragment shows it in its dialog instead).</summary>
        internal virtual View PerformCreateView(ViewGroup container) => OnCreateView(LayoutInflater.From(Activity), container, null);

        internal virtual void PerformStart() => OnStart();

        internal virtual void PerformStop() => OnStop();

        internal virtual void PerformDestroyView() => OnDestroyView();
    }
}
