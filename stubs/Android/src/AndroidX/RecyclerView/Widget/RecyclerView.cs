// Stand-in for AndroidX.RecyclerView.Widget (Xamarin.AndroidX.RecyclerView): RecyclerView with its Adapter,
// ViewHolder and layout managers. Every item is bound (no recycling): the adapter's view holders are created and
// bound for each position and their item views added as children, again on each NotifyDataSetChanged (the discarded
// holders go to the adapter's OnViewRecycled).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;
        LayoutManager layoutManager;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool HasFixedSize { get; set; }

        public virtual Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
                this.adapter.Changed -= Rebuild;
            RecycleAll();
            this.adapter = adapter;
            if (adapter != null)
                adapter.Changed += Rebuild;
            Rebuild();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            if (layout != null)
                layout.RecyclerView = this;
        }

        public void SmoothScrollToPosition(int position)
        {
        }

        /// <summary>The adapter position of an item view, or -1.</summary>
        public int GetChildAdapterPosition(View child) => holders.Find(h => h.ItemView == child)?.AdapterPosition ?? -1;

        /// <summary>Creates and binds a view holder for every item and shows their item views.</summary>
        void Rebuild()
        {
            RecycleAll();
            for (int i = 0; adapter != null && i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                if (holder.ItemView.Parent == null)
                    AddView(holder.ItemView);
            }
        }

        /// <summary>Removes the item views and hands their view holders back to the adapter that made them.</summary>
        void RecycleAll()
        {
            RemoveAllViews();
            foreach (var holder in holders)
            {
                holder.AdapterPosition = -1;
                adapter?.OnViewRecycled(holder);
            }
            holders.Clear();
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => -1;

            /// <summary>Called when a view holder is discarded, to release what it holds.</summary>
            public virtual void OnViewRecycled(ViewHolder holder)
            {
            }

            public void NotifyDataSetChanged() => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }

            /// <summary>The item view shown for the adapter position, or null.</summary>
            public View FindViewByPosition(int position) => RecyclerView?.holders.Find(h => h.AdapterPosition == position)?.ItemView;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; } = Vertical;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}
