using System.Collections.ObjectModel;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// The workout types a custom workout can be named after (the summary's drop-down): row 0 is the
    /// entry for typing a name, the others a saved type with a delete button. A tap reports the row
    /// to the activity (IRecyclerViewItemClickListener); delete publishes DeleteWorkoutTypeMessage.
    /// </summary>
    public class CustomSpinnerAdapter : RecyclerView.Adapter
    {
        private readonly Activity context;
        private readonly ObservableCollection<WorkoutTypesCache> types;

        public CustomSpinnerAdapter(Activity context, ObservableCollection<WorkoutTypesCache> types)
        {
            this.context = context;
            this.types = types ?? new ObservableCollection<WorkoutTypesCache>();
        }

        public override int ItemCount => types.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new SpinnerItemsViewHolder(context.LayoutInflater.Inflate(Resource.Layout.custom_spinner_item, parent, false));
            holder.textView.Click += (s, e) => (context as IRecyclerViewItemClickListener)?.OnItemClick(AdapterTypes.CustomSpinnerAdapter, holder.AdapterPosition);
            holder.imgDeleteWorkoutType.Click += (s, e) => Mvx.IoCProvider.Resolve<IMvxMessenger>()
                .Publish(new DeleteWorkoutTypeMessage(this, types[holder.AdapterPosition].TypeId));
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = (SpinnerItemsViewHolder)holder;
            row.textView.Text = types[position].Name;
            row.imgDeleteWorkoutType.Visibility = position == 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
