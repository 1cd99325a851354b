/*
 * RecyclerView adapter for workout entries whose list starts with a synthetic "WORKOUT SUMMARY"
 * row of Id 0, placed before the given entries by both the constructor and UpdateList. The
 * selected row index lives in the static SelectedItem, which OnBindViewHolder uses for
 * highlighting and which GetItemId and RemoveItem overwrite. Row clicks become adapter positions
 * sent to the listener set through SetRecyclerViewItemClickListener, which has to be set before
 * the first click. The static IsPhoneLayout chooses which highlight drawable is used.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Content.Res;
using FenveTro.MVVM.Enums;
using Android.Content;

namespace FenveTro.Android.Adapters
{
    public class WorkoutStatsListAdapter : RecyclerView.Adapter
    {
        private IRecyclerViewItemClickListener recyclerViewItemClickListener;
        private readonly RecyclerView recyclerView;

        private List<WorkoutEntryModel> workouts = new List<WorkoutEntryModel>();
        private readonly LayoutInflater inflater;

        /// <summary>
        /// Static, so every instance of this adapter shares one selected index, and it survives
        /// after an adapter is replaced.
        /// </summary>
        public static int SelectedItem { get; set; }
        public static bool IsPhoneLayout { get; set; }

        public WorkoutStatsListAdapter(Context context, List<WorkoutEntryModel> model, RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;

            // With the summary row first, the caller's entry at index i appears at position i + 1.
            workouts = new List<WorkoutEntryModel>()
            {
                new WorkoutEntryModel()
                {
                    Id = 0,
                    Name="WORKOUT SUMMARY",
                }
            };


            if (model != null)
            {
                workouts.AddRange(model);
            }
            
            inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public override int ItemCount => workouts.Count;

        /// <summary>
        /// Only a position equal to ItemCount is pulled back: with 3 rows, 3 becomes 2, and -1
        /// becomes 0. The result is also stored as SelectedItem, so asking for an id moves the
        /// highlight.
        /// </summary>
        public override long GetItemId(int position)
        {
            if (position == ItemCount)
            {
                position--;
            }

            if (position < 0)
                position = 0;

            SelectedItem = position;

            return workouts[position].Id;
        }

        public void SetRecyclerViewItemClickListener(IRecyclerViewItemClickListener recyclerViewItemClickListener)
        {
            this.recyclerViewItemClickListener = recyclerViewItemClickListener;
        }

        /// <summary>
        /// Negative positions count as 0. After removal the row that slid into the gap is selected,
        /// or the new last row if the last one went: with 4 rows, removing 3 selects 2 and removing
        /// 1 selects 1; removing the only row leaves -1. Nothing is notified, so the caller must
        /// tell the RecyclerView.
        /// </summary>
        public int RemoveItem(int workoutPosition)
        {
            if (workoutPosition < 0)
            {
                workoutPosition = 0;
            }

            workouts.RemoveAt(workoutPosition);
            // Select the workout that took place of the deleted one
            // Needed to properly highlight the selected workout 
            if (workoutPosition == workouts.Count)
                SelectedItem = workouts.Count-1;
            else
                SelectedItem = workoutPosition;
            if (workouts.Count > 1)
                return SelectedItem;
            else
                return SelectedItem;

        }

        /// <summary>
        /// Rebuilds the list with the summary row first; SelectedItem is kept and no change is
        /// notified, so the caller refreshes the view.
        /// </summary>
        public void UpdateList(List<WorkoutEntryModel> workouts)
        {
            this.workouts = new List<WorkoutEntryModel>()
            {
                new WorkoutEntryModel()
                {
                    Id = 0,
                    Name="WORKOUT SUMMARY",
                }
            };


            if (workouts != null)
            {
                this.workouts.AddRange(workouts);
            }
        }

        /// <summary>
        /// A focused row gets light grey at alpha 50 of 255; losing focus restores the border
        /// drawable.
        /// </summary>
        void Item_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var b = sender as View;
            // Change background color for selected item
            if (b.IsFocused)
            {
                b.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                b.Background.Alpha = 50;
            }
            else
                b.SetBackgroundResource(Resource.Drawable.border);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            StatsListViewHolder viewHolder = (StatsListViewHolder)holder;
            WorkoutEntryModel model = workouts[position];


            // Remove-then-add keeps one handler per recycled row view across rebinds.
            viewHolder.ItemView.Click -= Item_Click;
            viewHolder.ItemView.Click += Item_Click;

            viewHolder.ItemView.FocusChange -= Item_FocusChange;
            viewHolder.ItemView.FocusChange += Item_FocusChange;

            // Set typeface/fonts
            viewHolder.TextView.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            viewHolder.TextView2.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            
            // The Id is passed as the position, so the date line is hidden for the summary row and
            // for any other entry with Id 0.
            viewHolder.Update(model.Name, model.FormattedCompletedOn, model.Id);


            // On non-phone layouts the highlight drawable id is also stored under tagSelectedView,
            // next to the background itself.
            if (position == SelectedItem)
            {
                if (!IsPhoneLayout)
                {
                    viewHolder.ItemView.SetTag(Resource.Id.tagSelectedView, Resource.Drawable.background_nonpurchased_workout);
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.background_nonpurchased_workout);
                }
                else
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.background_statTVlist);
                viewHolder.TextView.SetTextColor(Color.Black);
                viewHolder.ItemView.Alpha = 255;
            }
            else
            {
                // Unselected rows get white text, a transparent background and a matching
                // transparent tag, clearing any highlight left from a recycled row.
                viewHolder.TextView.SetTextColor(Color.White);
                viewHolder.ItemView.Background?.Dispose();
                viewHolder.ItemView.SetBackgroundResource(global::Android.Resource.Color.Transparent);
                //Set no background to tag
                viewHolder.ItemView.SetTag(Resource.Id.tagSelectedView, global::Android.Resource.Color.Transparent);

            }
                
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = inflater.Inflate(Resource.Layout.WorkoutListItemLayout, parent, false);
            StatsListViewHolder viewHolder = new StatsListViewHolder(view);
            return viewHolder;
        }

        private void Item_Click(object sender, EventArgs e)
        {
            // The position is read at click time, so it reflects inserts and removals since
            // binding; it can be RecyclerView.NO_POSITION (-1) if the view has no current adapter
            // position.
            int position = recyclerView.GetChildAdapterPosition((View)sender);
            recyclerViewItemClickListener.OnItemClick(AdapterTypes.WorkoutStatsListAdapter, position);
        }

        public void UptateCustomWorkoutName(int position, string title)
        {
            // The position counts the summary row, so the caller's first entry is position 1; the
            // whole list is redrawn afterwards.
            workouts[position].Name = title;
            NotifyDataSetChanged();
        }
    }
}
