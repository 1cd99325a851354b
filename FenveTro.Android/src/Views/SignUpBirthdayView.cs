/*
 * Runs the birthdate step of the sign-up flow as an Android fragment hosted by a RegisterView
 * activity, which it uses for navigation, logout and the date picker. After the view is created it
 * binds the widgets, restores any birthdate already stored in SessionContext.RegisterModel, sets
 * the Next button's state and only then attaches the event handlers. Typing is masked into
 * MM/DD/YYYY with letter placeholders for digits not yet entered, and the calendar icon, the field
 * and its container all open a picker that writes into the same field. Next stays disabled until
 * the text parses as an en-US date, and clicking it copies the date into the register model and
 * the view model, then moves to the Weight step.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using Java.Text;
using Java.Util;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Fragment = AndroidX.Fragment.App.Fragment;
using FenveTro.Android;
using AndroidX.Fragment.App;
using Microsoft.Maui.Devices;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using FenveTro.MVVM.ViewModels;
namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(BaseViewModel))]
    public class SignUpBirthDayView : BaseOFragment
    {
        /// <summary>
        /// Set in OnAttach by casting the host context, so this fragment can only be attached to a
        /// RegisterView.
        /// </summary>
        private RegisterView activity;
        /// <summary>
        /// Last text the mask wrote into the field; matching it marks the handler's own write-back
        /// so it is not masked again.
        /// </summary>
        private string current = "";
        /// <summary>
        /// Placeholder suffix appended after the typed digits, e.g. three digits "123" become
        /// "123DYYYY".
        /// </summary>
        private string mmddyyyy = "MMDDYYYY";
        public static BaseOFragment NewInstance()
        {
            var fragment = new SignUpBirthDayView();
            return fragment;
        }
        /// <summary>
        /// Shared by parsing, PopulateUi and the picker; default(DateTime) means no date has been
        /// chosen yet.
        /// </summary>
        DateTime birthDate;
        TextView tv_birthdate_error;
        EditText et_birthdate;
        RelativeLayout rl_birthdate;
        Button btn_next;
        LinearLayout ll_logout;
        /// <summary>
        /// Result of the latest parse of the field text; it alone decides whether Next is enabled.
        /// </summary>
        bool isDateValid;
        ImageView img_calendar;
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            activity = (RegisterView)context;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupBirthdate");
            activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
            // TV idioms get their own layout, but both layouts must provide every id looked up in
            // OnViewCreated.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                return inflater.Inflate(Resource.Layout.fragment_signup_birthdate_tv, container, false);
            }
            return inflater.Inflate(Resource.Layout.fragment_signup_birthdate, container, false);
        }
        
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            btn_next = (Button)view.FindViewById(Resource.Id.btn_next);
            et_birthdate = (EditText)view.FindViewById(Resource.Id.et_birthdate);
            tv_birthdate_error = (TextView)view.FindViewById(Resource.Id.tv_birthdate_error);
            ll_logout = (LinearLayout)view.FindViewById(Resource.Id.ll_logout);
            rl_birthdate = (RelativeLayout)view.FindViewById(Resource.Id.rl_birthdate);
            img_calendar = (ImageView)view.FindViewById(Resource.Id.img_calendar);
            // PopulateUi sets the field text before the text handler is attached, so a restored
            // date is not run through the mask; CheckFormValidState needs btn_next, which is bound
            // just above.
            PopulateUi();
            CheckFormValidState();
            SetEventHandlers();
        }

        public override void OnDetach()
        {
            base.OnDetach();

            activity = null;

        }


        public override void OnDestroy()
        {
            // Handlers are removed here because they were attached to views this fragment keeps in
            // fields.
            RemoveEventHandlers();
            base.OnDestroy();
        }

        private void TvDate_Click(object sender, EventArgs e)
        {
            ShowDatePicker();
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("SignupContinueBtn(SignupBirthdate)", null);
            UpdateUserData();
            // The date is saved before navigating, so the next step already sees it.
            activity.GoTo(SignUpViews.Weight);
        }

        private void EtBirthdate_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Validation runs on the raw text before masking; a partial entry such as "0M/DD/YYYY"
            // fails to parse and shows "Invalid format".
            isDateValid = DateTime.TryParse(et_birthdate.Text, new CultureInfo("en-US"), DateTimeStyles.None, out birthDate);
            if (string.IsNullOrEmpty(et_birthdate.Text))
            {
                tv_birthdate_error.Visibility = ViewStates.Visible;
                tv_birthdate_error.Text = "Birthdate is required";
            }
            else if (!isDateValid)
            {
                tv_birthdate_error.Visibility = ViewStates.Visible;
                tv_birthdate_error.Text = "Invalid format";
            }
            else
            {
                tv_birthdate_error.Visibility = ViewStates.Gone;
            }

            // Assigning Text below fires this handler again with text equal to current, and this
            // check stops that nested call from masking a second time.
            if (!et_birthdate.Text.Equals(current))
            {
                try
                {
                    // Only digits count, so slashes and placeholder letters are stripped from both
                    // the new and the previous text.
                    String clean = Regex.Replace(et_birthdate.Text, @"[^\d]", "");
                    String cleanC = Regex.Replace(current, @"[^\d]", "");

                    int cl = clean.Length;
                    // The cursor goes after the last digit plus one slash for each finished group:
                    // three digits give 3 + 1 = 4, just after "MM/D". If a delete removed only a
                    // slash, the digit strings match and the cursor moves back one place.
                    int sel = cl;
                    for (int i = 2; i <= cl && i < 6; i += 2)
                    {
                        sel++;
                    }
                    //Fix for pressing delete next to a forward slash
                    if (clean.Equals(cleanC)) sel--;

                    if (clean.Length < 8)
                    {
                        // Pads to eight characters so the substrings below always have enough
                        // characters.
                        clean += mmddyyyy.Substring(clean.Length);
                    }
                    else
                    {
                        //This part makes sure that when we finish entering numbers
                        //the date is correct, fixing it otherwise
                        int mon = int.Parse(clean.Substring(0, 2));
                        // With eight digits the date is corrected: month is clamped to 1–12 and
                        // day to 1 through that month's length, so "02302001" becomes "02282001"
                        // because February 2001 has 28 days.
                        int day = int.Parse(clean.Substring(2, 2));
                        int year = int.Parse(clean.Substring(4, 4));

                        mon = mon < 1 ? 1 : mon > 12 ? 12 : mon;
                        day = day < 1 ? 1 : day > DateTime.DaysInMonth(year, mon) ? DateTime.DaysInMonth(year, mon) : day;
                        clean = String.Format("{0:D2}{1:D2}{2:D4}", mon, day, year);
                    }

                    // Splits the eight characters into MM/DD/YYYY, giving a ten-character string.
                    clean = String.Format("{0}/{1}/{2}", clean.Substring(0, 2),
                        clean.Substring(2, 2),
                        clean.Substring(4, 4));

                    // Guards against a negative cursor after the decrement, and SetSelection below
                    // caps it at the text length.
                    sel = sel < 0 ? 0 : sel;
                    current = clean;
                    // This assignment re-enters the handler, which re-validates the masked text
                    // and updates isDateValid before this call continues.
                    et_birthdate.Text = current;
                    et_birthdate.SetSelection(sel < current.Length ? sel : current.Length);
                }
                catch (Exception)
                {
                }
            }
            CheckFormValidState();
        }

        private void EtBirthdate_Click(object sender, EventArgs e)
        {
            ShowDatePicker();
        }

        private async void LlLogout_Click(object sender, EventArgs e)
        {
            await activity.viewModel.Logout();
        }

        private async void ImgCalendar_Click(object sender, EventArgs e)
        {
            ShowDatePicker();
        }

        /// <summary>
        /// The picked date is written into the field directly, whose text change runs the
        /// same validation and mask as typing.
        /// </summary>
        private void Dialog_OkAction(DateTime dateTime)
        {
            birthDate = dateTime;
            et_birthdate.Text = birthDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        private void SetTypefaces()
        {

        }

        private void SetEventHandlers()
        {
            btn_next.Click += BtnNext_Click;
            et_birthdate.Click += EtBirthdate_Click;
            rl_birthdate.Click += EtBirthdate_Click;
            ll_logout.Click += LlLogout_Click;
            et_birthdate.AfterTextChanged += EtBirthdate_AfterTextChanged;
            img_calendar.Click += ImgCalendar_Click;
        }


        private void RemoveEventHandlers()
        {
            if (btn_next != null)
            {
                btn_next.Click -= BtnNext_Click;
                et_birthdate.Click -= EtBirthdate_Click;
                rl_birthdate.Click -= EtBirthdate_Click;
                ll_logout.Click -= LlLogout_Click;
                et_birthdate.AfterTextChanged -= EtBirthdate_AfterTextChanged;
                img_calendar.Click -= ImgCalendar_Click;
            }
        }

        private void ShowDatePicker()
        {
            // The picker opens on the UI thread and starts at birthDate, so it shows the current
            // date when one is set.
            activity.RunOnUiThread(() =>
            {
                DatePickerFragment frag = new DatePickerFragment(Dialog_OkAction, null, birthDate);

                frag.Show(base.Activity.SupportFragmentManager, "datePicker");
            });
        }

        private void CheckFormValidState()
        {
            var isFormValid = isDateValid;
            // Only the date decides whether the form is valid, so Next follows isDateValid.
            btn_next.Enabled = isFormValid;
        }

        private void UpdateUserData()
        {
            // Both the register model and the view model's missing-profile data get the same
            // value.
            SessionContext.RegisterModel.Birthdate = birthDate;
            activity.viewModel.UserProfileMissingProperties.BirthDate = birthDate;
        }
        private void PopulateUi()
        {
            // A stored date replaces the field's initial value only when one was actually set.
            if (SessionContext.RegisterModel.Birthdate != default(DateTime))
            {
                birthDate = SessionContext.RegisterModel.Birthdate;
            }
            if (birthDate != default(DateTime))
            {

                et_birthdate.Text = birthDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // The text was just formatted from a valid date, so this parse marks the form
                // valid and sets birthDate to the same value again.
                isDateValid = DateTime.TryParse(et_birthdate.Text, new CultureInfo("en-US"), DateTimeStyles.None, out birthDate);
            }
        }
    }
}
