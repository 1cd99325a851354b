// Stand-in for Mono.Android's Android.Widget adapter views (AdapterView, AbsListView, ListView, GridView, Spinner):
// lists whose rows are built by their adapter's GetView and added as children, so the host can print and tap them.
// Tapping row N raises ItemClick; selecting in a spinner raises ItemSelected (also once when it gets an adapter).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        IAdapter adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>The adapter whose rows this view shows (stand-in only).</summary>
        public IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter oldAdapter)
                    oldAdapter.Changed -= Rebuild;
                adapter = value;
                if (adapter is BaseAdapter newAdapter)
                    newAdapter.Changed += Rebuild;
                Rebuild();
                OnAdapterSet();
            }
        }

        private protected virtual void OnAdapterSet()
        {
        }

        /// <summary>Builds one child per adapter item through GetView, laid out one under another (48dp without a height).</summary>
        internal void Rebuild()
        {
            RemoveAllViews();
            int top = 0;
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                // Every row is built at once with no view to reuse, whereas Android's lists build
                // only the visible rows and recycle them; rows get the list's current width, which
                // is 0 before the list is laid out.
                var row = adapter.GetView(i, null, this);
                if (row != null && row.Parent == null)
                {
                    AddView(row);
                    var height = row.Height > 0 ? row.Height : (int)(48 * Resources.DisplayMetrics.Density);
                    row.Layout(0, top, Width, top + height);
                    top += height;
                }
            }
        }

        /// <summary>The row at the point (-1 if none).</summary>
        public int PointToPosition(int x, int y)
        {
            // The position equals the child index here because every row is a child; x is not
            // checked.
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i).Top <= y && y < GetChildAt(i).Bottom)
                    return i;
            return -1;
        }

        /// <summary>Taps row N: raises ItemClick.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, adapter?.GetItemId(position) ?? position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public class ScrollEventArgs : EventArgs
        {
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual IListAdapter Adapter
        {
            get => RawAdapter as IListAdapter;
            set => RawAdapter = value;
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => RawAdapter as ISpinnerAdapter;
            set => RawAdapter = value;
        }

        /// <summary>As on Android, a spinner with items selects the first once it is laid out.</summary>
        private protected override void OnAdapterSet()
        {
            if (RawAdapter?.Count > 0)
                Android.OS.Looper.MainLooper.Enqueue(() => SetSelection(Math.Max(0, SelectedItemPosition)));
        }
    }
}
