using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Detail of a live class, opened with liveWorkoutId (and previousSection); Initialize loads
    /// LiveWorkoutDetails. StartSession joins the class when the user's role may watch it.
    /// </summary>
    public class LiveWorkoutDetailViewModel : BaseViewModel
    {
        public int LiveWorkoutId { get; set; }
        public int PreviousSection { get; set; }
        public LiveWorkoutModel LiveWorkoutDetails { get; set; }

        public bool CanWatch => LiveWorkoutDetails != null && RoleCanWatch(LiveWorkoutDetails);

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            LiveWorkoutId = dictionaryParams.TryGetValue("liveWorkoutId", out var id) ? int.Parse(id) : 0;
            PreviousSection = dictionaryParams.TryGetValue("previousSection", out var section) ? int.Parse(section) : 0;
        }

        public override Task Initialize() => Task.Run(() => LiveWorkoutDetails = LiveWorkoutSessionViewModel.GetLiveWorkout(this, LiveWorkoutId));

        /// <summary>
        /// Makes the class the workout in progress and opens its session; when the role may not
        /// watch it, publishes the AlertMessage with the user's role (the upgrade prompt) instead.
        /// </summary>
        public IMvxCommand StartSession => new MvxCommand(() =>
        {
            if (!CanWatch)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, SecurityContext.UserRoleType));
                return;
            }

            BeginWorkout(new WorkoutsCache
            {
                VideoId = LiveWorkoutId,
                Name = LiveWorkoutDetails.Title,
                IsLiveWorkout = true,
                PreviousSection = PreviousSection
            }, WorkoutTypes.Live);
            NavigationService.Navigate<LiveWorkoutSessionViewModel, object>(new { liveWorkoutId = LiveWorkoutId });
        });
    }
}
