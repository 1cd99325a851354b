/*
 * Backs a reorderable Android list in one of two modes chosen at construction: program-day videos
 * or category tags. In category mode, GetView binds each tag's name and checkbox. The checkbox
 * handlers write IsActive back to the tag, record toggles in the shared checkChange array and
 * report turn-on or turn-off analytics events. SwapItems exchanges two rows and their ordinals,
 * reports a reorder event and refreshes the list through NotifyDataSetChanged. In program-day mode
 * it also moves the dragged video into the target's day, adds or drops day-off placeholders,
 * renumbers ordinals per day and starts a background save of the week.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// Rows are addressed by index into Items, so each position-based member casts Items to the
    /// mode's model type and indexes the resulting list; those casts rely on the items matching the
    /// mode given to the constructor.
    /// </summary>
    public class DraggableListAdapter : BaseAdapter, IDraggableListAdapter
    {
        /// <summary>
        /// Replaced as a whole by SwapItems with the reordered sequence; GetView, GetItem and Count
        /// read whatever value is current.
        /// </summary>
        public IEnumerable<MvvmCross.ViewModels.MvxViewModel> Items { get; set; }
        /// <summary>
        /// Starts at int.MinValue as a sentinel until a swap stores the destination index of the
        /// last moved row.
        /// </summary>
        public int mMobileCellPosition { get; set; }

        private readonly Activity context;
        /// <summary>
        /// Static, so it is shared by all instances and reallocated by each category-mode
        /// construction. Index i flips on every checkbox change at row i, and the extra last slot
        /// is set true by any swap.
        /// </summary>
        public static bool[] checkChange;

        /// <summary>
        /// Analytics event names; the defaults apply to plain categories and the constructor
        /// overrides some per mode, with workout and nutrition modes keeping the default turn-on
        /// name.
        /// </summary>
        readonly string textCategoryTurnOn = "EditCategoryTurnOn";
        readonly string textCategoryTurnOff = "EditCategoryTurnOff";
        readonly string textEditCategoryReorder = "EditCategoryReorder";

        /// <summary>
        /// Called with an event name and a detail string (a category name, or "source &gt; target"
        /// for reorders); when it is null the events are skipped.
        /// </summary>
        private readonly Action<string, string> OnAnalyticsEvent;

        /// <summary>
        /// Selects the model type of Items and the branch each method takes: UserProgramDays means
        /// UserProgramVideos rows, any other value means TagResult rows.
        /// </summary>
        readonly UserTagOrderFor userTagOrderFor;

        // MyProgramViewModel
        private MyProgramViewModel myProgramViewModel { get; set; }

        public DraggableListAdapter(Activity context, IEnumerable<MvvmCross.ViewModels.MvxViewModel> items, UserTagOrderFor userTagOrderFor, Action<string, string> OnAnalyticsEvent, MyProgramViewModel myProgramViewModel = null)
        {
            this.OnAnalyticsEvent = OnAnalyticsEvent;
            this.context = context;
            this.userTagOrderFor = userTagOrderFor;
            // Videos are sorted by day so videos of the same day sit together, and tags by their
            // stored Ordinal. ToList builds a new list, but the item objects stay shared with the
            // caller, so later changes to Ordinal, IsActive or DayNumber are visible through the
            // caller's references.
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
            {
                this.Items = items.Cast<UserProgramVideos>().OrderBy(x => x.DayNumber).ToList();
                // Only program-day mode keeps the view model, since SaveWeek is the only user of
                // it.
                this.myProgramViewModel = myProgramViewModel;
            }
            else
            {
                this.Items = items.Cast<TagResult>().OrderBy(x => x.Ordinal).ToList();
            }
            mMobileCellPosition = int.MinValue;
            switch (userTagOrderFor)
            {
                case UserTagOrderFor.WorkoutCategories:
                    textEditCategoryReorder = "EditWorkoutCategoryReorder";
                    textCategoryTurnOff = "EditWorkoutCategoryTurnOff";
                    break;
                case UserTagOrderFor.NutritionCategories:
                    textEditCategoryReorder = "EditNutritionsCategoryReorder";
                    textCategoryTurnOff = "EditNutritionsCategoryTurnOff";
                    break;
                // PRIVERENCategories is the only mode that also renames the turn-on event.
                case UserTagOrderFor.PRIVERENCategories:
                    textEditCategoryReorder = "EditPRIVERENCategoryReorder";
                    textCategoryTurnOn = "EditPRIVERENCategoryTurnOn";
                    textCategoryTurnOff = "EditPRIVERENCategoryTurnOff";
                    break;
            }
            // Sized one past the tag count: slots 0 to n-1 track rows and slot n records that a
            // reorder happened. For 4 tags the array has 5 entries and index 4 is the reorder
            // flag.
            if (userTagOrderFor != UserTagOrderFor.UserProgramDays)
                checkChange = new bool[this.Items.Cast<TagResult>().Count() + 1];
        }

        /// <summary>
        /// Summary:
        ///     Returns the data associated with the specified position in the data set.
        ///
        /// Parameters:
        /// position:
        ///   The position in the list for which we want to retrieve the data.
        ///
        /// Returns:
        /// The data at the passed position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the row's display text rather than the model: VideoName for videos,
            // FormattedName for tags, converted to a Java object for the adapter contract.
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
                return this.Items.Cast<UserProgramVideos>().ToList()[position].VideoName;
            else
                return this.Items.Cast<TagResult>().ToList()[position].FormattedName;
        }

        /// <summary>
        /// Summary:
        ///     Gets the id value of the item that is stored at the passed position.
        /// </summary>
        /// <param name="position">The position of the item in the list whose id value we want to retrieve.</param>
        /// <returns>
        /// The unique id.
        /// </returns>
        public override long GetItemId(int position)
        {
            // Ids are just positions, so a row's id changes whenever SwapItems moves it.
            return position;
        }

        /// <summary>
        /// Summary:
        ///      Provides you with a view for the item in the passed position in the Adapter.
        ///      You don't need to deal with other items to get the right one here
        ///      All you have to do is reuse the view handed over as the second parameter and/or inflate a new view from your own layout resource file
        /// Parameters:
        /// position:
        ///   The position of the item whose view we want.
        ///
        /// convertView:
        ///   A view whose contents can be altered to display the contents of the list item at the passed position.
        ///   This view is potentially a view that was discarded earlier and is no longer displayed
        ///   (contents are up to the adapter to define).
        ///
        /// parent:
        ///   The parent to which this view will be attached.
        /// Returns:
        /// A view for the specified position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view;
            // Recycles convertView when Android supplies one, keeping the view holder in Tag so
            // the child lookups happen only at inflation.
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
            {
                MyProgramListViewHolder holder;
                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.my_program_popup_list_item, parent, false);
                    holder = new MyProgramListViewHolder(view);
                    view.Tag = holder;
                }
                else
                {
                    view = convertView;
                    holder = (MyProgramListViewHolder)view.Tag;
                }

                var viewModel = this.Items.Cast<UserProgramVideos>().ToList()[position];

                holder.Update(viewModel);
            }
            else
            {
                CategoryListViewHolder holder;

                CheckBox cb;

                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.category_list_item, parent, false);

                    cb = view.FindViewById<CheckBox>(Resource.Id.Check);

                    holder = new CategoryListViewHolder(view.FindViewById<TextView>(Resource.Id.CategoryName), cb, null, null);
                    // The checkbox Tag carries the row index that both handlers use to find the
                    // model; it is set again on reuse because a recycled view may have shown a
                    // different row.
                    cb.Tag = position;

                    view.Tag = holder;
                }
                else
                {
                    view = convertView;

                    cb = view.FindViewById<CheckBox>(Resource.Id.Check);
                    cb.Tag = position;
                    holder = (CategoryListViewHolder)view.Tag;
                }

                string StrName = "";
                bool IsActive = false;

                var viewModel = this.Items.Cast<TagResult>().ToList()[position];
                // Rewrites the tag's Ordinal to its displayed index on every bind, so ordinals
                // follow the current list order once a row has been shown.
                viewModel.Ordinal = position;

                StrName = viewModel.FormattedName;
                IsActive = viewModel.IsActive;

                // If Update sets the checkbox state, detaching the handler first keeps that
                // programmatic change from running Check_CheckedChange, which would alter IsActive
                // and flip checkChange as though the user had toggled it.
                cb.CheckedChange -= Check_CheckedChange;
                holder.Update(StrName, IsActive);

                // Removing before adding keeps exactly one subscription per handler even though
                // the same checkbox is bound many times through recycling.
                cb.CheckedChange -= Check_CheckedChange;
                cb.CheckedChange += Check_CheckedChange;
                cb.Click -= Check_Click;
                cb.Click += Check_Click;
            }

            // Resets visibility and vertical offset so a recycled view shows normally whatever
            // state it carried before.
            view.Visibility = ViewStates.Visible;
            view.TranslationY = 0;
            return view;
        }

        private void Check_Click(object sender, EventArgs e)
        {
            // Reads the checked state at click time to choose between the turn-on and turn-off
            // event names, with the tag's Name as the detail.
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays) return;
            CheckBox btn = (CheckBox)sender;
            int pos = (int)btn.Tag;
            string name = this.Items.Cast<TagResult>().ToList()[pos].Name;
            this.OnAnalyticsEvent?.Invoke(btn.Checked ? textCategoryTurnOn : textCategoryTurnOff, name);
        }

        private void Check_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays) return;
            var chk = (CheckBox)sender;
            var idx = (int)chk.Tag;
            var viewModel = this.Items.Cast<TagResult>().ToList()[idx];
            viewModel.IsActive = e.IsChecked;
            // Toggling rather than setting means a slot is true only after an odd number of
            // changes: checking then unchecking row 2 leaves checkChange[2] false again.
            checkChange[idx] = !checkChange[idx];
        }

        public override int Count => this.Items.Count();

        /// <summary>
        /// Report on when the underlying data of the adapter changes and the contents need to be refreshed
        /// </summary>
        /// <param name="from">The position of the item to move</param>
        /// <param name="to">The destination position of the item</param>

        public void SwapItems(int from, int to)

        {
            // Works on the shared ViewModelWithOrdinal base so the exchange of rows and ordinals
            // is the same for both modes.
            List<ViewModelWithOrdinal> list = this.Items.Cast<ViewModelWithOrdinal>().ToList();
            string source;
            string target;

            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
            {
                source = this.Items.Cast<UserProgramVideos>().ToList()[from].VideoName;
                target = this.Items.Cast<UserProgramVideos>().ToList()[to].VideoName;
            }
            else
            {
                source = this.Items.Cast<TagResult>().ToList()[from].Name;
                target = this.Items.Cast<TagResult>().ToList()[to].Name;
            }
            // Reports the reorder before anything changes, using the names at the original
            // positions, e.g. "A > B".
            this.OnAnalyticsEvent?.Invoke(textEditCategoryReorder, source + " > " + target);

            ViewModelWithOrdinal temp = list[from];

            int ordinalFrom = list[from].Ordinal;

            int ordinalTo = list[to].Ordinal;

            // Normally the two rows exchange ordinals. When they are equal, such as two videos
            // both at ordinal 0 in different days, positions are used instead: a swap from 2 to 5
            // gives the row at 2 ordinal 5 and the row at 5 ordinal 2.
            if (ordinalFrom != ordinalTo)
            {
                list[from].Ordinal = list[to].Ordinal;
                list[to].Ordinal = ordinalFrom;
            }
            else
            {
                list[from].Ordinal = to;
                list[to].Ordinal = from;
            }



            // Exchanges the rows themselves; afterwards list[to] holds the dragged item and
            // list[from] the item it displaced.
            list[from] = list[to];
            list[to] = temp;
            mMobileCellPosition = to;

            // Resource text used below to find day-off placeholder rows.
            var dayOffText = context.GetString(Resource.String.DayOffText);

            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
            {
                var tmpList = new List<UserProgramVideos>();

                // program is the dragged video and tmpFrom the video that was at the drop
                // position.
                var program = (UserProgramVideos)list[to];
                var tmpFrom = (UserProgramVideos)list[from];

                var dayLstVideos = list.Cast<UserProgramVideos>().Where(x => x.DayNumber == program.DayNumber);
                // If the dragged video is the only one in its day, that day would be empty after
                // the move, so a placeholder video with Id 0 and a copy of the day's
                // UserProgramDays is appended to keep the day in the list.
                if (dayLstVideos.Count() == 1)
                {
                    var operMod = new UserProgramDays()
                    {
                        DayAbbreviation = program.UserProgramDays.DayAbbreviation,
                        IsPassed = program.UserProgramDays.IsPassed,
                        DayNumber = program.UserProgramDays.DayNumber,
                        IsCurrent = program.UserProgramDays.IsCurrent,
                        DayAsDate = program.UserProgramDays.DayAsDate,
                        DayAsString = program.UserProgramDays.DayAsString
                    };

                    var dayVideo = new UserProgramVideos()
                    {
                        DayNumber = program.DayNumber,
                        Id = 0,
                        UserProgramWeekId = program.UserProgramWeekId,
                        VideoName = "DAY OFF",
                        UserProgramDays = operMod,
                        CompletionStatus = WorkoutCompletionStatusEnum.NotStarted
                    };


                    list.Add(dayVideo);
                }

                // Moves the dragged video into the drop target's day; the displaced video keeps
                // its own day number.
                program.DayNumber = tmpFrom.DayNumber;

                // Rebuilds Items day by day for days 0 to 6, so rows end up grouped by day in that
                // order and any video whose DayNumber falls outside that range is left out; within
                // a day, rows keep their list order.
                for (int d = 0; d < 7; d++)
                {
                    var vOrdinalToSet = 0;
                    var dayVideos = list.Cast<UserProgramVideos>().Where(x => x.DayNumber == d).ToList();
                    var currentDayOff = dayVideos.FirstOrDefault(x => x.VideoName.Equals(dayOffText));
                    // A day-off row is dropped once its day holds another video, while a day with
                    // only the placeholder keeps it.
                    if (currentDayOff != null && dayVideos.Count > 1)
                    {
                        dayVideos.Remove(currentDayOff);
                    }
                    for (int v = 0; v < dayVideos.Count; v++)
                    {
                        // Ordinals restart at 0 in each day, so a day with three videos gets 0, 1
                        // and 2.
                        dayVideos[v].Ordinal = vOrdinalToSet;
                        var currentVideo = dayVideos[v];
                        // Each video gets a fresh UserProgramDays copy whose abbreviation is
                        // recomputed from the video's current DayNumber, so a moved video shows
                        // its new day's letter; the other fields are copied unchanged.
                        var oper = new UserProgramDays()
                        {
                            DayAbbreviation = getDayABV(currentVideo.DayNumber),
                            IsPassed = currentVideo.UserProgramDays.IsPassed,
                            DayNumber = currentVideo.UserProgramDays.DayNumber,
                            IsCurrent = currentVideo.UserProgramDays.IsCurrent,
                            DayAsDate = currentVideo.UserProgramDays.DayAsDate,
                            DayAsString = currentVideo.UserProgramDays.DayAsString
                        };
                        currentVideo.UserProgramDays = oper;
                        vOrdinalToSet++;
                    }
                    tmpList.AddRange(dayVideos);
                }
                this.Items = tmpList;
            }
            else
            {
                // Sets the reorder flag slot of checkChange; tag rows keep the swapped list
                // without any regrouping.
                checkChange[checkChange.Length - 1] = true;
                this.Items = list;
            }
            // Refreshes the list before the save starts, so the new order shows at once.
            NotifyDataSetChanged();
            if (userTagOrderFor == UserTagOrderFor.UserProgramDays)
            {
                // SaveWeek is async void and not awaited, so SwapItems returns before the save
                // finishes.
                SaveWeek();
            }
        }

        async void SaveWeek()
        {
            // Takes the week id from the first row and puts every row into that week's video list.
            var items = this.Items.Cast<UserProgramVideos>().ToList();
            var popupWeekViewModel = new WorkoutsWeekPopupViewModel()
            {
                UserProgramModel = myProgramViewModel.UserProgramModel,
                SelectedWeekId = items.FirstOrDefault().UserProgramWeekId
            };

            var week = popupWeekViewModel.SelectedWeek;
            // Replaces the selected week's video list with a new collection in the adapter's
            // current order instead of editing the existing one.
            week.UserProgramVideosList = new System.Collections.ObjectModel.ObservableCollection<UserProgramVideos>();

            foreach (var item in items)
            {
                week.UserProgramVideosList.Add(item);
            }
            // The save runs on a thread-pool thread, and its result is published through the
            // MvvmCross messenger as a ProcessCalendarDragDropMessage with this adapter as sender.
            await Task.Run(() =>
            {
                var weekEditModel = popupWeekViewModel.SaveWeek();
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new FenveTro.MVVM.Messages.ProcessCalendarDragDropMessage(this, weekEditModel));
            });
        }

        /// <summary>
        /// Maps a day number from 0 to 6 to a single letter; 0 and 6 both give S, 2 and 4 both give
        /// T, so letters are not unique, and any other number gives an empty string.
        /// </summary>
        public string getDayABV(int dayNumber)
        {
            string abbv = "";
            switch (dayNumber)
            {
                case 0:
                    abbv = "S";
                    break;
                case 1:
                    abbv = "M";
                    break;
                case 2:
                    abbv = "T";
                    break;
                case 3:
                    abbv = "W";
                    break;
                case 4:
                    abbv = "T";
                    break;
                case 5:
                    abbv = "F";
                    break;
                case 6:
                    abbv = "S";
                    break;
            }
            return abbv;
        }
    }
}
