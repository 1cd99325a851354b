/*
 * Runs the second sign-up screen, where the user enters an email, a password and its confirmation,
 * and opts in or out of offers. Each text change revalidates its field, recolours the inputs and
 * recomputes one error label and whether Continue is enabled. Handlers are attached in OnResume
 * and detached in OnPause, so validation runs only while the fragment is visible. On Continue the
 * fields are copied into the shared registration model, two remote checks run on the host
 * activity's view model, and the flow either sends the user to the web, reports an existing email
 * or moves on to the birthday step.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Text;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Linq;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Presented by MvvmCross as a fragment bound to the base view model type, so it needs no view
    /// model of its own.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(MVVM.ViewModels.BaseViewModel))]
    public class SignUpStep2View : BaseOFragment
    {
        /// <summary>
        /// Host activity cast in OnAttach and cleared in OnDetach; a null value after an await
        /// means the fragment has been detached.
        /// </summary>
        private RegisterView activity;
        private EditText etEmail;
        private EditText etPassword;
        private EditText etPasswordConfirm;
        private Button btnContinue;
        private TextView tvTitle;
        private TextView tvPrivacyPolicy;
        private TextView tvTermsOfUse;
        private TextView tvValidationError;
        private TextView tvSignUpDescText;
        private TextView tvSignUpDescTextAnd;
        private ImageView ivBack;
        private CheckBox hasOffer;
        /// <summary>
        /// The three flags start false, so Continue stays disabled until every field has passed its
        /// check.
        /// </summary>
        private bool isEmailValid;
        private bool isPasswordValid;
        private bool isPasswordConfirmValid;

        public static BaseOFragment NewInstance() => new SignUpStep2View();


        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The cast throws if the fragment is attached to any activity other than RegisterView.
            this.activity = (RegisterView)context;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupSecondStep");
            return inflater.Inflate(Resource.Layout.signup2, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.tvTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            this.etEmail = (EditText)view.FindViewById(Resource.Id.et_email);
            this.etPassword = (EditText)view.FindViewById(Resource.Id.et_password);
            this.etPasswordConfirm = (EditText)view.FindViewById(Resource.Id.et_password_confirm);
            this.btnContinue = (Button)view.FindViewById(Resource.Id.btn_continue);
            this.tvPrivacyPolicy = (TextView)view.FindViewById(Resource.Id.tvPrivacyPolicy);
            this.tvTermsOfUse = (TextView)view.FindViewById(Resource.Id.tvTermsOfUse);
            this.tvValidationError = (TextView)view.FindViewById(Resource.Id.tvValidationError);
            this.ivBack = (ImageView)view.FindViewById(Resource.Id.ivBack);
            this.tvSignUpDescText = (TextView)view.FindViewById(Resource.Id.tvSignUpDescText);
            this.tvSignUpDescTextAnd = (TextView)view.FindViewById(Resource.Id.tvSignUpDescTextAnd);
            this.hasOffer = (CheckBox)view.FindViewById(Resource.Id.hasOffer);

            // Continue starts disabled and is only enabled again by CheckFormValidState.
            this.btnContinue.Enabled = false;
            this.tvPrivacyPolicy.TextFormatted = HtmlCompat.FromHtml("<u>PRIVACY POLICY</u>", 0);
            this.tvTermsOfUse.TextFormatted = HtmlCompat.FromHtml("<u>TERMS OF USE</u>", 0);

            this.SetTypefaces();

            // A non-blank first name means the user came back to this step with data already held
            // in the model, so the fields are refilled.
            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.FirstName))
            {
                PopulateUi();
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
            this.activity = null;
        }

        public override void OnResume()
        {
            base.OnResume();
            this.SetEventHandlers();
        }

        public override void OnPause()
        {
            base.OnPause();
            this.RemoveEventHandlers();
        }

        private void EtEmail_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Setting Text fires AfterTextChanged again, so the early return hands validation to
            // that second call on the lowercase text; the caret is moved to the end because
            // replacing the text resets it.
            if (this.etEmail.Text.Any(char.IsUpper))
            {
                this.etEmail.Text = this.etEmail.Text.ToLower();
                this.etEmail.SetSelection(this.etEmail.Text.Length);
                return;
            }

            this.isEmailValid = ValidationHelper.IsValidEmailAddress(this.etEmail.Text);

            // An empty field is never shown in red; only non-empty invalid input is.
            this.MarkEditText(this.etEmail, !string.IsNullOrEmpty(this.etEmail.Text) && !this.isEmailValid);

            this.CheckFormValidState();
        }

        private void EtPassword_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var passwordStrengthErrors = ValidationHelper.CheckPasswordStrength(this.etPassword.Text);
            // CheckPasswordStrength returns a message describing the failures, so a blank result
            // means the password passed.
            this.isPasswordValid = string.IsNullOrWhiteSpace(passwordStrengthErrors);

            this.MarkEditText(this.etPassword, !string.IsNullOrEmpty(this.etPassword.Text) && !this.isPasswordValid);

            this.CheckFormValidState();
        }

        private void EtPasswordConfirm_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            this.isPasswordConfirmValid = !string.IsNullOrWhiteSpace(this.etPasswordConfirm.Text) && this.etPassword.Text.Equals(this.etPasswordConfirm.Text);

            // A mismatch marks both password fields red; a match clears the red from the password
            // even if its own strength check failed.
            this.MarkEditText(this.etPassword, !string.IsNullOrEmpty(this.etPassword.Text) && !this.isPasswordConfirmValid);
            this.MarkEditText(this.etPasswordConfirm, !string.IsNullOrEmpty(this.etPasswordConfirm.Text) && !this.isPasswordConfirmValid);

            this.CheckFormValidState();
        }

        /// <summary>
        /// Declared async void because it is an event handler; it saves the field values before any
        /// remote call.
        /// </summary>
        private async void BtnContinue_Click(object sender, System.EventArgs e)
        {
            analyticsService.LogClick("SignupContinueBtn(SignupSecondStep)");
            this.UpdateUserData();

            // Captured before the first await so the loading dialog can still be dismissed after
            // OnDetach has cleared this.activity.
            var hostActivity = this.Activity;
            PopupHelper.ShowLoadingDialog(hostActivity, "Loading");

            var isGrouponUser = await this.activity.viewModel.IsGrouponUser(this.etEmail.Text);

            if (this.activity == null)
            {
                PopupHelper.DismissLoadingDialog(hostActivity);
                return;
            }

            if (this.activity.viewModel == null || this.activity.viewModel.HasException)
            {
                PopupHelper.DismissLoadingDialog(this.Activity);

                PopupHelper.ShowAlertDialog(this.activity, "Signup", this.GetString(Resource.String.set_password_failed), "OK", null);
                return;
            }

            // For a user the view model flags here, the app does not continue sign-up; the alert's
            // button opens the web sign-up page with an ACTION_VIEW intent.
            if (isGrouponUser)
            {
                PopupHelper.DismissLoadingDialog(this.Activity);

                var webSignupUrl = ServicesConfiguration.SignupBaseUrl + "/signup#0";
                PopupHelper.ShowAlertDialog(this.activity, "Signup",
                    this.GetString(Resource.String.web_signup_account_link_desc), GetString(Resource.String.continue_on_web),
                    (sender1, de) =>
                    {
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetData(Uri.Parse(webSignupUrl));
                        StartActivity(intent);
                    }, "", null);
                return;
            }

            var emailExits = await this.activity.viewModel.CheckEmailExistAsync(this.etEmail.Text);

            // The dialog is dismissed before the null check, so it closes even if the fragment was
            // detached during the email check.
            PopupHelper.DismissLoadingDialog(hostActivity);
            if (this.activity == null) return;

            if (this.activity.viewModel.HasException)
            {
                Toast.MakeText(this.activity, "An error occured. Please try again later.", ToastLength.Long).Show();
            }

            if (emailExits)
            {
                PopupHelper.ShowAlertDialog(this.Activity, "Signup",
                    this.GetString(Resource.String.email_exists), "OK", null);
                return;
            }

            // Reached only when the email is not already registered.
            this.activity.GoTo(SignUpViews.Birthday);
        }

        private void TvPrivacyPolicy_Click(object sender, System.EventArgs e) => this.activity.GoTo(SignUpViews.PrivacyPolicy);

        private void TvTermsOfUse_Click(object sender, System.EventArgs e) => this.activity.GoTo(SignUpViews.TermsOfUser);

        private void IvBack_Click(object sender, System.EventArgs e) => this.activity.OnBackPressed();

        private void SetTypefaces()
        {
            this.tvTitle.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.BoldItalic);
            this.etEmail.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            this.etPassword.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            this.etPasswordConfirm.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            this.btnContinue.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);

            this.tvSignUpDescText.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            this.tvPrivacyPolicy.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            this.tvSignUpDescTextAnd.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            this.tvTermsOfUse.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            this.tvValidationError.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
        }

        /// <summary>
        /// Pairs with RemoveEventHandlers; OnResume and OnPause call them in turn, so each handler
        /// is attached at most once.
        /// </summary>
        private void SetEventHandlers()
        {
            this.etEmail.AfterTextChanged += this.EtEmail_AfterTextChanged;
            this.etPassword.AfterTextChanged += this.EtPassword_AfterTextChanged;
            this.etPasswordConfirm.AfterTextChanged += this.EtPasswordConfirm_AfterTextChanged;
            this.btnContinue.Click += this.BtnContinue_Click;
            this.tvPrivacyPolicy.Click += this.TvPrivacyPolicy_Click;
            this.tvTermsOfUse.Click += this.TvTermsOfUse_Click;
            this.ivBack.Click += this.IvBack_Click;
        }

        private void RemoveEventHandlers()
        {
            // The null check covers a pause before OnViewCreated has bound the views.
            if (this.etEmail != null)
            {
                this.etEmail.AfterTextChanged -= this.EtEmail_AfterTextChanged;
                this.etPassword.AfterTextChanged -= this.EtPassword_AfterTextChanged;
                this.etPasswordConfirm.AfterTextChanged -= this.EtPasswordConfirm_AfterTextChanged;
                this.btnContinue.Click -= this.BtnContinue_Click;
                this.tvPrivacyPolicy.Click -= this.TvPrivacyPolicy_Click;
                this.tvTermsOfUse.Click -= this.TvTermsOfUse_Click;
                this.ivBack.Click -= this.IvBack_Click;
            }
        }

        /// <summary>
        /// Combines the three flags into the button state, the error label's visibility and its
        /// text. The extra text comparison is needed because editing the password after the
        /// confirmation does not recompute isPasswordConfirmValid. Example: a valid email, password
        /// "abc" rejected by the strength check and an empty confirmation give isFormValid false
        /// and showError true, and the label reads password_error_hint.
        /// </summary>
        private void CheckFormValidState()
        {
            var isFormValid = this.isEmailValid && this.isPasswordValid && this.isPasswordConfirmValid && this.etPassword.Text.Equals(this.etPasswordConfirm.Text);
            // The error shows when any non-empty field is invalid, or when both passwords are
            // filled in and differ; with every field empty nothing is shown.
            var showError = !((string.IsNullOrEmpty(this.etEmail.Text) || this.isEmailValid) &&
                (string.IsNullOrEmpty(this.etPassword.Text) || this.isPasswordValid) &&
                (string.IsNullOrEmpty(this.etPasswordConfirm.Text) || this.isPasswordConfirmValid)) ||
                (!string.IsNullOrEmpty(this.etPassword.Text) && !string.IsNullOrEmpty(this.etPasswordConfirm.Text) && !this.etPassword.Text
                .Equals(this.etPasswordConfirm.Text));

            this.tvValidationError.Visibility = showError ? ViewStates.Visible : ViewStates.Gone;
            this.btnContinue.Enabled = isFormValid;

            // Text is picked in the order email, password, confirmation, so only the first failing
            // field is described; when showError is false the label is hidden even if this text is
            // set.
            var errorText = "";
            if (!this.isEmailValid)
                errorText = this.GetString(Resource.String.not_valid_email);
            else if (!this.isPasswordValid)
                errorText = this.GetString(Resource.String.password_error_hint);
            else if (!this.isPasswordConfirmValid)
                errorText = this.GetString(Resource.String.confirm_password_error_hint);

            this.tvValidationError.Text = errorText;
        }

        /// <summary>
        /// Switches the background, hint colour and text colour between the error and normal sets;
        /// colours are resolved against the host activity, so it must still be attached.
        /// </summary>
        private void MarkEditText(EditText editText, bool isError = true)
        {
            var drawable = isError ? Resource.Drawable.edit_bg_red : Resource.Drawable.edit_bg;
            var hintColor = isError ? Resource.Color.dark_red : Resource.Color.colorAccent;
            var textColor = isError ? Resource.Color.colorPrimary : Resource.Color.colorPrimaryDark;
            editText.SetBackgroundResource(drawable);
            editText.SetHintTextColor(new Color(ContextCompat.GetColor(this.activity, hintColor)));
            editText.SetTextColor(new Color(ContextCompat.GetColor(this.activity, textColor)));
        }

        private void UpdateUserData()
        {
            SessionContext.RegisterModel.Email = this.etEmail.Text;
            SessionContext.RegisterModel.Password = this.etPassword.Text;
            SessionContext.RegisterModel.ConfirmPassword = this.etPasswordConfirm.Text;
            // A checked offers box means no marketing mail restriction, so the flag stores the
            // inverse of the box.
            SessionContext.RegisterModel.HasMarketingMailRestriction = !this.hasOffer.Checked;
        }

        /// <summary>
        /// Refills the fields from the registration model and calls each handler by hand, because
        /// handlers are only attached later in OnResume and setting Text here does not run
        /// validation.
        /// </summary>
        private void PopulateUi()
        {
            if (SessionContext.RegisterModel == null) return;

            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.Email))
            {
                this.etEmail.Text = SessionContext.RegisterModel.Email;
                // Null sender and arguments are fine because the handlers read only the fields.
                this.EtEmail_AfterTextChanged(null, null);
            }

            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.Password))
            {
                this.etPassword.Text = SessionContext.RegisterModel.Password;
                this.EtPassword_AfterTextChanged(null, null);
            }

            // The confirmation is restored after the password, because its handler compares
            // against the password field's current text.
            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.ConfirmPassword))
            {
                this.etPasswordConfirm.Text = SessionContext.RegisterModel.ConfirmPassword;
                this.EtPasswordConfirm_AfterTextChanged(null, null);
            }
        }
    }
}
