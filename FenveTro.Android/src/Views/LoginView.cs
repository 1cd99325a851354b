using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Log in with e-mail and password. A refusal shows its reason on the screen; a logged-in user goes on to sign-up's
    /// subscription or profile step when the account still needs it (RegisterView picks the step), else the dashboard.
    /// A user who did not log out (a stored Login row) goes on so at once.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA",
        Theme = "@style/Theme.MyAppTheme.FullScreen",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class LoginView : BaseOActivity
    {
        private LoginViewModel viewModel;

        // UI Controls
        private EditText etEmail;
        private EditText etPassword;
        private Button btnLogin;
        private TextView tvLoginError;
        private TextView tvForgotPassword;
        private TextView tvSignUp;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // A pending link is followed by the screen after the login, as SplashScreen leaves it.
            doSkipProcessDeepLinking = true;
            base.OnCreate(savedInstanceState);

            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.LoginView);

            viewModel = (LoginViewModel)ViewModel;

            etEmail = FindViewById<EditText>(Resource.Id.etEmail);
            etPassword = FindViewById<EditText>(Resource.Id.etPassword);
            btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            tvLoginError = FindViewById<TextView>(Resource.Id.tv_login_error);
            tvForgotPassword = FindViewById<TextView>(Resource.Id.tvForgotPassword);
            tvSignUp = FindViewById<TextView>(Resource.Id.tvSignUp);

            await viewModel.RestoreLogin();
            if (viewModel.IsAuthorized)
                await GoOn();
        }

        /// <summary>Back leaves the app from here instead of asking to log out.</summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
            btnLogin.Click += BtnLogin_Click;
            tvForgotPassword.Click += TvForgotPassword_Click;
            tvSignUp.Click += TvSignUp_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();
            btnLogin.Click -= BtnLogin_Click;
            tvForgotPassword.Click -= TvForgotPassword_Click;
            tvSignUp.Click -= TvSignUp_Click;
        }

        #region Event Handlers

        private async void BtnLogin_Click(object sender, EventArgs e)
        {
            LayoutMethods.HideSoftInput(this);
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                ShowError(GetString(Resource.String.error_network));
                return;
            }

            viewModel.Email = etEmail.Text;
            viewModel.Password = etPassword.Text;
            SessionContext.DeviceType = $"{Build.Manufacturer.ToUpper()} {Build.Model}";

            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The login call blocks on the network, so it runs off the UI thread.
            await Task.Run(() => viewModel.DoLogin());
            PopupHelper.DismissLoadingDialog(this);

            if (!viewModel.IsAuthorized)
            {
                ShowError(viewModel.ErrorText);
                return;
            }

            await GoOn();
        }

        /// <summary>Goes on from a login: sign-up's step when the account still needs one, else the dashboard.</summary>
        private async Task GoOn()
        {
            // RegisterView picks this account's step only when no earlier sign-up left one (or its entries).
            if (SecurityContext.ShouldPurchaseSubscription || SecurityContext.ShouldCompleteProfile)
            {
                RegisterView.currentFragment = null;
                SessionContext.RegisterModel = null;
                await NavigateTo<RegisterViewModel>();
            }
            else
                await NavigateTo<DashboardViewModel>();
        }

        private void TvForgotPassword_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(ForgotPasswordView));
        }

        private void TvSignUp_Click(object sender, EventArgs e)
        {
            // A new sign-up starts at its first step, empty, whatever an earlier one left.
            RegisterView.currentFragment = null;
            SessionContext.RegisterModel = null;
            viewModel.ShowRegisterCommand.Execute();
        }

        #endregion

        private void ShowError(string text)
        {
            tvLoginError.Text = text;
            tvLoginError.Visibility = ViewStates.Visible;
        }
    }
}
