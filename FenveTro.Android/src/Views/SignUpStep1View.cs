/*
 * Collects first name, last name, email, password and password confirmation for the first sign-up
 * step, checking each field as it changes. Each text handler sets its is*Valid flag, shows or
 * hides that field's error text, and restyles the field through MarkEditText. Create Account runs
 * only when all five flags are true. It copies the fields into SessionContext.RegisterModel,
 * awaits the host RegisterView's DoSignUp and then DoSignIn, and moves to the subscription step
 * once the login is authorized. Handlers are live only between OnResume and OnPause. PopulateUi,
 * running earlier in OnViewCreated, refills saved values and calls the validators directly so that
 * restored fields show their state at once.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Org.Json;
using FragmentManager = Android.App.FragmentManager;
using Fragment = AndroidX.Fragment.App.Fragment;
using SupportFragmentManager = AndroidX.Fragment.App.FragmentManager;
using Microsoft.Maui.Devices;
using MvvmCross.IoC;
using Android.Content.PM;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(RegisterViewModel))]
    public class SignUpStep1View : BaseOFragment
    {
        /// <summary>
        /// Host RegisterView, set in OnAttach and cleared in OnDetach. BtnCreateAccount_Click
        /// checks it for null after each await to tell whether the fragment has left.
        /// </summary>
        private RegisterView activity;
        private EditText etFirstName;
        private EditText etLastName;
        private EditText et_email;
        private EditText et_password;
        private EditText et_confirmpassword;
        private Button btn_createaccount;
        private TextView tvLogin;
        private TextView tvLoginText;
        private TextView tv_signup_error;
        private TextView tv_terms;
        private TextView tv_password_error;
        private TextView tv_confirmpassword_error;
        private TextView tv_email_error;
        private TextView tv_firstname_error;
        private TextView tv_lastname_error;

        /// <summary>
        /// All flags start false and change only in the text handlers. BtnCreateAccount_Click
        /// requires the five flags other than isPhoneValid.
        /// </summary>
        private bool isFirstNameValid = false;
        private bool isLastNameValid = false;
        private bool isPhoneValid = false;
        private bool isEmailValid = false;
        private bool isPasswordValid = false;
        private bool isConfirmPasswordValid = false;

        public static BaseOFragment NewInstance()
        {
            var fragment = new SignUpStep1View();
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            activity = (RegisterView)context;
        }

        /// <summary>
        /// TV devices get a landscape TV layout and all others a portrait layout. Both layouts must
        /// define every id read in OnViewCreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupFirstStep");

            if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                activity.RequestedOrientation = ScreenOrientation.Landscape;
                return inflater.Inflate(Resource.Layout.SignUpStep1TV, container, false);
            }    
            else
            {
                activity.RequestedOrientation = ScreenOrientation.Portrait;
                return inflater.Inflate(Resource.Layout.SignUpStep1, container, false);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            etFirstName = (EditText)view.FindViewById(Resource.Id.etFirstName);
            etLastName = (EditText)view.FindViewById(Resource.Id.etLastName);
            et_email = (EditText)view.FindViewById(Resource.Id.etEmail);
            et_password = (EditText)view.FindViewById(Resource.Id.etPassword);

            et_confirmpassword = (EditText)view.FindViewById(Resource.Id.etConfirmPassword);
            btn_createaccount = (Button)view.FindViewById(Resource.Id.btnCreateAccount);
            tvLogin = (TextView)view.FindViewById(Resource.Id.tvLogin);
            tvLoginText = (TextView)view.FindViewById(Resource.Id.tvLoginText); 
            tv_signup_error = (TextView)view.FindViewById(Resource.Id.tv_signup_error);
            tv_terms = (TextView)view.FindViewById(Resource.Id.tv_terms);
            tv_firstname_error = (TextView)view.FindViewById(Resource.Id.tv_firstname_error);
            tv_lastname_error = (TextView)view.FindViewById(Resource.Id.tv_lastname_error);
            tv_email_error = (TextView)view.FindViewById(Resource.Id.tv_email_error);
            tv_password_error = (TextView)view.FindViewById(Resource.Id.tv_password_error);
            tv_confirmpassword_error = (TextView)view.FindViewById(Resource.Id.tv_confirmpassword_error);

            etFirstName.RequestFocus();

            // SetSpannableClicks reads the layout's terms text, so it must run after tv_terms is
            // found.
            SetSpannableClicks();
            SetTypefaces();
            PopulateUi();
        }

        /// <summary>
        /// The terms string must contain both uppercase phrases exactly as written, because IndexOf
        /// is case-sensitive and returns -1 when a phrase is absent. Ranges are half-open: a phrase
        /// at index 10 gives 10..24 for the 14-character "PRIVACY POLICY".
        /// </summary>
        private void SetSpannableClicks()
        {
            var span = new SpannableString(tv_terms.Text);
            var fromPrivacy = tv_terms.Text.IndexOf("PRIVACY POLICY");
            var toPrivacy = fromPrivacy + "PRIVACY POLICY".Length;
            var fromTermsOfUse = tv_terms.Text.IndexOf("TERMS OF USE");
            var toTermsOfUse = fromTermsOfUse + "TERMS OF USE".Length;
            // The lambdas read the activity field when a span is tapped, not when the span is
            // built.
            var colorClickableSpanPrivacy = new CustomClickableSpan(() => activity.GoTo(SignUpViews.PrivacyPolicy));
            var colorClickableSpanTermsOfUse = new CustomClickableSpan(() => activity.GoTo(SignUpViews.TermsOfUser));

            // Each phrase gets three spans: a click action, white text and bold style.
            // ExclusiveExclusive keeps text inserted at either edge outside the span.
            span.SetSpan(colorClickableSpanPrivacy, fromPrivacy, toPrivacy, SpanTypes.ExclusiveExclusive);
            span.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.White), fromPrivacy, toPrivacy, SpanTypes.ExclusiveExclusive);
            span.SetSpan(new StyleSpan(TypefaceStyle.Bold), fromPrivacy, toPrivacy, SpanTypes.ExclusiveExclusive);

            span.SetSpan(colorClickableSpanTermsOfUse, fromTermsOfUse, toTermsOfUse, SpanTypes.ExclusiveExclusive);
            span.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.White), fromTermsOfUse, toTermsOfUse, SpanTypes.ExclusiveExclusive);
            span.SetSpan(new StyleSpan(TypefaceStyle.Bold), fromTermsOfUse, toTermsOfUse, SpanTypes.ExclusiveExclusive);

            tv_terms.TextFormatted = span;
            // Without LinkMovementMethod, the TextView does not route taps to the clickable spans.
            tv_terms.MovementMethod = global::Android.Text.Method.LinkMovementMethod.Instance;
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }

        /// <summary>
        /// AdjustResize shrinks the window when the keyboard opens. Attaching handlers here, after
        /// PopulateUi has run in OnViewCreated, means the restored Text values do not fire them.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
            SetEventHandlers();
        }

        /// <summary>
        /// Detaching on pause, paired with attaching on resume, keeps each handler subscribed once
        /// per resume.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            RemoveEventHandlers();
        }

        /// <summary>
        /// Valid when the name has any non-whitespace character. For example, "  " fails and shows
        /// the first-name error.
        /// </summary>
        private void EtFirstName_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            isFirstNameValid = !string.IsNullOrWhiteSpace(etFirstName.Text);

            if (!isFirstNameValid)
            {
                tv_firstname_error.Visibility = ViewStates.Visible;
                tv_firstname_error.Text = this.GetText(Resource.String.signupfirstnameerror);
            }
            else
            {
                tv_firstname_error.Visibility = ViewStates.Gone;
            }
            MarkEditText(etFirstName, !isFirstNameValid);
            CheckFormValidState();
        }

        private void EtLastName_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            isLastNameValid = !string.IsNullOrWhiteSpace(etLastName.Text);

            if (!isLastNameValid)
            {
                tv_lastname_error.Visibility = ViewStates.Visible;
                tv_lastname_error.Text = this.GetText(Resource.String.signuplastnameerror);
            }
            else
            {
                tv_lastname_error.Visibility = ViewStates.Gone;
            }
            MarkEditText(etLastName, !isLastNameValid);
            CheckFormValidState();
        }

        /// <summary>
        /// Empty text shows the "required" message. Any other text that ValidationHelper rejects,
        /// including whitespace-only text, shows the format message.
        /// </summary>
        private void EtEmail_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            isEmailValid = ValidationHelper.IsValidEmailAddress(et_email.Text);

            if (et_email.Text == "")
            {
                tv_email_error.Visibility = ViewStates.Visible;
                tv_email_error.Text = this.GetText(Resource.String.signupemailerror);
            } 
            else if (!isEmailValid)
            {
                tv_email_error.Visibility = ViewStates.Visible;
                tv_email_error.Text = this.GetText(Resource.String.signupemailinvalidformaterror);
            }
            else {
                tv_email_error.Visibility = ViewStates.Gone;
            }
            MarkEditText(et_email, !isEmailValid);
            CheckFormValidState();
        }

        /// <summary>
        /// CheckPasswordStrength returns a message, and a null or empty result means the password
        /// is accepted. A non-empty result is shown as the error text itself.
        /// </summary>
        private void EtPassword_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            var passwordStrength = ValidationHelper.CheckPasswordStrength(et_password.Text);
            isPasswordValid = string.IsNullOrEmpty(passwordStrength);

            if (et_password.Text == "")
            {
                tv_password_error.Visibility = ViewStates.Visible;
                tv_password_error.Text = this.GetText(Resource.String.signuppassworderror);
            }
            else if (!isPasswordValid)
            {
                tv_password_error.Visibility = ViewStates.Visible;
                tv_password_error.Text = passwordStrength; 
            }
            else
            {
                tv_password_error.Visibility = ViewStates.Gone;
            }
            MarkEditText(et_password, !isPasswordValid);
            CheckFormValidState();
        }


        /// <summary>
        /// Valid only when both texts are exactly equal, with case and spaces counted. For example,
        /// "Abc1" against "abc1" fails.
        /// </summary>
        private void EtConfirmPassword_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            isConfirmPasswordValid = et_password.Text.Equals(et_confirmpassword.Text);
            if (et_confirmpassword.Text == "")
            {
                tv_confirmpassword_error.Visibility = ViewStates.Visible;
                tv_confirmpassword_error.Text = this.GetText(Resource.String.signupconfirmpasswordemptyerror);
            } 
            else if (!isConfirmPasswordValid)
            {
                tv_confirmpassword_error.Visibility = ViewStates.Visible;
                tv_confirmpassword_error.Text = this.GetText(Resource.String.signupconfirmpassworderror);
            }
            else {
                tv_confirmpassword_error.Visibility = ViewStates.Gone;
            }
            MarkEditText(et_confirmpassword, !isConfirmPasswordValid);
            CheckFormValidState();
        }

        /// <summary>
        /// Nothing happens unless all five required flags are true. The activity is copied into
        /// registerView before awaiting, so the loading dialog can still be dismissed if OnDetach
        /// clears the field.
        /// </summary>
        private async void BtnCreateAccount_Click(object sender, System.EventArgs e)
        {
            if (isFirstNameValid && isLastNameValid && isEmailValid && isPasswordValid && isConfirmPasswordValid)
            {
                analyticsService.LogClick("SignupContinueBtn(SignupFirstStep)", null);
                UpdateUserData();
                var registerView = activity;
                await activity.DoSignUp();
                if (activity == null)
                {
                    PopupHelper.DismissLoadingDialog(registerView);
                    return;
                }

                // A registration error stops the flow before sign-in and shows the view model's
                // message under the form.
                if(activity.viewModel.HasRegisterException)
                {
                    PopupHelper.DismissLoadingDialog(activity);
                    tv_signup_error.Visibility = ViewStates.Visible;
                    tv_signup_error.Text = activity.viewModel.ErrorBaseMessage;
                }
                else
                {
                    await activity.DoSignIn();
                    if (activity == null)
                    {
                        PopupHelper.DismissLoadingDialog(registerView);
                        return;
                    }

                    // Sign-in failure is read from loginViewModel, while the message shown comes
                    // from viewModel.ErrorBaseMessage.
                    if (activity.loginViewModel.HasException)
                    {
                        PopupHelper.DismissLoadingDialog(activity);
                        tv_signup_error.Visibility = ViewStates.Visible;
                        tv_signup_error.Text = activity.viewModel.ErrorBaseMessage;
                    }
                    else
                    {
                        // Only an authorized login moves on. If there is no exception and no
                        // authorization, the screen stays as it is.
                        if (activity.loginViewModel.IsAuthorized)
                        {
                            activity.GoTo(SignUpViews.Subscription);
                            tv_signup_error.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing RegisterModel makes PopulateUi return early the next time this step is built,
        /// so the fields start empty.
        /// </summary>
        private void TvLogin_Click(object sender, System.EventArgs e)
        {
            SessionContext.RegisterModel = null;
            activity.GoTo(SignUpViews.Login);
        }

        /// <summary>
        /// Input fields and the button use the bold style, and the two login texts use the normal
        /// style.
        /// </summary>
        private void SetTypefaces()
        {
            etFirstName.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            etLastName.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            et_email.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            et_password.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            et_confirmpassword.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            btn_createaccount.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Bold);
            tvLoginText.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
            tvLogin.SetTypeface(Session.FontAvenirBlack, TypefaceStyle.Normal);
        }

        private void SetEventHandlers()
        {
            etFirstName.AfterTextChanged += EtFirstName_AfterTextChanged;
            etLastName.AfterTextChanged += EtLastName_AfterTextChanged;
            et_email.AfterTextChanged += EtEmail_AfterTextChanged;
            et_password.AfterTextChanged += EtPassword_AfterTextChanged;
            et_confirmpassword.AfterTextChanged += EtConfirmPassword_AfterTextChanged;
            btn_createaccount.Click += BtnCreateAccount_Click;
            tvLogin.Click += TvLogin_Click;
        }

        /// <summary>
        /// The null check skips unhooking when the views were never found.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (etFirstName != null)
            {
                etFirstName.AfterTextChanged -= EtFirstName_AfterTextChanged;
                etLastName.AfterTextChanged -= EtLastName_AfterTextChanged;
                et_email.AfterTextChanged -= EtEmail_AfterTextChanged;
                et_password.AfterTextChanged -= EtPassword_AfterTextChanged;
                et_confirmpassword.AfterTextChanged -= EtConfirmPassword_AfterTextChanged;
                btn_createaccount.Click -= BtnCreateAccount_Click;
                tvLogin.Click -= TvLogin_Click;
            }
        }

        private void CheckFormValidState()
        {
            var isValid = false;
            var areMissingFieldsValid = isFirstNameValid && isLastNameValid & isPhoneValid;

            if (areMissingFieldsValid &&
                (string.IsNullOrEmpty(etFirstName.Text) || string.IsNullOrEmpty(etLastName.Text)))
            {
                isValid = true;
            }

            var errorMessage = "";
            if (!areMissingFieldsValid)
                errorMessage = this.GetString(Resource.String.signupinfofillincomplete);
        }

        /// <summary>
        /// isError chooses the error background with red text and hint colors, or the normal
        /// background with grey. The validators pass !isValid. ContextCompat.GetColor resolves
        /// through activity, so this needs the fragment to be attached.
        /// </summary>
        private void MarkEditText(EditText editText, bool isError = true)
        {
            var editTextErrorBackgorund = isError ? Resource.Mipmap.sign_in_form_error_background : Resource.Mipmap.sign_in_form_background;
            var editTextErrorText = isError ? Resource.Color.red_error_bg : Resource.Color.grey_text_1;
            var editTextErrorHint = isError ? Resource.Color.red_error_text : Resource.Color.grey_text_1;
            editText.SetBackgroundResource(editTextErrorBackgorund);
            editText.SetHintTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(activity, editTextErrorHint)));
            editText.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(activity, editTextErrorText)));

        }

        /// <summary>
        /// The ?? empty fallbacks store empty strings rather than nulls. RegisterModel must be
        /// non-null when this runs.
        /// </summary>
        private void UpdateUserData()
        {
            SessionContext.RegisterModel.FirstName = etFirstName.Text ?? string.Empty;
            SessionContext.RegisterModel.LastName = etLastName.Text ?? string.Empty;
            SessionContext.RegisterModel.Email = et_email.Text ?? string.Empty;
            SessionContext.RegisterModel.Password = et_password.Text ?? string.Empty;
            SessionContext.RegisterModel.ConfirmPassword = et_confirmpassword.Text ?? string.Empty;
        }

        /// <summary>
        /// Returns early when RegisterModel is null. Each non-blank saved value is written back and
        /// its validator is called with null arguments, which the handlers never read. The handlers
        /// are not attached yet, so setting Text alone would not run validation.
        /// </summary>
        private void PopulateUi()
        {
            if (SessionContext.RegisterModel == null) return;
            if(!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.FirstName))
            {
                etFirstName.Text = SessionContext.RegisterModel.FirstName;
                EtFirstName_AfterTextChanged(null, null);
            }
            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.LastName))
            {
                etLastName.Text = SessionContext.RegisterModel.LastName;
                EtLastName_AfterTextChanged(null, null);
            }
            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.Email))
            {
                et_email.Text = SessionContext.RegisterModel.Email;
                EtEmail_AfterTextChanged(null, null);
            }
            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.Password))
            {
                et_password.Text = SessionContext.RegisterModel.Password;
                EtPassword_AfterTextChanged(null, null);
            }

            if (!string.IsNullOrWhiteSpace(SessionContext.RegisterModel.Password))
            {
                // The password is restored first, so the confirmation check compares against the
                // restored password rather than an empty field.
                et_confirmpassword.Text = SessionContext.RegisterModel.ConfirmPassword;
                EtConfirmPassword_AfterTextChanged(null, null);
            }

        }
    }
}
