// Stand-in for MvvmCross's layout binding (MvvmCross.Binding: the MvxBind attribute and its binding engine): a view
// inflated with local:MvxBind="Target Path[, Converter=Name[, ConverterParameter=Value]]; ..." is bound to the data
// context of the binding context it was inflated for. Targets: Click (runs the command at the path), any settable
// property of the view (Text, ItemsSource, ItemClick, Enabled, Checked, ...) and Visible (bool -> Visibility).
// Values follow the data context's PropertyChanged (any property: the path is read again).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<MvxViewBinding> bindings = new List<MvxViewBinding>();
        object dataContext;

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                foreach (var binding in bindings)
                    binding.SetSource(value);
            }
        }

        /// <summary>Binds the views of the tree that carry MvxBind to this context's data context.</summary>
        public void BindTree(View root)
        {
            if (root.MvxBind != null)
                foreach (var part in root.MvxBind.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    var binding = new MvxViewBinding(root, part);
                    bindings.Add(binding);
                    binding.SetSource(dataContext);
                }
            if (root is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    BindTree(group.GetChildAt(i));
        }
    }

    /// <summary>One "Target Path" of an MvxBind attribute.</summary>
    sealed class MvxViewBinding
    {
        readonly View target;
        readonly string targetName;
        readonly string[] path;
        readonly IMvxValueConverter converter;
        readonly string converterParameter;
        object source;
        object lastValue = new object();

        public MvxViewBinding(View target, string description)
        {
            this.target = target;
            var parts = description.Split(',', StringSplitOptions.TrimEntries);
            var head = parts[0].Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            targetName = head[0];
            path = head.Length > 1 && head[1] != "." ? head[1].Split('.') : Array.Empty<string>();
            string Option(string name) => parts.Skip(1).Select(p => p.Split('=', 2)).FirstOrDefault(p => p[0].Trim() == name)?[1].Trim();
            if (Option("Converter") is string converterName)
                converter = Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>().Find(converterName)
                    ?? throw new InvalidOperationException("No value converter is registered as " + converterName);
            converterParameter = Option("ConverterParameter");
            if (targetName == "Click")
                target.Click += (s, e) =>
                {
                    if (Value() is ICommand command && command.CanExecute(null))
                        command.Execute(null);
                };
        }

        public void SetSource(object value)
        {
            if (source is INotifyPropertyChanged old)
                old.PropertyChanged -= SourceChanged;
            source = value;
            if (source is INotifyPropertyChanged observed)
                observed.PropertyChanged += SourceChanged;
            lastValue = new object();
            Apply();
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e) => Android.OS.Looper.MainLooper.Post(Apply);

        object Value()
        {
            object value = source;
            foreach (var name in path)
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return converter == null ? value : converter.Convert(value, typeof(object), converterParameter, CultureInfo.CurrentCulture);
        }

        void Apply()
        {
            if (targetName == "Click")
                return;
            var value = Value();
            if (Equals(value, lastValue))
                return;
            lastValue = value;
            if (targetName == "Visible")
            {
                target.Visibility = value is true ? ViewStates.Visible : ViewStates.Gone;
                return;
            }
            var property = target.GetType().GetProperty(targetName)
                ?? throw new InvalidOperationException($"{target.GetType().Name} has no property {targetName} to bind");
            if (property.PropertyType == typeof(string))
                value = value == null ? null : Convert.ToString(value, CultureInfo.CurrentCulture);
            property.SetValue(target, value);
        }
    }
}
