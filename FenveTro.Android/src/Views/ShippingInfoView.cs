/*
 * Shows a shipping-address form, with country and state spinners, and sends it through
 * ShippingInfoViewModel. OnCreate binds the views, loads countries and then states from the view
 * model, and shows the form once loading ends. The country handler narrows the view model's states
 * to the chosen country and picks a state spinner or a free-text state box. Submit validates,
 * posts on a worker thread, and then shows an error toast, an out-of-stock alert or a success
 * panel. Handlers are attached in OnResume and detached in OnPause, and both methods tolerate the
 * early-return restart path of OnCreate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.Views.TextClassifiers;
using Android.Widget;
using Android.OS;
using AndroidX.Core.Content.Resources;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross;
using MvvmCross.Platforms.Android.Views.Fragments;
using Android.Views;
using Android.Text;
using Android.Content;
using Android.Graphics;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Locked to sensor-driven landscape, so rotation only flips between the two landscape
    /// orientations.
    /// </summary>
    [Activity(Label = "ShippingInfo", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class ShippingInfoView : BaseOActivity, View.IOnTouchListener
    {
        /// <summary>
        /// Navigation buttons, present on every screen size; their click handlers are wired only
        /// when OnCreate got past the restart check.
        /// </summary>
        Button btnStats;
        Button btnMsr;
        Button btnAchi;
        Button btnProgPic;
        Button btnLeaderboard;
        /// <summary>
        /// Set from the MvvmCross ViewModel in OnCreate and stays null if OnCreate restarts the
        /// app.
        /// </summary>
        ShippingInfoViewModel vm;
        RelativeLayout rootLayout;
        Button btnSubmit;
        /// <summary>
        /// Typed as a plain View, so any clickable view in the layout can serve as the close
        /// control.
        /// </summary>
        View btnClose;
        EditText txtName;
        EditText txtAd1;
        EditText txtAd2;
        EditText txtCity;
        EditText txtZip;
        EditText txtState;
        /// <summary>
        /// Wrapper layouts around the two spinners; their clicks are forwarded so the whole area
        /// opens the dropdown.
        /// </summary>
        RelativeLayout spinLayout;
        RelativeLayout spinLayout2;
        MvxSpinner spinnerState;
        MvxSpinner spinnerCountry;
        RelativeLayout successLayout;
        ImageView imgSuccess;
        Button btnBackToLeader;

        // Message
        IMvxMessenger _messenger;

        // Fields
        Color blue;

        // Flags
        bool countryFirstTime = true;
        /// <summary>
        /// Each flag makes the first ItemSelected call for its spinner do nothing but clear the
        /// flag, whether that call comes from the spinner or from the synthetic position-0 calls
        /// below; only later calls read the selected item.
        /// </summary>
        bool stateFirstTime = true;

        /// <summary>
        /// async void: at the first await control returns to Android, so OnResume can run and
        /// subscribe handlers before countries and states have arrived.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // If the application was not initialized, the app is restarted and nothing below runs,
            // so every view field stays null; OnResume and OnPause check for this.
            if(!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.PopupShippingInfoView);
            // Writes a static value shared with CustomAdapter.
            CustomAdapter.SelectedMenu = 3;

            // Used only for the leaderboard button text on screens that are not normal size.
            var orange = Color.ParseColor("#f1511a");
            var txtPrize = FindViewById<TextView>(Resource.Id.prizeHeader);
            var tvSuccess = FindViewById<TextView>(Resource.Id.txtSuccess);
            txtName = FindViewById<EditText>(Resource.Id.txtName);
            txtAd1 = FindViewById<EditText>(Resource.Id.txtAd1);
            txtAd2 = FindViewById<EditText>(Resource.Id.txtAd2);
            txtCity = FindViewById<EditText>(Resource.Id.txtCity);
            txtZip = FindViewById<EditText>(Resource.Id.txtZip);
            txtState = FindViewById<EditText>(Resource.Id.txtState);
            btnStats = FindViewById<Button>(Resource.Id.cmdStats);
            btnMsr = FindViewById<Button>(Resource.Id.cmdMeasures);
            btnAchi = FindViewById<Button>(Resource.Id.cmdAchivements);
            btnProgPic = FindViewById<Button>(Resource.Id.cmdProgressPics);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
            spinLayout = FindViewById<RelativeLayout>(Resource.Id.spinLayout);
            spinLayout2 = FindViewById<RelativeLayout>(Resource.Id.spinLayout2);
            spinnerState = FindViewById<MvxSpinner>(Resource.Id.spinState);
            spinnerCountry = FindViewById<MvxSpinner>(Resource.Id.spinnerCountry);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            btnClose = FindViewById<View>(Resource.Id.btnClose);
            btnBackToLeader = FindViewById<Button>(Resource.Id.btnBackToLeader);

            txtPrize.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvSuccess.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtName.SetTypeface(Session.FontAvenirItalic, TypefaceStyle.Normal);
            txtAd1.SetTypeface(Session.FontAvenirItalic, TypefaceStyle.Normal);
            txtAd2.SetTypeface(Session.FontAvenirItalic, TypefaceStyle.Normal);
            txtCity.SetTypeface(Session.FontAvenirItalic, TypefaceStyle.Normal);
            txtZip.SetTypeface(Session.FontAvenirItalic, TypefaceStyle.Normal);

            // On screen sizes other than normal, the buttons get the DCC font and the leaderboard
            // icon sits above its text; on normal size the icon replaces the button background
            // instead.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                btnLeaderboard.SetCompoundDrawablesWithIntrinsicBounds(null, ResourcesCompat.GetDrawable(Resources, Resource.Drawable.icon_stats, null), null, null);

                btnLeaderboard.SetTextColor(orange);
            }
            else
            {
                btnLeaderboard.SetBackgroundResource(Resource.Drawable.icon_stats);
            }

            // Create Messenger
            _messenger = MvvmCross.Mvx
                                           .IoCProvider
                                           .Resolve<IMvxMessenger>();

            // Views
            rootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            successLayout = FindViewById<RelativeLayout>(Resource.Id.successLayout);
            // Walks the whole view tree once so touches outside text fields hide the keyboard.
            SetupUI(rootLayout);
            imgSuccess = FindViewById<ImageView>(Resource.Id.successImg);
            // Kept invisible while the loading dialog is up, then made visible whether or not
            // loading succeeded.
            rootLayout.Visibility = ViewStates.Invisible;

            vm = (ShippingInfoViewModel)ViewModel;
            FenveTro.Android.Support.PopupHelper.ShowLoadingDialog(this, "Loading");

            // Sequential: states are requested only after the country request has finished.
            bool countryResult = await vm.GetCountriesAsync();
            bool stateResult = await vm.GetStatesAsync();

            // The color TxtName_AfterTextChanged applies to fields once they hold text.
            blue = Color.ParseColor("#2ba9e0");

            rootLayout.Visibility = ViewStates.Visible;
            PopupHelper.DismissLoadingDialog(this);
            // Error only if both loads returned false or the view model recorded an exception; for
            // example countries true and states false with no exception still continues.
            if (!(countryResult || stateResult) || vm.HasException)
            {
                ErrorHandling.ShowErrorMessage("ShippingInfo", this, true);
                return;
            }

            // Feeds position 0 to both handlers so the first item becomes the selection once the
            // first-time flags are spent.
            if (vm.States.Count > 0)
            {
                SpinnerCountry_ItemSelected(spinnerCountry, new AdapterView.ItemSelectedEventArgs(null, null, 0, 0));
                SpinnerState_ItemSelected(spinnerState, new AdapterView.ItemSelectedEventArgs(null, null, 0, 0));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Null when OnCreate took the restart path.
            if (btnStats != null)
            {
                btnStats.Click += btnStats_Click;
                btnMsr.Click += btnMsr_Click;
                btnProgPic.Click += btnProgPic_Click;
                btnAchi.Click += btnAchi_Click;
                btnLeaderboard.Click += BtnLeaderboard_Click;
            }

            // The views below are not created when OnCreate returned early for a restart.
            if (spinnerCountry == null)
                return;

            // Every handler attached here is removed in OnPause, so repeated pause/resume cycles
            // never stack duplicate subscriptions.
            spinnerCountry.ItemSelected += SpinnerCountry_ItemSelected;
            spinnerState.ItemSelected += SpinnerState_ItemSelected;

            spinLayout.Click += SpinLayout_Click;
            spinLayout2.Click += SpinLayout2_Click;
            btnSubmit.Click += BtnSubmit_Click;
            btnBackToLeader.Click += BtnBackToLeader_Click;
            btnClose.Click += BtnClose_Click;
            txtName.AfterTextChanged += TxtName_AfterTextChanged;
            txtAd1.AfterTextChanged += TxtName_AfterTextChanged;
            txtZip.AfterTextChanged += TxtName_AfterTextChanged;
            txtCity.AfterTextChanged += TxtName_AfterTextChanged;
            // ErrorHandling.Refresh is a static event; detaching in OnPause stops it from keeping
            // this activity alive or refreshing it while it is in the background.
            ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
                btnAchi.Click -= btnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;
            }

            // Same guard as OnResume, since the restart path leaves these views null.
            if (spinnerCountry == null)
                return;

            spinnerCountry.ItemSelected -= SpinnerCountry_ItemSelected;
            spinnerState.ItemSelected -= SpinnerState_ItemSelected;

            spinLayout.Click -= SpinLayout_Click;
            spinLayout2.Click -= SpinLayout2_Click;
            btnSubmit.Click -= BtnSubmit_Click;
            btnBackToLeader.Click -= BtnBackToLeader_Click;
            btnClose.Click -= BtnClose_Click;
            txtName.AfterTextChanged -= TxtName_AfterTextChanged;
            txtAd1.AfterTextChanged -= TxtName_AfterTextChanged;
            txtZip.AfterTextChanged -= TxtName_AfterTextChanged;
            txtCity.AfterTextChanged -= TxtName_AfterTextChanged;
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Drops the success image before disposing the ImageView so its bitmap can be
            // released.
            imgSuccess?.SetImageDrawable(null); // Clear the image drawable
            imgSuccess?.Dispose(); // Dispose the ImageView
            imgSuccess = null;
        }

        /// <summary>
        /// Repeats the data load from OnCreate when the error dialog asks for a refresh, without
        /// the loading dialog or visibility changes.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            bool countryResult = await vm.GetCountriesAsync();
            bool stateResult = await vm.GetStatesAsync();

            if (!(countryResult || stateResult) || vm.HasException)
                ErrorHandling.ShowErrorMessage("ShippingInfo", this, true);
            else
            {
                if (vm.States.Count > 0)
                {
                    SpinnerCountry_ItemSelected(spinnerCountry, new AdapterView.ItemSelectedEventArgs(null, null, 0, 0));
                    SpinnerState_ItemSelected(spinnerState, new AdapterView.ItemSelectedEventArgs(null, null, 0, 0));
                }
            }
        }

        /// <summary>
        /// Empty or whitespace text leaves the color alone, so a red mark from a failed submit
        /// stays until the user types something.
        /// </summary>
        private void TxtName_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var txt = sender as TextView;
            if (string.IsNullOrWhiteSpace(txt.Text))
                return;

            txt.SetTextColor(blue);
            txt.SetHintTextColor(blue);
        }

        /// <summary>
        /// Publishes the close message first, then opens the leaderboard, then finishes this
        /// screen.
        /// </summary>
        private void BtnBackToLeader_Click(object sender, EventArgs e)
        {
            _messenger.Publish(new CloseSessionMessage(this, 2));
            vm.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Checks connectivity before validating, so an offline tap only shows a toast and leaves
        /// the form untouched.
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            if (!Support.DownloadSupport.IsNetworkAvailable(this))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.network_not_available), ToastLength.Long).Show();
                return;
            }

            bool isValid = vm.ValidateFields();
            if (isValid)
            {
                FenveTro.Android.Support.PopupHelper.ShowLoadingDialog(this, "Loading");
                // When the chosen country has no states, the spinner is hidden and the typed state
                // text, trimmed, becomes StateName; if no country has been processed yet,
                // FilteredStates is null and StateName is left as is.
                if (vm.ShippingInfo != null && vm.FilteredStates != null && vm.FilteredStates.Count == 0 && !string.IsNullOrWhiteSpace(txtState.Text))
                {
                    vm.ShippingInfo.StateName = txtState.Text.Trim();
                }

                // Runs the submit on a thread-pool thread and resumes here afterwards; the outcome
                // is read from the view model's flags.
                await Task.Run(() => vm.SubmitShippingInfo());
                PopupHelper.DismissLoadingDialog(this);
                // Exception is checked before out-of-stock, so an error toast wins even if both
                // flags are set.
                if (vm.HasException)
                {
                    Toast.MakeText(this, vm.ErrorText, ToastLength.Long).Show();
                    return;
                }
                else if (vm.IsOutOfStock)
                {
                    // Pressing OK on the out-of-stock alert moves to the prizes screen.
                    PopupHelper.ShowAlertDialog(this, "", Resources.GetString(Resource.String.text_prize_out_of_stock_message), Resources.GetString(Resource.String.dialog_text_ok), async (a, c) =>
                    {
                        await NavigateTo<PrizesViewModel>(true);
                    });
                }
                else
                {
                    // On success the form is replaced by the success panel and its image is loaded
                    // only now.
                    rootLayout.Visibility = ViewStates.Gone;
                    successLayout.Visibility = ViewStates.Visible;
                    imgSuccess.SetImageResource(Resource.Drawable.bg_submit_received);
                }
            }
            else
            {
                Toast.MakeText(this, vm.ErrorText, ToastLength.Long).Show();
                // Marks in dark red each required field that is empty in the view model's
                // ShippingInfo; zip counts only when the chosen country set IsZipRequired.
                if (string.IsNullOrEmpty(vm.ShippingInfo.Fullname))
                {
                    txtName.SetTextColor(Color.DarkRed);
                    txtName.SetHintTextColor(Color.DarkRed);
                }
                if (string.IsNullOrEmpty(vm.ShippingInfo.Address1))
                {
                    txtAd1.SetTextColor(Color.DarkRed);
                    txtAd1.SetHintTextColor(Color.DarkRed);
                }
                if (string.IsNullOrEmpty(vm.ShippingInfo.City))
                {
                    txtCity.SetTextColor(Color.DarkRed);
                    txtCity.SetHintTextColor(Color.DarkRed);
                }
                if (vm.IsZipRequired && string.IsNullOrEmpty(vm.ShippingInfo.Zip))
                {
                    txtZip.SetTextColor(Color.DarkRed);
                    txtZip.SetHintTextColor(Color.DarkRed);
                }
            }
        }

        /// <summary>
        /// Opens the state dropdown when its wrapper layout is tapped.
        /// </summary>
        private void SpinLayout2_Click(object sender, EventArgs e)
        {
            spinnerState.PerformClick();
        }

        /// <summary>
        /// Opens the country dropdown when its wrapper layout is tapped.
        /// </summary>
        private void SpinLayout_Click(object sender, EventArgs e)
        {
            spinnerCountry.PerformClick();
        }

        private void SpinnerState_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (stateFirstTime)
            {
                stateFirstTime = false;
            }
            else
            {
                // GetRawItem returns the bound item at the position; only its Value.Name is copied
                // into ShippingInfo.
                var state = (MVVM.Models.State)spinnerState.Adapter.GetRawItem(e.Position);
                if (state != null)
                    vm.ShippingInfo.StateName = state.Value.Name;
            }
        }

        private void SpinnerCountry_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (countryFirstTime)
            {
                countryFirstTime = false;
            }
            else
            {
                // A null item returns early and keeps the previous country, zip rule and state
                // filter.
                var country = (Country)spinnerCountry.Adapter.GetRawItem(e.Position);
                if (country == null)
                    return;
                
                // Keeps states whose Value.CountryId equals the country Key; for a country with
                // Key 5, only states with CountryId 5 remain, and an empty result swaps the
                // spinner for the free-text state box. When vm.States is empty, neither view
                // changes visibility.
                if (vm.States.Count > 0 && country != null)
                {
                    vm.FilteredStates = vm.States.Where(x => x.Value.CountryId == country.Key).ToList();

                    if(vm.FilteredStates.Count > 0)
                    {
                        txtState.Visibility = ViewStates.Gone;
                        spinLayout2.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtState.Visibility = ViewStates.Visible;
                        spinLayout2.Visibility = ViewStates.Gone;
                    }
                }
                // IsZipRequired drives both validation and the red zip mark in BtnSubmit_Click.
                vm.IsZipRequired = country.RequireZip;
                vm.SelectedCountry = country.Name;
                vm.ShippingInfo.CountryId = country.Key;

            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Each navigation button runs its view model command and then finishes this activity, so
        /// it does not remain behind the next screen.
        /// </summary>
        private void btnAchi_Click(object sender, EventArgs e)
        {
            vm.ShowScorecard.Execute(null);
            Finish();
        }

        private void btnMsr_Click(object sender, EventArgs e)
        {
            vm.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void btnStats_Click(object sender, EventArgs e)
        {
            vm.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void btnProgPic_Click(object sender, EventArgs e)
        {
            vm.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        private void BtnLeaderboard_Click(object sender, EventArgs e)
        {
            vm.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Returns false so the touched view still gets the event after the keyboard is hidden.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            // release the edittext focus when touched outside of edittext
            LayoutMethods.HideSoftInput(this, null);
            return false;
        }

        /// <summary>
        /// Recurses depth-first; EditText views are skipped so tapping a field does not hide the
        /// keyboard, while containers get the listener as well as their children.
        /// </summary>
        private void SetupUI(View view)
        {
            // Set up touch listener for non-text box views to hide keyboard.
            if (!(view is EditText))
            {
                view.SetOnTouchListener(this);
            }

            // If a layout container, iterate over children and seed recursion.
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var innerView = group.GetChildAt(i);

                    SetupUI(innerView);
                }
            }
        }
    }
}
