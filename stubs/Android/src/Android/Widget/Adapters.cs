// Stand-in for Mono.Android's Android.Widget adapters (IAdapter, IListAdapter, ISpinnerAdapter, BaseAdapter,
// BaseAdapter<T>, ArrayAdapter<T>): the item source of a list. NotifyDataSetChanged makes the lists that show the
// adapter rebuild their rows through GetView.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>Rebuilds the rows of every list showing this adapter.</summary>
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromObject(this[position]);
    }

    /// <summary>Rows from a layout whose text view (textViewResourceId) shows each item's ToString().</summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource, textViewResourceId;
        readonly List<T> objects;

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            this.objects = objects.ToList();
        }

        public override int Count => objects.Count;

        public override T this[int position] => objects[position];

        public override long GetItemId(int position) => position;

        /// <summary>
        /// Android's ArrayAdapter keeps this layout for its drop-down rows, but this stub ignores
        /// it.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            // If the row has no text view with that id and is not a TextView itself, this stub
            // returns the row unfilled, whereas Android's ArrayAdapter throws.
            var text = view.FindViewById<TextView>(textViewResourceId) ?? view as TextView;
            if (text != null)
                text.Text = objects[position]?.ToString();
            return view;
        }
    }
}
