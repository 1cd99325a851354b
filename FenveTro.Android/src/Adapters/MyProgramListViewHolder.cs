using Android.Views;
using Android.Widget;
using FenveTro.MVVM.Models.MyProgram;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;

namespace FenveTro.Android.Adapters
{
    /// <summary>
    /// A workout row of a program week (my_program_popup_list_item): its day and name; tapping a row with a video opens
    /// the workout's detail.
    /// </summary>
    public class MyProgramListViewHolder : Java.Lang.Object
    {
        private readonly TextView txtDay;
        private readonly TextView txtVideoName;
        private UserProgramVideos item;

        public MyProgramListViewHolder(View view)
        {
            txtDay = view.FindViewById<TextView>(Resource.Id.txtDay);
            txtVideoName = view.FindViewById<TextView>(Resource.Id.txtVideoName);
            view.Click += (s, e) => ShowWorkoutDetail(item);
        }

        public void Update(UserProgramVideos item)
        {
            this.item = item;
            txtDay.Text = item.UserProgramDays?.DayAbbreviation;
            txtVideoName.Text = item.VideoName;
        }

        /// <summary>Opens the workout's detail (a weekly guide's in the guide screen); nothing for a "DAY OFF" row.</summary>
        public static void ShowWorkoutDetail(UserProgramVideos item)
        {
            if (item?.VideoId == null)
                return;
            var navigation = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            if (item.IsWeeklyGuide)
                navigation.Navigate<PriverenDetailsViewModel, object>(new { videoId = item.VideoId, userProgramVideoId = item.Id, IsWeeklyGuide = true });
            else
                navigation.Navigate<VideosDetailViewModel, object>(new { videoId = item.VideoId, userProgramVideoId = item.Id });
        }
    }
}
