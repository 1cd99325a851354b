/*
 * Collects an email address for a password reset, lowercasing it as it is typed, validating it and
 * enabling the send button only while the address is valid. Sending runs the view model's
 * forgot-password command on a background task, then switches back to the UI thread to show an
 * inline error, an alert or the "sent" panel. Controls are looked up once in OnCreate, and their
 * handlers are attached in OnResume and detached in OnPause, so each resume holds exactly one
 * subscription. Both the back key and the back-to-login text simply finish the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text.Style;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FenveTro.Android.Support;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Microsoft.Maui.Devices;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself rather than recreating
    /// it, so rotation does not rebuild the form or lose typed text.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA",
        Theme = "@style/Theme.MyAppTheme.FullScreen",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class ForgotPasswordView : BaseOActivity
    {
        /// <summary>
        /// Created directly in OnCreate rather than taken from the base class; BtnSend_Click writes
        /// ForgotEmail into it and reads IsSuccess and ErrorText back after the command runs.
        /// </summary>
        private LoginViewModel viewModel;

        /// <summary>
        /// Result of the last validation pass; it starts false so the form cannot be sent before
        /// any text is typed.
        /// </summary>
        private bool isEmailValid = false;

        // UI Controls
        private EditText etEmail;
        private Button btnSend;
        private TextView tv_forgotpassword_error;
        private TextView tv_backtologin;
        private LinearLayout llContainerForm;
        private LinearLayout ll_email_sent_message;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //TV specfiic
            if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                // TV gets landscape and its own layout, but the ID lookups below are shared, so
                // both layouts must contain every control found here.
                this.RequestedOrientation = ScreenOrientation.Landscape;
                SetContentView(FenveTro.Android.Resource.Layout.tv_forgot_password);
            }
            else
            {
                this.RequestedOrientation = ScreenOrientation.Portrait;
                SetContentView(FenveTro.Android.Resource.Layout.forgot_password);
            }

            // Instantiate
            viewModel = new LoginViewModel();

            etEmail = FindViewById<EditText>(Resource.Id.etfmail);
            btnSend = FindViewById<Button>(Resource.Id.send_btn);
            llContainerForm = FindViewById<LinearLayout>(Resource.Id.llforgotPasswordform);
            tv_forgotpassword_error = FindViewById<TextView>(Resource.Id.tv_forgotpassword_error);
            ll_email_sent_message = FindViewById<LinearLayout>(Resource.Id.ll_sent_message);

            tv_backtologin = FindViewById<TextView>(Resource.Id.tv_forgot_password_login);


            // Stays disabled until EtEmail_AfterTextChanged finds a valid address.
            btnSend.Enabled = false;


            SetTypefaces();
        }


        public override void OnBackPressed()
        {
            // Finishes instead of calling base, so back just closes this screen;
            // TVBackToLogin_Click reuses this path.
            Finish();
        }

        private void SetTypefaces()
        {
            etEmail.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            btnSend.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
        }



        private void SetEventHandlers()
        {

            etEmail.AfterTextChanged += EtEmail_AfterTextChanged;

            btnSend.Click += BtnSend_Click;
            tv_backtologin.Click += TVBackToLogin_Click;
        }

        private void RemoveEventHandlers()
        {
            etEmail.AfterTextChanged -= EtEmail_AfterTextChanged;

            btnSend.Click -= BtnSend_Click;
            tv_backtologin.Click -= TVBackToLogin_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetEventHandlers();
        }

        protected override void OnPause()
        {
            base.OnPause();
            RemoveEventHandlers();
        }


        // [Helpers] - either UI-related or not
        #region Helpers
        private void CheckFormValidState()
        {
            // Email is the only field, so the button is enabled exactly when the last email check
            // passed.
            bool isSendFormValid = isEmailValid;
            btnSend.Enabled = isSendFormValid;
        }

        private void MarkEditText(EditText editText, bool isError = true)
        {
            // isError true selects et_background with white hint and text, while false selects the
            // grey rounded background with black text; a valid address calls this with false and
            // turns the field black.
            int background = isError == true ? Resource.Drawable.et_background : Resource.Drawable.grey_pressed_rounded;
            int hintColor = isError == true ? Resource.Color.white3 : Resource.Color.black;
            int textColor = isError == true ? Resource.Color.white1 : Resource.Color.black;

            editText.SetBackgroundResource(background);
            editText.SetHintTextColor(new Color(ContextCompat.GetColor(this, hintColor)));
            editText.SetTextColor(new Color(ContextCompat.GetColor(this, textColor)));
        }

        #endregion

        // [Event Handlers] - event handled methods
        #region Event Handlers

        private void EtEmail_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            if (etEmail.Text.Any(char.IsUpper))
            {
                etEmail.Text = etEmail.Text.ToLower();
                etEmail.SetSelection(etEmail.Text.Length);
                return;
            }

            isEmailValid = ValidationHelper.IsValidEmailAddress(etEmail.Text);
            MarkEditText(etEmail, !isEmailValid);
            CheckFormValidState();
        }

        private void BtnSend_Click(object sender, EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // Surrounding spaces are trimmed only here, after validation has already run on the
            // untrimmed text.
            viewModel.ForgotEmail = etEmail.Text.Trim();

            // The command runs on the thread pool so the loading dialog can show; ContinueWith
            // runs however the task ends, and RunOnUiThread is needed because it touches views and
            // dismisses the dialog.
            Task.Factory.StartNew(() =>
            {
                viewModel.ForgotPassword.Execute();
            })
            .ContinueWith((task) =>
            {
                RunOnUiThread(() =>
                {
                    PopupHelper.DismissLoadingDialog(this);
                    // On failure, an ErrorText without "error" is shown inline and the sent panel
                    // is hidden, while an ErrorText containing "error" shows an alert with the
                    // forgot_password_success string and leaves the panels unchanged.
                    if (viewModel.IsSuccess == false)
                    {
                        if(!viewModel.ErrorText.Contains("error"))
                        {
                            tv_forgotpassword_error.Text = viewModel.ErrorText;
                            tv_forgotpassword_error.Visibility = ViewStates.Visible;
                            ll_email_sent_message.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            PopupHelper.ShowAlertDialog(this, "Forgot Password", GetString(Resource.String.forgot_password_success));
                            return;
                        }

                      
                    }
                    else
                    {
                        // Success swaps the inline error for the sent-message panel.
                        ll_email_sent_message.Visibility = ViewStates.Visible;
                        tv_forgotpassword_error.Visibility = ViewStates.Gone;
                    }
                       
                });
            });

           
        }

        /// <summary>
        /// Navigation is awaited before Finish so this activity closes only after the login screen
        /// has been requested.
        /// </summary>
        private async void BtnLogin_Click(object sender, EventArgs e)
        {
            await NavigateTo<LoginViewModel>(true);
            Finish();
        }

        private async void TvSignUp_Click(object sender, EventArgs e)
        {
            await NavigateTo<RegisterViewModel>(true);
            Finish();
        }

        private void TVBackToLogin_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        #endregion
    }
}
