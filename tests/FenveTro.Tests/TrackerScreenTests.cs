/*
 * Drives the tracker screens end to end through the shared host, comparing the rendered screen
 * text with the stub server's stored tracker data. Each test logs in a fresh subscriber under its
 * own email and can seed points or workout logs first. It then taps and types on the fake device.
 * Tracker assigns the user field that Tracked reads, so every test calls Tracker before reading
 * server state. Tap waits out the loading dialog before each tap, and OpenPrize chains those waits
 * to reach the first prize. Png writes a small image file for the picture picker to deliver.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using AndroidHost;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.Networking;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The tracker through the host: a subscriber (its own paid purchase) logs in on the screens and opens the
    /// scorecard, from whose buttons it reaches stats, measurements, progress pictures, the leaderboard and prizes.
    /// </summary>
    [Collection("Host")]
    public sealed class TrackerScreenTests
    {
        private const string Password = "secret-1";
        /// <summary>
        /// The fixture shared by the "Host" collection. Its server data and device outlive a single
        /// test, so each test needs a distinct email and must put back any shared data it changes.
        /// </summary>
        private readonly HostApp app;

        public TrackerScreenTests(HostApp app)
        {
            this.app = app;
        }

        /// <summary>
        /// Assigned by Tracker once the log-in returns, and null before that. Tracked, the date
        /// check and the organization and role changes all work on this server record.
        /// </summary>
        private ServerData.User user;

        /// <summary>A subscriber with these points and workouts logged (as the workout summary logs them), on the loaded scorecard.</summary>
        private async Task<Device> Tracker(string email, int points = 0, (string Name, bool Custom)[] workouts = null, System.Func<Task> first = null)
        {
            // The lambda's user parameter is the server's new record, not this field, which is
            // only assigned when the call returns. Points above zero are credited as a workout
            // award, and zero adds nothing. The first hook is handed to the host as started.
            user = await app.LogInSubscriberAsync(email, Password, user =>
            {
                if (points > 0)
                    app.Server.Data.Workouts.AddPoints(user.Id, points, "workout");
            }, started: first);
            var device = app.Device;
            // Each workout goes through the workout summary's own synchronize step, so it reaches
            // the server as a finished workout would. A custom workout gets no VideoId, which is
            // what the stats tabs separate on. Every log has 1805 seconds, 310 calories and heart
            // rate 128. A null array logs nothing.
            foreach (var (name, custom) in workouts ?? new (string, bool)[0])
                new WorkoutSummaryViewModel().SynchronizeWorkoutData(new WorkoutsCache
                {
                    Name = name, VideoId = custom ? null : 101, Duration = 1805, CaloriesBurned = 310, HeartRates = "128", Rating = 4
                });
            // Side-menu entry 3 opens the scorecard, and Settle runs before the device is returned
            // so callers read a settled screen.
            device.Tap("llSideMenu 3");
            app.Settle();
            return device;
        }

        /// <summary>Taps once no loading dialog covers the screen (the tracker's screens load and save from Task.Run).</summary>
        private void Tap(string target)
        {
            // Wait with false returns once no tv_loading is on screen. Tapping earlier would land
            // on the dialog instead of the target.
            app.Wait("tv_loading", false);
            app.Device.Tap(target);
        }

        /// <summary>From the scorecard through the leaderboard's Redeem to the first prize's details (the water bottle).</summary>
        private void OpenPrize()
        {
            Tap("btnLeaderboard");
            Tap("btnRedeem");
            // The prize list loads in the background, so a prize name must appear before row 0 is
            // tapped.
            app.Wait("tvPrizeName");
            Tap("prizesRecyclerView 0");
            // Confirms the opened details are the water bottle, the prize whose 500-point cost the
            // redeem tests assert.
            app.Wait("txtPrize TextView \"WATER BOTTLE\"");
        }

        /// <summary>
        /// Hands the server's tracker record for the current user to read through Use. Because it
        /// depends on the user field, it only works after Tracker.
        /// </summary>
        private T Tracked<T>(System.Func<ServerData.UserTracker, T> read) => app.Server.Data.Tracker.Use(user.Id, read);

        [Fact]
        public async Task The_scorecard_shows_points_rank_and_a_new_reward_then_its_info()
        {
            // With 1,200 points the scorecard opens under the claim popup, which must be closed
            // before the scorecard itself shows.
            var device = await Tracker("tracker-score@example.com", points: 1200);
            Assert.StartsWith("== ClaimPrizePopupView", device.Screen());

            device.Tap("btnClose");
            // Points are grouped with a comma: 1200 shows as "1,200", against a limit shown as "/
            // 2,000".
            var screen = app.Wait("txt_reward_num TextView \"1,200\"");
            Assert.StartsWith("== ScoreCardView", screen);
            Assert.Contains("txt_reward_num TextView \"1,200\"", screen);
            Assert.Contains("txt_reward_limit TextView \"/ 2,000\nPOINTS\"", screen);
            // The rank among every user of the back end, which other tests share.
            Assert.Matches("txt_intime_num TextView \"[0-9]+\"\n  txt_intime TextView \"YOUR RANK\"\n  txt_intime_ordinal TextView \"(st|nd|rd|th)\"", screen);

            device.Tap("btnInfo");
            Assert.StartsWith("== InfoPopupView", device.Screen());
            device.Tap("infoPopupX");
            Assert.StartsWith("== ScoreCardView", device.Screen());
        }

        [Fact]
        public async Task The_stats_show_a_logged_workout_overall_and_in_detail()
        {
            var device = await Tracker("tracker-stats@example.com", workouts: new[] { ("Morning flow", false) });
            device.Tap("btnStats");
            var overall = device.Screen();
            device.Tap("workoutList 1");
            var detail = device.Screen();

            Assert.Contains("textView TextView \"Morning flow\"", overall);
            // The member-since date is the server's creation time formatted month/day/year, so it
            // is built from the same record rather than hard-coded.
            Assert.Contains($"txtMemSince TextView \"{user.CreatedOn:MM/dd/yyyy}\"", overall);
            Assert.Contains("txtWork TextView \"1\"", overall);
            // The logged 1805 seconds is 1805 / 3600 ≈ 0.501 hours, which shows as 0.5.
            Assert.Contains("txtSumHr TextView \"0.5\"", overall);
            Assert.Contains("plotCal PlotView chart 310", overall);
            Assert.Contains("plotHr PlotView chart 128", overall);
            Assert.Contains("txtHeader EditText \"Morning flow\" (disabled)", detail);
            Assert.Contains("txtCal TextView \"310\"", detail);
            // The same 1805 seconds shows as 30:05 in minutes and seconds.
            Assert.Contains("txtDuration TextView \"30:05\"", detail);
            Assert.Contains("txtHr TextView \"128 bpm\"", detail);
        }

        [Fact]
        public async Task The_stats_tabs_total_their_own_workouts()
        {
            // One video workout and one custom one. The all tab totals 2 workouts and 310 + 310 =
            // 620 calories, while each of the other two tabs must hold exactly one.
            var device = await Tracker("tracker-tabs@example.com", workouts: new[] { ("Morning flow", false), ("My mix", true) });
            device.Tap("btnStats");
            var all = device.Screen();
            device.Tap("radioDdp");
            var ddp = device.Screen();
            device.Tap("radioCustom");
            var custom = device.Screen();

            Assert.Contains("txtWork TextView \"2\"", all);
            Assert.Contains("plotCal PlotView chart 620", all);
            foreach (var tab in new[] { ddp, custom })
            {
                Assert.Contains("txtWork TextView \"1\"", tab);
                Assert.Contains("txtSumHr TextView \"0.5\"", tab);
                Assert.Contains("plotCal PlotView chart 310", tab);
            }
        }

        [Fact]
        public async Task A_deleted_log_leaves_the_list_and_the_server()
        {
            var device = await Tracker("tracker-delete@example.com", workouts: new[] { ("Morning flow", false), ("Evening flow", false) });
            device.Tap("btnStats");
            device.Tap("workoutList 1");
            device.Tap("btnDelete");
            device.Tap("Yes");

            // After the confirmed delete, the list is waited on until it shows 2 rows. The server
            // must then keep exactly one of the two logs.
            app.Wait("workoutList RecyclerView 2 rows");
            Assert.Single(app.Server.Data.Workouts.LogsOf(user.Id));
        }

        [Fact]
        public async Task A_custom_workout_is_renamed_from_its_header()
        {
            // The rename starts from a custom workout, whose header has an edit icon; the header
            // is typed, submitted with Enter and confirmed.
            var device = await Tracker("tracker-rename@example.com", workouts: new[] { ("My mix", true) });
            device.Tap("btnStats");
            device.Tap("workoutList 1");
            device.Tap("imgEditCustomWorkoutName");
            device.Type("txtHeader", "Evening mix");
            device.Enter("txtHeader");
            device.Tap("Yes");

            app.Wait("textView TextView \"Evening mix\"");
            // The server log must carry the new name, not only the list on screen.
            Assert.Equal("Evening mix", app.Server.Data.Workouts.LogsOf(user.Id).Single().Name);
        }

        [Fact]
        public async Task A_weight_and_a_blood_pressure_are_listed_and_charted()
        {
            var device = await Tracker("tracker-weight@example.com");
            // The measurement screens load and save from Task.Run, so the waiting Tap is used for
            // their buttons.
            Tap("btnViewMsr");
            Tap("btnWeightin");
            device.Type("CurrentWeightEdit", "182.5");
            device.Enter("CurrentWeightEdit");
            // The weight is typed and entered, and the wait returns once the chart holds 182.5.
            var weight = app.Wait("plot_view PlotView chart 182.5");
            // Sub-list entries are addressed by index, and entry 3 is the blood pressure screen,
            // as the BpView fragment below confirms.
            Tap("lvSubMainList 3");
            Tap("btnUpdateSystValue");
            device.Type("etSystEdit", "121");
            device.Enter("etSystEdit");
            Tap("btnUpdateDiaValue");
            device.Type("etDiasEdit", "79");
            device.Enter("etDiasEdit");
            // Leaving for entry 0 and coming back to entry 3 rebuilds the blood pressure screen,
            // so the 121 and 79 asserted below have survived a reload.
            Tap("lvSubMainList 0");
            Tap("lvSubMainList 3");
            var pressure = app.Wait("plotview2 PlotView chart 79");

            Assert.Contains("CurrentWeight TextView \"182.5\"", weight);
            Assert.Contains("plot_view PlotView chart 182.5", weight);
            Assert.Contains("fragments: BpView", pressure);
            Assert.Contains("etSystEdit EditText \"121\"", pressure);
            Assert.Contains("etDiasEdit EditText \"79\"", pressure);
            Assert.Contains("plotview PlotView chart 121", pressure);
            Assert.Contains("plotview2 PlotView chart 79", pressure);
        }

        [Fact]
        public async Task The_other_measurement_screens_open_and_save()
        {
            var device = await Tracker("tracker-measure@example.com");
            Tap("btnViewMsr");
            // Entry 1 holds the body measurements; only the waist is updated.
            Tap("lvSubMainList 1");
            Tap("btn_waist");
            Tap("btn_update");
            device.Type("et_current_edit", "32");
            device.Enter("et_current_edit");
            var measured = app.Wait("tv_current TextView \"32\"");
            Assert.Contains("btn_waist Button \"32 ''\"\n", measured);
            // The chest button has no value text, so only the waist received the 32.
            Assert.Contains("btn_chest Button\n", measured);
            Tap("lvSubMainList 2");
            Tap("btnLeftKnee");
            Tap("btnAddNote");
            device.Type("etCurrent", "Twisted it running.");
            // The second tap on btnAddNote comes after typing; the stored pain note checked at the
            // end is this text.
            Tap("btnAddNote");
            Tap("lvSubMainList 4");
            Tap("btnUpdateBefore");
            device.Type("etBeforeEdit", "95");
            device.Enter("etBeforeEdit");
            Tap("lvSubMainList 5");
            Tap("btnUpdate");
            device.Type("tv_estEdit", "5.6");
            device.Enter("tv_estEdit");
            app.Wait("plotView PlotView chart 5.6");

            // Measurements are compared in the order they were entered: the waist as kind body
            // with type 25, the blood sugar with type 4 and the A1C with type 1. The pain note is
            // stored among the notes, not the measurements.
            Assert.Equal(new[] { ("body", 25, 32.0), ("bloodsugar", 4, 95.0), ("a1c", 1, 5.6) },
                Tracked(t => t.Measurements.Select(m => (m.Kind, m.MeasurementTypeId, m.Value)).ToArray()));
            Assert.Equal("Twisted it running.", Tracked(t => t.Notes.Single(n => n.Kind == "pain").Note));
        }

        [Fact]
        public async Task The_pain_level_is_set_with_the_d_pad_on_the_big_slider_saved_and_shown_on_its_area()
        {
            var device = await Tracker("tracker-pain@example.com");
            Tap("btnViewMsr");
            Tap("lvSubMainList 2");
            Tap("btnLeftKnee");
            // Two up presses on the focused big slider raise it to 2 and center confirms it. The
            // single stored measurement is therefore pain 2.0.
            device.Key("flBigSlide", Keycode.DpadUp);
            device.Key("flBigSlide", Keycode.DpadUp);
            device.Key("flBigSlide", Keycode.DpadCenter);

            Assert.Contains("btnSliderBig Button \"2\"", app.Wait("plotView1 PlotView chart 2"));
            Assert.Equal(("pain", 2.0), Tracked(t => t.Measurements.Select(m => (m.Kind, m.Value)).Single()));
            // Switching to entry 1 and back reopens the pain screen. The left knee then keeps its
            // 2 and the untouched right knee shows 0.
            Tap("lvSubMainList 1");
            Tap("lvSubMainList 2");
            var reopened = app.Wait("btnLeftKnee Button \"2\"");
            Assert.Contains("btnRightKnee Button \"0\"", reopened);
        }

        [Fact]
        public async Task A_picked_picture_is_uploaded_shown_and_deleted()
        {
            var device = await Tracker("tracker-pictures@example.com");
            Tap("btnProgpic");
            Tap("btnUploadPicture");
            // The picker is started for a result with request code 9876, and the device reports it
            // as waiting until a file is delivered.
            Assert.Contains("waiting for a result (9876): android.intent.action.PICK image/*", device.Screen());
            // The delivered file is 2000 by 1500 pixels, the size the full-screen view must later
            // report.
            device.DeliverPickedFile(Png(2000, 1500));
            app.Wait("btnDeletePicture Button \"Delete\"");
            var picture = Tracked(t => t.Pictures.Single());
            // The first uploaded picture takes position 1.
            Assert.Equal(1, picture.PositionId);

            Tap("ivPictureThumbnail");
            app.Wait("ivFullScreen ImageView image 2000x1500");
            Tap("ivClose");
            Tap("btnDeletePicture");
            Tap("btnOk");

            // The delete button disappearing marks the end of the delete before the server's
            // picture list is checked.
            app.Wait("btnDeletePicture", false);
            Assert.Empty(Tracked(t => t.Pictures));
        }

        [Fact]
        public async Task The_user_is_on_the_leaderboard_of_all_and_of_its_organization()
        {
            // The first hook signs up a rival and gives it 300 points and another organization
            // before this user logs in with 200.
            var device = await Tracker("tracker-leader@example.com", points: 200, first: async () =>
            {
                await app.SignUpAsync("tracker-rival@example.com", Password);
                var rival = app.Server.Data.Account.FindUser("tracker-rival@example.com");
                app.Server.Data.Workouts.AddPoints(rival.Id, 300, "workout");
                rival.OrganizationName = "Camp Sample";
            });
            // The organization is set on the server record after log-in and before the leaderboard
            // is opened.
            user.OrganizationName = "Fort Example";
            device.Tap("btnLeaderboard");
            var overall = app.Wait("tvLeaderYou TextView \"YOU\"");
            device.Tap("spinnerLeaderBoard 1");
            // Spinner entry 1 is the user's organization board. The rival belongs elsewhere, so it
            // lists one row with the user at rank 1, although the rival has more points overall.
            var organization = app.Wait("lvLeader CorrectMvxRecyclerView 1 rows");

            Assert.DoesNotContain("lvLeader CorrectMvxRecyclerView 1 rows", overall);
            Assert.Contains("tvLeaderPoints TextView \"200\"", overall);
            // Splitting on the YOU marker and skipping the first piece leaves one piece per
            // marker, so the user must be marked exactly once.
            Assert.Single(overall.Split("tvLeaderYou TextView \"YOU\"").Skip(1));
            Assert.Contains("text1 TextView \"Fort Example\"", organization);
            Assert.Contains("lvLeader CorrectMvxRecyclerView 1 rows", organization);
            Assert.Contains("tvRank TextView \"1\"", organization);
        }

        [Fact]
        public async Task Without_an_organization_the_leaderboard_offers_no_other_board()
        {
            var device = await Tracker("tracker-no-org@example.com");
            device.Tap("btnLeaderboard");

            var screen = app.Wait("tvLeaderYou TextView \"YOU\"");
            // Without an organization there is only the overall board, so no spinner is offered.
            Assert.DoesNotContain("spinnerLeaderBoard", screen);
        }

        [Fact]
        public async Task A_prize_is_redeemed_with_the_shipping_details()
        {
            // With 900 points, redeeming the 500-point prize leaves 400.
            var device = await Tracker("tracker-prize@example.com", points: 900);
            OpenPrize();
            Tap("btnRedeem");
            // The waiting Tap covers taps only; typing needs its own wait for the shipping form to
            // load.
            app.Wait("tv_loading", false);
            device.Type("txtName", "Ann Example");
            device.Type("txtAd1", "1 Main St");
            device.Type("txtCity", "Springfield");
            device.Type("txtZip", "12345");
            // Country index 0 and state index 1 are saved as country id 1 and state Ohio.
            Tap("spinnerCountry 0");
            Tap("spinState 1");
            Tap("btnSubmit");

            app.Wait("successImg ImageView image bg_submit_received");
            var redemption = Tracked(t => t.Redemptions.Single());
            Assert.Equal((1, "One Size", 500), (redemption.PrizeId, redemption.PrizeSize, redemption.Cost));
            var address = redemption.ShippingInfo;
            Assert.Equal(("Ann Example", "1 Main St", "Springfield", "Ohio", "12345", 1), (address.Fullname, address.Address1, address.City, address.StateName, address.Zip, address.CountryId));
            Tap("btnBackToLeader");
            // The leaderboard must show the balance after the cost: 900 − 500 = 400.
            app.Wait("tvRdmPts TextView \"Redeemable points: 400\"");
        }

        [Fact]
        public async Task Notify_me_on_a_prize_out_of_stock_shows_a_failed_request_and_keeps_the_next()
        {
            // Prize stock is shared server data. The original count is kept and restored in
            // finally, together with network access, even when an assertion fails.
            var stock = app.Server.Data.Tracker.Prizes.Single(p => p.Id == 1).Stock;
            var inStock = stock["One Size"];
            stock["One Size"] = 0;
            try
            {
                var device = await Tracker("tracker-notify@example.com", points: 900);
                OpenPrize();
                // Offline, the first request fails and shows an error with no loading dialog left
                // behind. After OK and going back online, the second tap succeeds.
                Connectivity.SetNetworkAccess(NetworkAccess.None);
                Tap("btnNotifyMe");
                var failed = app.Wait("Something went wrong. Please try again.");
                Connectivity.SetNetworkAccess(NetworkAccess.Internet);
                device.Tap("OK");
                Tap("btnNotifyMe");

                Assert.DoesNotContain("tv_loading", failed);
                app.Wait("We will let you know when this prize is back in stock.");
                // The server keeps exactly one notification, keyed as prize id and size.
                Assert.Equal(new[] { "1/One Size" }, Tracked(t => t.StockNotifications.ToArray()));
            }
            finally
            {
                Connectivity.SetNetworkAccess(NetworkAccess.Internet);
                stock["One Size"] = inStock;
            }
        }

        [Fact]
        public async Task An_expired_user_is_refused_a_prize()
        {
            var device = await Tracker("tracker-lapsed@example.com", points: 900);
            // The role changes on the server record after log-in and before the prizes are opened.
            // The prize then shows the trial refusal and a Redeem that stays on PrizesView.
            user.RoleType = "Expired";
            OpenPrize();
            var screen = app.Wait("txtRedeem TextView \"Prizes are not available during the trial.\"");
            Tap("btnRedeem");

            Assert.Contains("btnRedeem Button \"Insufficient points\"", screen);
            Assert.StartsWith("== PrizesView", device.Screen());
            Assert.Empty(Tracked(t => t.Redemptions));
        }

        [Fact]
        public async Task Too_few_points_leave_the_prize_unredeemable()
        {
            var device = await Tracker("tracker-short@example.com", points: 100);
            OpenPrize();

            // 100 points is below the 500-point cost, so the button reports insufficient points
            // and does not leave the prize screen.
            app.Wait("btnRedeem Button \"Insufficient points\"");
            Tap("btnRedeem");
            Assert.StartsWith("== PrizesView", device.Screen());
        }

        [Fact]
        public async Task The_shipping_form_names_the_missing_fields()
        {
            var device = await Tracker("tracker-form@example.com", points: 900);
            OpenPrize();
            Tap("btnRedeem");
            app.Wait("tv_loading", false);
            device.Type("txtName", "Ann Example");
            Tap("btnSubmit");

            var screen = device.Screen();
            Assert.StartsWith("== ShippingInfoView", screen);
            // With only the name filled, the toast lists each missing field, the form stays open
            // and nothing is redeemed.
            Assert.Contains("toast: Please fill in the name, address, city, country.", screen);
            Assert.Empty(Tracked(t => t.Redemptions));
        }

        /// <summary>A PNG file of the size (its header only, which is all the device reads).</summary>
        private static string Png(int width, int height)
        {
            // The file name carries the size, so the same size reuses and overwrites the same temp
            // file.
            var path = Path.Combine(Path.GetTempPath(), $"picked-{width}x{height}.png");
            // Writes v as four bytes, most significant first: 2000 becomes 0, 0, 7, 208 and 1500
            // becomes 0, 0, 5, 220.
            byte[] size(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            // Writes the fixed leading bytes, then width and height, then eight zero bytes and
            // nothing more.
            File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }
                .Concat(size(width)).Concat(size(height)).Concat(new byte[8]).ToArray());
            return path;
        }
    }
}
