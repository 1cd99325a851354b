using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// The workouts a week popup can add: one row per video with its title; the item id is the video's Id. The list is
    /// copied, as the caller clears it after handing it over.
    /// </summary>
    public class DialogListAdapter : RecyclerView.Adapter
    {
        private readonly List<VideoResult> videos;
        private readonly RecyclerView recyclerView;
        private IRecyclerViewItemClickListener listener;

        public DialogListAdapter(Context context, List<VideoResult> videos, RecyclerView recyclerView)
        {
            this.videos = videos?.ToList() ?? new List<VideoResult>();
            this.recyclerView = recyclerView;
        }

        public override int ItemCount => videos.Count;

        public override long GetItemId(int position) => videos[position].Id;

        public void SetRecyclerViewItemClickListener(IRecyclerViewItemClickListener listener)
        {
            this.listener = listener;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var row = new TextView(parent.Context);
            row.Click += (s, e) => listener?.OnItemClick(AdapterTypes.DialogListAdapter, recyclerView.GetChildAdapterPosition(row));
            return new Holder(row);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((TextView)holder.ItemView).Text = videos[position].Title;
        }

        private sealed class Holder : RecyclerView.ViewHolder
        {
            public Holder(View itemView) : base(itemView)
            {
            }
        }
    }
}
