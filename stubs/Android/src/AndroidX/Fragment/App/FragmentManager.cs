// Stand-in for AndroidX.Fragment.App.FragmentManager and FragmentTransaction: the fragments of an activity (or of a
// parent fragment). Transactions (add, replace, remove, show, hide, attach, detach) run on the UI thread's next turn
// after Commit, or at once with CommitNow / ExecutePendingTransactions; each fragment is brought to its host's
// lifecycle state (OnAttach, OnCreate, OnCreateView with the view added to its container, OnViewCreated,
// OnActivityCreated, OnStart, OnResume; removal runs the reverse). The back stack undoes a transaction.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly Func<FragmentActivity> host;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(Func<FragmentActivity> host, Fragment parent)
        {
            this.host = host;
            Parent = parent;
        }

        internal Fragment Parent { get; }

        public IList<Fragment> Fragments => added.ToList();

        public bool IsDestroyed => host()?.IsDestroyed ?? true;

        /// <summary>The lifecycle level fragments follow: the parent fragment's or the activity's.</summary>
        int HostLevel => Parent != null ? Parent.Level : host()?.State switch
        {
            ActivityState.Created or ActivityState.Stopped => 1,
            ActivityState.Started or ActivityState.Paused => 2,
            ActivityState.Resumed => 3,
            _ => 0,
        };

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions()
        {
            bool any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var transaction = pending[0];
                pending.RemoveAt(0);
                Run(transaction);
            }
            return any;
        }

        public void PopBackStack() => Looper.MainLooper.Enqueue(() => PopBackStackImmediate());

        /// <summary>Undoes the last back-stack transaction; false when the back stack is empty.</summary>
        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0)
                return false;
            var transaction = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            foreach (var op in Enumerable.Reverse(transaction.Ops))
                Undo(op);
            return true;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            Looper.MainLooper.Enqueue(() => ExecutePendingTransactions());
        }

        internal void Run(FragmentTransaction transaction)
        {
            foreach (var op in transaction.Ops)
                Do(op);
            if (transaction.AddedToBackStack)
                backStack.Add(transaction);
        }

        void Do(FragmentTransaction.Op op)
        {
            switch (op.Kind)
            {
                case FragmentTransaction.OpKind.Add:
                    Add(op.Fragment, op.ContainerId, op.Tag);
                    break;
                case FragmentTransaction.OpKind.Replace:
                    op.Removed = added.Where(f => f.Id == op.ContainerId).ToList();
                    foreach (var old in op.Removed)
                        Remove(old);
                    Add(op.Fragment, op.ContainerId, op.Tag);
                    break;
                case FragmentTransaction.OpKind.Remove:
                    Remove(op.Fragment);
                    break;
                case FragmentTransaction.OpKind.Show:
                case FragmentTransaction.OpKind.Hide:
                    SetHidden(op.Fragment, op.Kind == FragmentTransaction.OpKind.Hide);
                    break;
                case FragmentTransaction.OpKind.Detach:
                    op.Fragment.IsDetached = true;
                    MoveTo(op.Fragment, 0, detachOnly: true);
                    break;
                case FragmentTransaction.OpKind.Attach:
                    op.Fragment.IsDetached = false;
                    MoveTo(op.Fragment, HostLevel);
                    break;
            }
        }

        void Undo(FragmentTransaction.Op op)
        {
            switch (op.Kind)
            {
                case FragmentTransaction.OpKind.Add:
                    Remove(op.Fragment);
                    break;
                case FragmentTransaction.OpKind.Replace:
                    Remove(op.Fragment);
                    foreach (var old in op.Removed)
                        Add(old, op.ContainerId, old.Tag);
                    break;
                case FragmentTransaction.OpKind.Remove:
                    Add(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                    break;
                case FragmentTransaction.OpKind.Show:
                case FragmentTransaction.OpKind.Hide:
                    SetHidden(op.Fragment, op.Kind == FragmentTransaction.OpKind.Show);
                    break;
                case FragmentTransaction.OpKind.Detach:
                    op.Fragment.IsDetached = false;
                    MoveTo(op.Fragment, HostLevel);
                    break;
                case FragmentTransaction.OpKind.Attach:
                    op.Fragment.IsDetached = true;
                    MoveTo(op.Fragment, 0, detachOnly: true);
                    break;
            }
        }

        void Add(Fragment fragment, int containerId, string tag)
        {
            // An already added fragment is skipped silently here; AndroidX throws
            // IllegalStateException when a transaction adds a fragment that is already added.
            if (added.Contains(fragment))
                return;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.FragmentManager = this;
            fragment.IsRemoving = false;
            added.Add(fragment);
            MoveTo(fragment, HostLevel);
        }

        void Remove(Fragment fragment)
        {
            if (!added.Remove(fragment))
                return;
            fragment.IsRemoving = true;
            MoveTo(fragment, 0);
            fragment.FragmentManager = null;
        }

        static void SetHidden(Fragment fragment, bool hidden)
        {
            // No OnHiddenChanged call follows here; AndroidX calls it on the fragment whenever
            // Show or Hide changes its hidden state.
            fragment.IsHidden = hidden;
            if (fragment.View != null)
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>Every added fragment follows the host to its new level (called by the host).</summary>
        internal void DispatchLevel()
        {
            int level = HostLevel;
            foreach (var fragment in added.ToList())
                if (!fragment.IsDetached)
                    MoveTo(fragment, level);
        }

        ViewGroup Container(int id) => id == 0 ? null : (Parent != null ? Parent.View?.FindViewById(id) : host()?.FindViewById(id)) as ViewGroup;

        /// <summary>Runs the lifecycle calls that bring a fragment up or down to the level.</summary>
        void MoveTo(Fragment f, int level, bool detachOnly = false)
        {
            var activity = host();
            if (f.Activity == null && level > 0 && activity != null)
            {
                f.Activity = activity;
                f.OnAttach(activity);
                // The saved-state bundle is always null here, in OnCreate and the view calls
                // below; AndroidX passes the fragment's saved state when it is recreated.
                f.OnCreate(null);
            }
            if (f.Level < 1 && level >= 1 && f.Activity != null)
            {
                f.Level = 1;
                var container = Container(f.Id);
                var view = f.PerformCreateView(container);
                f.View = view;
                if (view != null)
                {
                    // With no container found, the view is left unattached here; AndroidX throws
                    // IllegalArgumentException when no view has the fragment's container id.
                    if (container != null && view.Parent == null)
                        container.AddView(view);
                    if (f.IsHidden)
                        view.Visibility = ViewStates.Gone;
                    f.OnViewCreated(view, null);
                }
                f.OnActivityCreated(null);
                f.ChildManager?.DispatchLevel();
            }
            if (f.Level < 2 && level >= 2)
            {
                f.Level = 2;
                f.PerformStart();
                f.ChildManager?.DispatchLevel();
            }
            if (f.Level < 3 && level >= 3)
            {
                f.Level = 3;
                f.OnResume();
                f.ChildManager?.DispatchLevel();
            }
            if (f.Level > 2 && level <= 2)
            {
                f.Level = 2;
                f.ChildManager?.DispatchLevel();
                f.OnPause();
            }
            if (f.Level > 1 && level <= 1)
            {
                f.Level = 1;
                f.ChildManager?.DispatchLevel();
                f.PerformStop();
            }
            if (f.Level > 0 && level <= 0)
            {
                f.Level = 0;
                f.ChildManager?.DispatchLevel();
                f.PerformDestroyView();
                if (f.View?.Parent is ViewGroup parent)
                    parent.RemoveView(f.View);
                f.View = null;
            }
            if (level <= 0 && !detachOnly && f.Activity != null)
            {
                f.OnDestroy();
                f.OnDetach();
                f.Activity = null;
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        internal enum OpKind
        {
            Add,
            Replace,
            Remove,
            Show,
            Hide,
            Attach,
            Detach,
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public List<Fragment> Removed = new List<Fragment>();
        }

        internal List<Op> Ops { get; } = new List<Op>();

        internal bool AddedToBackStack { get; private set; }

        FragmentTransaction With(OpKind kind, Fragment fragment, int containerId = 0, string tag = null)
        {
            Ops.Add(new Op { Kind = kind, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With(OpKind.Add, fragment, containerViewId);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => With(OpKind.Add, fragment, containerViewId, tag);

        public FragmentTransaction Add(Fragment fragment, string tag) => With(OpKind.Add, fragment, 0, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With(OpKind.Replace, fragment, containerViewId);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => With(OpKind.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => With(OpKind.Remove, fragment);

        public FragmentTransaction Show(Fragment fragment) => With(OpKind.Show, fragment);

        public FragmentTransaction Hide(Fragment fragment) => With(OpKind.Hide, fragment);

        public FragmentTransaction Attach(Fragment fragment) => With(OpKind.Attach, fragment);

        public FragmentTransaction Detach(Fragment fragment) => With(OpKind.Detach, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            // The name is ignored here; AndroidX keeps it so the back stack can be popped down to
            // a named entry.
            AddedToBackStack = true;
            return this;
        }

        public int Commit()
        {
            // A second Commit of the same transaction queues it again here; AndroidX throws
            // IllegalStateException when commit is called twice.
            manager.Enqueue(this);
            // Always 0 here; AndroidX returns the back-stack entry id, or -1 when AddToBackStack
            // was not called.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        /// <summary>
        /// A back-stack transaction runs and is pushed here; AndroidX's CommitNow throws
        /// IllegalStateException when AddToBackStack was called.
        /// </summary>
        public void CommitNow() => manager.Run(this);

        public void CommitNowAllowingStateLoss() => CommitNow();
    }
}
