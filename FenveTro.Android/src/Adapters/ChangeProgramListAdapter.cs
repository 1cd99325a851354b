/*
 * Shows each program's name in a plain TextView row. The row's click handler reads its adapter
 * position when tapped, not when the row is created, so a recycled row reports the program it now
 * shows. The tap goes to the listener set through SetRecyclerViewItemClickListener, tagged with
 * this adapter's type.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// The programs to go on with after a finished one: one row per program on Session.PrgListBg; the item id is the
    /// program's Id.
    /// </summary>
    public class ChangeProgramListAdapter : RecyclerView.Adapter
    {
        private readonly Context context;
        /// <summary>
        /// Kept by reference, not copied, so ItemCount and binding read the caller's list as it
        /// stands.
        /// </summary>
        private readonly List<DefaultWorkoutProgramModel> programs;
        private readonly RecyclerView recyclerView;
        /// <summary>
        /// Null until set; taps before that do nothing because of the null-conditional call.
        /// </summary>
        private IRecyclerViewItemClickListener listener;

        public ChangeProgramListAdapter(Context context, List<DefaultWorkoutProgramModel> programs, RecyclerView recyclerView)
        {
            this.context = context;
            this.programs = programs;
            this.recyclerView = recyclerView;
        }

        public override int ItemCount => programs.Count;

        /// <summary>
        /// Indexes programs directly, so position must lie within 0 to Count - 1.
        /// </summary>
        public override long GetItemId(int position) => programs[position].Id;

        public void SetRecyclerViewItemClickListener(IRecyclerViewItemClickListener listener)
        {
            this.listener = listener;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var row = new TextView(context);
            // Checked only when a row is created, so rows made while PrgListBg is null keep the
            // default background.
            if (Session.PrgListBg != null)
                row.Background = new BitmapDrawable(context.Resources, Session.PrgListBg);
            // GetChildAdapterPosition can return -1 (RecyclerView.NoPosition) for a row no longer
            // attached, and that value is passed on unchanged.
            row.Click += (s, e) => listener?.OnItemClick(AdapterTypes.ChangeProgramListAdapter, recyclerView.GetChildAdapterPosition(row));
            return new Holder(row);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((TextView)holder.ItemView).Text = programs[position].Name;
        }

        /// <summary>
        /// Adds nothing to ViewHolder; binding casts ItemView to the TextView made in
        /// OnCreateViewHolder.
        /// </summary>
        private sealed class Holder : RecyclerView.ViewHolder
        {
            public Holder(View itemView) : base(itemView)
            {
            }
        }
    }
}
