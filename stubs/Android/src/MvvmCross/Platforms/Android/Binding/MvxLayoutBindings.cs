// Stand-in for MvvmCross's binding of Android layouts (the local:MvxBind attribute, "Target Source; Target Source"):
// the views of a layout inflated for a data context (an MvxActivity's content, a list row) are bound to it. Targets:
// Text (an EditText also writes what is typed back), Checked, Visible, ItemsSource and ItemClick of the Mvx lists, and
// Click, which runs the command. An object on the source path that raises PropertyChanged updates the view.
// No converters or binding modes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxLayoutBindings
    {
        static readonly ConditionalWeakTable<View, string> specs = new ConditionalWeakTable<View, string>();

        /// <summary>Keeps a view's MvxBind text from its layout.</summary>
        internal static void Remember(View view, string spec) => specs.AddOrUpdate(view, spec);

        /// <summary>Binds the view and its descendants (not the rows of lists, which bind to their items) to the source.</summary>
        public static void Bind(View view, object source)
        {
            if (source == null || view == null)
                return;
            if (specs.TryGetValue(view, out var spec))
                foreach (var clause in spec.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    var parts = clause.Split(' ', 2, StringSplitOptions.TrimEntries);
                    BindOne(view, parts[0], parts.Length > 1 ? parts[1] : "", source);
                }
            if (view is ViewGroup group && view is not AndroidX.RecyclerView.Widget.RecyclerView && view is not AdapterView)
                for (int i = 0; i < group.ChildCount; i++)
                    Bind(group.GetChildAt(i), source);
        }

        static void BindOne(View view, string target, string path, object source)
        {
            if (target == "Click")
            {
                view.Click += (s, e) =>
                {
                    if (Value(source, path) is ICommand command && command.CanExecute(null))
                        command.Execute(null);
                };
                return;
            }
            var names = path.Split('.', StringSplitOptions.RemoveEmptyEntries);
            var watched = new List<INotifyPropertyChanged>();
            void Update()
            {
                Watch();
                var value = Value(source, path);
                switch (target, view)
                {
                    case ("Text", TextView text) when text.Text != (value?.ToString() ?? ""):
                        text.Text = value?.ToString() ?? "";
                        break;
                    case ("Checked", CompoundButton button):
                        button.Checked = value is true;
                        break;
                    case ("Visible", _):
                        view.Visibility = value is true ? ViewStates.Visible : ViewStates.Gone;
                        break;
                    case ("ItemsSource", MvxRecyclerView recycler):
                        recycler.ItemsSource = value as IEnumerable;
                        break;
                    case ("ItemsSource", MvxListView list):
                        list.ItemsSource = value as IEnumerable;
                        break;
                    case ("ItemClick", MvxRecyclerView recycler):
                        recycler.ItemClick = value as ICommand;
                        break;
                }
            }
            // Each object on the path that raises PropertyChanged for the next name updates the view.
            void Watch()
            {
                object owner = source;
                for (int i = 0; owner != null && i < names.Length; i++)
                {
                    var name = names[i];
                    if (owner is INotifyPropertyChanged notifying && !watched.Exists(w => ReferenceEquals(w, notifying)))
                    {
                        watched.Add(notifying);
                        notifying.PropertyChanged += (s, e) =>
                        {
                            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                                Looper.MainLooper.Post(Update);
                        };
                    }
                    owner = Value(owner, name);
                }
            }
            Update();
            if (target == "Text" && view is EditText edit)
                edit.AfterTextChanged += (s, e) => Property(source, path, out var owner)?.SetValue(owner, edit.Text);
        }

        /// <summary>
        /// The value at the dotted property path of the source ("" or "." is the source itself); null on the way, or a
        /// getter that throws, gives null (MvvmCross logs a failed binding and goes on).
        /// </summary>
        static object Value(object source, string path)
        {
            try
            {
                var property = Property(source, path, out var owner);
                return path is "" or "." ? source : owner == null ? null : property?.GetValue(owner);
            }
            catch (System.Reflection.TargetInvocationException)
            {
                return null;
            }
        }

        static System.Reflection.PropertyInfo Property(object source, string path, out object owner)
        {
            owner = source;
            var names = path.Split('.', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; owner != null && i < names.Length - 1; i++)
                owner = owner.GetType().GetProperty(names[i])?.GetValue(owner);
            return names.Length == 0 || owner == null ? null : owner.GetType().GetProperty(names[^1]);
        }
    }
}
