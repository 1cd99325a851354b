// Stand-in for Android's activity manager (part of AndroidDevice): the Application, the activity stack with Android's
// lifecycle order, launch modes and intent flags, results, services, and the dialogs, toasts and URLs the screens
// show. Everything runs on the UI thread (Looper.MainLooper).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    public static partial class AndroidDevice
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly List<Java.Lang.Object> shown = new List<Java.Lang.Object>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<string> opened = new List<string>();
        static int startId;

        /// <summary>The activity stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => stack.ToList();

        public static Activity TopActivity => stack.LastOrDefault();

        /// <summary>The front activity's shown dialogs and popup menus, oldest first (a covered activity's show when it is in front again).</summary>
        public static IReadOnlyList<Java.Lang.Object> Dialogs => shown.Where(d => Owner(d) is not Activity owner || owner == TopActivity).ToList();

        /// <summary>Running services.</summary>
        public static IReadOnlyCollection<Service> Services => services.Values.ToList();

        /// <summary>A started activity whose result comes from outside the app (a picker), and its request code.</summary>
        public static (Activity Activity, int RequestCode, Intent Intent)? PendingResult { get; private set; }

        /// <summary>The app's activity with MainLauncher = true.</summary>
        public static Type LauncherActivity => AppAssembly.GetTypes().FirstOrDefault(t => Attribute(t)?.MainLauncher == true);

        static ActivityAttribute Attribute(Type t) => t.GetCustomAttribute<ActivityAttribute>();

        /// <summary>
        /// Creates the app's [Application] class (or a plain Application) as Android does, through its (IntPtr,
        /// JniHandleOwnership) constructor when it has one, and calls OnCreate.
        /// </summary>
        public static Application CreateApplication()
        {
            var type = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)) ?? typeof(Application);
            var app = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }) is ConstructorInfo peer
                ? (Application)peer.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                : (Application)Activator.CreateInstance(type, true);
            Application.Context = app;
            app.OnCreate();
            return app;
        }

        /// <summary>
        /// Ends the app's run as when its task is closed: every activity finishes, services stop, and the shown
        /// dialogs, toasts, opened URLs and any pending result are dropped. The Application and preferences stay.
        /// </summary>
        public static void Reset() => Looper.MainLooper.Invoke(() =>
        {
            foreach (var activity in stack)
                activity.IsFinishing = true;
            Settle();
            foreach (var service in services.Values)
                service.OnDestroy();
            services.Clear();
            shown.Clear();
            Take(toasts);
            Take(opened);
            PendingResult = null;
            return 0;
        });

        /// <summary>Toasts shown since the last call.</summary>
        public static IList<string> TakeToasts() => Take(toasts);

        /// <summary>URLs and outside intents opened since the last call (browser, store, share).</summary>
        public static IList<string> TakeOpened() => Take(opened);

        static IList<string> Take(List<string> list)
        {
            lock (list)
            {
                var items = list.ToList();
                list.Clear();
                return items;
            }
        }

        internal static void ShowToast(Android.Widget.Toast toast)
        {
            var text = toast.Text ?? string.Join(" ", Texts(toast.View));
            lock (toasts)
                toasts.Add(text);
        }

        static IEnumerable<string> Texts(Android.Views.View view) => view switch
        {
            Android.Widget.TextView text when text.Visibility == Android.Views.ViewStates.Visible && text.Text.Length > 0 => new[] { text.Text },
            Android.Views.ViewGroup group => Enumerable.Range(0, group.ChildCount).SelectMany(i => Texts(group.GetChildAt(i))),
            _ => Enumerable.Empty<string>(),
        };

        /// <summary>Records a shown dialog or popup menu (see Dialogs); a destroyed activity's window is gone, so its are not.</summary>
        internal static void ShowDialog(Java.Lang.Object dialogOrMenu) => Looper.MainLooper.Post(() =>
        {
            if (Owner(dialogOrMenu)?.IsDestroyed != true)
                shown.Add(dialogOrMenu);
        });

        /// <summary>The activity whose window a dialog or popup menu shows over (its context, unwrapped), or null.</summary>
        static Activity Owner(Java.Lang.Object dialogOrMenu)
        {
            var context = (dialogOrMenu as Dialog)?.Context ?? (dialogOrMenu as Android.Widget.PopupMenu)?.Context;
            while (context is not Activity && context is ContextWrapper wrapper)
                context = wrapper.BaseContext;
            return context as Activity;
        }

        internal static void DismissDialog(Java.Lang.Object dialogOrMenu) => Looper.MainLooper.Post(() => shown.Remove(dialogOrMenu));

        #region Activities

        /// <summary>Starts the activity an intent names once the caller's handler has returned (queued, as on Android), or records an outside intent (URL, picker, share).</summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode) => Looper.MainLooper.Post(() =>
        {
            var caller = from as Activity;
            if (intent.ComponentType == null)
            {
                if (intent.Action == Intent.ActionView && intent.Data != null)
                    lock (opened)
                        opened.Add(intent.Data.ToString());
                else if (requestCode >= 0 && caller != null)
                    PendingResult = (caller, requestCode, intent);
                else
                    lock (opened)
                        opened.Add(intent.Action + (intent.Type != null ? " " + intent.Type : ""));
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.ComponentType))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.ComponentType.FullName);
            Looper.MainLooper.Enqueue(() => Launch(intent, caller, requestCode));
        });

        static void Launch(Intent intent, Activity caller, int requestCode)
        {
            var type = intent.ComponentType;
            var mode = Attribute(type)?.LaunchMode ?? Android.Content.PM.LaunchMode.Multiple;
            var flags = intent.Flags;
            var previous = stack.LastOrDefault(a => a.State == ActivityState.Resumed);
            var existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            bool singleTop = mode == Android.Content.PM.LaunchMode.SingleTop || flags.HasFlag(ActivityFlags.SingleTop);
            if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
            {
                foreach (var activity in stack)
                    activity.IsFinishing = true;
            }
            else if (existing != null && (mode == Android.Content.PM.LaunchMode.SingleTask || flags.HasFlag(ActivityFlags.ClearTop)))
            {
                foreach (var above in stack.Skip(stack.IndexOf(existing) + 1))
                    above.IsFinishing = true;
                if (mode == Android.Content.PM.LaunchMode.SingleTask || singleTop)
                {
                    Deliver(existing, intent, previous);
                    return;
                }
                existing.IsFinishing = true;
            }
            else if (existing != null && existing == TopVisible && singleTop)
            {
                Deliver(existing, intent, previous);
                return;
            }
            var created = (Activity)Activator.CreateInstance(type);
            created.Application = (Application)Application.Context;
            created.Attach(Application.Context);
            created.Intent = intent;
            if (requestCode >= 0)
            {
                created.ResultTo = caller;
                created.RequestCode = requestCode;
            }
            Pause(previous);
            stack.Add(created);
            Run(created, ActivityState.Created, () => created.PerformCreate(null));
            if (!created.IsFinishing)
            {
                Run(created, ActivityState.Started, created.PerformStart);
                Resume(created);
            }
            if (previous != null && Attribute(previous.GetType())?.NoHistory == true)
                previous.IsFinishing = true;
            Settle();
        }

        /// <summary>The topmost activity that is not finishing.</summary>
        static Activity TopVisible => stack.LastOrDefault(a => !a.IsFinishing);

        /// <summary>Brings an existing activity to the top with a new intent (OnNewIntent), finishing those above it.</summary>
        static void Deliver(Activity activity, Intent intent, Activity previous)
        {
            Pause(previous);
            activity.PerformNewIntent(intent);
            ReturnTo(activity);
            Settle();
        }

        internal static void Finish(Activity activity) => Looper.MainLooper.Post(() =>
        {
            if (activity.IsFinishing && !stack.Contains(activity))
                return;
            activity.IsFinishing = true;
            Looper.MainLooper.Enqueue(() => Settle());
        });

        internal static void FinishActivity(Activity from, int requestCode) => Looper.MainLooper.Post(() =>
        {
            foreach (var activity in stack.Where(a => a.ResultTo == from && a.RequestCode == requestCode))
                activity.IsFinishing = true;
            Looper.MainLooper.Enqueue(() => Settle());
        });

        internal static void FinishAffinity(Activity from) => Looper.MainLooper.Post(() =>
        {
            foreach (var activity in stack.Take(stack.IndexOf(from) + 1))
                activity.IsFinishing = true;
            Looper.MainLooper.Enqueue(() => Settle());
        });

        /// <summary>
        /// Takes finishing activities off the stack in Android's order: the top one pauses, the one below resumes
        /// (with any result for it first), then the finished ones stop and are destroyed, their dialogs and menus gone.
        /// </summary>
        static void Settle()
        {
            var finishing = stack.Where(a => a.IsFinishing).ToList();
            foreach (var activity in finishing)
                Pause(activity);
            var below = TopVisible;
            foreach (var activity in finishing)
                stack.Remove(activity);
            foreach (var activity in finishing.Where(a => a.ResultTo != null && stack.Contains(a.ResultTo)))
                activity.ResultTo.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (below != null && below.State != ActivityState.Resumed)
                ReturnTo(below);
            foreach (var activity in finishing)
            {
                if (activity.State != ActivityState.Created)
                    Run(activity, ActivityState.Stopped, activity.PerformStop);
                Run(activity, ActivityState.Destroyed, activity.PerformDestroy);
                activity.IsDestroyed = true;
                shown.RemoveAll(d => Owner(d) == activity);
            }
            foreach (var activity in stack.Where(a => a != TopVisible && a.State == ActivityState.Paused).ToList())
                Run(activity, ActivityState.Stopped, activity.PerformStop);
        }

        static void Pause(Activity activity)
        {
            if (activity?.State == ActivityState.Resumed)
                Run(activity, ActivityState.Paused, activity.PerformPause);
        }

        /// <summary>Brings the activity back to the front: restarts and starts it when stopped, then resumes it.</summary>
        static void ReturnTo(Activity activity)
        {
            if (activity.State == ActivityState.Stopped)
            {
                activity.PerformRestart();
                Run(activity, ActivityState.Started, activity.PerformStart);
            }
            Resume(activity);
        }

        /// <summary>Resumes the activity, makes it the current activity, then gives its window focus and a layout pass.</summary>
        static void Resume(Activity activity)
        {
            Run(activity, ActivityState.Resumed, activity.PerformResume);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            Looper.MainLooper.Enqueue(() =>
            {
                if (activity.State != ActivityState.Resumed)
                    return;
                activity.OnWindowFocusChanged(true);
                activity.Window.DecorView.ViewTreeObserver.DispatchOnGlobalLayout();
            });
        }

        static void Run(Activity activity, ActivityState state, Action step)
        {
            activity.State = state;
            step();
        }

        /// <summary>Delivers the result of an outside activity (a picked file) to the activity that asked for it.</summary>
        public static void DeliverResult(Result resultCode, Intent data) => Looper.MainLooper.Post(() =>
        {
            if (PendingResult is not var (activity, requestCode, _))
                throw new InvalidOperationException("No activity is waiting for a result.");
            PendingResult = null;
            activity.PerformActivityResult(requestCode, resultCode, data);
        });

        #endregion

        #region Services

        internal static ComponentName StartService(Context from, Intent intent)
        {
            Looper.MainLooper.Post(() =>
            {
                if (!services.TryGetValue(intent.ComponentType, out var service))
                {
                    service = (Service)Activator.CreateInstance(intent.ComponentType);
                    service.Attach(Application.Context);
                    services[intent.ComponentType] = service;
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
            return new ComponentName(from, intent.ComponentType);
        }

        internal static bool StopService(Intent intent)
        {
            if (!services.TryGetValue(intent.ComponentType, out var service))
                return false;
            Looper.MainLooper.Post(() =>
            {
                if (services.Remove(intent.ComponentType))
                    service.OnDestroy();
            });
            return true;
        }

        #endregion
    }
}
