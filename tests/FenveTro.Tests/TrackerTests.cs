/*
 * Exercises the tracker's view models against the back end that TestApp starts, mostly for a
 * Subscriber made by TestApp.SignUpSubscriberAsync, whose completed profile gives a height of 67.
 * Workouts reach the server through WorkoutSummaryViewModel.SynchronizeWorkoutData in Log. Extra
 * points go straight into the server's workouts area, so an expected total is the points added
 * plus what each logged workout earns. Navigation goes to the recording Presenter, from which a
 * test picks up the view model a command showed. The Tracker and Workouts shortcuts read or change
 * server data directly to check what the calls stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The tracker's view models against the stand-in back end: measurements, stats and logs,
    /// progress pictures, scorecard, leaderboard and prizes. Workouts are logged as the app logs
    /// them (the workout summary's sync); other points are given through the workouts area's
    /// AddPoints, which holds the points the tracker reads.
    /// </summary>
    public sealed class TrackerTests : System.IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so TestApp has already replaced
        /// Mvx.IoCProvider when the presenter is registered. Registering earlier would lose it to
        /// the new provider.
        /// </summary>
        private readonly TestApp app = new TestApp();
        private readonly Presenter presenter = new Presenter();

        public TrackerTests()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
        }

        /// <summary>
        /// Only the app needs disposing; the presenter holds nothing but view model references.
        /// </summary>
        public void Dispose() => app.Dispose();

        private ServerData.TrackerArea Tracker => app.Server.Data.Tracker;

        private ServerData.WorkoutsArea Workouts => app.Server.Data.Workouts;

        /// <summary>Logs a finished workout with one heart rate reading as the app does: a custom one has no video, else Morning Flow.</summary>
        private ServerData.WorkoutLog Log(ServerData.User user, string name, bool custom = false)
        {
            // Duration 1805 seconds is 30:05, the single heart rate of 128 is also the average,
            // and 310 calories feed the weekly stats. VideoId null marks the custom workout that
            // the stats filter separates.
            var result = new WorkoutSummaryViewModel().SynchronizeWorkoutData(new WorkoutsCache
            {
                Name = name, VideoId = custom ? null : 101, Duration = 1805, CaloriesBurned = 310, HeartRates = "128", Rating = 4
            });
            // Finds the server's copy by the returned id; Single throws if the sync stored none.
            return Workouts.LogsOf(user.Id).Single(l => l.Id == result.WorkoutLogId);
        }

        [Fact]
        public async Task A_weight_and_a_blood_pressure_are_listed_and_charted()
        {
            await app.SignUpSubscriberAsync();
            var vm = new MeasurementsViewModel();

            vm.MeasurementsWeight();
            // The first weight becomes both the current and the starting weight, and it is also
            // written to SecurityContext.CurrentWeight.
            vm.MeasurementsUpdateCurrentWeight(182.5);
            vm.MeasurementsBloodPressure();
            vm.MeasurementsUpdateSystolicBloodPressure(121);
            vm.MeasurementsUpdateDiastolicBloodPressure(79);

            Assert.False(vm.HasException);
            Assert.Equal(182.5, vm.WeightModel.Measurement.CurrentValue);
            Assert.Equal(182.5, vm.WeightModel.StartingWeight);
            // Height 67 comes from the profile that SubscribeAsync completed.
            Assert.Equal(67, vm.WeightModel.Height);
            Assert.Equal(182.5, SecurityContext.CurrentWeight);
            // Blood pressure lists systolic first, then diastolic, each with its value.
            Assert.Equal(new[] { 121.0, 79.0 }, vm.BloodPressureModel.Measurements.Select(m => m.Measurement.CurrentValue));
            vm.GetChartData(MeasurementType.Systolic);
            // After charting systolic, the monthly data covers both blood pressure types.
            Assert.Equal(new[] { MeasurementType.Systolic, MeasurementType.Diastolic }, vm.GetMonthlyChartData().Select(v => v.Type));
            vm.MeasurementsWeight();
            vm.GetChartData(MeasurementType.Weight);
            // Back on weight, the chart holds the single reading of 182.5.
            Assert.Equal(182.5, Assert.Single(vm.ChartValues).Value);
        }

        [Fact]
        public async Task Blood_pressure_and_sugar_list_both_types_before_any_value()
        {
            await app.SignUpSubscriberAsync();
            var vm = new MeasurementsViewModel();

            vm.MeasurementsBloodPressure();
            vm.MeasurementsBloodSugar();
            await vm.MeasurementsUpdateDiabetesType(2);

            // Both blood pressure types, and every sugar entry at 0, are listed before any value
            // is entered.
            Assert.Equal(new[] { 2, 3 }, vm.BloodPressureModel.Measurements.Select(m => m.Measurement.MeasurementTypeId));
            Assert.All(vm.BloodSugarModel.Measurements, m => Assert.Equal(0, m.Measurement.CurrentValue));
            Assert.Equal(2, vm.BloodSugarModel.DiabetesType);
            vm.MeasurementsA1C();
            // The diabetes type set on blood sugar carries over to the A1C area.
            Assert.Equal(2, vm.A1CModel.DiabetesType);
            Assert.Equal((int)MeasurementType.A1C, vm.A1CModel.Measurement.MeasurementTypeId);
        }

        [Fact]
        public async Task Body_measurement_and_pain_updates_keep_their_area_current()
        {
            await app.SignUpSubscriberAsync();
            var vm = new MeasurementsViewModel();

            vm.MeasurementsMeasurements(MeasurementType.MetaMeasurementType_Display);
            // Opening body measurements selects chest first.
            Assert.Equal(MeasurementType.Chest, vm.CurrentMeasurement.Measurement.MeasurementType);
            vm.CurrentMeasurement = new MeasurementBaseModel { Measurement = new MeasurementModel { MeasurementTypeId = (int)MeasurementType.Waist } };
            vm.MeasurementsUpdateBodyMeasurement(32);
            vm.MeasurementsUpdateBodyMeasurement(31);
            Assert.Equal(MeasurementType.Waist, vm.CurrentMeasurement.Measurement.MeasurementType);
            // After two updates, 32 then 31, the starting value stays the first one, returned as
            // the string "32".
            Assert.Equal("32", vm.MeasureModel.GetStartingValueOfType(MeasurementType.Waist));

            vm.MeasurementsPain();
            // Switching to pain clears the selection, so the test selects the knee itself.
            Assert.Null(vm.CurrentMeasurement);
            vm.CurrentMeasurement = new MeasurementBaseModel { Measurement = new MeasurementModel { MeasurementTypeId = (int)MeasurementType.KneeLeft } };
            vm.MeasurementsUpdatePainMeasurement(6);
            vm.MeasurementsAddUserNote("Twisted it running.");
            Assert.False(vm.HasException);
            Assert.Equal(6, vm.CurrentMeasurement.Measurement.CurrentValue);
            // The note is attached to the single pain measurement.
            Assert.Equal("Twisted it running.", Assert.Single(vm.PainModel.Measurements.Single().NoteList).Note);
            Assert.Equal("Left Knee Injury", vm.CurrentMeasurement.Measurement.MeasurementType.GetDisplayNameOfMeasurementType());
        }

        [Fact]
        public async Task The_stats_list_a_logged_workout_and_its_details()
        {
            var user = await app.SignUpSubscriberAsync();
            var log = Log(user, "Morning flow");
            var vm = new StatsViewModel();

            await vm.GetStats();
            // Loads the list with the default filter, then loads the details of the logged
            // workout.
            await vm.WorkoutStats(log.Id);

            Assert.False(vm.HasException);
            var entry = Assert.Single(vm.Model.WorkoutEntries);
            Assert.Equal("Morning flow", entry.Name);
            Assert.Equal((int)WorkoutType.All, vm.Model.Filter);
            // One logged workout gives one weekly bucket of 310 calories.
            Assert.Equal(310, Assert.Single(vm.Model.WorkoutAllStats.WeeklyCaloriesBurned).Data);
            Assert.Equal(128, vm.WorkoutModel.AvgHeartRate);
            // 1805 seconds formats as 30 minutes and 5 seconds.
            Assert.Equal("30:05", vm.WorkoutModel.FormatDuration(vm.WorkoutModel.Duration));
            Assert.Equal(128, Assert.Single(vm.WorkoutModel.WorkoutDetails).HeartRate);
        }

        [Fact]
        public async Task The_details_of_a_workout_that_is_not_the_users_are_an_error()
        {
            await app.SignUpSubscriberAsync();
            var vm = new StatsViewModel();

            // No log of this user has this id, so the details call must fail.
            await vm.WorkoutStats(int.MaxValue);

            Assert.True(vm.HasException);
        }

        [Fact]
        public async Task The_stats_filter_keeps_custom_or_the_apps_workouts()
        {
            var user = await app.SignUpSubscriberAsync();
            Log(user, "Morning flow");
            Log(user, "My mix", custom: true);
            var vm = new StatsViewModel();

            // The custom filter keeps only the log without a video, and the app filter keeps only
            // the other one.
            await vm.GetStats((int)WorkoutType.CustomWorkout);
            Assert.Equal("My mix", Assert.Single(vm.Model.WorkoutEntries).Name);
            await vm.GetStats((int)WorkoutType.FenveTroWorkout);
            Assert.Equal("Morning flow", Assert.Single(vm.Model.WorkoutEntries).Name);
        }

        [Fact]
        public async Task A_deleted_log_leaves_the_stats()
        {
            var user = await app.SignUpSubscriberAsync();
            var log = Log(user, "Morning flow");
            var vm = new StatsViewModel();

            vm.DeleteWorkoutLog(log.Id);
            await vm.GetStats();

            Assert.False(vm.HasException);
            // With no logs left, the entries are null rather than an empty list, while MemberSince
            // still matches the account's creation time.
            Assert.Null(vm.Model.WorkoutEntries);
            Assert.Equal(SecurityContext.CreatedOn, vm.Model.WorkoutAllStats.MemberSince);
            // Deleting the same id again fails, with the server's not-found message in
            // ErrorResponse.
            vm.DeleteWorkoutLog(log.Id);
            Assert.True(vm.HasException);
            Assert.Equal("The workout log was not found.", vm.ErrorResponse);
        }

        [Fact]
        public async Task Only_a_custom_workout_is_renamed()
        {
            var user = await app.SignUpSubscriberAsync();
            var custom = Log(user, "My mix", custom: true);
            var own = Log(user, "Morning flow");
            var vm = new StatsViewModel();

            vm.UpdateCustomWorkoutName(new UpdateCustomWorkoutNameModel(custom.Id, "Evening mix"));
            Assert.False(vm.HasException);
            // A workout of the app's own may not be renamed.
            vm.UpdateCustomWorkoutName(new UpdateCustomWorkoutNameModel(own.Id, "Renamed"));
            Assert.True(vm.HasException);

            await vm.GetStats();
            // Names are sorted before comparing, since the listing order is not what is checked.
            // The refused rename left Morning flow unchanged.
            Assert.Equal(new[] { "Evening mix", "Morning flow" }, vm.Model.WorkoutEntries.Select(e => e.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task A_progress_picture_is_uploaded_shown_and_deleted()
        {
            await app.SignUpSubscriberAsync();
            var vm = new ProgressPicsViewModel();
            vm.GetProgressPics();
            var front = vm.ProgressPics.AllPositionPictures.First(p => p.Position.Id == 1);
            var image = new byte[] { 1, 2, 3, 4 };

            // Uploads to position 1 with the thumbnail the model makes from the same bytes, then
            // reloads to get the server's copy.
            front.UploadPicture(image, front.CreateThumbnail(image), front.Position.Id);
            vm.GetProgressPics();
            var picture = Assert.Single(vm.ProgressPics.AllPositionPictures.First(p => p.Position.Id == 1).Pictures);
            await picture.GetThumbnailAsync();
            await picture.GetContentImage();
            // Loading the thumbnail and content marks the picture loaded and returns the uploaded
            // bytes.
            Assert.True(picture.IsLoaded);
            Assert.Equal(image, picture.Content);
            Assert.True(picture.Id > 1);

            picture.DeletePictureCommand.Execute();
            // Deleting removes the picture from its parent's list at once, and the reload confirms
            // the server kept none.
            Assert.Empty(picture.Parent.Pictures);
            vm.GetProgressPics();
            Assert.All(vm.ProgressPics.AllPositionPictures, p => Assert.Empty(p.Pictures));
        }

        [Fact]
        public async Task The_scorecard_counts_points_and_announces_a_new_reward_once()
        {
            var user = await app.SignUpSubscriberAsync();
            Workouts.AddPoints(user.Id, 1200, "workout");
            Log(user, "Morning flow");
            var vm = new ScoreCardViewModel();

            vm.GetPoints();
            // 1200 points added plus the logged workout give 1300, so the workout earned 100. 1000
            // is the reward just passed and 2000 is the next one.
            Assert.Equal(1300, vm.Scores.TotalPoints);
            Assert.Equal(1000, vm.Scores.NewEarnedRewardPoint);
            Assert.Equal(2000, vm.Scores.NextRewardPoint);
            Assert.Equal(310, vm.Scores.CaloriesBurned);
            Assert.Equal(25, vm.Scores.Consistency);
            Assert.Equal(1, vm.Scores.UserRank);
            // Rank 1 takes the ordinal suffix st.
            Assert.Equal("st", vm.GetRankOrdinal(vm.Scores.UserRank));

            vm.GetPoints();
            // Asked again, the reward passed is 0, so a reward is announced only once.
            Assert.Equal(0, vm.Scores.NewEarnedRewardPoint);
        }

        [Fact]
        public async Task The_user_sees_itself_on_the_leaderboard_of_all_and_of_its_organization()
        {
            var other = await app.SignUpAsync("bob@example.com");
            // Writes the organization straight onto the server's user record.
            other.OrganizationName = "Camp Sample";
            Workouts.AddPoints(other.Id, 300, "workout");
            // The subscriber signs up last, which leaves it logged in as the current user on the
            // board.
            var user = await app.SignUpSubscriberAsync();
            user.OrganizationName = "Fort Example";
            Workouts.AddPoints(user.Id, 200, "workout");
            var vm = new LeaderboardViewModel();

            vm.GetLeaderboard(false, false);
            // With 200 points against the other user's 300, the current user ranks second overall.
            Assert.Equal(2, vm.LbResult.UserRank);
            Assert.Equal(200, vm.LbResult.Leaderboard.Single(e => e.IsCurrentUser).MonthlyPoints);
            Assert.Equal("Military", vm.OrganizationTypeName);

            vm.GetLeaderboard(true, false);
            // With the first argument true, only the user's own organization is listed, giving a
            // single entry. With both arguments true, both users appear.
            Assert.True(Assert.Single(vm.LbResult.Leaderboard).IsCurrentUser);
            vm.GetLeaderboard(true, true);
            Assert.Equal(2, vm.LbResult.Leaderboard.Count);
        }

        [Fact]
        public async Task A_prize_is_redeemed_with_shipping_details()
        {
            var user = await app.SignUpSubscriberAsync();
            Workouts.AddPoints(user.Id, 2000, "workout");
            var prizes = new PrizesViewModel();
            prizes.GetPrizes();

            prizes.ShowPrizeDetailsCommand.Execute(prizes.PrResult.Prizes.Single(p => p.Id == 1));
            // The command navigated to the details view model, which is picked up from the
            // presenter.
            var details = presenter.Shown<PrizeDetailsViewModel>();
            details.GetPrizeDetails();
            Assert.True(details.SelectedPrize.CanRedeem && details.IsOneSize);
            // A one-size prize needs its size set to OneSize before shipping.
            details.SelectedPrize.PrizeSize = details.OneSize;
            details.ShowShippingInfoCommand.Execute(details.SelectedPrize);
            var shipping = presenter.Shown<ShippingInfoViewModel>();
            // Both lists load, and the first country's key is used for the address.
            Assert.True(await shipping.GetCountriesAsync());
            Assert.True(await shipping.GetStatesAsync());
            shipping.ShippingInfo = new ShippingInfoModel { Fullname = "Ann Example", Address1 = "1 Main St", City = "Austin", Zip = "73301", StateName = "Texas", CountryId = shipping.Countries[0].Key };
            Assert.True(shipping.ValidateFields());
            shipping.SubmitShippingInfo();

            Assert.False(shipping.HasException);
            Assert.False(shipping.IsOutOfStock);
            prizes.GetPrizes();
            // The 2000 points added drop to 1500 redeemable, so this prize cost 500.
            Assert.Equal(1500, prizes.PrResult.RedeemablePts);
            // The redemption leaves 4 items of the one-size stock on the server.
            Assert.Equal(4, Tracker.Prizes[0].Stock["One Size"]);
        }

        [Fact]
        public async Task A_trial_user_is_refused_a_prize()
        {
            var user = await app.SignUpAsync();
            Workouts.AddPoints(user.Id, 2000, "workout");
            var details = new PrizeDetailsViewModel { PrizeId = 3 };
            details.GetPrizeDetails();
            // A Trial cannot redeem, even with enough points.
            Assert.False(details.SelectedPrize.CanRedeem);

            // No shipping details are given at all; the refusal is about the role, and the points
            // stay at 2000.
            var shipping = new ShippingInfoViewModel { SelectedPrize = details.SelectedPrize, ShippingInfo = null };
            shipping.SubmitShippingInfo();

            Assert.True(shipping.HasException);
            Assert.Equal("Prizes can be redeemed by subscribers only.", shipping.ErrorText);
            Assert.Equal(2000, Workouts.TotalPoints(user.Id));
        }

        [Fact]
        public async Task Too_few_points_or_an_empty_size_redeem_nothing()
        {
            var user = await app.SignUpSubscriberAsync();
            Workouts.AddPoints(user.Id, 1600, "workout");
            var shirt = new PrizeDetailsViewModel { PrizeId = 2 };
            shirt.GetPrizeDetails();
            shirt.SelectedPrize.PrizeSize = "M";
            var shipping = new ShippingInfoViewModel { SelectedPrize = shirt.SelectedPrize };
            shipping.ShippingInfo = new ShippingInfoModel { Fullname = "Ann Example", Address1 = "1 Main St", City = "Dublin", CountryId = 3 };

            shipping.SubmitShippingInfo();
            // Size M is out of stock, so it is flagged and nothing is spent.
            Assert.True(shipping.IsOutOfStock);
            // Asks to be notified for size M, which the reloaded details then show.
            shirt.SendPrizeStockNotification();
            shirt.GetPrizeDetails();
            Assert.True(shirt.SelectedPrize.NotifyList.Single(n => n.PrizeSize == "M").IsNotify);

            shipping.SelectedPrize = new PrizeModel { Id = 1, PrizeSize = "One Size" };
            // Redeems prize 1: 1600 minus its 500 leaves 1100, too few for the shirt in size S.
            shipping.SubmitShippingInfo();
            // Edits the same prize object in place to try the shirt in size S.
            shipping.SelectedPrize.Id = 2;
            shipping.SelectedPrize.PrizeSize = "S";
            shipping.SubmitShippingInfo();
            Assert.True(shipping.HasException);
            Assert.Equal("You do not have enough points for this prize.", shipping.ErrorText);
            // Only the one-size prize was paid for.
            Assert.Equal(1100, Workouts.TotalPoints(user.Id));
        }

        [Fact]
        public void Shipping_details_need_a_zip_only_where_the_country_asks_for_one()
        {
            // Needs no signed-up user; IsZipRequired alone decides whether the missing zip fails.
            var vm = new ShippingInfoViewModel { IsZipRequired = true };
            vm.ShippingInfo = new ShippingInfoModel { Fullname = "Ann Example", Address1 = "1 Main St", City = "Austin", CountryId = 1 };

            Assert.False(vm.ValidateFields());
            Assert.Contains("zip", vm.ErrorText);
            vm.IsZipRequired = false;
            Assert.True(vm.ValidateFields());
        }

        [Fact]
        public async Task A_failed_call_sets_HasException_and_keeps_the_shown_data()
        {
            await app.SignUpSubscriberAsync();
            var scorecard = new ScoreCardViewModel();
            scorecard.GetPoints();
            var scores = scorecard.Scores;

            // Logging out makes this view model's next call fail.
            await new BaseViewModel().Logout();
            scorecard.GetPoints();

            Assert.True(scorecard.HasException);
            // The failed call keeps the scores shown before and sets
            // SessionContext.HasExpectationFailed, which is reset here before the next view
            // model's call.
            Assert.Same(scores, scorecard.Scores);
            Assert.True(SessionContext.HasExpectationFailed);
            SessionContext.HasExpectationFailed = false;
            var pictures = new ProgressPicsViewModel();
            pictures.GetProgressPics();
            // A view model with nothing loaded yet keeps ProgressPics null after a failed call.
            Assert.Null(pictures.ProgressPics);
        }

        [Fact]
        public void The_stats_read_the_workoutId_navigation_key()
        {
            var vm = new StatsViewModel();

            // Prepare reads the workoutId key from the object it is given.
            vm.Prepare(new { workoutId = 1004 });

            Assert.Equal(1004, vm.WorkoutId);
        }

        /// <summary>Records the view models navigation shows.</summary>
        private sealed class Presenter : IMvxViewPresenter
        {
            private readonly List<IMvxViewModel> shown = new List<IMvxViewModel>();

            /// <summary>
            /// Holds every shown view model in order. Shown&lt;T&gt; returns the last one of that
            /// type and throws if none was shown.
            /// </summary>
            public T Shown<T>() => shown.OfType<T>().Last();

            public Task<bool> Show(MvxViewModelRequest request)
            {
                // Only instance requests are expected, so the cast needs navigation to pass the
                // view model itself.
                shown.Add(((MvxViewModelInstanceRequest)request).ViewModelInstance);
                return Task.FromResult(true);
            }

            /// <summary>
            /// Closing is accepted without being recorded.
            /// </summary>
            public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
        }
    }
}
