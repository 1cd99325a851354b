using System;
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// A live class session, opened with liveWorkoutId; Initialize loads LiveWorkoutDetails. The
    /// screen counts TotalPlayedDuration up once a second while the class plays.
    /// </summary>
    public class LiveWorkoutSessionViewModel : WorkoutSessionViewModel
    {
        public int LiveWorkoutId { get; set; }
        public LiveWorkoutModel LiveWorkoutDetails { get; set; }
        public int TotalPlayedDuration { get; set; }

        protected override int ElapsedSeconds => TotalPlayedDuration;

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            LiveWorkoutId = dictionaryParams.TryGetValue("liveWorkoutId", out var id) ? int.Parse(id) : 0;
        }

        public override Task Initialize() => Task.Run(() => LiveWorkoutDetails = GetLiveWorkout(this, LiveWorkoutId));

        /// <summary>The live class from the service (api/live/getliveworkout); null, with the view model's HasException set, when that fails. Blocks.</summary>
        internal static LiveWorkoutModel GetLiveWorkout(BaseViewModel viewModel, int id)
        {
            try
            {
                viewModel.HasException = false;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/live/getliveworkout?id=" + id).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    return viewModel.JsonBaseConverter.DeserializeObject<LiveWorkoutModel>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                viewModel.HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
                return null;
            }
        }
    }
}
