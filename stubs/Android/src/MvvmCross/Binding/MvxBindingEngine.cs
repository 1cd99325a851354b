// Stand-in for MvvmCross's binding engine (MvvmCross.Binding with its Android view bindings): a layout view's
// local:MvxBind attribute binds it to its data context. A binding is "Target Path" (Path a property path such as
// AllWorkouts.CategorizedVideos, "." the context itself), optionally ", Converter=Name, ConverterParameter=Value", or
// "Target Name(Path[, Parameter])" with a registered value converter (Parameter a path, or a quoted or numeric
// literal). Targets: a registered custom binding, Click (runs the command), Visible / Hidden, an ImageView's DrawableId
// (a resource id) and Bitmap, or a property of the view; Text on an EditText and Checked are two-way (back through the
// converter's ConvertBack) unless ", Mode=OneWay". A converter that throws gives no value. The view is updated on the
// UI thread whenever a property along the path changes. MvxItemTemplate (@layout/name) is the row layout of a list
// (LayoutInflater sets ItemTemplateId).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    internal static class MvxBindingEngine
    {
        static readonly ConditionalWeakTable<View, string> specs = new ConditionalWeakTable<View, string>();

        /// <summary>Keeps the view's MvxBind text (from its layout).</summary>
        internal static void Attach(View view, string spec) => specs.AddOrUpdate(view, spec);

        /// <summary>Binds the views under root to the data context; disposing the result unbinds them.</summary>
        internal static IDisposable Bind(View root, object source)
        {
            var bindings = new List<IDisposable>();
            Walk(root, view =>
            {
                if (specs.TryGetValue(view, out var spec))
                    foreach (var part in spec.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
                        bindings.Add(BindOne(view, part, source));
            });
            return new Unbinder(() => bindings.ForEach(b => b.Dispose()));
        }

        static void Walk(View view, Action<View> visit)
        {
            visit(view);
            // A list's rows are bound to their items by its adapter.
            if (view is ViewGroup group && view is not AdapterView && view is not AndroidX.RecyclerView.Widget.RecyclerView)
                for (int i = 0; i < group.ChildCount; i++)
                    Walk(group.GetChildAt(i), visit);
        }

        static IDisposable BindOne(View view, string text, object source)
        {
            var space = text.IndexOf(' ');
            var target = text.Substring(0, space);
            var rest = text.Substring(space + 1).Trim();
            IMvxValueConverter converter = null;
            object parameter = null;
            var oneWay = false;
            string path;
            var call = System.Text.RegularExpressions.Regex.Match(rest, @"^(\w+)\((.*)\)$");
            if (call.Success)
            {
                converter = Converter(call.Groups[1].Value);
                var args = call.Groups[2].Value.Split(',').Select(a => a.Trim()).ToArray();
                path = args[0];
                if (args.Length > 1)
                    parameter = args[1].StartsWith("'") || args[1].StartsWith("\"") ? args[1].Trim('\'', '"')
                        : double.TryParse(args[1], NumberStyles.Any, CultureInfo.InvariantCulture, out _) ? args[1] : Evaluate(source, args[1]);
            }
            else
            {
                var options = rest.Split(',').Select(o => o.Trim()).ToArray();
                path = options[0];
                foreach (var option in options.Skip(1).Select(o => o.Split('=', 2)))
                    if (option[0].Trim() == "Converter")
                        converter = Converter(option[1].Trim());
                    else if (option[0].Trim() == "ConverterParameter")
                        parameter = option[1].Trim().Trim('\'', '"');
                    else if (option[0].Trim() == "Mode")
                        oneWay = option[1].Trim() == "OneWay";
            }

            object Value() => converter == null ? Evaluate(source, path) : Convert(converter, Evaluate(source, path), parameter);

            if (target == "Click")
            {
                EventHandler click = (s, e) =>
                {
                    if (Value() is ICommand command && command.CanExecute(null))
                        command.Execute(null);
                };
                view.Click += click;
                return new Unbinder(() => view.Click -= click);
            }
            var custom = Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactoryRegistry>(out var registry) && registry.TryCreateBinding(view, target, out var made) ? made : null;
            custom?.SubscribeToEvents();
            void Apply() => Android.OS.Looper.MainLooper.Post(() =>
            {
                var value = Value();
                if (value == MvxValueConverter.UnsetValue)
                    return;
                if (custom != null)
                    custom.SetValue(value);
                else
                    SetTarget(view, target, value);
            });
            var watch = new PathWatcher(source, path, Apply);
            Apply();
            var back = oneWay ? null : TwoWay(view, target, source, path, value => converter == null ? value : ConvertBack(converter, value, parameter));
            return new Unbinder(() =>
            {
                watch.Dispose();
                back?.Dispose();
                custom?.Dispose();
            });
        }

        /// <summary>The converter's value; as in MvvmCross, none (UnsetValue) when the converter throws.</summary>
        static object Convert(IMvxValueConverter converter, object value, object parameter)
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

        static IMvxValueConverter Converter(string name) =>
            Mvx.IoCProvider.TryResolve<IMvxValueConverterRegistry>(out var registry) ? registry.Find(name) : null;

        static void SetTarget(View view, string target, object value)
        {
            switch (target)
            {
                case "Visible":
                case "Visibility" when value is bool:
                    view.Visibility = Truthy(value) ? ViewStates.Visible : ViewStates.Gone;
                    return;
                case "Hidden":
                    view.Visibility = Truthy(value) ? ViewStates.Gone : ViewStates.Visible;
                    return;
                case "DrawableId" when view is ImageView image:
                    image.SetImageResource(System.Convert.ToInt32(value ?? 0));
                    return;
                case "Bitmap" when view is ImageView image:
                    image.SetImageBitmap(value as Android.Graphics.Bitmap);
                    return;
                case "Text" when view is TextView text:
                    var shown = value?.ToString() ?? "";
                    if (text.Text != shown)
                        text.Text = shown;
                    return;
            }
            var property = view.GetType().GetProperty(target) ?? throw new InvalidOperationException($"MvxBind: {view.GetType().Name} has no property {target}.");
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(view, value == null || type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }

        static bool Truthy(object value) => value is bool b ? b : value != null;

        /// <summary>Text typed into an EditText and a checked state go back to the source property (through the converter).</summary>
        static IDisposable TwoWay(View view, string target, object source, string path, Func<object, object> back)
        {
            if (target == "Text" && view is EditText edit)
            {
                EventHandler<Android.Text.TextChangedEventArgs> changed = (s, e) => SetSource(source, path, back(edit.Text));
                edit.TextChanged += changed;
                return new Unbinder(() => edit.TextChanged -= changed);
            }
            if (target == "Checked" && view is CompoundButton box)
            {
                EventHandler<CompoundButton.CheckedChangeEventArgs> changed = (s, e) => SetSource(source, path, back(e.IsChecked));
                box.CheckedChange += changed;
                return new Unbinder(() => box.CheckedChange -= changed);
            }
            return null;
        }

        static void SetSource(object source, string path, object value)
        {
            var dot = path.LastIndexOf('.');
            var owner = dot < 0 ? source : Evaluate(source, path.Substring(0, dot));
            var property = owner?.GetType().GetProperty(path.Substring(dot + 1));
            if (value != MvxValueConverter.UnsetValue && property?.CanWrite == true && !Equals(property.GetValue(owner), value))
                property.SetValue(owner, value);
        }

        /// <summary>The converter's value for the source; as in MvvmCross, none (UnsetValue) when it has no way back.</summary>
        static object ConvertBack(IMvxValueConverter converter, object value, object parameter)
        {
            try
            {
                return converter.ConvertBack(value, typeof(object), parameter, CultureInfo.CurrentUICulture);
            }
            catch (NotImplementedException)
            {
                return MvxValueConverter.UnsetValue;
            }
        }

        /// <summary>The value at the property path (null when a step is null or missing).</summary>
        internal static object Evaluate(object source, string path)
        {
            var value = source;
            foreach (var name in Steps(path))
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return value;
        }

        static string[] Steps(string path) => path == "." || path.Length == 0 ? Array.Empty<string>() : path.Split('.');

        /// <summary>Calls back when a property along the path changes (re-subscribing down the new path).</summary>
        sealed class PathWatcher : IDisposable
        {
            readonly object source;
            readonly string[] steps;
            readonly Action changed;
            readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();

            public PathWatcher(object source, string path, Action changed)
            {
                this.source = source;
                steps = Steps(path);
                this.changed = changed;
                Subscribe();
            }

            void Subscribe()
            {
                var value = source;
                for (int i = 0; i < steps.Length && value != null; i++)
                {
                    if (value is INotifyPropertyChanged notifying)
                    {
                        notifying.PropertyChanged += OnChanged;
                        watched.Add(notifying);
                    }
                    value = value.GetType().GetProperty(steps[i])?.GetValue(value);
                }
            }

            void OnChanged(object sender, PropertyChangedEventArgs e)
            {
                var index = watched.IndexOf((INotifyPropertyChanged)sender);
                if (index < 0 || !string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != steps[index])
                    return;
                Dispose();
                Subscribe();
                changed();
            }

            public void Dispose()
            {
                watched.ForEach(w => w.PropertyChanged -= OnChanged);
                watched.Clear();
            }
        }

        sealed class Unbinder : IDisposable
        {
            Action dispose;

            public Unbinder(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                dispose?.Invoke();
                dispose = null;
            }
        }
    }

    /// <summary>MvvmCross's CommandParameter converter: the command, run with the given parameter.</summary>
    public class MvxCommandParameterValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is ICommand command ? new ParameterCommand(command, parameter) : value;

        sealed class ParameterCommand : ICommand
        {
            readonly ICommand inner;
            readonly object parameter;

            public ParameterCommand(ICommand inner, object parameter)
            {
                this.inner = inner;
                this.parameter = parameter;
            }

            public event EventHandler CanExecuteChanged
            {
                add => inner.CanExecuteChanged += value;
                remove => inner.CanExecuteChanged -= value;
            }

            public bool CanExecute(object ignored) => inner.CanExecute(parameter);

            public void Execute(object ignored) => inner.Execute(parameter);
        }
    }
}
