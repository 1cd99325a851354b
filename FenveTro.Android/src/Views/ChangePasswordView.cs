/*
 * Shows a dialog where the user types the current password, a new password and a confirmation,
 * then submits the change through the view model. OnCreate sizes and styles the window and starts
 * with the Change button disabled. OnResume attaches the handlers. Every edit re-runs the local
 * checks, and only a passing check copies the three values into the view model and enables Change.
 * The click handler checks the network, runs the ChangePassword command on a background task, then
 * reads IsSuccess and WrongPassword to either clear the form and open the profile or report the
 * error.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM.ViewModels;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [Activity(Label = "ChangePasswordView", Theme = "@style/CustomDialogTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class ChangePasswordView : BaseOActivity
    {
        /// <summary>
        /// Cast from the base ViewModel in OnCreate. The text handler writes the three password
        /// properties, and the click handler reads the result flags the command leaves behind.
        /// </summary>
        ChangePasswordViewModel viewModel;

        /// <summary>
        /// Parsed once for the type. Blue is for labels, darker gray recolours field text once all
        /// three fields are filled, and text-field gray is for the field backgrounds.
        /// </summary>
        private static readonly global::Android.Graphics.Color colorBlue = global::Android.Graphics.Color.ParseColor("#2ba9e0");
        private static readonly global::Android.Graphics.Color colorDarkerGray = global::Android.Graphics.Color.ParseColor("#aaaaaa");
        private static readonly global::Android.Graphics.Color colorTextFieldGray = global::Android.Graphics.Color.ParseColor("#3B4045");

        private Button btnChange;
        private Button btnCancel;
        private View btnClose;
        private EditText etNewPassword;
        private EditText etConfPassword;
        private EditText etOldPassword;
        private TextView tvErrorLabel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // An uninitialized application restarts the app instead of building this screen, and
            // the return skips all view setup below.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            // RequestWindowFeature has to come before SetContentView, because Android rejects
            // feature requests once content has been added.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            Window.ClearFlags(WindowManagerFlags.DimBehind);

            SetContentView(Resource.Layout.ChangePassword);
            SetFinishOnTouchOutside(false);

            viewModel = (ChangePasswordViewModel)ViewModel;

            var metrics = Resources.DisplayMetrics;
            var @params = Window.Attributes;
            // Heights and widths are truncated by the int cast. For example, a 1920 by 1080
            // portrait screen gives a window 1632 tall and 972 wide.
            @params.Height = (int)(metrics.HeightPixels * .85);
            @params.Width = (int)(metrics.WidthPixels * .9);
            Window.Attributes = @params;

            var tvHeading = FindViewById<TextView>(Resource.Id.tvHeading);
            var tvNewPassword = FindViewById<TextView>(Resource.Id.tvNewPassword);
            var tvOldPassword = FindViewById<TextView>(Resource.Id.tvOldPassword);
            var tvConfPassword = FindViewById<TextView>(Resource.Id.tvConfPassword);
            tvErrorLabel = FindViewById<TextView>(Resource.Id.tvLabelError);

            etOldPassword = FindViewById<EditText>(Resource.Id.tvOldPasswordValue);
            etNewPassword = FindViewById<EditText>(Resource.Id.tvNewPasswordValue);
            etConfPassword = FindViewById<EditText>(Resource.Id.tvConfPasswordValue);
            btnChange = FindViewById<Button>(Resource.Id.btnChange);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            btnClose = FindViewById(Resource.Id.btnClose);

            tvHeading.SetTypeface(Session.FontDcc, 0);
            tvHeading.SetTextColor(colorBlue);
            tvNewPassword.SetTextColor(colorBlue);
            tvOldPassword.SetTextColor(colorBlue);
            tvConfPassword.SetTextColor(colorBlue);

            etOldPassword.SetBackgroundColor(colorTextFieldGray);
            etNewPassword.SetBackgroundColor(colorTextFieldGray);
            etConfPassword.SetBackgroundColor(colorTextFieldGray);
            etOldPassword.SetTextColor(global::Android.Graphics.Color.White);
            etNewPassword.SetTextColor(global::Android.Graphics.Color.White);
            etConfPassword.SetTextColor(global::Android.Graphics.Color.White);

            tvErrorLabel.SetTextColor(global::Android.Graphics.Color.DarkRed);
            // Starts disabled, and only EtPassword_AfterTextChanged enables it after the strength
            // and match checks pass.
            btnChange.Enabled = false;
            tvErrorLabel.Visibility = ViewStates.Gone;
            tvErrorLabel.TextSize = 13;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // All three fields share one validation handler, and both Cancel and the close view
            // just finish the activity.
            btnChange.Click += BtnChange_Click;
            btnCancel.Click += BtnCancel_Click;
            btnClose.Click += BtnCancel_Click;
            etOldPassword.AfterTextChanged += EtPassword_AfterTextChanged;
            etNewPassword.AfterTextChanged += EtPassword_AfterTextChanged;
            etConfPassword.AfterTextChanged += EtPassword_AfterTextChanged;
        }

        private void BtnChange_Click(object sender, System.EventArgs e)
        {
            // Logged before the network check, so a click made while offline is still recorded.
            analyticsService.LogClick("ProfileSavePasswordButton", null);

            if (DownloadSupport.IsNetworkAvailable(this))
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");

                // The command runs on a thread-pool task. ContinueWith is given no scheduler, so
                // its view updates are wrapped in RunOnUiThread, and the outcome is read from view
                // model flags rather than from the task.
                Task.Factory.StartNew(() =>
                {
                    viewModel.ChangePassword.Execute();
                }).ContinueWith((task) =>
                {
                    PopupHelper.DismissLoadingDialog(this);

                    if (viewModel.IsSuccess)
                    {
                        // On success the fields are cleared, the profile command runs and this
                        // dialog closes.
                        RunOnUiThread(() =>
                        {
                            etOldPassword.Text = string.Empty;
                            etNewPassword.Text = string.Empty;
                            etConfPassword.Text = string.Empty;
                            Toast.MakeText(this, GetString(Resource.String.password_successfully_save), ToastLength.Short).Show();
                            viewModel.ShowProfileCommand.Execute();
                            this.Finish();
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            // A failure that is a wrong current password gets a specific toast.
                            // Any other failure goes to the shared error display.
                            if (!viewModel.IsSuccess && viewModel.WrongPassword)
                            {
                                Toast.MakeText(this, GetString(Resource.String.account_status_wrong_password), ToastLength.Short).Show();
                            }
                            else
                            {
                                ErrorHandling.ShowErrorMessage("Change Password", this, true);
                            }
                        });
                    }
                });
            }
            else
            {
                // When offline, no loading dialog is shown and the view model is never called.
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, GetString(Resource.String.check_internet), ToastLength.Short).Show();
                });
            }
        }


        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Does nothing until all three fields are non-empty. Emptying a field afterwards leaves
        /// the button and error label in their last state.
        /// </summary>
        private void EtPassword_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(etOldPassword.Text) && !string.IsNullOrEmpty(etNewPassword.Text) && !string.IsNullOrEmpty(etConfPassword.Text))
            {
                etOldPassword.SetTextColor(colorDarkerGray);
                etNewPassword.SetTextColor(colorDarkerGray);
                etConfPassword.SetTextColor(colorDarkerGray);

                // A non-empty result means the new password failed the strength rules. That
                // message takes precedence, so a mismatch is only reported for a strong enough
                // password.
                var passwordError = FenveTro.MVVM.Helpers.ValidationHelper.CheckPasswordStrength(etNewPassword.Text);
                // Confirmation and new password are compared after trimming. For example, "abc1"
                // and "abc1 " count as matching, although the untrimmed text is what reaches the
                // view model.
                var errorMessage = string.Empty;
                if (!string.IsNullOrEmpty(passwordError))
                {
                    errorMessage = passwordError;
                }
                else if (!etConfPassword.Text.Trim().Equals(etNewPassword.Text.Trim()))
                {
                    errorMessage = GetString(Resource.String.error_mismatchPassword_messege);
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    tvErrorLabel.Text = errorMessage;
                    tvErrorLabel.Visibility = ViewStates.Visible;
                    btnChange.Enabled = false;
                }
                else
                {
                    // Values reach the view model only on a passing check, so ChangePassword
                    // always sends the last trio that validated.
                    viewModel.UserPassword = etOldPassword.Text;
                    viewModel.NewUserPassword = etNewPassword.Text;
                    viewModel.NewPasswordConfirmation = etConfPassword.Text;
                    tvErrorLabel.Visibility = ViewStates.Gone;
                    btnChange.Enabled = true;
                }
            }
        }
    }
}
