// Stand-in for MvvmCross's binding engine (MvvmCross.Binding: the MvxBind description parser, source property paths
// and target bindings): a layout's local:MvxBind="Target Source.Path[, Converter=Name][, ConverterParameter=Value]; ..."
// binds the view to its data context (the activity's view model, or a list row's item). Values follow the sources'
// PropertyChanged and are set on the UI thread. Targets: a custom binding registered for the view, Visible / Hidden
// (a bool to the visibility), Click (runs the command), else the view's property of that name. The source
// CommandParameter(Command, Parameter) is the command run with that parameter ("." is the data context itself).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding.Binders
{
    public static class MvxBindingEngine
    {
        static readonly ConditionalWeakTable<View, string> descriptions = new();
        static readonly ConditionalWeakTable<View, List<SourceBinding>> bindings = new();

        /// <summary>Keeps the view's MvxBind text and sets its item template (from the layout).</summary>
        internal static void Describe(View view, string description, int itemTemplateId)
        {
            if (description != null)
                descriptions.AddOrUpdate(view, description);
            if (itemTemplateId != 0)
                Property(view, "ItemTemplateId")?.SetValue(view, itemTemplateId);
        }

        /// <summary>Binds the view and the views in it to the data context (a list's rows are bound by its adapter).</summary>
        public static void Bind(View view, object dataContext)
        {
            if (descriptions.TryGetValue(view, out var description))
            {
                if (bindings.TryGetValue(view, out var old))
                    old.ForEach(b => b.Dispose());
                bindings.AddOrUpdate(view, description.Split(';').Where(p => p.Trim().Length > 0)
                    .Select(p => new SourceBinding(view, p.Trim(), dataContext)).ToList());
            }
            if (view is ViewGroup group && view is not Android.Widget.AdapterView && view is not AndroidX.RecyclerView.Widget.RecyclerView)
                for (int i = 0; i < group.ChildCount; i++)
                    Bind(group.GetChildAt(i), dataContext);
        }

        static System.Reflection.PropertyInfo Property(object target, string name) =>
            target.GetType().GetProperties().Where(p => p.Name == name && p.CanWrite)
                .OrderBy(p => p.DeclaringType == target.GetType() ? 0 : 1).FirstOrDefault();

        /// <summary>One "Target Source, options" part of a description.</summary>
        sealed class SourceBinding : IDisposable
        {
            readonly View view;
            readonly object source;
            readonly string target;
            readonly string path;
            readonly string parameterPath;
            readonly IMvxValueConverter converter;
            readonly string converterParameter;
            readonly IMvxTargetBinding custom;
            readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();
            ICommand command;

            public SourceBinding(View view, string part, object source)
            {
                this.view = view;
                this.source = source;
                var space = part.IndexOfAny(new[] { ' ', '\t' });
                target = space < 0 ? part : part.Substring(0, space);
                var rest = space < 0 ? "" : part.Substring(space).Trim();
                if (rest.StartsWith("CommandParameter("))
                {
                    var close = rest.IndexOf(')');
                    var args = rest.Substring(17, close - 17).Split(',');
                    (path, parameterPath) = (args[0].Trim(), args[1].Trim());
                    rest = rest.Substring(close + 1);
                }
                else
                {
                    var comma = rest.IndexOf(',');
                    path = (comma < 0 ? rest : rest.Substring(0, comma)).Trim();
                    rest = comma < 0 ? "" : rest.Substring(comma);
                }
                foreach (var option in rest.Split(',').Select(o => o.Split('=', 2)).Where(o => o.Length == 2))
                {
                    if (option[0].Trim() == "Converter")
                        converter = Mvx.IoCProvider.TryResolve(out IMvxValueConverterRegistry converters) ? converters.Find(option[1].Trim()) : null;
                    else if (option[0].Trim() == "ConverterParameter")
                        converterParameter = option[1].Trim().Trim('\'');
                }
                if (Mvx.IoCProvider.TryResolve(out IMvxTargetBindingFactoryRegistry registry) && registry.TryCreateBinding(view, target, out custom))
                    custom.SubscribeToEvents();
                if (target == "Click")
                    view.Click += Clicked;
                Update();
            }

            void Clicked(object sender, EventArgs e)
            {
                if (command?.CanExecute(null) == true)
                    command.Execute(null);
            }

            void Update()
            {
                lock (watched)
                {
                    Unwatch();
                    object value = Resolve(path);
                    if (parameterPath != null)
                        value = new ParameterCommand((ICommand)value, Resolve(parameterPath));
                    try
                    {
                        if (converter != null)
                            value = converter.Convert(value, typeof(object), converterParameter, CultureInfo.CurrentUICulture);
                    }
                    catch (Exception)
                    {
                        value = MvxValueConverter.UnsetValue;
                    }
                    if (value != MvxValueConverter.UnsetValue)
                        Android.OS.Looper.MainLooper.Post(() => Set(value));
                }
            }

            /// <summary>The value at the dotted path from the source, watching each object on the way.</summary>
            object Resolve(string dotted)
            {
                object value = source;
                foreach (var name in dotted.Split('.', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (value == null)
                        return null;
                    if (value is INotifyPropertyChanged notifying)
                    {
                        notifying.PropertyChanged += Changed;
                        watched.Add(notifying);
                    }
                    value = value.GetType().GetProperties().FirstOrDefault(p => p.Name == name)?.GetValue(value);
                }
                return value;
            }

            void Changed(object sender, PropertyChangedEventArgs e)
            {
                if (string.IsNullOrEmpty(e.PropertyName) || $".{path}.{parameterPath}.".Contains("." + e.PropertyName + "."))
                    Update();
            }

            void Set(object value)
            {
                if (custom != null)
                {
                    custom.SetValue(value);
                    return;
                }
                switch (target)
                {
                    case "Click":
                        command = value as ICommand;
                        return;
                    case "Visible":
                    case "Hidden":
                        view.Visibility = (value is true) == (target == "Visible") ? ViewStates.Visible : ViewStates.Gone;
                        return;
                }
                var property = Property(view, target);
                property?.SetValue(view, Coerce(value, property.PropertyType));
            }

            static object Coerce(object value, Type type) =>
                value == null ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                : type.IsInstanceOfType(value) ? value
                : type == typeof(string) ? value.ToString()
                : Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);

            void Unwatch()
            {
                foreach (var notifying in watched)
                    notifying.PropertyChanged -= Changed;
                watched.Clear();
            }

            public void Dispose()
            {
                lock (watched)
                    Unwatch();
                view.Click -= Clicked;
                custom?.Dispose();
            }
        }

        /// <summary>A command run with a fixed parameter.</summary>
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
                add { }
                remove { }
            }

            public bool CanExecute(object _) => inner?.CanExecute(parameter) == true;

            public void Execute(object _) => inner?.Execute(parameter);
        }
    }
}
