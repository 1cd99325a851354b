/*
 * Lists the scanned BLE devices held in Items, each row a TextView with the device's name. A tap
 * reads the holder's AdapterPosition when it happens and hands it to the listener with this
 * adapter's type. The listener can map the position back to a device through GetItem.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Enums;
using Plugin.BLE.Abstractions.Contracts;

namespace FenveTro.Android.Adapters
{
    /// <summary>The heart-rate monitors found by the scan, one name per row; a tap reports the row.</summary>
    public class DevicesAdapter : RecyclerView.Adapter
    {
        private readonly Activity context;
        private IRecyclerViewItemClickListener listener;

        public DevicesAdapter(Activity context, List<IDevice> items, RecyclerView list)
        {
            this.context = context;
            Items = items;
        }

        /// <summary>
        /// Exposed so the scanning code can add found devices to the same list the adapter counts
        /// and binds.
        /// </summary>
        public List<IDevice> Items { get; }

        public override int ItemCount => Items.Count;

        /// <summary>
        /// Indexes Items directly; position must be within 0 to Count - 1.
        /// </summary>
        public IDevice GetItem(int position) => Items[position];

        public void SetRecyclerViewItemClickListener(IRecyclerViewItemClickListener listener) => this.listener = listener;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new DeviceViewHolder(new TextView(context));
            // The lambda captures the holder, so the position is read at tap time; with no
            // listener set, the tap is ignored.
            holder.ItemView.Click += (s, e) => listener?.OnItemClick(AdapterTypes.DevicesAdapter, holder.AdapterPosition);
            return holder;
        }

        /// <summary>
        /// Relies on OnCreateViewHolder having made ItemView a TextView.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) =>
            ((TextView)holder.ItemView).Text = Items[position].Name;

        private class DeviceViewHolder : RecyclerView.ViewHolder
        {
            public DeviceViewHolder(View view) : base(view)
            {
            }
        }
    }
}
