// Stand-in for MvvmCross's binding engine on Android (MvvmCross.Binding with the Android view binder): the MvxBind
// and MvxItemTemplate attributes of layouts. A view's bindings ("Target Source.Path, Converter=Name,
// ConverterParameter=Value; ...") are made against the data context when its layout is bound (an MvxActivity's
// SetContentView, BindingInflate, a list row made from an item template), set on the UI thread, and set again when a
// PropertyChanged along the source path reports a change. Targets: the app's custom bindings, Click (runs the
// command), Visible / Hidden, else the view's property of that name; an EditText's Text also writes back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding.Bindings
{
    internal static class MvxLayoutBinder
    {
        static readonly ConditionalWeakTable<View, string> descriptions = new();

        /// <summary>Keeps a created view's MvxBind text and applies its MvxItemTemplate (attribute by local name).</summary>
        internal static void Read(View view, Func<string, string> attribute)
        {
            if (attribute("MvxBind") is string bind)
                descriptions.AddOrUpdate(view, bind);
            if (attribute("MvxItemTemplate") is string template && view.GetType().GetProperty("ItemTemplateId") is { } property)
                property.SetValue(view, AndroidDevice.ResourceId(template.Substring(template.IndexOf('/') + 1), "layout"));
        }

        /// <summary>Binds the views of the tree to the data context; list rows are left to their own items.</summary>
        public static void Bind(View view, object dataContext)
        {
            if (descriptions.TryGetValue(view, out var description))
                foreach (var part in description.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    new Binding(view, part, dataContext).Update();
            if (view is ViewGroup group && view is not AdapterView && view is not AndroidX.RecyclerView.Widget.RecyclerView)
                for (int i = 0; i < group.ChildCount; i++)
                    Bind(group.GetChildAt(i), dataContext);
        }

        sealed class Binding
        {
            readonly View target;
            readonly string targetName;
            readonly string[] path;
            readonly object source;
            readonly IMvxValueConverter converter;
            readonly string parameter;
            readonly IMvxTargetBinding custom;
            readonly List<INotifyPropertyChanged> watched = new();
            ICommand command;

            public Binding(View target, string text, object source)
            {
                this.target = target;
                this.source = source;
                var parts = text.Split(',').Select(p => p.Trim()).ToArray();
                var head = parts[0].Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                targetName = head[0];
                path = head.Length < 2 || head[1].Trim() == "." ? Array.Empty<string>() : head[1].Trim().Split('.');
                foreach (var (key, value) in parts.Skip(1).Select(p => p.Split('=', 2)).Where(p => p.Length == 2).Select(p => (p[0].Trim(), p[1].Trim())))
                    if (key == "Converter")
                        converter = Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>().Find(value) ?? throw new InvalidOperationException("MvxBind: no converter " + value);
                    else if (key == "ConverterParameter")
                        parameter = value.Trim('\'');
                if (Mvx.IoCProvider.TryResolve(out IMvxTargetBindingFactoryRegistry registry) && registry.TryCreateBinding(target, targetName, out custom))
                    return;
                if (targetName == "Click")
                    target.Click += (s, e) =>
                    {
                        if (command?.CanExecute(null) == true)
                            command.Execute(null);
                    };
                else if (targetName == "Text" && target is EditText edit)
                    edit.AfterTextChanged += (s, e) => WriteBack(edit.Text);
            }

            /// <summary>Reads the source value (watching each object on the path) and sets the target with it.</summary>
            public void Update()
            {
                foreach (var item in watched)
                    item.PropertyChanged -= OnChanged;
                watched.Clear();
                object value = source;
                foreach (var name in path)
                {
                    if (value is INotifyPropertyChanged notifying)
                    {
                        notifying.PropertyChanged += OnChanged;
                        watched.Add(notifying);
                    }
                    value = value?.GetType().GetProperty(name)?.GetValue(value);
                }
                if (converter != null)
                    value = Convert(value);
                if (value != MvxValueConverter.UnsetValue)
                    Android.OS.Looper.MainLooper.Post(() => Set(value));
            }

            void OnChanged(object sender, PropertyChangedEventArgs e) => Update();

            /// <summary>The converter's value; as in MvvmCross, a converter that fails gives no value.</summary>
            object Convert(object value)
            {
                try
                {
                    return converter.Convert(value, typeof(object), parameter, CultureInfo.CurrentUICulture);
                }
                catch (Exception)
                {
                    return MvxValueConverter.UnsetValue;
                }
            }

            void Set(object value)
            {
                if (custom != null)
                {
                    custom.SetValue(value);
                    return;
                }
                switch (targetName)
                {
                    case "Click":
                        command = value as ICommand;
                        return;
                    case "Visible":
                    case "Hidden":
                        target.Visibility = (value is bool b ? b : value != null) == (targetName == "Visible") ? ViewStates.Visible : ViewStates.Gone;
                        return;
                }
                var property = target.GetType().GetProperty(targetName) ?? throw new InvalidOperationException($"MvxBind: {target.GetType().Name} has no {targetName}.");
                if (property.PropertyType == typeof(string))
                    value = value == null ? "" : System.Convert.ToString(value, CultureInfo.CurrentCulture);
                else if (value is IConvertible && property.PropertyType.IsPrimitive)
                    value = System.Convert.ChangeType(value, property.PropertyType, CultureInfo.CurrentCulture);
                if (!Equals(property.GetValue(target), value))
                    property.SetValue(target, value);
            }

            /// <summary>Sets the typed text on the source property at the end of the path.</summary>
            void WriteBack(string text)
            {
                object owner = source;
                foreach (var name in path.SkipLast(1))
                    owner = owner?.GetType().GetProperty(name)?.GetValue(owner);
                var property = path.Length == 0 ? null : owner?.GetType().GetProperty(path[^1]);
                if (property?.PropertyType == typeof(string) && property.CanWrite && (string)property.GetValue(owner) != text)
                    property.SetValue(owner, text);
            }
        }
    }
}
