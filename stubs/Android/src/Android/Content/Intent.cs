// Stand-in for Mono.Android's Android.Content.Intent, IntentFilter, ComponentName and ActivityFlags: a request to
// start an activity or service, or to open a URL.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            ComponentType = other.ComponentType;
            Flags = other.Flags;
            Type = other.Type;
            Categories.AddRange(other.Categories);
            extras = other.extras == null ? null : new Bundle(other.extras);
        }

        /// <summary>The activity or service class this intent names (its component).</summary>
        public Type ComponentType { get; set; }

        public ComponentName Component => ComponentType == null ? null : new ComponentName(Android.App.Application.Context, ComponentType);

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        public List<string> Categories { get; } = new List<string>();

        public Bundle Extras => extras;

        Bundle Values => extras ??= new Bundle();

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Values.Set(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            ComponentType = component?.Type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, long value) => Put(name, value);

        public Intent PutExtra(string name, double value) => Put(name, value);

        public Intent PutExtra(string name, float value) => Put(name, value);

        public Intent PutExtra(string name, Bundle value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtras(Bundle values)
        {
            foreach (var key in values.KeySet())
                Values.Set(key, values.Get(key));
            return this;
        }

        Intent Put(string name, object value)
        {
            Values.Set(name, value);
            return this;
        }

        public bool HasExtra(string name) => extras?.ContainsKey(name) == true;

        public string GetStringExtra(string name) => extras?.Get(name) as string;

        public bool GetBooleanExtra(string name, bool defaultValue) => extras?.Get(name) is bool value ? value : defaultValue;

        public int GetIntExtra(string name, int defaultValue) => extras?.Get(name) is int value ? value : defaultValue;

        public long GetLongExtra(string name, long defaultValue) => extras?.Get(name) is long value ? value : defaultValue;

        public double GetDoubleExtra(string name, double defaultValue) => extras?.Get(name) is double value ? value : defaultValue;

        public Bundle GetBundleExtra(string name) => extras?.Get(name) as Bundle;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type)
        {
            Type = type;
        }

        public ComponentName(string package, string className)
        {
            ClassName = className;
        }

        internal Type Type { get; }

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        None = 0,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        NoAnimation = 0x00010000,
        ReorderToFront = 0x00020000,
        ClearTask = 0x00008000,
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class IntentSender : Java.Lang.Object
    {
    }
}
