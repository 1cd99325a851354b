// Stand-in for MvvmCross's binding target side (MvvmCross.Binding.Bindings.Target: IMvxTargetBinding,
// MvxTargetBinding, MvxConvertingTargetBinding and their typed forms; .Construction: IMvxTargetBindingFactoryRegistry)
// and binding contexts (MvvmCross.Binding.BindingContext). Custom bindings are registered by name for a view type and
// made by the binding engine (MvxBindingEngine) for MvxBind targets; a context binds its views to its data context.
using System;
using System.Collections.Generic;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetValueType { get; }

        MvxBindingMode DefaultMode { get; }

        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        void SubscribeToEvents();

        void SetValue(object value);
    }

    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>A binding to a property of a target object (a view).</summary>
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; }

        public abstract Type TargetValueType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public virtual void SubscribeToEvents()
        {
        }

        public abstract void SetValue(object value);

        protected void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    public abstract class MvxTargetBinding<TTarget, TValue> : MvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) : base(target)
        {
        }

        protected new TTarget Target => (TTarget)base.Target;

        public override Type TargetValueType => typeof(TValue);

        public override void SetValue(object value) => SetValue((TValue)value);

        protected abstract void SetValue(TValue value);
    }

    /// <summary>A binding that sets the value on the UI thread through SetValueImpl while the target is alive.</summary>
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target != null)
                Android.OS.Looper.MainLooper.Post(() => SetValueImpl(target, value));
        }

        protected abstract void SetValueImpl(object target, object value);
    }

    public abstract class MvxConvertingTargetBinding<TTarget, TValue> : MvxConvertingTargetBinding where TTarget : class
    {
        protected MvxConvertingTargetBinding(TTarget target) : base(target)
        {
        }

        protected new TTarget Target => (TTarget)base.Target;

        public override Type TargetValueType => typeof(TValue);

        protected override void SetValueImpl(object target, object value) => SetValueImpl((TTarget)target, (TValue)value);

        protected abstract void SetValueImpl(TTarget target, TValue value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        /// <summary>Registers a factory for the custom binding name on views of type TView.</summary>
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class;

        /// <summary>Creates the binding named for the target, if a factory for its type is registered.</summary>
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly Dictionary<string, List<(Type, Func<object, IMvxTargetBinding>)>> factories = new();

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
        {
            if (!factories.TryGetValue(customName, out var list))
                factories[customName] = list = new List<(Type, Func<object, IMvxTargetBinding>)>();
            list.Add((typeof(TView), target => creator((TView)target)));
        }

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null || !factories.TryGetValue(targetName, out var list))
                return false;
            foreach (var (type, creator) in list)
                if (type.IsInstanceOfType(target))
                {
                    binding = creator(target);
                    return true;
                }
            return false;
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<Android.Views.View> roots = new List<Android.Views.View>();
        readonly List<IDisposable> bindings = new List<IDisposable>();
        object dataContext;

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                bindings.ForEach(b => b.Dispose());
                bindings.Clear();
                if (value != null)
                    roots.ForEach(root => bindings.Add(MvxBindingEngine.Bind(root, value)));
            }
        }

        /// <summary>Binds the views under root (a layout inflated for this context) to the data context, now and after each change.</summary>
        internal void AddRoot(Android.Views.View root)
        {
            roots.Add(root);
            if (dataContext != null)
                bindings.Add(MvxBindingEngine.Bind(root, dataContext));
        }
    }
}
